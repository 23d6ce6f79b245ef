/*
 * Remembers the skinned mesh renderers under a GameObject that were enabled when it was wrapped,
 * and turns them all on or off together; isNull tells the caller the object has been destroyed.
 */
using UnityEngine;

public class MeshRenderersToggle
{
	public bool isNull;
	public GameObject gameObject;
	public float viewDistance;

	private SkinnedMeshRenderer[] _renderers;

	public MeshRenderersToggle(GameObject go)
	{
		gameObject = go;
		_renderers = go.GetComponentsInChildren<SkinnedMeshRenderer>();

		SkinnedMeshRenderer[] enabledRenderers = new SkinnedMeshRenderer[_renderers.Length];
		int count = 0;
		for (int i = 0; i < _renderers.Length; i++)
		{
			if (_renderers[i].enabled)
			{
				enabledRenderers[count] = _renderers[i];
				count++;
			}
		}

		// The array keeps its original length, so slots from count onward stay null and
		// SetStateAll skips them.
		System.Array.Resize(ref _renderers, enabledRenderers.Length);
		System.Array.Copy(enabledRenderers, _renderers, enabledRenderers.Length);
	}

	public void SetStateAll(bool state)
	{
		if (gameObject == null)
		{
			isNull = true;
			return;
		}

		for (int i = 0; i < _renderers.Length; i++)
		{
			if (_renderers[i] != null)
			{
				_renderers[i].enabled = state;
			}
		}
	}
}
