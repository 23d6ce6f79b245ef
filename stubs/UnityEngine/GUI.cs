// Stand-in for the Unity engine's immediate-mode GUI (UnityEngine): draws nothing and is never clicked. Buttons
// return false, sliders the value given, scroll views the position given; the colour, matrix and skin settings
// are held.
namespace UnityEngine
{
	public static class GUI
	{
		private static GUISkin s_Skin;

		static GUI()
		{
			color = Color.white;
			backgroundColor = Color.white;
			matrix = Matrix4x4.identity;
		}

		public static Color color { get; set; }

		public static Color backgroundColor { get; set; }

		public static Matrix4x4 matrix { get; set; }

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

		public static void Box(Rect position, string text)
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

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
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
	}
}
