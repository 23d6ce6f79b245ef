using UnityEngine;

public class FPSController : MonoBehaviour {

	public Animator CamAnimator;
	public Animator WeaponAnimator;

	public float moveSpeed;

	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		// The animator controllers need bool parameters named "Running" and "Fire".
		CamAnimator.SetBool("Running", Input2.GetKey(KeyCode.W));
		WeaponAnimator.SetBool("Fire", Input2.GetKey(KeyCode.Space));
		
		if(Input2.GetKey(KeyCode.W))
		{
			// Scaled by deltaTime, so moveSpeed is in units per second.
			transform.position += transform.forward * moveSpeed * Time.deltaTime;
		}
		
	}
}
