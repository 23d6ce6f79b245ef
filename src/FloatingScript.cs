/*
 * Each frame, moves the object along its forward axis by Amplitude times the change in a sine of
 * Frequency between now and one handler delta ago. The total offset follows that sine wave as long
 * as the handler delta matches Unity's frame time.
 */
using UnityEngine;

public class FloatingScript: MonoBehaviour
{
	public float Amplitude;
	public float Frequency;
	void Start(){
		
	}
	
	void Update(){
		gameObject.transform.position += Amplitude*(Mathf.Sin(2*Mathf.PI*Frequency*Time.time)-Mathf.Sin(2*Mathf.PI*Frequency*(Time.time-TimeHandler.GetInstance().DeltaTime)))*gameObject.transform.forward;
	}
}
