/*
 * MonoBehaviour holding one UIRoot reference, assignable in the Unity inspector.
 */
using UnityEngine;

public class RZUI : MonoBehaviour {
	public UIRoot uiRoot;
}
