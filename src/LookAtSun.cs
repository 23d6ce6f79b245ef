using UnityEngine;

public class LookAtSun : MonoBehaviour {

	void Update () {
		// Turns this object's forward axis toward DorteVan.GameCamera every frame.
		transform.LookAt(DorteVan.GameCamera.gameObject.transform);
	}
}
