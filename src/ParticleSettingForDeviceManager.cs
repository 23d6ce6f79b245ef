using UnityEngine;
using PigeonCoopToolkit.Utillities;


public class ParticleSettingForDeviceManager : MonoBehaviour 
{
    public MobileDeviceManager.PresetType EffectManagerSetting = MobileDeviceManager.PresetType.HIGH;

	// Use this for initialization
	void Start () {

		// Relies on the numeric order of PresetType. With the default HIGH, the object survives
		// only when the device setting is at least HIGH.
		if ((int)MobileDeviceManager.CurrentSettings.useEffectsManager < (int)EffectManagerSetting)
		{
			Destroy(this.gameObject);
			return;
		}
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
