/*
 * Adds inspector context-menu entries that apply or clear the highlight on this GameObject.
 */
using Seltalio.UI;

using UnityEngine;

public class HighlightTester : MonoBehaviour
{
	[ContextMenu("Activate Highlight")]
	private void ActivateInspector()
	{
		gameObject.Highlight();
	}
	[ContextMenu("Deactivate Highlight")]
	private void DeactivateInspector()
	{
		gameObject.ClearHighlight();
	}
}
