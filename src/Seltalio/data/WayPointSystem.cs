/*
 * Builds waypoint data for an area from a Resources prefab at
 * "LevelSpawnData/<area>/<area>_waypoints", one WayPoint per WayPointController found in it.
 * LoadWayPoints keeps the current area's set in the static waypoints list, instantiates the prefab
 * under the persistent root and links instance controllers to that data by index; CleanWayPoints
 * destroys the instance. Zone-based lookups rebuild fresh WayPoint objects from the prefab on
 * every call, while the name-only lookup searches the loaded list. The extension methods filter or
 * sort lists in place. WayPoint keeps its activated and discovered flags in the hero profile,
 * keyed by area name plus waypoint name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Seltalio.Common.Extensions;
using Seltalio.data.strings;
using UnityEngine;

namespace Seltalio.data
{
	public static class WayPointData
	{
		/// <summary>
		/// LoadWayPoints assigns a new list here, so a reference kept from an earlier load points
		/// at the old list object.
		/// </summary>
		public static List<WayPoint> waypoints = new List<WayPoint>();
		/// <summary>
		/// Instantiated prefab for the currently loaded area, or null when none has been loaded.
		/// </summary>
		private static GameObject _waypointsRoot = null;

        /// <summary>
        /// A missing prefab gives an empty list and a null prefab. The prefab is returned so
        /// LoadWayPoints can instantiate the same asset, whose controllers come out in the order of
        /// the result list.
        /// </summary>
        public static List<WayPoint> GetWaypointList(string areaName, out GameObject prefab)
        {
            var result = new List<WayPoint>();

	        prefab =
	        Resources.Load<GameObject>("LevelSpawnData/" + areaName + "/" + areaName + "_waypoints");

	        // If the prefab couldn't be loaded, then the area doesn't have an updated Waypoints prefab, so exit early.
	        if (prefab == null)
			{
	            return result;
	        }

            // Passing true includes inactive children, so disabled waypoints still get entries and
            // the index pairing in LoadWayPoints stays aligned.
            var waypointControllers = prefab.GetComponentsInChildren<WayPointController>(true).ToList();

            for (int i = 0; i < waypointControllers.Count; i++)
            {
                var waypointsTransform = waypointControllers[i].transform;

                var wayPoint = new WayPoint
                {
                    name = waypointsTransform.gameObject.name,
                    corruptionState = InGameEntity.NOT_CORRUPTED,
                    displayName =
                        !string.IsNullOrEmpty(waypointControllers[i].nameKey)
                            ? waypointControllers[i].nameKey.Translate()
                            : string.Empty,
                    areaName = areaName,
                    position = waypointsTransform.position,
                    eulerAngles = waypointsTransform.eulerAngles,
                    rotation = waypointsTransform.rotation,
                    location = waypointControllers[i].waypoint.location
                };

                var waypoint = wayPoint;
                // Stamps the location with the controller's id so it names this waypoint's spawn
                // point.
                waypoint.location.spawnPointId = waypointControllers[i].id;

                result.Add(waypoint);
            }

	        return result;
        }

        public static List<WayPoint> GetWaypointList(string areaName)
        {
            GameObject prefab;
            return GetWaypointList(areaName, out prefab);
        }

        /// <summary>
        /// Returns the waypoints of the given zone that lie in the given region.
        /// </summary>
        public static List<WayPoint> FindWaypointsForRegion( Seltalio.data.Zone.ZoneId zoneId, Seltalio.data.Zone.RegionId regionId ) {
            var result = new List<WayPoint>();

            // The internal zone name is the Resources folder name. Every call reloads the prefab,
            // so the results are new objects without a wayPointController link and are separate
            // from the loaded waypoints list.
            string areaName = Seltalio.data.Zone.GetZoneInternalName( zoneId );

            var allWayPoints =  GetWaypointList( areaName );
            
            foreach ( var wayPoint in allWayPoints ) {
                if ( wayPoint.location.regionId == regionId ) {
                    result.Add(wayPoint);   
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the first waypoint with a matching name, or null when none matches or the area
        /// has no prefab.
        /// </summary>
        public static WayPoint FindWaypointByName( Seltalio.data.Zone.ZoneId zoneId, string name ) {

            string areaName = Seltalio.data.Zone.GetZoneInternalName( zoneId );

            var allWayPoints =  GetWaypointList( areaName );

            foreach ( var wayPoint in allWayPoints ) {
                if ( wayPoint.name == name ) {
                    return wayPoint;
                }
            }

            return null;
        }


        public static string GetDisplayName( Zone.ZoneId zoneId, string name ) {
            var wayPoint = FindWaypointByName( zoneId, name );
            if ( wayPoint != null ) {
                return wayPoint.displayName;
            } else {
                // Shown only when no waypoint is found. A found waypoint without a nameKey returns
                // an empty string instead.
                return "[No Name Defined]";
            }
        }

        /// <summary>
        /// Searches only the list filled by LoadWayPoints, so it finds linked instances from the
        /// loaded area only and returns null for other areas.
        /// </summary>
        public static WayPoint FindWaypointByName(string name)
        {
            foreach (var waypoint in waypoints)
            {
                if (waypoint.name == name)
                {
                    return waypoint;
                }
            }
            return null;
        }

	    public static void RemoveUndiscovered(this List<WayPoint> waypointList)
        {
            // Walks backwards so that RemoveAt never shifts an entry that has not been checked
            // yet. Only waypoints that are both activated and discovered in the hero profile are
            // kept.
            for (int i = waypointList.Count - 1; i >= 0; i--)
            {
                if (!waypointList[i].activated || !waypointList[i].discovered)
                {
                    waypointList.RemoveAt(i);
                }
            }
        }

	    public static void FilterForRegion(this List<WayPoint> waypointList, Zone.RegionId regionId)
	    {
		    // Same backward removal; keeps only waypoints whose location is in the given region.
		    for (int i = waypointList.Count - 1; i >= 0; i--)
		    {
			    if (waypointList[i].location.regionId != regionId)
			    {
				    waypointList.RemoveAt(i);
			    }
		    }
	    }

        public static void SortByDistance(this List<WayPoint> waypointList, Vector3 referencePosition)
        {
            // Compares squared distances, which keeps the same order as true distances: lengths 3
            // and 4 compare as 9 and 16. List.Sort is unstable, so waypoints at equal distance may
            // swap.
            waypointList.Sort((a, b) =>
                {
                    float aDist = Vector3.SqrMagnitude(referencePosition - a.position);
                    float bDist = Vector3.SqrMagnitude(referencePosition - b.position);
                    return aDist.CompareTo(bDist);
                });
        }

		/// <summary>
		/// Loads the way point prefab for a specific area to the persistent root.
		/// </summary>
		/// <param name='areaName'>
		/// Area name (e.g. Catacombs, Cathedral)
		/// </param>
		public static void LoadWayPoints(string areaName)
		{
			// Destroy the game object for previously loaded waypoints (if any).
			if (_waypointsRoot != null)
			{
				_waypointsRoot.Destroy();
				_waypointsRoot = null;
			}
			
			// Emptying the old list first means holders of the old reference see no waypoints
			// instead of the previous area's.
			waypoints.Clear();

            GameObject prefab;

            waypoints = GetWaypointList(areaName, out prefab);

            // When the area has no prefab, waypoints stays empty and nothing is instantiated.
            if (prefab == null)
            {
                return;
            }

            _waypointsRoot = UnityEngine.Object.Instantiate<GameObject>(prefab);

            // Link each instantiated controller with its waypoint data.
            if (_waypointsRoot != null)
            {
                var waypointControllersLoaded = _waypointsRoot.GetComponentsInChildren<WayPointController>(true).ToList();
                for (int i = 0; i < waypointControllersLoaded.Count; i++)
                {
                    var waypointsController = waypointControllersLoaded[i];

                    // Pairs by index, which relies on this instance listing controllers in the
                    // same order as the prefab scan above. Both scans include inactive children,
                    // so an inactive controller keeps its place in the pairing.
                    waypointsController.waypoint = waypoints[i];
                    // Back-reference so the data can reach its scene controller.
                    waypointsController.waypoint.wayPointController = waypointsController;
                }
            }
			
            if (_waypointsRoot == null)
            {
                return;
            }

            _waypointsRoot.transform.parent = GameController.persistentRoot.transform;
            _waypointsRoot.transform.Reset();
		}
		
		/// <summary>
		/// Cleans up the waypoint prefab currently loaded (if any).
		/// </summary>
		public static void CleanWayPoints()
		{
			if (_waypointsRoot != null)
			{
				// Only destroys the instance. The waypoints list and the field are left as they
				// are; Unity's overloaded null check reports the destroyed object as null
				// afterwards.
				UnityEngine.Object.Destroy(_waypointsRoot);
			}
		}
	}

	/// <summary>
	/// Only the non-NonSerialized fields, name and displayName, are serialized from this class.
	/// Area, transform data and the controller link are rebuilt from the prefab.
	/// </summary>
	[Serializable]
	public class WayPoint : InGameEntity
	{
		[NonSerialized]
		private EnemyData.Tribe tribe;
		[NonSerialized]
		public bool hidden;
		[NonSerialized]
		public WayPointController wayPointController;
		[NonSerialized]
		public string areaName;

		public string name = string.Empty;

		public string displayName = string.Empty;

		[NonSerialized]
		public Vector3 position = Vector3.zero;
		[NonSerialized]
		public Vector3 eulerAngles = Vector3.zero;
		[NonSerialized]
		public Quaternion rotation = Quaternion.identity;

		[NonSerialized] 
		private string _cachedWaypointId = string.Empty;

		/// <summary>
		/// Concatenates areaName and name with no separator, e.g. "Crypt" + "Gate1" gives
		/// "CryptGate1". It is cached on first read, so later changes to either field don't change
		/// the id.
		/// </summary>
		private string _waypointId
		{
			get
			{
				if (_cachedWaypointId.IsNullOrEmpty())
				{
					_cachedWaypointId = areaName + name;
				}

				return _cachedWaypointId;
			}
		}

		/// <summary>
		/// Backed by the profile's activatedWaypoints collection. The setter adds only when the id
		/// is absent and removes only when present, so setting the same value twice changes
		/// nothing.
		/// </summary>
		public bool activated
		{
			get
			{
				return Hero.playerProfile.activatedWaypoints.Contains(_waypointId);
			}

			set
			{
				if (value)
				{
					if (!Hero.playerProfile.activatedWaypoints.Contains(_waypointId))
					{
						Hero.playerProfile.activatedWaypoints.Add(_waypointId);
					}
				}
				else
				{
					if (Hero.playerProfile.activatedWaypoints.Contains(_waypointId))
					{
						Hero.playerProfile.activatedWaypoints.Remove(_waypointId);
					}
				}	
			}
		}

		/// <summary>
		/// Same pattern as activated, backed by discoveredWaypoints.
		/// </summary>
		public bool discovered
		{
			get
			{
				return Hero.playerProfile.discoveredWaypoints.Contains(_waypointId);
			}

			set
			{
				if (value)
				{
					if (!Hero.playerProfile.discoveredWaypoints.Contains(_waypointId))
					{
						Hero.playerProfile.discoveredWaypoints.Add(_waypointId);
					}
				}
				else
				{
					if (Hero.playerProfile.discoveredWaypoints.Contains(_waypointId))
					{
						Hero.playerProfile.discoveredWaypoints.Remove(_waypointId);
					}
				}
			}
		}

		/// <summary>
		/// The name matters only when the base comparison gives 0 and other is a WayPoint. An equal
		/// name keeps 0, and any different name gives -1 whichever name would sort first.
		/// </summary>
		protected override int CompareToValues (InGameEntity other)
		{
			var result = base.CompareToValues (other);
			if (result == 0 && other is WayPoint)
			{
				var otherWayPoint = (WayPoint)other;
				var equal = (this.name == otherWayPoint.name);
				if (equal)
				{
					result = 0;
				}
				else
				{
					result = -1;
				}
			}
			return result;
		}
	}
}
