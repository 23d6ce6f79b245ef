// Stand-in for DOTween (DG.Tweening): how a looping tween starts its next pass. Restart jumps back
// to the start, Yoyo plays the next pass backwards.
namespace DG.Tweening
{
	public enum LoopType
	{
		Restart,
		Yoyo
	}
}
