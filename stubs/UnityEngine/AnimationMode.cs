// Stand-in for the AnimationMode enum the cutscene key frames name (UnityEngine): how a key frame starts its clip.
// NONE stays 0 (the default of a new key frame); PLAY and CROSSFADE rank above INSTANT_ANIMATION.
namespace UnityEngine
{
	public enum AnimationMode
	{
		NONE = 0,
		INSTANT_ANIMATION = 1,
		PLAY = 2,
		CROSSFADE = 3
	}
}
