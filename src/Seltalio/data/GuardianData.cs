using System;
using System.Collections.Generic;
using Seltalio.data.strings;
using Seltalio.UI;
using UnityEngine;

namespace Seltalio.data
{
	/// <summary>
	/// The guardians whose skeletons the hero rebuilds from relics, in story order.
	/// </summary>
	public class GuardianData : ScriptableObject
	{
		/// <summary>
		/// A skeleton is complete with one of each relic piece.
		/// </summary>
		private const int PIECES_PER_SKELETON = 7;

		[Serializable]
		public class Guardian
		{
			/// <summary>
			/// The skeleton id that relics name.
			/// </summary>
			public string id = string.Empty;
			public string localizationKey = string.Empty;
			public Zone.ZoneId zoneId;
			/// <summary>
			/// The tower room holding the guardian's throne.
			/// </summary>
			public Zone.RegionId roomRegionId;
			public Vector3 position;
			/// <summary>
			/// Where the hero stands to place a relic on the throne.
			/// </summary>
			public Vector3 playerSpawnPosition;

			[NonSerialized]
			private List<Relic.Piece> _piecesWithoutProfile;

			public string localizedName
			{
				get { return StringDB.Translate(localizationKey); }
			}

			/// <summary>
			/// The pieces already placed on the throne. They live in the player profile, so the list
			/// is the profile's own and changes to it are saved with the profile.
			/// </summary>
			public List<Relic.Piece> skeletonPieces
			{
				get
				{
					PlayerProfile profile = Hero.playerProfile;
					if (profile == null)
					{
						return _piecesWithoutProfile ?? (_piecesWithoutProfile = new List<Relic.Piece>());
					}

					List<Relic.Piece> pieces;
					if (!profile.guardianRelicPieces.TryGetValue(id, out pieces) || pieces == null)
					{
						pieces = new List<Relic.Piece>();
						profile.guardianRelicPieces[id] = pieces;
					}
					return pieces;
				}
			}
		}

		public List<Guardian> guardians = new List<Guardian>();

		private static GuardianData _datasource;

		/// <summary>
		/// Loaded from Resources on first use.
		/// </summary>
		public static GuardianData datasource
		{
			get
			{
				if (!_datasource)
				{
					_datasource = Resources.Load<GuardianData>(Resource.GetResourcePath(Resource.GUARDIAN_DATA, Resource.Type.Data));
				}
				return _datasource;
			}
		}

		/// <summary>
		/// Null when no guardian has the id.
		/// </summary>
		public Guardian Find(string id)
		{
			return guardians.Find(guardian => guardian.id == id);
		}

		/// <summary>
		/// The first guardian in story order whose skeleton is not complete yet, or null when all
		/// are.
		/// </summary>
		public Guardian GetGuardianBeingAssembled()
		{
			return guardians.Find(guardian => !IsComplete(guardian));
		}

		public int GetTotalAmountOfCompleteSkeletons()
		{
			return guardians.FindAll(IsComplete).Count;
		}

		private static bool IsComplete(Guardian guardian)
		{
			return guardian.skeletonPieces.Count >= PIECES_PER_SKELETON;
		}
	}
}
