/*
 * Adds a glow effect component on wake and switches it to occluder mode.
 */
using UnityEngine;

public class ObjectGlowOccluder : MonoBehaviour {

	void Awake () {
		ObjectGlowEffect ho = gameObject.AddComponent<ObjectGlowEffect>();
		ho.OccluderOn();
	}
}
