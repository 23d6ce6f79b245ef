using UnityEngine;

public class TankProjectile : MonoBehaviour {

	public float Speed;
	public float Lifetime;

	// Use this for initialization
	void Start () 
	{
		// The method is found by name. Speed is in units per second.
		Invoke("DestroySelf",Lifetime);
	}

	void DestroySelf()
	{
		Destroy(gameObject);
	}
	
	// Update is called once per frame
	void Update () 
	{
		transform.position += transform.forward * Speed*Time.deltaTime;
	}
}
