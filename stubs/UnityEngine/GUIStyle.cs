// Stand-in for the Unity engine's GUIStyle (UnityEngine): how an IMGUI control would look; held, never drawn.
namespace UnityEngine
{
	public class GUIStyle
	{
		public GUIStyle()
		{
			name = "";
			margin = new RectOffset();
			padding = new RectOffset();
		}

		public GUIStyle(GUIStyle other)
			: this()
		{
			if (other != null)
			{
				name = other.name;
				alignment = other.alignment;
				wordWrap = other.wordWrap;
				fontSize = other.fontSize;
				richText = other.richText;
				font = other.font;
				margin = other.margin;
				padding = other.padding;
			}
		}

		// A fresh empty style each time, so changing it changes no other control.
		public static GUIStyle none
		{
			get { return new GUIStyle(); }
		}

		public string name { get; set; }

		public TextAnchor alignment { get; set; }

		public bool wordWrap { get; set; }

		public int fontSize { get; set; }

		public bool richText { get; set; }

		public Font font { get; set; }

		public RectOffset margin { get; set; }

		public RectOffset padding { get; set; }

		public static implicit operator GUIStyle(string str)
		{
			GUIStyle s = new GUIStyle();
			s.name = str;
			return s;
		}
	}
}
