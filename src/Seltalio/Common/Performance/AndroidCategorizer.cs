using UnityEngine;

namespace Seltalio.Common.Performance
{
	/// <summary>
	/// Rates the device by its graphics score in the performance table: score is the table's GPU
	/// score for this device model (-1 when the model is not listed), category the quality preset
	/// that score earns with the thresholds of the device manager asset ("Unknown" when the model
	/// is not listed).
	/// </summary>
	public static class AndroidCategorizer
	{
		private const string UNKNOWN = "Unknown";

		public static int score
		{
			get
			{
				DeviceRecord record = MobileDeviceManager.FindPerformanceRecord(SystemInfo.deviceModel);
				return record != null ? record.gpuScore : -1;
			}
		}

		public static string category
		{
			get
			{
				MobileDeviceManager.PresetType type;
				return MobileDeviceManager.TryRateByPerformanceTable(SystemInfo.deviceModel, out type) ? type.ToString() : UNKNOWN;
			}
		}
	}
}
