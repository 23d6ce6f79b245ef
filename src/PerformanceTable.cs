/*
 * Holds per-device model names and CPU/GPU scores as a ScriptableObject asset, loaded from
 * Resources on the first GetInstance call and then cached.
 */
using System;
using UnityEngine;

[Serializable]
public class DeviceRecord
{
	public string deviceModel = string.Empty;
	public string cpuModel = string.Empty;
	public string gpuModel = string.Empty;

	public int cpuScore = 0;
	public int gpuScore = 0;
}

public class PerformanceTable : ScriptableObject
{
	const string PATH = "Data/PerformanceTable";

	static PerformanceTable _instance;

	public DeviceRecord[] deviceRecords = null;

	
	//implements a singleton
	public static PerformanceTable GetInstance()
	{
		if (_instance == null)
		{
			// Resources.Load returns null when no asset exists at PATH, so the next call tries the
			// load again.
			_instance = Resources.Load<PerformanceTable>(PATH);
		}

		return _instance;
	}

	public static void Save()
	{
	}
}
