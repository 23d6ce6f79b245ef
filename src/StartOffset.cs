/*
 * Shifts the object's local position once by offset on Awake.
 */
using UnityEngine;

public class StartOffset : MonoBehaviour
{
	public Vector3 offset;

	private void Awake()
	{
		base.transform.localPosition += this.offset;
	}
}
