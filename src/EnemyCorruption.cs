/*
 * Swaps an enemy's body, armor and weapon renderers to the configured corruption materials, can
 * show a sphere, and spawns particle effects attached to locator objects. The hasBeenCorrupted
 * flag lets each Process overload run once until ReadyToRecycle clears it and destroys the spawned
 * effects; OnDestroy also destroys them. Separately, Update waits 4 seconds after the component
 * begins updating and then applies the enemy's theme tint once through EnemyVariation.SetTint.
 */
using UnityEngine;

public class EnemyCorruption : MonoBehaviour
{
	public Material bodyMaterial;
	public Material armorMaterial;
	public Material weaponMaterial;
	public GameObject sphere;
	public ParticleCorrutionData[] corruptionParticles;
	/// <summary>
	/// Instances spawned by CreateParticleFx, one slot per corruptionParticles entry;
	/// DestroyParticles sets it back to null.
	/// </summary>
	private GameObject[] _particleFxGo;

	/// <summary>
	/// Makes both Process overloads return early after their first run, until ReadyToRecycle resets
	/// it.
	/// </summary>
	private bool hasBeenCorrupted = false;
	private float timer = 0.0f;
	/// <summary>
	/// Cleared once the tint is applied. While EnemyVariation or EnemyController is missing, it
	/// stays true and the check repeats every frame.
	/// </summary>
	private bool timerRunning = true;
	/// <summary>
	/// First body material seen by Process(Renderer) before it swaps anything, kept so that
	/// material can be restored.
	/// </summary>
	private Material _OldReplacedMaterial = null;

	private void Start(){}

	void OnDestroy()
	{
		DestroyParticles();
	}

	private void Update(){
		// timer keeps growing after the tint is applied; only timerRunning stops the work.
		timer += Time.deltaTime;
		if(timer > 4.0f && timerRunning == true)
		{
			EnemyVariation myEnemyvar = gameObject.GetComponent<EnemyVariation>();
			if(myEnemyvar != null){
				if(myEnemyvar.gameObject.GetComponent<EnemyController>() != null){
					if(myEnemyvar.gameObject.GetComponent<EnemyController>() != null){
						myEnemyvar.SetTint(myEnemyvar.gameObject.GetComponent<EnemyController>().enemy.enemyThemeId);
						timerRunning = false;
					}
				}
			}
		}
	}

	private void DestroyParticles()
	{
		if (_particleFxGo != null && _particleFxGo.Length > 0)
		{
			for (int i = 0; i < _particleFxGo.Length; ++i)
			{
				if ( _particleFxGo[i] != null)
				{
					Destroy(_particleFxGo[i]);
				}
			}
		}
		// Nulling the array lets ReadyToRecycle's null check skip a second destroy pass.
		_particleFxGo = null;
	}

	/// <summary>
	/// Editor context-menu entry that runs the full corruption on this object's own EnemyVariation
	/// with the sphere shown.
	/// </summary>
	[ContextMenu("Test Corrupted")]
	public void TestCorrupted()
	{
		EnemyVariation enemyVariation = gameObject.GetComponent<EnemyVariation>();
		if(enemyVariation != null)
			Process(enemyVariation, true);
	}

	public void Process(EnemyVariation enemyVariation, bool showBillboard)
	{
		if (hasBeenCorrupted) return;
		hasBeenCorrupted = true;

		// Body Material
		if (bodyMaterial != null)
		{
			enemyVariation.BodyRenderer.sharedMaterial = bodyMaterial;
		}

		// Armor Material
		if (armorMaterial != null)
		{
			// Both the optional and the must-have armor lists get the armor material, whether or
			// not a piece is active.
			for (int i = 0; i < enemyVariation.activeGear.myArmorPices.Count; ++i)
			{
			  enemyVariation.activeGear.myArmorPices[i].myArmor.GetComponent<Renderer>().sharedMaterial = armorMaterial;
			}

			for (int i = 0; i < enemyVariation.activeGear.myArmorMustHavePices.Count; ++i)
			{
			  enemyVariation.activeGear.myArmorMustHavePices[i].myArmor.GetComponent<Renderer>().sharedMaterial = armorMaterial;
			}
		}

		// Weapon Material
		if (weaponMaterial != null)
		{
			for (int i = 0; i < enemyVariation.WeaponList.Length; ++i)
			{
				enemyVariation.WeaponList[i].GetComponent<Renderer>().sharedMaterial = weaponMaterial;
			}
		}

		// Billboard-sphere
		if (showBillboard && sphere != null)
		{
			sphere.SetActive(true);
		}

		// Particle Effects
		CreateParticleFx();

		// When bodyMaterial is set, it was assigned above, so each FadeInDisolvingScript on the
		// body renderer receives the corruption material as its old material.
		if(enemyVariation.BodyRenderer.GetComponents<FadeInDisolvingScript>() != null)
		{
			Material oldMaterial = enemyVariation.BodyRenderer.sharedMaterial;
			foreach(FadeInDisolvingScript instance in enemyVariation.BodyRenderer.GetComponents<FadeInDisolvingScript>()){
				instance.SetOldMaterial(oldMaterial);
			}
		}
		
		// Applies the same theme tint that Update applies after 4 seconds, without waiting.
		if(enemyVariation != null){
			if(enemyVariation.gameObject.GetComponent<EnemyController>() != null){
				if(enemyVariation.gameObject.GetComponent<EnemyController>() != null){
					enemyVariation.SetTint(enemyVariation.gameObject.GetComponent<EnemyController>().enemy.enemyThemeId);
				}
			}
		}
	}

	/// <summary>
	/// Body-only variant. If the renderer already shows bodyMaterial, it restores the remembered
	/// material and destroys the spawned effects. Otherwise it swaps in bodyMaterial and spawns the
	/// effects.
	/// </summary>
	public void Process(Renderer bodyRenderer)
	{
		if (hasBeenCorrupted) return;
		hasBeenCorrupted = true;

		// Body Material
		if (bodyMaterial != null)
		{
			// Captured only once, so a later restore uses the material from before the first swap.
			if ( _OldReplacedMaterial == null )
				_OldReplacedMaterial = bodyRenderer.sharedMaterial;
			if (bodyRenderer.sharedMaterial == bodyMaterial)
			{
				bodyRenderer.sharedMaterial = _OldReplacedMaterial;
				for (int i = 0; _particleFxGo != null && i < _particleFxGo.Length; ++i)
				{
					Destroy(_particleFxGo[i]);
				}
			}
			else
			{
				bodyRenderer.sharedMaterial = bodyMaterial;
				CreateParticleFx();
			}

		}
	}


	private void CreateParticleFx()
	{
		_particleFxGo = new GameObject[corruptionParticles.Length];

		if (corruptionParticles != null && corruptionParticles.Length > 0)
		{
			for (int i = 0; i < corruptionParticles.Length; ++i)
			{
				GameObject particleFx = Instantiate(corruptionParticles[i].particleEffect, corruptionParticles[i].locator.transform.position, corruptionParticles[i].locator.transform.rotation);
				// Parenting to the locator makes the effect follow it and be destroyed along with
				// it.
				particleFx.transform.parent = corruptionParticles[i].locator.transform;
				_particleFxGo[i] = particleFx;
			}
		}
	}

	/// <summary>
	/// Destroys the spawned effects and clears hasBeenCorrupted so the next Process call applies
	/// corruption again. Materials are left as they are.
	/// </summary>
	public void ReadyToRecycle()
	{
		if (_particleFxGo != null)
		{
			DestroyParticles();
		}
		hasBeenCorrupted = false;
	}

	/// <summary>
	/// Pairs an anchor object with the effect prefab instantiated at its position and rotation.
	/// </summary>
	[System.Serializable]
	public class ParticleCorrutionData
	{
		public GameObject locator;
		public GameObject particleEffect; 
	}
}
