// Stand-in for the Unity engine's LightmapSettings (UnityEngine): the scene's lightmaps and light probes, held and
// returned (the getter gives a copy of the array, as the engine does).
namespace UnityEngine
{
	public static class LightmapSettings
	{
		private static LightmapData[] s_Lightmaps = new LightmapData[0];

		public static LightmapData[] lightmaps
		{
			get { return (LightmapData[])s_Lightmaps.Clone(); }
			set { s_Lightmaps = value != null ? (LightmapData[])value.Clone() : new LightmapData[0]; }
		}

		public static LightProbes lightProbes { get; set; }

		public static LightmapsMode lightmapsMode { get; set; }
	}
}
