using System.Collections.Generic;
using DG.Tweening;
using Seltalio.Common.Extensions;
using Seltalio.data;
using UnityEngine;
/// <summary>
/// ScriptableObject that holds spawn location for each tutorial, as well as the settings for the staging area (special
/// area that allows each tutorial to set the hero and the GameCamera in a specific position / rotation before the
/// tutorial starts).
/// </summary>
public class TutorialSpawnPointData : ScriptableObject
{
	/// <summary>
	/// Each spawn point contains the merged settings needed both for the staging and for actually starting the tutorial,
	/// to simplify the editor script.
	/// </summary>
	[System.Serializable]
	public class TutorialSpawnPoint
	{
		/// <summary>
		/// The tutorial this spawn point is for.
		/// </summary>
		public TutorialManager.TutorialId tutorialId;
		/// <summary>
		/// Zone the tutorial spawn belongs to; entries that don't set it fall back to OuterSanctum.
		/// </summary>
		public Zone.ZoneId zone = Zone.ZoneId.OuterSanctum;
		public Vector3 position;
		/// <summary>
		/// Euler angles in degrees rather than a quaternion, so the values stay editable in the
		/// inspector.
		/// </summary>
		public Vector3 rotation;
		/// <summary>
		/// Pose applied in the staging area before the tutorial starts, kept separate from the
		/// start position above.
		/// </summary>
		public TutorialStagingSettings beforeTutorialStart;
	}

	[System.Serializable]
	public class TutorialStagingSettings
	{
		public Vector3 heroPosition;
		public Vector3 heroRotation;
		public Vector3 gameCameraPosition;
		public Vector3 gameCameraRotation;
	}

    /// <summary>
    /// Looked up by tutorialId; an empty list means no tutorial has a spawn point.
    /// </summary>
    public List<TutorialSpawnPoint> tutorialSpawnPoints = new List<TutorialSpawnPoint>();
}
