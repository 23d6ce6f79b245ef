using UnityEngine;

/// <summary>
/// Carries no behaviour of its own, and both Unity callbacks are empty.
/// </summary>
public class PseudoLightmapVolume : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
