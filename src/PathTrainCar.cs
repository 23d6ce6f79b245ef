using UnityEngine;

public class PathTrainCar : MonoBehaviour
{
	public PathTrain train;
	public float accel = 2f;
	
	// Update is called once per frame
	void Update ()
	{
		// Eases a fraction of the gap each frame, so the car trails behind the train.
		transform.position = Vector3.Lerp(transform.position, train.transform.position, accel * Time.deltaTime);
	}
}
