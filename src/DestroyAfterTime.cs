/*
 * Destroys its GameObject lifetime seconds after Start runs.
 */
using UnityEngine;

public class DestroyAfterTime : MonoBehaviour {

	public float lifetime;
	public bool isChest;

	void Start()
	{
		Invoke("DestroyMe",lifetime);
	}

	void DestroyMe()
	{
		Destroy(gameObject);	
	}

}
