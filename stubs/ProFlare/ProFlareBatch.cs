// Stand-in for ProFlare's ProFlareBatch: the lens-flare batch of the scene, reachable through
// instance while one is alive, holding the screen position of its flare. It draws nothing.
using UnityEngine;

public class ProFlareBatch : MonoBehaviour
{
	public static ProFlareBatch instance;

	public Vector3 flareScreenPosition;

	private void Awake()
	{
		instance = this;
	}

	private void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}
}
