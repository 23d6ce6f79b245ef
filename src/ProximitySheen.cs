using UnityEngine;
using Seltalio;

/// <summary>
/// Appends the sheen materials to every child renderer while the hero is within proximity on the XZ
/// plane, and strips them again once the hero moves away.
/// </summary>
public class ProximitySheen : MonoBehaviour {

	//the material used for the sheen
	public Material sheenMaterial;
	public Material[] extraSheenMaterials;
	
	//the proximity that the player has to be to display the sheen. Default 30
	public float proximity = 30;

	public Renderer[] childRenderers;
	
	//If the sheen is active, will be set true
	private bool _isActive;
	
	//World space Vector2 of the position of the object from above - used for proximity calculations
	private Vector2 thisPos;
	
	// Set this to a texture to use as a flash on click, otherwise leave it empty
	public Texture onClickTexture;
	private Texture _originalTexture;
	public Texture _originalTexture2;
	private Texture[] _originalTextures;
	private Texture[] _originalTextures2;
	private float _resetTimerForTexture;

	void Start () {
		//First error check, make sure there's a sheen material selected
		if(sheenMaterial == null)
		{
			if(extraSheenMaterials == null || extraSheenMaterials.Length == 0)
			{
				// Turned off when there is neither a sheen material nor any extra material.
				enabled = false;
			}
		}
		
		//Second error check, make sure there's at least one child object with a renderer
		if(childRenderers == null || childRenderers.Length == 0)
		{
			// Turned off when no child renderers are assigned, since every other method walks
			// childRenderers.
			enabled = false;
		}
	}

	
	/// <summary>
	/// Fills childRenderers from the inspector's context menu.
	/// </summary>
	[ContextMenu("Find Child Renderers")]
	void GetAllChildRenderers()
	{
		childRenderers = GetComponentsInChildren<Renderer>();
	}
	
	//Will be called when this sheenyable object is clicked on. Will run a white-out effect on it if "onClickTexture" is set to something.
	public void OnClick()
	{
		// Clicks during the 0.2 s flash are ignored, so the stored originals are never replaced by
		// the flash texture.
		if(_resetTimerForTexture <= 0)
		{
			_originalTextures = new Texture[childRenderers.Length];
			_originalTextures2 = new Texture[childRenderers.Length];
			for(int i = 0; i < childRenderers.Length; i++)
			{
				Material[] curMaterials;
				
				// Renderer.materials hands back this renderer's own instances, so the flash leaves
				// shared materials untouched.
				curMaterials = childRenderers[i].materials;
				
				_originalTexture = curMaterials[curMaterials.Length - 1].mainTexture;
				_originalTextures[i] = _originalTexture;
				
				curMaterials[curMaterials.Length - 1].mainTexture = onClickTexture;
				
				_originalTexture2 = curMaterials[curMaterials.Length - 1].GetTexture("_BlendTex");
				_originalTextures2[i] = _originalTexture2;
				
				curMaterials[curMaterials.Length - 1].SetTexture("_BlendTex", onClickTexture);
			}
			_resetTimerForTexture = 0.2f;
		}
	}
	
	void Update () {
		//Makes sure that the timer doesn't reset until the time's run out
		if(_resetTimerForTexture > 0)
		{
			_resetTimerForTexture -= Time.deltaTime;
			
			if(_resetTimerForTexture <= 0)
			{
				//Resets the textures to the way they were
				for(int i = 0; i < childRenderers.Length; i++)
				{
							Material[] curMaterials;
							
							curMaterials = childRenderers[i].materials;
							
							curMaterials[curMaterials.Length - 1].mainTexture = _originalTextures[i];
							
							curMaterials[curMaterials.Length - 1].SetTexture("_BlendTex", _originalTextures2[i]);
	
				}
			}
		}
		//Find out where the player is
		var player		= Seltalio.data.Hero.ingameModel;

		if (player != null) {
			Vector2 playerPos;
			{
				Vector3 playerPosition = player.transform.position;
				// Height is dropped, so only distance across the ground counts.
				playerPos = new Vector2(playerPosition.x, player.transform.position.z);
			}
			
			{
				thisPos.x = transform.position.x;
				thisPos.y = transform.position.z;
			}
			
			//calculate the squared distance between the player and this object
			float squaredDistance = (playerPos-thisPos).sqrMagnitude;
			
			//If the sheen object is active and the player has moved too far away, it needs to be deactivated
			if(_isActive)
			{
				// Both comparisons are strict, so standing at exactly proximity changes nothing.
				if(squaredDistance > proximity * proximity)
				{
					_isActive = false;
					SetSheenActive(false);
				}
			}
			//But if the player gets close enough to wake the object, let's set it to be active
			else if(squaredDistance < proximity * proximity)
			{
				_isActive = true;
				SetSheenActive(true);
			}
		}
	}
	
	public void SetSheenActive(bool active)
	{
		for(int i = 0; i < childRenderers.Length; i++)
		{
			int numExtraMaterials = (extraSheenMaterials != null) ? extraSheenMaterials.Length : 0;
			Material[] oldMaterials = childRenderers[i].sharedMaterials;
			Material[] newMaterials = null;
			if (active)
			{
				// Old materials come first, then the sheen, then the extras. For example, 2
				// materials and 2 extras give 5.
				newMaterials = new Material[oldMaterials.Length + 1 + numExtraMaterials];
				System.Array.Copy(oldMaterials, newMaterials, oldMaterials.Length);
				newMaterials[oldMaterials.Length] = sheenMaterial;
				for (int j = 0; j < numExtraMaterials; ++j)
				{
					newMaterials[oldMaterials.Length + 1 + j] = extraSheenMaterials[j];
				}
			} else {
				// Removal drops the last 1 + extras entries, so nothing else may be appended to
				// sharedMaterials while the sheen is on. Max keeps the length at least 0.
				int remaining = Mathf.Max(0, oldMaterials.Length - 1 - numExtraMaterials);
				newMaterials = new Material[remaining];
				System.Array.Copy(oldMaterials, newMaterials, remaining);
			}
			childRenderers[i].sharedMaterials = newMaterials;
		}
	}
	
	void SetSheenRotationMatrix(Matrix4x4 rmat)
	{
		for(int i = 0; i < childRenderers.Length; i++)
		{
			if (childRenderers[i] != null)
			{
				Material[] sharedMaterials = childRenderers[i].sharedMaterials;
				// Sets _RMat on the last shared material, which affects every renderer using that
				// material.
				sharedMaterials[sharedMaterials.Length-1].SetMatrix("_RMat", rmat);
			}
		}
	}
}
