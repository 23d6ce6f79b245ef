/*
 * Spins its object about the Z axis, setting the angle each frame to Time.time times scrollSpeed
 * degrees, so speed 5 gives 10 degrees after 2 seconds.
 */
using UnityEngine;

public class EffectPopAnimation : MonoBehaviour {

	public UITexture uiTexture;
	public float scrollSpeed = 5.0f;
	public float waveSpeed = 2.0f;

	// Use this for initialization
	void Awake ()
	{
	}

	void Start ()
	{
	}

	void Update ()
	{
		float theAngle = Time.time * scrollSpeed;

		transform.localRotation = Quaternion.Euler(new Vector3(0,0,theAngle));
	}
}
