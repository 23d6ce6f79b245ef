/*
 * Sends a box's world position and size to shaders as _BoxPos and _BoxSize, set globally once in
 * Start or on one material before each render, even in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class BPC_Object : MonoBehaviour {
	public BPC_Box box;
	public Material material;
	public bool setParamsGlobalOnStart;

	void Start () {
		// Start does not check box for null, so this option needs a box assigned.
		if (setParamsGlobalOnStart) {
			Vector3 pos = box.transform.position;
			Shader.SetGlobalVector("_BoxPos", pos);
			Shader.SetGlobalVector("_BoxSize", box.size);
		}
	}

	void OnWillRenderObject(){
		if (box != null && material != null) {
			Vector3 pos = box.transform.position;
			material.SetVector("_BoxPos", pos);
			material.SetVector("_BoxSize", box.size);
		}
	}
}
