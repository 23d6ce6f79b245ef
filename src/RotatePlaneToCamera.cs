/*
 * Each frame, eases this object's rotation toward facing the game camera, then drops the X angle
 * so that only the Y and Z angles remain.
 */
using UnityEngine;

public class RotatePlaneToCamera : MonoBehaviour
{
	void Update ()
	{
		Quaternion newRot = Quaternion.LookRotation(DorteVan.GameCamera.camera.transform.position - transform.position);
		transform.rotation = Quaternion.Lerp(transform.rotation, newRot, TimeHandler.GetInstance().DeltaTime*20f);
		
		transform.rotation = Quaternion.Euler(0f, transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z);
	}
}
