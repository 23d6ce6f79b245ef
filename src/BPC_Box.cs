/*
 * Stores the size of a box whose world position comes from its own transform.
 */
using UnityEngine;

public class BPC_Box : MonoBehaviour {

	public bool showAlways = false;
	public Vector3 size = Vector3.one;
}
