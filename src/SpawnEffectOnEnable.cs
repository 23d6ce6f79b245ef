using UnityEngine;

public class SpawnEffectOnEnable : MonoBehaviour
{
	public string effect;
	private GameObject spawnedEffect;
	//When this object is enabled, this script will spawn the effect with the name set in 'effect'

	private void OnEnable()
	{
		// A null or empty name spawns nothing.
		if (effect != null && effect != string.Empty)
		{
			GameObject effectGameObject = spawnedEffect = Singleton<EffectManager>.GetInstance.PlayEffect(effect, transform.position, transform.rotation.eulerAngles, false);

			if (effectGameObject != null)
				effectGameObject.transform.parent = transform;
		}
	}

	private void OnDisable()
	{
		OnDissable();
	}

	private void OnDissable()
	{
		// Cleanup
		if (spawnedEffect != null)
			Destroy(spawnedEffect);
	}
}
