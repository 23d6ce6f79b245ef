/*
 * Each public fact hands one static scenario to Isolated.Run by type and method name. Most
 * scenarios set the platform to Android, boot the game, click the Facebook button on the settings
 * popup or title screen, advance frames with EngineHost, then check labels, Cloud.isAuthenticated
 * and the hero's profile. CloudItem and SaveOnOtherDevice reach the cloud store directly through
 * AuthService and CloudSaveService, under the key CLOUD_ITEM plus the local Facebook user id.
 * CloudItem reads back what the game uploaded. SaveOnOtherDevice plants a rival save before the
 * game logs on, which leads to the local-or-cloud choice.
 */
using System.Collections.Generic;
using Seltalio.Common.Extensions;
using Facebook.Unity;
using GameBackend;
using Seltalio.data;
using Seltalio.data.strings;
using Seltalio.UI;
using UnityEngine;
using Xunit;

public class CloudTest
{
	/// <summary>
	/// Key prefix for the cloud save; both helpers append FacebookSdk.localUserId to it, and
	/// LinkAndUpload finds the game's own upload under the result.
	/// </summary>
	private const string CLOUD_ITEM = "fantasyrpg_game_";

	[Fact]
	public void LoggingOnLinksTheGameToFacebookAndSyncUploadsIt()
	{
		Isolated.Run(typeof(CloudTest), nameof(LinkAndUpload));
	}

	[Fact]
	public void ADifferentCloudGameIsOfferedWhenLoggingOnFromTheTitle()
	{
		Isolated.Run(typeof(CloudTest), nameof(ChooseCloudGame));
	}

	[Fact]
	public void TheChoiceNamesItsGamesAndKeepingThisDevicesGameStartsIt()
	{
		Isolated.Run(typeof(CloudTest), nameof(KeepLocalGame));
	}

	[Fact]
	public void TheCloudGameChosenInTheSettingsIsLoadedAndSaved()
	{
		Isolated.Run(typeof(CloudTest), nameof(ChooseCloudGameInSettings));
	}

	[Fact]
	public void WithoutFacebookOnThePlatformLoggingOnFails()
	{
		Isolated.Run(typeof(CloudTest), nameof(UnsupportedPlatform));
	}

	[Fact]
	public void AGameBoundToAnotherAccountIsNotLinked()
	{
		Isolated.Run(typeof(CloudTest), nameof(OtherAccount));
	}

	/// <summary>
	/// Signs in with a fixed token and asserts that it succeeds, then returns the entry under the
	/// account's key. It returns null whenever Get reports anything but Ok, which is how the
	/// scenarios show that nothing was uploaded.
	/// </summary>
	static CloudSaveEntry CloudItem()
	{
		string player;
		string session;
		Assert.True(AuthService.SignIn("facebook", FacebookSdk.localUserId, "test-token", out player, out session));
		CloudSaveEntry entry;
		return CloudSaveService.Get(session, CLOUD_ITEM + FacebookSdk.localUserId, out entry) == CloudSaveResult.Ok ? entry : null;
	}

	/// <summary>
	/// Writes the given profile's data under the same account key as the game uses, so that logging
	/// on later finds a cloud game that differs from the local one. The sign-in result and the
	/// returned revision go unchecked.
	/// </summary>
	static void SaveOnOtherDevice(PlayerProfile other)
	{
		string player;
		string session;
		string revision;
		AuthService.SignIn("facebook", FacebookSdk.localUserId, "other-device", out player, out session);
		CloudSaveService.Put(session, CLOUD_ITEM + FacebookSdk.localUserId, other.GetProfileData(), 0, null, out revision);
	}

	static void LinkAndUpload()
	{
		// Set before Boot; UnsupportedPlatform skips this line and expects the no-Facebook error
		// instead.
		Application.platform = RuntimePlatform.Android;
		Game.Boot();
		UIController.instance.CreatePopup<SettingsPopup>();
		// Two frames let the popup build before its children are looked up.
		EngineHost.Run(2);
		Transform settings = UIController.instance.GetTopmostPopup().transform;
		UILabel buttonLabel = settings.Find("FacebookButton/Label").GetComponent<UILabel>();
		Assert.Equal(Strings.UI.SettingsPopup_LogOn, buttonLabel.text);

		UICamera.SimulateClick(settings.Find("FacebookButton").gameObject);
		EngineHost.Run(5);
		// Linking asks first whether to bind this game to the account.
		Assert.Equal(Strings.UI.Prompt_BindGameToFacebook.Populate(FacebookSdk.localUserName), Screens.MessageText());
		Screens.AcceptMessage();

		// RunUntil fails the assertion if the condition is still false after the given number of
		// frames, here 60.
		Assert.True(EngineHost.RunUntil(() => Cloud.isAuthenticated, 60));
		Assert.Equal(FacebookSdk.localUserId, Hero.playerProfile.facebookID);
		Assert.True(EngineHost.RunUntil(() => buttonLabel.text == Strings.UI.SettingsPopup_LogOff, 30));
		// Linking alone uploads nothing; the entry only appears after the Sync below.
		Assert.Null(CloudItem());

		// A fresh game starts with no titanite, so 0 + 9 gives the 9 checked in the uploaded data.
		// UpdateProfile writes the change into playerProfile, which is what Sync uploads.
		Hero.inventory.titanite += 9;
		Hero.UpdateProfile();
		bool synced = false;
		// The success callback only raises the flag; any error callback fails the test with its
		// message.
		Cloud.Sync(Hero.playerProfile, changed => synced = true, (error, updateNeeded) => Assert.Fail("sync failed: " + error));
		Assert.True(EngineHost.RunUntil(() => synced, 120));

		CloudSaveEntry uploaded = CloudItem();
		Assert.NotNull(uploaded);
		// The uploaded bytes are parsed back into a profile to read the stored value.
		Assert.Equal(9, new PlayerProfile(uploaded.data).dataStore.GetValue<int>(DataKey.Titanite));

		// The same button now logs off, and its label returns to the log-on text.
		UICamera.SimulateClick(settings.Find("FacebookButton").gameObject);
		EngineHost.Run(2);
		Assert.False(Cloud.isAuthenticated);
		Assert.Equal(Strings.UI.SettingsPopup_LogOn, buttonLabel.text);
	}

	static void ChooseCloudGame()
	{
		Application.platform = RuntimePlatform.Android;
		Game.Boot();

		// Another device saved a level 7 game for the same account.
		PlayerProfile other = new PlayerProfile((string) null);
		other.dataStore.SetValue(DataKey.PlayerLevel, 7);
		other.dataStore.SetValue(DataKey.DeviceName, "Tablet");
		// Bound to the account that logs on; OtherAccount shows that a game bound to another id is
		// refused.
		other.dataStore.SetValue(DataKey.FacebookID, FacebookSdk.localUserId);
		SaveOnOtherDevice(other);

		UICamera.SimulateClick(Screens.TitleButton("FacebookButton"));
		EngineHost.Run(5);
		// Accepts the prompt to bind this game to the account.
		Screens.AcceptMessage();
		Assert.True(EngineHost.RunUntil(() => UIController.instance.GetTopmostPopup() is SelectGamePopup, 120));

		Transform choice = UIController.instance.GetTopmostPopup().transform;
		// The local game from a fresh boot is level 1; the cloud game is level 7.
		Assert.Equal("1", choice.Find("Local Game/PlayerLevel").GetComponent<UILabel>().text);
		Assert.Equal("7", choice.Find("Cloud Game/PlayerLevel").GetComponent<UILabel>().text);
		Assert.Equal("Tablet", choice.Find("Cloud Game/DeviceName").GetComponent<UILabel>().text);

		UICamera.SimulateClick(choice.Find("Cloud Game/CloudButton").gameObject);
		EngineHost.Run(2);
		// Picking the cloud game first asks to confirm overwriting the local game.
		Assert.Equal(Strings.UI.Prompt_OverwriteLocalGame, Screens.MessageText());
		Screens.AcceptMessage();

		Assert.True(EngineHost.RunUntil(() => Hero.level == 7, 60));
		// Reloading the local save from disk shows that the cloud game replaced it, not just the
		// hero in memory.
		Assert.Equal(7, new PlayerProfile(PlayerProfile.LOCAL_SAVE_NAME).dataStore.GetValue<int>(DataKey.PlayerLevel));
		Assert.True(Cloud.isAuthenticated);
	}

	static void KeepLocalGame()
	{
		Application.platform = RuntimePlatform.Android;
		Game.Boot();
		PlayerProfile other = new PlayerProfile((string) null);
		other.dataStore.SetValue(DataKey.PlayerLevel, 7);
		other.dataStore.SetValue(DataKey.FacebookID, FacebookSdk.localUserId);
		SaveOnOtherDevice(other);

		UICamera.SimulateClick(Screens.TitleButton("FacebookButton"));
		EngineHost.Run(5);
		Screens.AcceptMessage();
		Assert.True(EngineHost.RunUntil(() => UIController.instance.GetTopmostPopup() is SelectGamePopup, 120));

		// Each side says whose game it is, and its button what it does.
		Transform choice = UIController.instance.GetTopmostPopup().transform;
		Assert.Equal(Strings.UI.SelectGamePopup_Select, choice.Find("Local Game/LocalButton/Label").GetComponent<UILabel>().text);
		Assert.Equal(Strings.UI.SelectGamePopup_Select, choice.Find("Cloud Game/CloudButton/Label").GetComponent<UILabel>().text);
		Assert.Equal(Strings.UI.SelectGamePopup_CurrentGame, choice.Find("Local Game/Heading").GetComponent<UILabel>().text);
		Assert.Equal(Strings.UI.SelectGamePopup_CloudGame, choice.Find("Cloud Game/Heading").GetComponent<UILabel>().text);

		UICamera.SimulateClick(choice.Find("Local Game/LocalButton").gameObject);
		EngineHost.Run(2);
		Assert.Equal(Strings.UI.Prompt_KeepLocalGame, Screens.MessageText());
		Screens.AcceptMessage();
		// Keeping the local game leaves the hero at level 1 while the account stays linked.
		Assert.True(EngineHost.RunUntil(() => GameController.gameStateManager.currentState == GameState.Explore, 300));
		Assert.Equal(1, Hero.level);
		Assert.True(Cloud.isAuthenticated);
	}

	static void ChooseCloudGameInSettings()
	{
		Application.platform = RuntimePlatform.Android;
		// Starts already exploring, so the choice is reached through the settings popup rather
		// than the title.
		Screens.BootIntoExplore();
		// Collects errors logged by these sources during the scenario; the list must stay empty at
		// the end.
		List<string> errors = Screens.ErrorsFrom("Cloud", "Hero");

		// Another device saved a level 7 game with 250 gold for the same account.
		PlayerProfile other = new PlayerProfile((string) null);
		other.dataStore.SetValue(DataKey.PlayerLevel, 7);
		other.dataStore.SetValue(DataKey.HardCurrency, 250);
		other.dataStore.SetValue(DataKey.FacebookID, FacebookSdk.localUserId);
		SaveOnOtherDevice(other);

		UICamera.SimulateClick(SettingsTest.OpenSettings().transform.Find("FacebookButton").gameObject);
		EngineHost.Run(5);
		Screens.AcceptMessage();
		Assert.True(EngineHost.RunUntil(() => UIController.instance.GetTopmostPopup() is SelectGamePopup, 120));
		UICamera.SimulateClick(UIController.instance.GetTopmostPopup().transform.Find("Cloud Game/CloudButton").gameObject);
		EngineHost.Run(2);
		Screens.AcceptMessage();

		Assert.True(EngineHost.RunUntil(() => Hero.level == 7, 60));
		Assert.Equal(250, Hero.inventory.hardCurrency);
		// Sixty more frames so that the chosen game is written to the local save before the file
		// is read.
		EngineHost.Run(60);
		PlayerProfile saved = new PlayerProfile(PlayerProfile.LOCAL_SAVE_NAME);
		Assert.Equal(7, saved.dataStore.GetValue<int>(DataKey.PlayerLevel));
		Assert.Equal(250, saved.dataStore.GetValue<int>(DataKey.HardCurrency));
		Assert.Empty(errors);
	}

	static void UnsupportedPlatform()
	{
		// The platform is left unset here, so logging on must fail with the no-Facebook message.
		Game.Boot();
		UICamera.SimulateClick(Screens.TitleButton("FacebookButton"));
		EngineHost.Run(2);

		Assert.Equal(Strings.UI.CloudError_NoFacebookOnPlatform, Screens.MessageText());
		Assert.False(Cloud.isAuthenticated);
		Assert.Equal(Strings.UI.SettingsPopup_LogOn, GameObject.Find("FacebookButton/Label").GetComponent<UILabel>().text);
	}

	static void OtherAccount()
	{
		Application.platform = RuntimePlatform.Android;
		Game.Boot();
		// Binds the local profile to another id before logging on. The logon is refused, the
		// binding stays, and nothing is uploaded.
		Hero.playerProfile.BindToFacebookID("2000000000002");

		UICamera.SimulateClick(Screens.TitleButton("FacebookButton"));
		Assert.True(EngineHost.RunUntil(() => UIController.instance.GetTopmostPopup() is MessagePopup, 60));

		Assert.Equal(Strings.UI.CloudError_GameBoundToOtherAccount, Screens.MessageText());
		Assert.False(Cloud.isAuthenticated);
		Assert.Equal("2000000000002", Hero.playerProfile.facebookID);
		Assert.Null(CloudItem());
	}
}
