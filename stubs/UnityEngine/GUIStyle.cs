// Stand-in for the Unity engine's GUIStyle (UnityEngine): how an IMGUI control would look; held, never drawn.
namespace UnityEngine
{
	public class GUIStyle
	{
		public GUIStyle()
		{
			name = "";
			margin = new RectOffset();
		}

		// A fresh empty style each time, so changing it changes no other control.
		public static GUIStyle none
		{
			get { return new GUIStyle(); }
		}

		public string name { get; set; }

		public TextAnchor alignment { get; set; }

		public bool wordWrap { get; set; }

		public RectOffset margin { get; set; }
	}
}
