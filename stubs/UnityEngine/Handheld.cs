// Stand-in for the Unity engine's Handheld (UnityEngine): phone features. A full-screen movie plays
// nothing; the call returns at once, as when the movie is skipped.
namespace UnityEngine
{
	public static class Handheld
	{
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
		{
			Debug.Log("Handheld.PlayFullScreenMovie: " + path + " (not played)");
			return true;
		}
	}
}
