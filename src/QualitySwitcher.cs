/*
 * Lets the player pick one of four quality presets within memory limits. Start sets the overlay
 * sprites from system memory, then reapplies MobileDeviceManager's current preset. Each public
 * handler checks memory, then calls SetQuality and Hero.Restore(true). SetQuality shows the chosen
 * preset's overlay, applies the preset and stores it in PlayerPrefs.
 */
using UnityEngine;
using Seltalio.data;

public class QualitySwitcher : MonoBehaviour 
{
	public UISprite superLowOverlay;
	public UISprite lowOverlay;
	public UISprite mediumOverlay;
	public UISprite highOverlay;
	
	void Start () 
	{
		// System memory is reported in megabytes, so 512 and 1024 are the low-end and mid-range
		// cutoffs.
		int systemMemory = SystemInfo.systemMemorySize;
		
		//it is a low end device
		if (systemMemory <= 512)
		{	
			superLowOverlay.enabled = true;
			lowOverlay.enabled = true;
			mediumOverlay.enabled = true;
			highOverlay.enabled = true;
		}
		//it is a mid range device
		else if (systemMemory <= 1024)
		{
			superLowOverlay.enabled = false;
			lowOverlay.enabled = false;
			mediumOverlay.enabled = false;
			highOverlay.enabled = true; 
		}

		// This runs after the memory branch, so for any of the four presets it leaves only the
		// current preset's overlay shown.
		SetQuality(MobileDeviceManager.CurrentPresetType);
	}

	
	void Update () 
	{
	
	}
	
	public void SuperLowQuality()
	{
		SetQuality(MobileDeviceManager.PresetType.SUPER_LOW);
		Hero.Restore(true);
	}
	
	public void LowQuality()
	{
		int systemMemory = SystemInfo.systemMemorySize;
		
		//it is a low end device
		if (systemMemory <= 512)
		{
			
			// The choice is refused without applying anything or restoring the hero, so a 512 MB
			// device can only use super low.
			return;
		}
		
		SetQuality(MobileDeviceManager.PresetType.LOW);
		Hero.Restore(true);
	}
	
	public void MediumQuality()
	{
		int systemMemory = SystemInfo.systemMemorySize;
		
		//it is a low end device
		if (systemMemory <= 512)
		{
			
			return;
		}
		
		SetQuality(MobileDeviceManager.PresetType.MEDIUM);
		Hero.Restore(true);
	}
	
	public void HighQuality()
	{
		int systemMemory = SystemInfo.systemMemorySize;
		
		//it is not a high end device
		if (systemMemory <= 1024)
		{
			
			// A 1024 MB device stops here, while a 2048 MB device gets high.
			return;
		}
		
		SetQuality(MobileDeviceManager.PresetType.HIGH);
		Hero.Restore(true);
	}
	
	void SetQuality(MobileDeviceManager.PresetType aQuality)
	{
		if (aQuality == MobileDeviceManager.PresetType.SUPER_LOW)
		{
			
			superLowOverlay.enabled = true;
			lowOverlay.enabled = false;
			mediumOverlay.enabled = false;
			highOverlay.enabled = false;
		}
		
		else if (aQuality == MobileDeviceManager.PresetType.LOW)
		{
			superLowOverlay.enabled = false;
			lowOverlay.enabled = true;
			mediumOverlay.enabled = false;
			highOverlay.enabled = false;
		}
		
		else if (aQuality == MobileDeviceManager.PresetType.MEDIUM)
		{
			superLowOverlay.enabled = false;
			lowOverlay.enabled = false;
			mediumOverlay.enabled = true;
			highOverlay.enabled = false;
		}
		
		else if (aQuality == MobileDeviceManager.PresetType.HIGH)
		{
			superLowOverlay.enabled = false;
			lowOverlay.enabled = false;
			mediumOverlay.enabled = false;
			highOverlay.enabled = true;
		}
	
		MobileDeviceManager.ApplyPreset(aQuality);
		
		// The preset is saved as its enum integer, so reordering the enum changes what stored
		// values mean.
		PlayerPrefs.SetInt("CC_QualitySetting", (int)aQuality);
		
		
	}
}
