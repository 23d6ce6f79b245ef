using UnityEngine;

namespace ParkourMechanics
{
	/// <summary>
	/// Decides, once a frame, whether the hero starts a parkour move. A move starts when the way
	/// ahead is blocked (the feet-to-near segment of the collider march is not clear, or the near
	/// column rises above the feet) while the hero is near a parkour probe or touches parkour
	/// geometry. The move is the probe's preferred one when it names one of the moves, else the
	/// first move whose columnChecks segments (the march's visibility bits: 2 feet to near step, 4
	/// near to far step) are all clear. Moves are authored around this object; parkourMove is the
	/// chosen move placed in the world.
	/// </summary>
	public class Parkour : MonoBehaviour
	{
		private const int FEET_TO_NEAR_SEGMENT = 2;

		public ParkourData.Move[] moves = new ParkourData.Move[0];

		public bool parkourEvent { get; private set; }

		public ParkourData.Move parkourMove { get; private set; }

		private ParkourData.FootLand _nextFoot = ParkourData.FootLand.RIGHT_FOOT;

		public void UpdateOnce(PlayerColliderMarch march, ParkourProbe probe)
		{
			parkourEvent = false;
			parkourMove = null;

			if (march == null || moves == null || moves.Length == 0)
			{
				return;
			}
			if (probe == null && !march.TouchingParkourTags)
			{
				return;
			}
			bool blocked = (march.visibility & FEET_TO_NEAR_SEGMENT) == 0 || march.GetColumnPoint(1) > march.GetColumnPoint(0);
			if (!blocked)
			{
				return;
			}

			ParkourData.Move template = ChooseMove(march, probe);
			if (template == null)
			{
				return;
			}

			parkourMove = PlaceInWorld(template);
			parkourMove.SetNextAnimation(_nextFoot);
			_nextFoot = _nextFoot == ParkourData.FootLand.RIGHT_FOOT ? ParkourData.FootLand.LEFT_FOOT : ParkourData.FootLand.RIGHT_FOOT;
			parkourEvent = true;
		}

		private ParkourData.Move ChooseMove(PlayerColliderMarch march, ParkourProbe probe)
		{
			if (probe != null && !string.IsNullOrEmpty(probe.preferredMove))
			{
				foreach (ParkourData.Move move in moves)
				{
					if (move != null && move.name == probe.preferredMove)
					{
						return move;
					}
				}
			}
			foreach (ParkourData.Move move in moves)
			{
				if (move != null && (march.visibility & move.columnChecks) == move.columnChecks)
				{
					return move;
				}
			}
			return null;
		}

		private ParkourData.Move PlaceInWorld(ParkourData.Move template)
		{
			return new ParkourData.Move
			{
				name = template.name,
				animationName = template.animationName,
				sounds = template.sounds,
				blendType = template.blendType,
				speedMultiplier = template.speedMultiplier,
				allowPlayerControl = template.allowPlayerControl,
				columnChecks = template.columnChecks,
				startPosition = transform.TransformPoint(template.startPosition),
				midPosition = transform.TransformPoint(template.midPosition),
				endPosition = transform.TransformPoint(template.endPosition),
				yPositionCurve = template.yPositionCurve
			};
		}
	}
}
