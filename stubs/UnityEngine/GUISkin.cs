// Stand-in for the Unity engine's GUISkin (UnityEngine): the styles of the IMGUI controls, held.
namespace UnityEngine
{
	public class GUISkin : Object
	{
		public GUISkin()
		{
			box = Named("box");
			label = Named("label");
			window = Named("window");
		}

		public GUIStyle box { get; set; }

		public GUIStyle label { get; set; }

		public GUIStyle window { get; set; }

		private static GUIStyle Named(string n)
		{
			GUIStyle s = new GUIStyle();
			s.name = n;
			return s;
		}
	}
}
