// Stand-in for the Unity engine's GUILayoutOption (UnityEngine): one layout request (width, height, ...), held.
namespace UnityEngine
{
	public sealed class GUILayoutOption
	{
		internal GUILayoutOption(string kind, object value)
		{
			this.value = value;
		}

		internal object value { get; private set; }
	}
}
