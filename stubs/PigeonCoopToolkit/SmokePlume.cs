// Stand-in for Pigeon Coop Toolkit's SmokePlume (PigeonCoopToolkit.Effects.Trails): a trail whose
// points drift with ConstantForce (units a second) after they are laid, as smoke does. It keeps the
// points and draws nothing.
using UnityEngine;

namespace PigeonCoopToolkit.Effects.Trails
{
	public class SmokePlume : TrailRenderer_Base
	{
		public Vector3 ConstantForce = Vector3.up * 0.5f;

		protected override void Update()
		{
			base.Update();
			Vector3 drift = ConstantForce * Time.deltaTime;
			foreach (TrailPoint point in Points)
			{
				point.Position += drift;
			}
		}
	}
}
