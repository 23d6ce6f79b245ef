using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent (typeof(MeshCollider))]

public class BatchingTest : MonoBehaviour {

	// Use this for initialization
	public GameObject test;
	void Start () {
		// Combined meshes under this object must not move individually afterwards.
		StaticBatchingUtility.Combine(gameObject);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
