using System;
using UnityEngine;

namespace ParkourMechanics
{
	/// <summary>
	/// The moves the hero can play over parkour geometry: a path of three points followed while the
	/// move's clip plays.
	/// </summary>
	public static class ParkourData
	{
		public enum FootLand
		{
			LEFT_FOOT,
			RIGHT_FOOT
		}

		public enum BlendType
		{
			NORMAL,
			CROSS_FADE,
			ADDITIVE
		}

		[Serializable]
		public class Move
		{
			public string name = string.Empty;

			/// <summary>
			/// One clip per landing foot: the first for the right foot, the second (if any) for the
			/// left.
			/// </summary>
			public string[] animationName = new string[0];

			/// <summary>
			/// The sound of each clip, by the same index.
			/// </summary>
			public SoundType[] sounds = new SoundType[0];

			public BlendType blendType = BlendType.CROSS_FADE;
			public float speedMultiplier = 1f;
			public bool allowPlayerControl;

			/// <summary>
			/// The collider march columns that must be free for the move, as a bit mask.
			/// </summary>
			public int columnChecks;

			public Vector3 startPosition;
			public Vector3 midPosition;
			public Vector3 endPosition;

			/// <summary>
			/// Height taken off the path over the move's progress from 0 to 1.
			/// </summary>
			public AnimationCurve yPositionCurve = new AnimationCurve();

			[NonSerialized]
			public int currentAnim;

			[NonSerialized]
			public float animationTime;

			/// <summary>
			/// Picks the clip for the foot the hero lands on and restarts the move's clock.
			/// </summary>
			public void SetNextAnimation(FootLand foot)
			{
				currentAnim = foot == FootLand.LEFT_FOOT && animationName.Length > 1 ? 1 : 0;
				animationTime = 0f;
			}

			/// <summary>
			/// Null when the move has no clip or the animation does not hold it.
			/// </summary>
			public AnimationState CurrentAnimationState(Animation animation)
			{
				if (animation == null || currentAnim >= animationName.Length)
				{
					return null;
				}
				return animation[animationName[currentAnim]];
			}

			public SoundType GetCurrentSound()
			{
				return currentAnim < sounds.Length ? sounds[currentAnim] : SoundType.NONE;
			}
		}
	}
}
