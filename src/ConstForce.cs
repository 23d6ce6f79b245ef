using UnityEngine;
using PigeonCoopToolkit.Effects.Trails;

public class ConstForce : MonoBehaviour {

	public float speed;
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Overwrites ConstantForce on every SmokePlume on this object each frame, following its
		// current facing.
		foreach (SmokePlume plume in GetComponents<SmokePlume>())
		{
			plume.ConstantForce = transform.forward * speed;
		}
	}
}
