// Stand-in for the Unity engine's immediate-mode GUI (UnityEngine): draws nothing and is never clicked. Buttons
// return false, sliders, toggles and text fields return the value given, scroll views the position given; the
// colour, matrix and skin settings are held.
namespace UnityEngine
{
	public static class GUI
	{
		private static GUISkin s_Skin;

		static GUI()
		{
			color = Color.white;
			backgroundColor = Color.white;
			contentColor = Color.white;
			matrix = Matrix4x4.identity;
			enabled = true;
		}

		public static Color color { get; set; }

		public static Color backgroundColor { get; set; }

		public static Color contentColor { get; set; }

		public static Matrix4x4 matrix { get; set; }

		public static bool enabled { get; set; }

		public static bool changed { get; set; }

		public static int depth { get; set; }

		// Setting null goes back to the default skin.
		public static GUISkin skin
		{
			get
			{
				if (s_Skin == null)
				{
					s_Skin = new GUISkin();
					s_Skin.name = "DefaultSkin";
				}
				return s_Skin;
			}
			set { s_Skin = value; }
		}

		public static void Label(Rect position, string text)
		{
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
		}

		public static void Label(Rect position, Texture image)
		{
		}

		public static void Box(Rect position, string text)
		{
		}

		public static void Box(Rect position, string text, GUIStyle style)
		{
		}

		public static bool Button(Rect position, string text)
		{
			return false;
		}

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			return false;
		}

		public static bool Button(Rect position, Texture image)
		{
			return false;
		}

		public static bool Toggle(Rect position, bool value, string text)
		{
			return value;
		}

		public static string TextField(Rect position, string text)
		{
			return text;
		}

		public static string TextArea(Rect position, string text)
		{
			return text;
		}

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			return value;
		}

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb)
		{
			return value;
		}

		public static float VerticalSlider(Rect position, float value, float topValue, float bottomValue)
		{
			return value;
		}

		public static void DrawTexture(Rect position, Texture image)
		{
		}

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
		{
			return scrollPosition;
		}

		public static void EndScrollView()
		{
		}

		public static void BeginGroup(Rect position)
		{
		}

		public static void EndGroup()
		{
		}
	}
}
