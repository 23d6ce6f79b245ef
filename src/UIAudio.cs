using Seltalio.data;
using UnityEngine;

/// <summary>
/// Plays the interface's sounds, which are sound events of the catalogue named "UI_...". They are
/// heard at the game camera (at the origin while no game camera is loaded).
/// </summary>
public static class UIAudio
{
	private const string EVENT_PREFIX = "UI_";

	/// <summary>
	/// Interface sounds with an event of their own, "UI_" followed by the member name.
	/// </summary>
	public enum Sound
	{
		UsePotion,
		StaminaActivated,
		RageActivated,
		WisdomActivated,
		ChaosActivated,
		WrathActivated
	}

	private static Vector3 listenerPosition
	{
		get
		{
			return DorteVan.GameCamera.isGameObjectLoaded ? DorteVan.GameCamera.Position : Vector3.zero;
		}
	}

	/// <summary>
	/// Each call is heard, also while the same event is still sounding.
	/// </summary>
	public static void Play(string soundEvent)
	{
		if (string.IsNullOrEmpty(soundEvent))
		{
			return;
		}
		SoundManager.GetInstance.PlaySoundEvent(soundEvent, listenerPosition, false);
	}

	public static void Play(Sound sound)
	{
		Play(EVENT_PREFIX + sound);
	}

	/// <summary>
	/// A loop that is already sounding is not started a second time; Stop ends it.
	/// </summary>
	public static void PlayLoop(string soundEvent)
	{
		if (string.IsNullOrEmpty(soundEvent))
		{
			return;
		}
		SoundManager.GetInstance.PlaySoundEvent(soundEvent, listenerPosition, true, true);
	}

	public static void Stop(string soundEvent)
	{
		SoundManager.GetInstance.Stop(soundEvent);
	}

	/// <summary>
	/// The sound of a material amount changing: hard currency has its own, the other materials
	/// share one, and None, Experience and Any make no sound.
	/// </summary>
	public static void PlayLootSound(MaterialReward.MaterialType materialType)
	{
		switch (materialType)
		{
		case MaterialReward.MaterialType.HardCurrency:
			Play("UI_GoldValueChanged");
			break;
		case MaterialReward.MaterialType.Titanite:
		case MaterialReward.MaterialType.BlackIron:
		case MaterialReward.MaterialType.DragonScale:
			Play("UI_MaterialValueChanged");
			break;
		}
	}
}
