// Stand-in for the Unity engine's Profiler (UnityEngine): the managed heap size the process reports.
namespace UnityEngine
{
	public static class Profiler
	{
		public static uint usedHeapSize
		{
			get { return (uint)System.Math.Min(System.GC.GetTotalMemory(false), uint.MaxValue); }
		}
	}
}
