/*
 * Each frame, moves the object forward by Speed and turns it yRotation degrees about its own up
 * axis.
 */
using UnityEngine;

public class AlwaysForward : MonoBehaviour
{
	public float Speed;
	public float yRotation;
	
	void Update () 
	{
		this.transform.position += this.transform.forward*Speed;
		this.transform.Rotate(Vector3.up, yRotation);
	}
	
}
