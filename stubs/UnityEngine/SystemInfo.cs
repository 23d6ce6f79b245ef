// Stand-in for the Unity engine's SystemInfo (UnityEngine): a plausible mid-range phone.
namespace UnityEngine
{
	public static class SystemInfo
	{
		/// <summary>
		/// A fixed 2048 MB that can be set; Unity reports the device's real memory and has no
		/// setter.
		/// </summary>
		public static int systemMemorySize { get; set; } = 2048;

		public static string deviceName { get; set; } = "Stand-in Device";

		public static string deviceModel { get; set; } = "Stand-in Phone 1";

		public static string operatingSystem
		{
			get { return System.Runtime.InteropServices.RuntimeInformation.OSDescription; }
		}

		public static string processorType
		{
			get { return System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture + " x" + System.Environment.ProcessorCount; }
		}

		public static string graphicsDeviceName { get; set; } = "Stand-in GPU (draws nothing)";
	}
}
