// Stand-in for the Unity engine's Screen (UnityEngine): a 1280x720 landscape screen at 160 dpi by
// default; SetResolution changes the size it reports.
namespace UnityEngine
{
	public static class Screen
	{
		private static int s_Width = 1280;
		private static int s_Height = 720;

		public static int width
		{
			get { return s_Width; }
		}

		public static int height
		{
			get { return s_Height; }
		}

		public static float dpi { get; set; } = 160f;

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			if (width > 0 && height > 0)
			{
				s_Width = width;
				s_Height = height;
			}
		}
	}
}
