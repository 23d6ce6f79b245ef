// Stand-in for the Unity engine's FullScreenMovieScalingMode (UnityEngine), for Handheld.PlayFullScreenMovie.
namespace UnityEngine
{
	public enum FullScreenMovieScalingMode
	{
		None = 0,
		AspectFit = 1,
		AspectFill = 2,
		Fill = 3,
	}
}
