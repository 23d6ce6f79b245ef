using UnityEngine;

/// <summary>
/// One entry of a LodSystem: a detailed object and its simplified stand-in, the bounds distances
/// are measured to, and the distance past which the simplified one is shown.
/// </summary>
[System.Serializable]
public class LodSystemData
{
	public GameObject HighLevelObj;
	public GameObject LowLevelObj;

	/// <summary>
	/// Switch distance before the device preset's range multiplier.
	/// </summary>
	public float Distance = 50f;

	/// <summary>
	/// Taken from the renderers of both objects by SetupData when left empty.
	/// </summary>
	public Bounds LodBounds;

	public bool ShowRadius;
	public Color gizmoColor = new Color(0f, 1f, 0f, 0.25f);

	[System.NonSerialized]
	public CurrentLODState currentLODState = CurrentLODState.High;

	[System.NonSerialized]
	public float SqrdDistance;

	[System.NonSerialized]
	public Mesh DebugMesh;

	[System.NonSerialized]
	public Vector3 LastBoundsSize;

	[System.NonSerialized]
	public float LastDistance;

	/// <summary>
	/// Works out the bounds and the squared switch distance for the current device preset, and
	/// starts with the detailed version shown.
	/// </summary>
	public void SetupData()
	{
		if (LodBounds.size == Vector3.zero)
		{
			bool hasBounds = false;
			EncapsulateRenderers(HighLevelObj, ref hasBounds);
			EncapsulateRenderers(LowLevelObj, ref hasBounds);
		}
		float range = Distance * MobileDeviceManager.CurrentSettings.multiRangeLOD;
		SqrdDistance = range * range;
		SetToHighRezState();
	}

	public void SetToHighRezState()
	{
		SetActive(HighLevelObj, true);
		SetActive(LowLevelObj, false);
		currentLODState = CurrentLODState.High;
	}

	public void SetToLODState()
	{
		// Without a simplified object there is nothing to swap to, so the detailed one stays.
		if (LowLevelObj == null)
		{
			return;
		}
		SetActive(LowLevelObj, true);
		SetActive(HighLevelObj, false);
		currentLODState = CurrentLODState.Low;
	}

	private static void SetActive(GameObject go, bool active)
	{
		if (go != null && go.activeSelf != active)
		{
			go.SetActive(active);
		}
	}

	private void EncapsulateRenderers(GameObject go, ref bool hasBounds)
	{
		if (go == null)
		{
			return;
		}
		foreach (Renderer renderer in go.GetComponentsInChildren<Renderer>(true))
		{
			if (hasBounds)
			{
				LodBounds.Encapsulate(renderer.bounds);
			}
			else
			{
				LodBounds = renderer.bounds;
				hasBounds = true;
			}
		}
	}
}
