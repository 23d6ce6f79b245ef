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
		private const string DEVICE_MANAGER_PATH = "Data/MobileDeviceManager";

		public static int score
		{
			get
			{
				DeviceRecord record = FindRecord();
				return record != null ? record.gpuScore : -1;
			}
		}

		public static string category
		{
			get
			{
				DeviceRecord record = FindRecord();
				if (record == null)
				{
					return UNKNOWN;
				}
				MobileDeviceManager manager = Resources.Load<MobileDeviceManager>(DEVICE_MANAGER_PATH);
				if (manager == null)
				{
					manager = ScriptableObject.CreateInstance<MobileDeviceManager>();
				}
				if (record.gpuScore >= manager.highGpuScore)
				{
					return MobileDeviceManager.PresetType.HIGH.ToString();
				}
				if (record.gpuScore >= manager.mediumGpuScore)
				{
					return MobileDeviceManager.PresetType.MEDIUM.ToString();
				}
				if (record.gpuScore >= manager.lowGpuScore)
				{
					return MobileDeviceManager.PresetType.LOW.ToString();
				}
				return MobileDeviceManager.PresetType.SUPER_LOW.ToString();
			}
		}

		private static DeviceRecord FindRecord()
		{
			PerformanceTable table = PerformanceTable.GetInstance();
			string model = SystemInfo.deviceModel;
			if (table == null || table.deviceRecords == null || string.IsNullOrEmpty(model))
			{
				return null;
			}
			foreach (DeviceRecord record in table.deviceRecords)
			{
				if (record != null && string.Equals(record.deviceModel, model, System.StringComparison.OrdinalIgnoreCase))
				{
					return record;
				}
			}
			return null;
		}
	}
}
