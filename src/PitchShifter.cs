/*
 * At start, sets the audio source's pitch to a random value within pitchRange.
 */
using UnityEngine;
using PigeonCoopToolkit.Utillities;

public class PitchShifter : MonoBehaviour {

	public Range pitchRange;
	public AudioSource src;
	
	// Use this for initialization
	void Start () 
	{
		src.pitch = Random.Range(pitchRange.Min, pitchRange.Max);
	}
	
}
