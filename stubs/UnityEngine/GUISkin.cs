// Stand-in for the Unity engine's GUISkin (UnityEngine): the styles of the IMGUI controls, held.
namespace UnityEngine
{
	public class GUISkin : Object
	{
		public GUISkin()
		{
			box = Named("box");
			label = Named("label");
			button = Named("button");
			window = Named("window");
			textField = Named("textfield");
			textArea = Named("textarea");
			toggle = Named("toggle");
			horizontalSlider = Named("horizontalslider");
			horizontalSliderThumb = Named("horizontalsliderthumb");
			verticalSlider = Named("verticalslider");
			verticalSliderThumb = Named("verticalsliderthumb");
			scrollView = Named("scrollview");
		}

		public GUIStyle box { get; set; }

		public GUIStyle label { get; set; }

		public GUIStyle button { get; set; }

		public GUIStyle window { get; set; }

		public GUIStyle textField { get; set; }

		public GUIStyle textArea { get; set; }

		public GUIStyle toggle { get; set; }

		public GUIStyle horizontalSlider { get; set; }

		public GUIStyle horizontalSliderThumb { get; set; }

		public GUIStyle verticalSlider { get; set; }

		public GUIStyle verticalSliderThumb { get; set; }

		public GUIStyle scrollView { get; set; }

		private static GUIStyle Named(string n)
		{
			GUIStyle s = new GUIStyle();
			s.name = n;
			return s;
		}
	}
}
