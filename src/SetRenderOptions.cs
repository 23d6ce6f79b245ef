/*
 * Stores two inspector-set boolean render flags, and Start has an empty body.
 */
using UnityEngine;

public class SetRenderOptions : MonoBehaviour
{
	public bool enableProRender;

	public bool enableInEditor;

	private void Start()
	{
	}
}
