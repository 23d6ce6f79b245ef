using UnityEngine;

/// <summary>
/// Switches its own object on or off once when the scene loads.
/// </summary>
public class ActiveState : MonoBehaviour {
	public bool activeState;
	
	// Use this for initialization
	void Awake () {
		// Awake only runs on an active object, so in practice this only switches it off.
		gameObject.SetActive(activeState);
	}
}
