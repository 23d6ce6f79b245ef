/*
 * Serializable record of one effect's settings: physics material and sound names, duration,
 * per-axis fixed or relative position overrides, pool count, and a prefab path for each quality
 * tier. GetPath picks the path for the global effects quality in MobileDeviceManager.settings,
 * falling back to lower tiers when the chosen tier's path is empty.
 */
using UnityEngine;

[System.Serializable]
public class EffectData
{
    public string name = string.Empty;
    public string physicsMaterialName = string.Empty;
    public string particleEffectPath = string.Empty;
    public string particleEffectPathMedium = string.Empty;
    public string particleEffectPathLow = string.Empty;
    public string particleEffectPathSuperLow = string.Empty;
    public SoundType sound = SoundType.NONE;
    public string soundName = string.Empty;
    public float duration = 10;
    public bool ForceWorldSpace = true;

    public bool useFixedPositions = false;
    public bool useFixedPosX = false;
    public bool useFixedPosY = false;
    public bool useFixedPosZ = false;
    public float fixedPosX = 0;
    public float fixedPosY = 0;
    public float fixedPosZ = 0;

	public float poolCount = 0;

    public bool useRelativePositions = false;
    public bool useRelativePosX = false;
    public bool useRelativePosY = false;
    public bool useRelativePosZ = false;
    public float relativePosX = 0;
    public float relativePosY = 0;
    public float relativePosZ = 0;

    public MobileDeviceManager.PresetType PresetType = MobileDeviceManager.PresetType.HIGH;


    /// <summary>
    /// The checks run from HIGH down to SUPER_LOW, and each fills effectPath only while it is still
    /// empty, so the chosen tier is tried first and then every lower one. For example, MEDIUM with
    /// an empty medium path and a set low path returns the low path. Higher tiers are never tried.
    /// </summary>
    public string GetPath()
    {
        string effectPath = string.Empty;

        // With no settings, or a preset outside these four values, the result stays string.Empty.
        // The PresetType field on this object plays no part here.
        if (MobileDeviceManager.settings != null)
        {
            //high chosen take high
            if (MobileDeviceManager.settings.useEffectsManager == MobileDeviceManager.PresetType.HIGH)
            {
                effectPath = this.particleEffectPath;
            }
            //high or medium
            if (MobileDeviceManager.settings.useEffectsManager == MobileDeviceManager.PresetType.MEDIUM || MobileDeviceManager.settings.useEffectsManager == MobileDeviceManager.PresetType.HIGH)
            {
                if (string.IsNullOrEmpty(effectPath))
                {
                    effectPath = this.particleEffectPathMedium;
                }
            }
            //high, medium or low
            if (MobileDeviceManager.settings.useEffectsManager == MobileDeviceManager.PresetType.LOW || MobileDeviceManager.settings.useEffectsManager == MobileDeviceManager.PresetType.MEDIUM || MobileDeviceManager.settings.useEffectsManager == MobileDeviceManager.PresetType.HIGH)
            {
                if (string.IsNullOrEmpty(effectPath))
                {
                    effectPath = this.particleEffectPathLow;
                }
            }
            //applys to all types
            if (MobileDeviceManager.settings.useEffectsManager == MobileDeviceManager.PresetType.SUPER_LOW || MobileDeviceManager.settings.useEffectsManager == MobileDeviceManager.PresetType.LOW || MobileDeviceManager.settings.useEffectsManager == MobileDeviceManager.PresetType.MEDIUM || MobileDeviceManager.settings.useEffectsManager == MobileDeviceManager.PresetType.HIGH)
            {
                if (string.IsNullOrEmpty(effectPath))
                {
                    effectPath = this.particleEffectPathSuperLow;
                }
            }
        }

        return effectPath;
    }
}
