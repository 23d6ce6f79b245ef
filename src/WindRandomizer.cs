/*
 * Gives the material a random _TimeScale between 0 and MaxTimeScale once at start, then disables
 * the component.
 */
using UnityEngine;

public class WindRandomizer : MonoBehaviour {

	public float MaxTimeScale = 10f;

	// Use this for initialization
	void Start () {
		GetComponent<Renderer>().material.SetFloat("_TimeScale", Random.Range(0,MaxTimeScale));
		enabled = false;
	}
}
