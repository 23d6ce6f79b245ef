/*
 * Entering this trigger turns on emission for this object's own particle system and stops the two
 * other snow systems; exiting swaps them back.
 */
using UnityEngine;

public class TurnSlowSnowOnOff : MonoBehaviour {

	public ParticleSystem SnowOne;
	public ParticleSystem SnowTwo;

	// Use this for initialization
	void Start () {
	
	}

	void OnTriggerEnter(Collider other) {

		SnowOne.enableEmission = false;
		SnowTwo.enableEmission = false;
		this.GetComponent<ParticleSystem>().enableEmission = true;
	}

	void OnTriggerExit(Collider other) {
		
		SnowOne.enableEmission = true;
		SnowTwo.enableEmission = true;
		this.GetComponent<ParticleSystem>().enableEmission = false;
	}
}
