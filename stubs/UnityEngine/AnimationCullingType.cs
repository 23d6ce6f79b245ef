// Stand-in for the Unity engine's AnimationCullingType (UnityEngine): when an off-screen Animation still runs.
namespace UnityEngine
{
	public enum AnimationCullingType
	{
		AlwaysAnimate = 0,
		BasedOnRenderers = 1,
		BasedOnClipBounds = 2,
		BasedOnUserBounds = 3
	}
}
