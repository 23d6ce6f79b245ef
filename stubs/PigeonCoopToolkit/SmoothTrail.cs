// Stand-in for Pigeon Coop Toolkit's SmoothTrail (PigeonCoopToolkit.Effects.Trails): a trail that
// lays its points closer together than the base one. It keeps the points and draws nothing.
namespace PigeonCoopToolkit.Effects.Trails
{
	public class SmoothTrail : TrailRenderer_Base
	{
		protected override float MinVertexDistance
		{
			get { return 0.05f; }
		}
	}
}
