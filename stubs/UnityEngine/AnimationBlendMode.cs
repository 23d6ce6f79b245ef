// Stand-in for the Unity engine's AnimationBlendMode (UnityEngine): how an AnimationState mixes with the others.
namespace UnityEngine
{
	public enum AnimationBlendMode
	{
		Blend = 0,
		Additive = 1
	}
}
