using UnityEngine;

/// <summary>
/// Hides the renderers of a dungeon tile while the game camera is further than cullDistance from
/// the tile's bounds (scaled by the device preset's range multiplier), and shows them again when
/// it comes near. Objects standing inside the tile follow IsVisible themselves.
/// </summary>
public class DistanceCulling : MonoBehaviour
{
	public float cullDistance = 60f;

	private bool _isVisible = true;
	private Bounds _bounds;
	private bool _hasBounds;

	public bool IsVisible
	{
		get { return _isVisible; }
	}

	/// <summary>
	/// Switches every renderer on the object and below it, inactive children included.
	/// </summary>
	public static void SetRenderRecursively(GameObject go, bool enable)
	{
		if (go == null)
		{
			return;
		}
		foreach (Renderer renderer in go.GetComponentsInChildren<Renderer>(true))
		{
			renderer.enabled = enable;
		}
	}

	private void Start()
	{
		foreach (Renderer renderer in GetComponentsInChildren<Renderer>(true))
		{
			if (_hasBounds)
			{
				_bounds.Encapsulate(renderer.bounds);
			}
			else
			{
				_bounds = renderer.bounds;
				_hasBounds = true;
			}
		}
	}

	private void Update()
	{
		if (!DorteVan.GameCamera.isGameObjectLoaded)
		{
			return;
		}
		Vector3 cameraPosition = DorteVan.GameCamera.Position;
		Vector3 nearest = _hasBounds ? _bounds.ClosestPoint(cameraPosition) : transform.position;
		float range = cullDistance * MobileDeviceManager.CurrentSettings.multiRangeLOD;
		bool visible = (nearest - cameraPosition).sqrMagnitude <= range * range;
		if (visible != _isVisible)
		{
			_isVisible = visible;
			SetRenderRecursively(gameObject, visible);
		}
	}
}
