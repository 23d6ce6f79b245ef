using System;
using Seltalio.data.strings;

namespace Seltalio.data
{
	/// <summary>
	/// One piece of a guardian's skeleton, carried by the hero until it is delivered to its throne.
	/// </summary>
	[Serializable]
	public class Relic
	{
		/// <summary>
		/// Stored as a number in the profile, where 0 means no relic.
		/// </summary>
		public enum Piece
		{
			None,
			Torso,
			LeftLeg,
			RightLeg,
			LeftArm,
			RightArm,
			Weapon,
			Skull
		}

		public string skeletonId;
		public Piece piece;

		public Relic(string skeletonId, Piece piece)
		{
			this.skeletonId = skeletonId;
			this.piece = piece;
		}

		public string displayName
		{
			get { return GetDisplayName(skeletonId, piece); }
		}

		/// <summary>
		/// Relics are named by their piece; every guardian's pieces share the same names.
		/// </summary>
		public static string GetDisplayName(string skeletonId, Piece piece)
		{
			switch (piece)
			{
				case Piece.Torso:
					return Strings.Relic.Relic_Torso;
				case Piece.LeftLeg:
					return Strings.Relic.Relic_LeftLeg;
				case Piece.RightLeg:
					return Strings.Relic.Relic_RightLeg;
				case Piece.LeftArm:
					return Strings.Relic.Relic_LeftArm;
				case Piece.RightArm:
					return Strings.Relic.Relic_RightArm;
				case Piece.Weapon:
					return Strings.Relic.Relic_Weapon;
				case Piece.Skull:
					return Strings.Relic.Relic_Skull;
				default:
					return Strings.Relic.Relic_Name;
			}
		}

		/// <summary>
		/// Two relics are equal when they are the same piece of the same skeleton.
		/// </summary>
		public override bool Equals(object obj)
		{
			Relic other = obj as Relic;
			return other != null && other.skeletonId == skeletonId && other.piece == piece;
		}

		public override int GetHashCode()
		{
			return (skeletonId ?? string.Empty).GetHashCode() ^ (int)piece;
		}
	}
}
