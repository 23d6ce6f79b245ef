/*
 * Tests the settings popup in a booted game: its sound switches and their save in the profile, the
 * quality presets, the refusal of HIGH on a device with little memory, and the support page that
 * five taps on the version label open and whose rows can be copied. Each fact runs a static body
 * through Isolated.Run; every body boots, then opens the popup with OpenSettings, which is
 * internal so other test classes can call it too. UI is driven with UICamera.SimulateClick and
 * time with EngineHost frames.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Seltalio.data;
using Seltalio.UI;
using UnityEngine;
using Xunit;

public class SettingsTest
{
	[Fact]
	public void SettingsTogglesApplyAndAreSavedWithTheProfile()
	{
		Isolated.Run(typeof(SettingsTest), nameof(Toggles));
	}

	[Fact]
	public void AChosenQualityPresetIsAppliedAndKeptForTheNextStart()
	{
		Isolated.Run(typeof(SettingsTest), nameof(Quality));
	}

	[Fact]
	public void HighQualityIsRefusedOnASmallDevice()
	{
		Isolated.Run(typeof(SettingsTest), nameof(QualityOnSmallDevice));
	}

	[Fact]
	public void FiveTapsOnTheVersionOpenTheSupportPage()
	{
		Isolated.Run(typeof(SettingsTest), nameof(SupportPage));
	}

	[Fact]
	public void TheSupportPageCopiesItsRows()
	{
		Isolated.Run(typeof(SettingsTest), nameof(CopySupportInfo));
	}

	/// <summary>
	/// Creates the popup, runs two frames for it to appear and asserts it is the topmost popup
	/// before handing it back.
	/// </summary>
	internal static UIPopupI OpenSettings()
	{
		UIController.instance.CreatePopup<SettingsPopup>();
		EngineHost.Run(2);
		UIPopupI popup = UIController.instance.GetTopmostPopup();
		Assert.IsType<SettingsPopup>(popup);
		return popup;
	}

	static void Toggles()
	{
		Game.Boot();
		UIPopupI settings = OpenSettings();
		OnOffSwitch music = settings.transform.Find("MusicToggle").GetComponent<OnOffSwitch>();
		Assert.Equal(OnOffSwitch.State.On, music.state);
		Assert.Equal(Application.version, settings.transform.Find("VersionButton/Label").GetComponent<UILabel>().text);

		UICamera.SimulateClick(music.gameObject);
		UICamera.SimulateClick(settings.transform.Find("SoundToggle").gameObject);
		// Ten frames let both switches apply before the settings and the master volumes are read.
		EngineHost.Run(10);

		Assert.False(Settings.musicEnabled);
		Assert.False(Settings.soundEnabled);
		Assert.Equal(0f, Singleton<SoundManager>.GetInstance.GetSoundPlayer().GetMusicMasterVolume());
		Assert.Equal(0f, Singleton<SoundManager>.GetInstance.GetSoundPlayer().GetSoundMasterVolume());

		// Writes the profile to the local save; a fresh PlayerProfile read from that save then
		// shows the stored flags, not the live ones.
		Hero.UpdateProfile();
		PlayerProfile saved = new PlayerProfile(PlayerProfile.LOCAL_SAVE_NAME);
		Assert.False(saved.dataStore.GetValue<bool>(DataKey.MusicEnabled));
		Assert.False(saved.dataStore.GetValue<bool>(DataKey.SoundEnabled));

		// Opened again, the switches show the stored settings.
		settings.Close();
		// Ten frames for the popup to close before a new one is created.
		EngineHost.Run(10);
		settings = OpenSettings();
		Assert.Equal(OnOffSwitch.State.Off, settings.transform.Find("MusicToggle").GetComponent<OnOffSwitch>().state);
		Assert.Equal(OnOffSwitch.State.Off, settings.transform.Find("SoundToggle").GetComponent<OnOffSwitch>().state);
	}

	static void Quality()
	{
		Game.Boot();
		Transform quality = OpenSettings().transform.Find("Quality");

		UICamera.SimulateClick(quality.Find("LowButton").gameObject);

		// Read right after the click, with no frame run, so the preset applies at once; only the
		// zone reload waits for later frames.
		Assert.Equal(MobileDeviceManager.PresetType.LOW, MobileDeviceManager.CurrentPresetType);
		Assert.True(quality.Find("LowButton/Overlay").GetComponent<UISprite>().enabled);
		Assert.False(quality.Find("HighButton/Overlay").GetComponent<UISprite>().enabled);
		// The chosen preset is kept in PlayerPrefs under CC_QualitySetting as its enum number.
		Assert.Equal((int) MobileDeviceManager.PresetType.LOW, PlayerPrefs.GetInt("CC_QualitySetting"));

		// The zone reloads under the new preset.
		Assert.True(EngineHost.RunUntil(() => SceneLoader.instance.currentState != SceneLoader.State.IDLE, 5));
		Assert.True(EngineHost.RunUntil(() => SceneLoader.instance.currentState == SceneLoader.State.IDLE, 120));

		// After a second change the play time still counts one second a second.
		UICamera.SimulateClick(quality.Find("MediumButton").gameObject);
		Assert.True(EngineHost.RunUntil(() => SceneLoader.instance.currentState != SceneLoader.State.IDLE, 5));
		Assert.True(EngineHost.RunUntil(() => SceneLoader.instance.currentState == SceneLoader.State.IDLE, 120));
		float played = Hero.playerProfile.playedTime;
		EngineHost.Run(300);
		// 300 frames must add 9 to 11 seconds of play time, about one second per 30 frames, so
		// after two reloads the clock still runs at its normal rate.
		Assert.InRange(Hero.playerProfile.playedTime - played, 9f, 11f);

		MobileDeviceManager.ApplyPreset(MobileDeviceManager.PresetType.HIGH);
		// AutoDetect picks MEDIUM on this host even right after HIGH was applied, so detection
		// does not follow the current preset.
		MobileDeviceManager.AutoDetect();
		Assert.Equal(MobileDeviceManager.PresetType.MEDIUM, MobileDeviceManager.CurrentPresetType);
	}

	static void QualityOnSmallDevice()
	{
		// Set before Boot so the game's device check sees only 1024 MB.
		SystemInfo.systemMemorySize = 1024;
		Game.Boot();
		MobileDeviceManager.PresetType before = MobileDeviceManager.CurrentPresetType;
		Transform quality = OpenSettings().transform.Find("Quality");

		UICamera.SimulateClick(quality.Find("HighButton").gameObject);
		EngineHost.Run(2);

		// The starting preset must not already be HIGH, or a refusal could not be told apart from
		// a click that changes nothing.
		Assert.NotEqual(MobileDeviceManager.PresetType.HIGH, before);
		Assert.Equal(before, MobileDeviceManager.CurrentPresetType);
		Assert.Equal((int) before, PlayerPrefs.GetInt("CC_QualitySetting"));
		// No reload starts, since the preset did not change.
		Assert.Equal(SceneLoader.State.IDLE, SceneLoader.instance.currentState);
	}

	static void CopySupportInfo()
	{
		Game.Boot();
		List<string> logged = new List<string>();
		// Every log line is kept; the copy step is checked through the line it logs.
		Application.logMessageReceived += (message, stack, type) => logged.Add(message);
		GameObject version = OpenSettings().transform.Find("VersionButton").gameObject;
		// Five taps on the version open the support page, as SupportPage shows.
		for (int i = 0; i < 5; i++)
		{
			UICamera.SimulateClick(version);
		}
		EngineHost.Run(2);
		Transform copy = UIController.instance.GetTopmostPopup().transform.Find("CopyButton");
		UILabel label = copy.Find("Label").GetComponent<UILabel>();
		Assert.Equal("Copy", label.text);

		UICamera.SimulateClick(copy.gameObject);
		Assert.Contains(logged, line => line.StartsWith("Copied to the clipboard:") && line.Contains("Device Model: " + SystemInfo.deviceModel));
		Assert.Equal("Text Copied", label.text);
		// While the label reads Text Copied the button's collider is off, and 40 frames later both
		// are restored.
		Assert.False(copy.GetComponent<Collider>().enabled);
		EngineHost.Run(40);
		Assert.Equal("Copy", label.text);
		Assert.True(copy.GetComponent<Collider>().enabled);
	}

	static void SupportPage()
	{
		Game.Boot();
		GameObject version = OpenSettings().transform.Find("VersionButton").gameObject;
		for (int i = 0; i < 4; i++)
		{
			UICamera.SimulateClick(version);
		}
		// Four taps are not enough: the settings popup is still on top.
		Assert.IsType<SettingsPopup>(UIController.instance.GetTopmostPopup());

		UICamera.SimulateClick(version);
		EngineHost.Run(2);

		UIPopupI support = UIController.instance.GetTopmostPopup();
		Assert.IsType<SupportPopup>(support);
		// Only cells active in the hierarchy count, since the list holds inactive cells too;
		// ToDictionary throws if two visible rows share a title.
		var rows = support.GetComponentsInChildren<SecretScreenListCell>(true)
			.Where(cell => cell.gameObject.activeInHierarchy)
			.ToDictionary(cell => cell.transform.Find("Title").GetComponent<UILabel>().text, cell => cell.transform.Find("Data").GetComponent<UILabel>().text);
		Assert.Equal(SystemInfo.deviceModel, rows["Device Model"]);
		Assert.Equal(Application.version + " - Rev 171 - Built on 2026-12-13 17:46 UTC", rows["Version"]);
		Assert.Equal("Not logged in to Facebook", rows["Facebook ID"]);

		// The rows further down come into view as the list scrolls.
		UICamera.SimulateDrag(support.transform.Find("List").gameObject, new Vector2(0f, 2000f));
		EngineHost.Run(2);
		Assert.Contains(support.GetComponentsInChildren<SecretScreenListCell>(true), cell => cell.gameObject.activeInHierarchy
			&& cell.transform.Find("Title").GetComponent<UILabel>().text == "Quality Settings"
			&& cell.transform.Find("Data").GetComponent<UILabel>().text == MobileDeviceManager.CurrentPresetType.ToString());
	}
}
