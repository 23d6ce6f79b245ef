/*
 * Asset holding four named quality presets plus a per-device preset array, all of types from
 * MobileDeviceManager.
 */
using UnityEngine;

public class DevicePresets : ScriptableObject
{
    public MobileDeviceManager.Preset highSettings;
    public MobileDeviceManager.Preset mediumSettings;
    public MobileDeviceManager.Preset lowSettings;
    public MobileDeviceManager.Preset superLowSettings;

    public MobileDeviceManager.DevicePreset[] presets;
}
