/*
 * Publishes the object's forward as _ShadowMapVector each frame in edit mode too, and on demand
 * from a context menu.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SunVector : MonoBehaviour
{
	public bool EnableOnGUI;

	private void Update()
	{
		Shader.SetGlobalVector("_ShadowMapVector", base.transform.forward);
	}

	[ContextMenu("Set Now")]
	private void Set()
	{
		Shader.SetGlobalVector("_ShadowMapVector", base.transform.forward);
	}
}
