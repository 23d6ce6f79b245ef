/*
 * Swaps the shader of each configured material according to the mobile device preset. Update
 * compares the current preset and the active flag with last frame's values. It shifts every setup
 * when either changes to an active state, and restores the default shaders when the component
 * turns inactive or is destroyed.
 */
using UnityEngine;
using System.Collections.Generic;
[System.Serializable]
public class ShiftSetup
{
public Shader shader;
public MobileDeviceManager.PresetType preset = MobileDeviceManager.PresetType.HIGH;
}
[System.Serializable]
public class DeviceMaterialShiftSetup
{
public Material material;
public List<ShiftSetup> shiftSetups;
public Shader defaultShader;
public void ShiftNow(MobileDeviceManager.PresetType preset)
{
// The first setup whose preset matches wins; with no match the default shader is used.
bool found = false;
for(int i = 0; i < shiftSetups.Count; ++i)
{
if(shiftSetups[i].preset == preset)
{
found = true;
material.shader = shiftSetups[i].shader;
break;
}
}
if(!found)
{
material.shader = defaultShader;
}
}
public void Reset()
{
material.shader = defaultShader;
}
}
public class DeviceMaterialShift : MonoBehaviour {
public static DeviceMaterialShift instance;
public List<DeviceMaterialShiftSetup> deviceMaterialShiftSetups = new List<DeviceMaterialShiftSetup>();
public bool active = true;
private MobileDeviceManager.PresetType currentPreset;
private MobileDeviceManager.PresetType lastPreset;
private bool systemActive;
void Awake()
{
instance = this;
}
public void SetActive(bool active)
{
this.active = active;
}
void Update () {
currentPreset = MobileDeviceManager.CurrentPresetType;
if(lastPreset != currentPreset && active)
{
ShiftAll();
}
// systemActive starts false, so the first Update with active true shifts every material.
if(systemActive != active)
{
if(!active)
{
ResetAll();
}
else
{
ShiftAll();
}
}
lastPreset = currentPreset;
systemActive = active;
}
private void ShiftAll()
{
for(int i = 0; i < deviceMaterialShiftSetups.Count; ++i)
{
deviceMaterialShiftSetups[i].ShiftNow(currentPreset);
}
}
private void ResetAll()
{
for(int i = 0; i < deviceMaterialShiftSetups.Count; ++i)
{
deviceMaterialShiftSetups[i].Reset();
}
}
void OnDestroy()
{
// Each material keeps its default shader after this component is gone.
ResetAll();
}
}
