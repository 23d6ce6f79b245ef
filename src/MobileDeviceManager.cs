using System;
using UnityEngine;

/// <summary>
/// Chooses the quality preset for the device and holds the settings of the preset in use. The
/// asset at Data/MobileDeviceManager names the DevicePresets asset (the four presets and a list of
/// device models with their preset) and the GPU scores that the performance table is measured
/// against.
/// </summary>
public class MobileDeviceManager : ScriptableObject
{
	/// <summary>
	/// Ordered from cheapest to best: code compares presets by their number, and QualitySwitcher
	/// saves the number in PlayerPrefs.
	/// </summary>
	public enum PresetType
	{
		SUPER_LOW,
		LOW,
		MEDIUM,
		HIGH
	}

	[Serializable]
	public class Preset
	{
		public PresetType useEffectsManager = PresetType.HIGH;
		public bool useImageEffects = true;
		/// <summary>
		/// Scales the fog distances set through RenderSettingsGameProxy; below 1 the fog comes
		/// closer and less of the scene needs drawing.
		/// </summary>
		public float FogMultiplier = 1f;
		public bool useCutscenePreloading = true;
		public PresetType soundQuality = PresetType.HIGH;
		public bool useProFlares = true;
		public PresetType useDetailTerrain = PresetType.HIGH;
		/// <summary>
		/// Scales every LOD switching distance.
		/// </summary>
		public float multiRangeLOD = 1f;
	}

	[Serializable]
	public class DevicePreset
	{
		public string deviceModel = string.Empty;
		public PresetType preset = PresetType.HIGH;
	}

	private const string RESOURCE_PATH = "Data/MobileDeviceManager";
	private const string QUALITY_SETTING_KEY = "CC_QualitySetting";

	public DevicePresets devicePresets;

	/// <summary>
	/// Lowest performance-table GPU score for each preset; a weaker device gets SUPER_LOW.
	/// </summary>
	public int highGpuScore = 2000;
	public int mediumGpuScore = 1000;
	public int lowGpuScore = 400;

	private static MobileDeviceManager _instance;
	private static Preset _settings;
	private static PresetType _currentPresetType = PresetType.HIGH;
	private static string _detectedBy = "default";

	private static MobileDeviceManager instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = Resources.Load<MobileDeviceManager>(RESOURCE_PATH);
			}
			return _instance;
		}
	}

	public static DevicePresets presets
	{
		get { return instance.devicePresets; }
	}

	/// <summary>
	/// The settings in use; null until a preset was detected or applied.
	/// </summary>
	public static Preset settings
	{
		get { return _settings; }
	}

	/// <summary>
	/// The settings in use, detecting the device first when no preset was chosen yet.
	/// </summary>
	public static Preset CurrentSettings
	{
		get
		{
			if (_settings == null)
			{
				AutoDetect();
			}
			return _settings;
		}
	}

	public static PresetType CurrentPresetType
	{
		get
		{
			if (_settings == null)
			{
				AutoDetect();
			}
			return _currentPresetType;
		}
	}

	/// <summary>
	/// The preset the player chose in the quality switcher wins. Otherwise the device model is
	/// looked up in the device list, then in the performance table by GPU score, and last the
	/// memory size decides. Devices with at most 512 MB always get SUPER_LOW and devices with at
	/// most 1024 MB never get HIGH, as in the quality switcher.
	/// </summary>
	public static void AutoDetect()
	{
		PresetType type;
		string model = SystemInfo.deviceModel ?? string.Empty;
		if (PlayerPrefs.HasKey(QUALITY_SETTING_KEY))
		{
			type = (PresetType)Mathf.Clamp(PlayerPrefs.GetInt(QUALITY_SETTING_KEY), (int)PresetType.SUPER_LOW, (int)PresetType.HIGH);
			_detectedBy = "player choice";
		}
		else if (TryFindDevicePreset(model, out type))
		{
			_detectedBy = "device list";
		}
		else if (TryRateByPerformanceTable(model, out type))
		{
			_detectedBy = "performance table";
		}
		else
		{
			type = RateByMemory(SystemInfo.systemMemorySize);
			_detectedBy = "memory size";
		}

		int memory = SystemInfo.systemMemorySize;
		if (memory > 0 && memory <= 512)
		{
			type = PresetType.SUPER_LOW;
		}
		else if (memory > 0 && memory <= 1024 && type == PresetType.HIGH)
		{
			type = PresetType.MEDIUM;
		}
		ApplyPreset(type);
	}

	public static void ApplyPreset(PresetType type)
	{
		DevicePresets all = presets;
		_currentPresetType = type;
		switch (type)
		{
		case PresetType.SUPER_LOW:
			_settings = all.superLowSettings;
			break;
		case PresetType.LOW:
			_settings = all.lowSettings;
			break;
		case PresetType.MEDIUM:
			_settings = all.mediumSettings;
			break;
		default:
			_settings = all.highSettings;
			break;
		}
	}

	public static void TogglePostEffects()
	{
		CurrentSettings.useImageEffects = !CurrentSettings.useImageEffects;
	}

	/// <summary>
	/// The device model, and how its preset was chosen.
	/// </summary>
	public static string GetCurrentDeviceType()
	{
		return SystemInfo.deviceModel + " (" + _detectedBy + ")";
	}

	private static bool TryFindDevicePreset(string model, out PresetType type)
	{
		type = PresetType.HIGH;
		DevicePreset[] presetList = presets.presets;
		if (presetList == null || string.IsNullOrEmpty(model))
		{
			return false;
		}
		foreach (DevicePreset entry in presetList)
		{
			if (entry != null && string.Equals(entry.deviceModel, model, StringComparison.OrdinalIgnoreCase))
			{
				type = entry.preset;
				return true;
			}
		}
		return false;
	}

	internal static bool TryRateByPerformanceTable(string model, out PresetType type)
	{
		type = PresetType.HIGH;
		DeviceRecord record = FindPerformanceRecord(model);
		if (record == null)
		{
			return false;
		}
		MobileDeviceManager manager = instance;
		if (record.gpuScore >= manager.highGpuScore)
		{
			type = PresetType.HIGH;
		}
		else if (record.gpuScore >= manager.mediumGpuScore)
		{
			type = PresetType.MEDIUM;
		}
		else if (record.gpuScore >= manager.lowGpuScore)
		{
			type = PresetType.LOW;
		}
		else
		{
			type = PresetType.SUPER_LOW;
		}
		return true;
	}

	internal static DeviceRecord FindPerformanceRecord(string model)
	{
		PerformanceTable table = PerformanceTable.GetInstance();
		if (table == null || table.deviceRecords == null || string.IsNullOrEmpty(model))
		{
			return null;
		}
		foreach (DeviceRecord record in table.deviceRecords)
		{
			if (record != null && string.Equals(record.deviceModel, model, StringComparison.OrdinalIgnoreCase))
			{
				return record;
			}
		}
		return null;
	}

	private static PresetType RateByMemory(int megabytes)
	{
		if (megabytes <= 0 || megabytes > 2048)
		{
			return PresetType.HIGH;
		}
		if (megabytes > 1024)
		{
			return PresetType.MEDIUM;
		}
		if (megabytes > 512)
		{
			return PresetType.LOW;
		}
		return PresetType.SUPER_LOW;
	}
}
