// Stand-in for the Unity engine's Caching (UnityEngine): the download cache, which the stand-in does not keep.
namespace UnityEngine
{
	public static class Caching
	{
		public static bool CleanCache()
		{
			return true;
		}
	}
}
