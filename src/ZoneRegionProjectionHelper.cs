using UnityEngine;
using System.Collections.Generic;
using Seltalio.data;
using System.Linq;

[ExecuteInEditMode]
/// <summary>
/// Used to initialize the region-based system. Run at editor time when in editor mode.
/// </summary>
public class ZoneRegionProjectionHelper : MonoBehaviour 
{
	[SerializeField]
	private	RegionMapData	regionMapData;
	[SerializeField]
	private Texture2D		_regionMap;
	private Rect			_regionMapTextureBounds;

	public	GameObject		fakeSpawnPoint;


	[SerializeField]
	private Projector	_zoneRegionProjector;
	public GameObject	_zone;

	[SerializeField]
	public List<RegionColor> regionColors = new List<RegionColor>();
	[SerializeField]
	public List<TribeColor> tribeColors = new List<TribeColor>();

	[SerializeField]
	public bool colliderBased = false;
	
[System.Serializable]
	public class RegionColor
	{
		public	Zone.RegionId	regionId;
		public string 			name = string.Empty;
		public Color 			color = Color.white;
	}
    [System.Serializable]
    public class TribeColor
	{
		public	EnemyData.Tribe	tribe;
		public string 			name = string.Empty;
		public Color 			color = Color.white;
	}
	void OnDrawGizmos()
    {
        Gizmos.color = Color.white;
        Gizmos.DrawWireCube(regionMapData.mapBounds.center, regionMapData.mapBounds.size);
    }
	[ContextMenu("Detect region")]
	public void TestRegionTracking()
	{
		Vector2		mapPos = regionMapData.WorldToMap(new Vector2(fakeSpawnPoint.transform.position.x, fakeSpawnPoint.transform.position.z));
		_regionMapTextureBounds = new Rect(0, 0, regionMapData.mapSize.x, regionMapData.mapSize.y);
		if (!_regionMapTextureBounds.Contains(mapPos))
		{
			return;			
		}
		Color regionMapColor = _regionMap.GetPixel(Mathf.RoundToInt(mapPos.x), Mathf.RoundToInt(mapPos.y));
	}
	/// <summary>
    /// Determines tribe of current position.
    /// </summary>
    /// <param name="tribe"><see cref="Seltalio.data.EnemyData.Tribe"/> to be updated.</param>
    /// <param name="position"><see cref="Vector3"/> - gameobject position.</param>
    public void GetTribe(ref EnemyData.Tribe tribe, Vector3 position)
	{
        bool tribeisFound = false;
		Vector2 mapPos = regionMapData.WorldToMap(new Vector2(position.x, position.z));
		_regionMapTextureBounds = new Rect(0, 0, regionMapData.mapSize.x, regionMapData.mapSize.y);
		if (!_regionMapTextureBounds.Contains(mapPos))
		{
            // Positions outside the texture map to no tribe instead of reading a clamped or
            // wrapped pixel.
            tribe = EnemyData.Tribe.None;
            return;			
		}
		Color regionMapColor = _regionMap.GetPixel(Mathf.RoundToInt(mapPos.x), Mathf.RoundToInt(mapPos.y));
        // Colours must match exactly. If several entries share a colour, the last one in the list
        // wins.
        foreach (var tribeColor in tribeColors.Where(tribeColor => tribeColor.color == regionMapColor))
        {
            tribe = tribeColor.tribe;
            tribeisFound = true;
        }
        if (!tribeisFound)
        {
            tribe = EnemyData.Tribe.None;
        }
	}
	/// <summary>
    /// Determines region of current position.
    /// </summary>
    /// <param name="regionId"><see cref="Seltalio.data.Zone.RegionId"/> to be updated.</param>
    /// <param name="position"><see cref="Vector3"/> - gameobject position.</param>
    public void GetRegion(ref Zone.RegionId regionId, Vector3 position)
    {
        Vector2 mapPos = regionMapData.WorldToMap(new Vector2(position.x, position.z));
        _regionMapTextureBounds = new Rect(0, 0, regionMapData.mapSize.x, regionMapData.mapSize.y);
        if (!_regionMapTextureBounds.Contains(mapPos))
        {
            // Outside the map the position counts as Anywhere, which is also the result for an
            // unlisted colour.
            regionId = Zone.RegionId.Anywhere;
            return;
        }
        Color regionMapColor = _regionMap.GetPixel(Mathf.RoundToInt(mapPos.x), Mathf.RoundToInt(mapPos.y));
        var regionIsFound = false;
            // Exact colour match; the last matching entry wins when colours repeat.
            foreach (var regionColor in regionColors.Where(regionColor => regionColor.color == regionMapColor))
            {
                regionId = regionColor.regionId;
                regionIsFound = true;
            }
        if(!regionIsFound)
        {
            regionId = Zone.RegionId.Anywhere;
        }
	}
	/// <summary>
    /// Calculate zone's bounds.
    /// </summary>
	[ContextMenu("Calculate zone bounds")]
	public void CalculateZoneBounds()
	{
		// calculate bounds based on the zone game object (including all child components)
		regionMapData.mapBounds = CalculateBounds(_zone);

		if(_regionMap != null)
		{
			// The map size comes from the texture's pixel dimensions, so WorldToMap results are in
			// pixels and compared against this rectangle.
			regionMapData.mapSize = new Vector2(_regionMap.width, _regionMap.height);
		}
		
		if (_zoneRegionProjector != null)
		{
			// make the projector aspect ratio the same as the map
			_zoneRegionProjector.aspectRatio		= regionMapData.mapBounds.size.x / regionMapData.mapBounds.size.z;
			_zoneRegionProjector.orthographicSize	= regionMapData.mapBounds.extents.z;
			Vector3 projectorPos					= _zoneRegionProjector.transform.position;
			// Only X and Z are centred; the projector keeps its own height.
			projectorPos.x							= regionMapData.mapBounds.center.x;
			projectorPos.z							= regionMapData.mapBounds.center.z;
			_zoneRegionProjector.transform.position = projectorPos;
		}




		// Minimum XZ corner of the bounds. For center (50, 30) and extents (100, 50), the origin
		// is (-50, -20).
		regionMapData.zoneOrigin = new Vector2(-regionMapData.mapBounds.extents.x + regionMapData.mapBounds.center.x, -regionMapData.mapBounds.extents.z + regionMapData.mapBounds.center.z);
		regionMapData.zoneSize = new Vector2(regionMapData.mapBounds.size.x, regionMapData.mapBounds.size.z);
	}

    /// <summary>
    /// Calculates gameobject units bounds.
    /// </summary>
    /// <param name="zone">Unity <see cref="GameObject"/></param>
    /// <returns>Returns result as Unity <see cref="Bounds"/>.</returns>
	private Bounds CalculateBounds(GameObject zone)
	{
		Bounds result			= new Bounds(Vector3.zero, Vector3.zero);

		Renderer[] rendererList = zone.GetComponentsInChildren<Renderer>();
		MeshFilter[] filterList = zone.GetComponentsInChildren<MeshFilter>();
		Quaternion originalzoneRotation = zone.transform.rotation;

		// we don't want to get the displaced bounds from a level using baked static geometry
		// we use the naive approach in this case using the world space bounds
		if (rendererList.Length > 0 && rendererList[0].isPartOfStaticBatch)
			originalzoneRotation = Quaternion.Euler(0,0,0);

		if(colliderBased)
		{
			BoxCollider zoneCollider = zone.GetComponent<BoxCollider>();
			if(zoneCollider)
			{
				// BoxCollider.bounds is a world-space axis-aligned box, so the zone is unrotated
				// first to get extents in its own frame rather than the box enclosing the rotated
				// collider.
				if(!(rendererList.Length > 0 && rendererList[0].isPartOfStaticBatch))
					zone.transform.rotation = Quaternion.Euler(0,0,0);
				result = zoneCollider.bounds ;
				// Restores the rotation captured above, which is identity in the static-batched
				// case.
				zone.transform.rotation = originalzoneRotation;
			}
			else
			{
				Debug.LogError("No collider attached");
			}
			return result;
		}

		// create a new system to calulcate our bounds
		result = new Bounds(Vector3.zero, Vector3.zero);
		if (rendererList.Length > 0 && rendererList[0].isPartOfStaticBatch)
		{
			result = rendererList[0].bounds;
			for (int i = 1; i < rendererList.Length; ++i)
			{
				result.Encapsulate(rendererList[i].bounds);
			}
			
			return result;
		}

		// set rotation to the displaced's pivot and calculate the bounds by circumventing the meshes in realtime
		zone.transform.rotation = Quaternion.Euler(0,0,0);
		for (var filterListIndex = 0; filterListIndex < filterList.Length; filterListIndex++)
		{
			Mesh meshCach = filterList[filterListIndex].sharedMesh;
			Vector3 meshPosition = filterList[filterListIndex].gameObject.transform.position;
			Vector3 meshScale = filterList[filterListIndex].gameObject.transform.lossyScale;
			Quaternion meshRotation = filterList[filterListIndex].gameObject.transform.rotation;
			
			if (meshCach == null)
				continue;
			
			int vertexCount = meshCach.vertexCount;
			
			for (int i = 0; i < vertexCount; ++i)
			{
				// The first vertex of the first mesh seeds a zero-size box; every later vertex
				// grows it.
				if (filterListIndex == 0 && i == 0)
				{
					// Scale is applied before rotation, then the world position is added, which
					// matches the child's transform order of scale, rotate, translate.
					result = new Bounds(meshPosition + meshRotation * Vector3.Scale(meshScale, meshCach.vertices[i]), Vector3.zero);
				}
				else
				{
					result.Encapsulate(meshPosition + meshRotation * Vector3.Scale(meshScale, meshCach.vertices[i]));
				}
			}
		}
		
		// return to original rotation, bounds calculated! :)
		zone.transform.rotation = originalzoneRotation;

		// 1-2-3 done, return the result
		return result;
	}
}
