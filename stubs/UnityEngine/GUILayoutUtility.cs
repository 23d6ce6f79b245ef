// Stand-in for the Unity engine's GUILayoutUtility (UnityEngine): nothing is laid out, so the last rect is the
// engine's placeholder rect.
namespace UnityEngine
{
	public static class GUILayoutUtility
	{
		public static Rect GetLastRect()
		{
			return new Rect(0f, 0f, 1f, 1f);
		}
	}
}
