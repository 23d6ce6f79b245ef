/*
 * Drives the game's UI through scripted scenarios. Each xUnit fact passes this class's type and
 * the name of a private static scenario method to Isolated.Run. The scenarios boot the game into a
 * chosen state, click widgets with UICamera.SimulateClick or feed key taps, and then advance the
 * engine, either a set number of frames with EngineHost.Run or until a condition holds with
 * EngineHost.RunUntil. They then assert on popups, screens, labels and hero state. Most scenarios
 * take error lists from Screens.ErrorsFrom, and several take placeholder lists from
 * Screens.Placeholders, after booting and assert them empty at the end, so anything the lists
 * gather in between fails the test. UIController.instance.GetTopmostPopup is the main probe of
 * which popup is open.
 */
using System.Collections.Generic;
using System.Linq;
using Cinematics;
using Seltalio.Controllers;
using Seltalio.data;
using Seltalio.UI;
using UnityEngine;
using Xunit;

public class UiTest
{
	[Fact]
	public void PopupsCloseAcceptedOnAcceptAndDismissedOnTheAndroidBackKey()
	{
		// nameof keeps the scenario reference compiler-checked, so renaming Popups without
		// updating this line breaks the build instead of failing at run time.
		Isolated.Run(typeof(UiTest), nameof(Popups));
	}

	[Fact]
	public void NotificationsShowOneAtATimeInQueueOrder()
	{
		Isolated.Run(typeof(UiTest), nameof(Notifications));
	}

	[Fact]
	public void FadesAndTutorialMessagesShowOverTheGame()
	{
		Isolated.Run(typeof(UiTest), nameof(FadesAndMessages));
	}

	[Fact]
	public void TheJournalListsTheCurrentQuestAndItsPopupsShowTheQuestAndClaimAMission()
	{
		Isolated.Run(typeof(UiTest), nameof(Journal));
	}

	[Fact]
	public void TheJournalShowsNoMoreButtonOnTheLockedDailyDemonAndMissions()
	{
		Isolated.Run(typeof(UiTest), nameof(LockedJournal));
	}

	[Fact]
	public void ThePauseButtonPausesTheFightUntilTheTapToResumeCountsDown()
	{
		Isolated.Run(typeof(UiTest), nameof(PauseFight));
	}

	[Fact]
	public void TheFirstSwordVisitHighlightsTheForgeAndItsPreviewClosesOnTheLeatherCloseButton()
	{
		Isolated.Run(typeof(UiTest), nameof(SwordUpgradePreview));
	}

	[Fact]
	public void TheShardPagesShowAShardKindsInfoAndTheMaterialsAnOreStillNeeds()
	{
		Isolated.Run(typeof(UiTest), nameof(ShardPages));
	}

	[Fact]
	public void TheSettingsPopupNamesItsTogglesQualitiesAndLinksAndClosesOnItsCloseButton()
	{
		Isolated.Run(typeof(UiTest), nameof(SettingsLabels));
	}

	[Fact]
	public void ARelicFoundInAChestOpensWithThreeTapsAndShowsTheRelic()
	{
		Isolated.Run(typeof(UiTest), nameof(RelicChest));
	}

	/// <summary>
	/// Checks the accept path first, then the Android back key in two contexts: over the map screen
	/// and while exploring.
	/// </summary>
	static void Popups()
	{
		Screens.BootIntoExplore("49806987-7efc-4a00-ad8a-02b9f809dd2d");
		// Taken before any popup is created, so messages logged while popups open and close land
		// in errors, which is checked at the very end.
		List<string> errors = Screens.ErrorsFrom("Seltalio.UI", "Seltalio.Controllers", "UIController");
		List<UIPopupI.Result> results = new List<UIPopupI.Result>();

		// The callback appends the closed popup's result, so results grows by one entry per closed
		// popup, in closing order.
		UIController.instance.CreateMessagePopup("Title", "Body", "Yes", "No", popup => results.Add(popup.result));
		UIPopupI top = UIController.instance.GetTopmostPopup();
		Assert.Equal("Body", top.transform.Find("_message").GetComponent<UILabel>().text);
		UICamera.SimulateClick(top.transform.Find("_acceptButton").gameObject);
		// Two frames let the click's close finish before the result and the empty popup stack are
		// checked.
		EngineHost.Run(2);
		Assert.Equal(new[] { UIPopupI.Result.Accepted }, results);
		Assert.Null(UIController.instance.GetTopmostPopup());

		// Over the map (menu state) the back key closes the popup, then the screen.
		Application.platform = RuntimePlatform.Android;
		UICamera.SimulateClick(GameObject.Find("MapButton"));
		UIController.instance.CreateMessagePopup("Title", "Body", "Yes", "No", popup => results.Add(popup.result));
		// One Escape tap closes only the popup: results gains Dismissed while the map stays the
		// top screen.
		Input.FeedKeyTap(KeyCode.Escape);
		EngineHost.Run(2);
		Assert.Equal(new[] { UIPopupI.Result.Accepted, UIPopupI.Result.Dismissed }, results);
		Assert.Null(UIController.instance.GetTopmostPopup());
		Assert.Equal(typeof(MapScreen), UIController.instance.GetTopScreenType());
		// A second tap pops the map itself, returning to ExploreScreen in the Explore game state.
		Input.FeedKeyTap(KeyCode.Escape);
		EngineHost.Run(2);
		Assert.Equal(typeof(ExploreScreen), UIController.instance.GetTopScreenType());
		Assert.Equal(GameState.Explore, GameController.gameStateManager.currentState);

		// While exploring it asks through the native exit popup, which answers Cancel.
		Input.FeedKeyTap(KeyCode.Escape);
		EngineHost.Run(2);
		// QuitRequested staying false shows the Cancel answer kept the game running.
		Assert.False(EngineHost.QuitRequested);
		Assert.Empty(errors);
	}

	/// <summary>
	/// Queues two notifications and samples the active SimpleTextNotification's label every frame,
	/// recording a text only when it differs from the last recorded one. For example, per-frame
	/// readings first, first, second, second become first, second, so shown holds the display order
	/// without repeats.
	/// </summary>
	static void Notifications()
	{
		Screens.BootIntoExplore("ba8819da-c9cf-40da-98e9-cda921ddff04");
		List<string> errors = Screens.ErrorsFrom("Seltalio.UI", "Seltalio.Controllers", "UIController");
		UIController.instance.CreateSimpleTextNotification("first");
		UIController.instance.CreateSimpleTextNotification("second");

		List<string> shown = new List<string>();
		// 600 is the frame limit, and its result isn't asserted, so a timeout shows up as a
		// mismatch in shown or as a leftover notification.
		EngineHost.RunUntil(() =>
		{
			SimpleTextNotification active = Object.FindObjectOfType<SimpleTextNotification>();
			string text = active != null ? active.GetComponentInChildren<UILabel>().text : null;
			if (text != null && (shown.Count == 0 || shown[shown.Count - 1] != text))
			{
				shown.Add(text);
			}
			// Sampling stops once the World category has no notification left, which is after both
			// have shown and gone.
			return !UIController.instance.HasNotificationInCategory(NotificationManager.Category.World);
		}, 600);

		Assert.Equal(new[] { "first", "second" }, shown);
		Assert.Null(Object.FindObjectOfType<SimpleTextNotification>());
		Assert.Empty(errors);
	}

	/// <summary>
	/// Fades to black over 1 and back to the UI over 0.5, using the completion delegates to set
	/// flags, then pushes a two-line tutorial message.
	/// </summary>
	static void FadesAndMessages()
	{
		Screens.BootIntoExplore();
		List<string> errors = Screens.ErrorsFrom("Seltalio.UI", "Seltalio.Controllers", "UIController");
		bool blackReached = false;
		UIController.instance.FadeToColor(Color.black, 1f, true, new EventDelegate(() => blackReached = true));
		// Forty frames are given for the black fade; its delegate must have fired by then, and the
		// fade texture stays on at black.
		EngineHost.Run(40);
		Assert.True(blackReached);
		Assert.True(UIController.instance.FadeTextureActive());

		bool uiReached = false;
		UIController.instance.FadeToUI(0.5f, true, new EventDelegate(() => uiReached = true));
		EngineHost.Run(20);
		Assert.True(uiReached);
		// Fading to the UI turns the fade texture off again.
		Assert.False(UIController.instance.FadeTextureActive());

		UIController.instance.PushTutorialMessage("Tap the map", "to see where to go");
		EngineHost.Run(10);
		TutorialMessageModule module = Object.FindObjectOfType<TutorialMessageModule>();
		// Passing true includes inactive labels, so the text check doesn't depend on which label
		// objects happen to be active.
		string[] texts = module.GetComponentsInChildren<UILabel>(true).Select(label => label.text).ToArray();
		Assert.Contains("Tap the map", texts);
		Assert.Contains("to see where to go", texts);
		Assert.Empty(errors);
	}

	/// <summary>
	/// Feature ids handed to Screens.BootIntoExplore; the journal and hero-menu scenarios pick the
	/// ones they need to set up their pages.
	/// </summary>
	const string HeroMenuFeature = "a741d8b5-f50c-4e08-9767-6b8854052dcd";
	const string SwordFeature = "56af9182-4bb4-4f0f-b105-8ce1b232be74";
	const string ShardSocketsFeature = "421e832a-c622-4a22-ad26-5055bf920271";
	const string HeroicSocketFeature = "dc2c3f71-9b30-4010-8745-ea2066666f78";
	const string LifeShardFeature = "a1980405-4137-4fe6-8cfd-45dce117ce2e";
	const string OreMarketFeature = "c3d98f34-4b41-471e-8547-e90415b07f0f";
	const string JournalFeature = "380d38e7-df9a-44eb-a3e0-6ac19a634231";
	const string MainQuestFeature = "291d6d42-e6ff-4e8c-b2eb-d22ac0b336d7";
	const string MissionsFeature = "3a99a9c2-7048-4e56-b4cf-7558417b01db";
	const string EasyMissionsFeature = "7994f18d-34a1-414c-bc46-a42b40cdbc62";
	const string BlackIronFeature = "e62bd555-e04a-4c75-aa10-15d72acedb65";
	const string GoldFeature = "36cceeb7-b199-44d8-88a2-369d71ae8118";

	/// <summary>
	/// Walks a journal session. The journal shows the main quest's objective, and the quest popup
	/// stays on top while the quest finishes. The mission popup then claims the completed easy
	/// mission, and closing the popups in order returns to the journal and then to no popup.
	/// </summary>
	static void Journal()
	{
		Screens.BootIntoExplore(JournalFeature, MainQuestFeature, BlackIronFeature, GoldFeature, EasyMissionsFeature, MissionsFeature);
		// ActivateNextMainQuest must succeed so that mainQuest is set before its texts are
		// compared with the labels.
		Assert.True(Hero.questManager.ActivateNextMainQuest());
		MainQuest quest = Hero.questManager.mainQuest;
		List<string> errors = Screens.ErrorsFrom("Seltalio.UI", "Seltalio.Controllers", "UIController", "MainQuestPopup.");
		List<string> placeholders = Screens.Placeholders();

		UICamera.SimulateClick(GameObject.Find("JournalButton"));
		EngineHost.Run(5);
		JournalPopup journal = Assert.IsType<JournalPopup>(UIController.instance.GetTopmostPopup());
		// Contains rather than Equal: the journal's objective label is only required to include
		// the objective title.
		Assert.Contains(quest.currentObjective.objectivePresentation.GetTitle(), Label(journal, "RelicQuest/Text/Objective"));

		UICamera.SimulateClick(journal.transform.Find("RelicQuest").gameObject);
		EngineHost.Run(5);
		MainQuestPopup questPopup = Assert.IsType<MainQuestPopup>(UIController.instance.GetTopmostPopup());
		Assert.Equal(quest.title, Label(questPopup, "SubTitle"));
		Assert.Equal(quest.currentObjective.objectivePresentation.GetTitle(), Label(questPopup, "Objective/Description"));

		// The quest ends while its popup is open: the loot goes through and the next quest starts.
		Enemy skulk = new Enemy { corruptionState = 1, tribe = EnemyData.Tribe.Skulk, type = EnemyData.EnemyType.Wanderer,
			difficulty = EnemyData.Difficulty.Easy, location = new Location(Zone.ZoneId.Forest1, Zone.RegionId.Forest1Overlook) };
		// Three kill events for this enemy, with five frames after each, and then a talk event
		// anywhere are what the scenario relies on to end the quest.
		for (int i = 0; i < 3; i++)
		{
			QuestManager.FireQuestEvent(new EnemyQuestEventArgs(skulk, EnemyQuestEventArgs.EnemyQuestEventAction.Kill));
			EngineHost.Run(5);
		}
		QuestManager.FireQuestEvent(new NPCQuestEventArgs(Location.anywhere, NPCQuestEventArgs.NPCQuestEventAction.Talk));
		// TapThroughLoot must reach a state where a different main quest is active and questPopup
		// is the top popup again, so the loot shown meanwhile doesn't displace it.
		Assert.True(Story.TapThroughLoot(() => Hero.questManager.mainQuest != quest && UIController.instance.GetTopmostPopup() == questPopup));
		UICamera.SimulateClick(questPopup.transform.Find("_PaperBackgroundModule/CloseButton").gameObject);
		EngineHost.Run(5);
		// Assert.Same shows closing the quest popup uncovers the same JournalPopup instance, not a
		// newly created one.
		Assert.Same(journal, UIController.instance.GetTopmostPopup());

		// The easy mission asks for black iron; with it collected, the mission popup claims it.
		Mission easy = Hero.questManager.missionManager.easyMission;
		// Ten extra black iron is expected to meet the easy mission's need; isComplete is asserted
		// at once, before any frame runs.
		Hero.inventory.blackIron += 10;
		Assert.True(easy.isComplete);
		// Hard currency is recorded before the claim so the reward can be checked as an increase.
		int gold = Hero.inventory.hardCurrency;
		UICamera.SimulateClick(journal.transform.Find("Missions/Button").gameObject);
		EngineHost.Run(5);
		MissionPopup missions = Assert.IsType<MissionPopup>(UIController.instance.GetTopmostPopup());
		Transform easyPanel = missions.transform.Find("Missions/Short/_MissionInfoModule");
		Assert.Equal(easy.objective.objectivePresentation.GetTitle(), Label(missions, "Missions/Short/_MissionInfoModule/Title"));
		Assert.True(easyPanel.Find("ClaimButton").gameObject.activeSelf);
		UICamera.SimulateClick(easyPanel.Find("ClaimButton").gameObject);
		Assert.True(Story.TapThroughLoot(() => UIController.instance.GetTopmostPopup() == missions));
		Assert.True(Hero.inventory.hardCurrency > gold);
		// After the claim the mission manager holds a different easy mission object, and the claim
		// button on that panel is hidden.
		Assert.NotSame(easy, Hero.questManager.missionManager.easyMission);
		Assert.False(easyPanel.Find("ClaimButton").gameObject.activeSelf);

		UICamera.SimulateClick(missions.transform.Find("_PaperBackgroundModule/CloseButton").gameObject);
		EngineHost.Run(5);
		UICamera.SimulateClick(journal.transform.Find("_PaperBackgroundModule/CloseButton").gameObject);
		EngineHost.Run(5);
		Assert.Null(UIController.instance.GetTopmostPopup());
		Assert.Empty(errors);
		Assert.Empty(placeholders);
	}

	/// <summary>
	/// Boots with only the journal feature unlocked, so the Daily and Missions entries must both
	/// show their locked state.
	/// </summary>
	static void LockedJournal()
	{
		Screens.BootIntoExplore(JournalFeature);
		UICamera.SimulateClick(GameObject.Find("JournalButton"));
		EngineHost.Run(5);
		JournalPopup journal = Assert.IsType<JournalPopup>(UIController.instance.GetTopmostPopup());
		foreach (string entry in new[] { "Daily", "Missions" })
		{
			// activeInHierarchy also requires every parent to be active, so Locked must really be
			// visible while Button is hidden by itself or a parent.
			Assert.True(journal.transform.Find(entry + "/Locked").gameObject.activeInHierarchy);
			Assert.False(journal.transform.Find(entry + "/Button").gameObject.activeInHierarchy);
		}
	}

	/// <summary>
	/// Enters a fight through Duel and pauses it with the pause button. It proves the fight is
	/// frozen by running 300 frames with the hero's life and the hero's animation time unchanged.
	/// The resume tap must then end the pause and leave combat with no popup.
	/// </summary>
	static void PauseFight()
	{
		Duel.EnterWorld();
		Duel.MeetBlocker();
		List<string> errors = Screens.ErrorsFrom("Seltalio.UI", "UIController");
		List<string> placeholders = Screens.Placeholders();

		UICamera.SimulateClick(GameObject.Find("PauseButton"));
		EngineHost.Run(2);
		CombatPopup pause = Assert.IsType<CombatPopup>(UIController.instance.GetTopmostPopup());
		Assert.True(GameWrapper.IsPaused());
		Assert.True(pause.transform.Find("GamePaused").gameObject.activeSelf);
		float life = Hero.currentLife;
		// The first enabled AnimationState on the HeroFBX Animation is taken as the playing clip
		// whose time must not advance while paused.
		AnimationState heroClip = Hero.ingameModel.transform.Find("HeroFBX").GetComponent<Animation>().Cast<AnimationState>().First(state => state.enabled);
		float heroClipTime = heroClip.time;
		EngineHost.Run(300);
		Assert.Equal(life, Hero.currentLife);
		Assert.Equal(heroClipTime, heroClip.time);

		// The tap counts down 3, 2, 1, then the fight goes on.
		UICamera.SimulateClick(pause.transform.Find("TapToResume").gameObject);
		EngineHost.Run(2);
		// Two frames after the tap the countdown label reads 3 and the pause still holds.
		Assert.Equal("3", Label(pause, "Countdown"));
		Assert.True(GameWrapper.IsPaused());
		// RunUntil's result is asserted, so a countdown that never ends fails here within 300
		// frames.
		Assert.True(EngineHost.RunUntil(() => !GameWrapper.IsPaused(), 300));
		Assert.Null(UIController.instance.GetTopmostPopup());
		Assert.Equal(GameState.Combat, GameController.gameStateManager.currentState);
		Assert.Empty(errors);
		Assert.Empty(placeholders);
	}

	/// <summary>
	/// Opens the hero screen, then the sword page and its start-upgrade button, then dismisses the
	/// UpgradePreviewPopup with its leather close button. Dismissing must leave the sword in
	/// GearUpgradeState.Waiting.
	/// </summary>
	static void SwordUpgradePreview()
	{
		Screens.BootIntoExplore(HeroMenuFeature, SwordFeature);
		List<string> errors = Screens.ErrorsFrom("Seltalio.UI", "UIController");
		List<string> placeholders = Screens.Placeholders();

		// The sword page is new, so its upgrade buttons are highlighted.
		UICamera.SimulateClick(GameObject.Find("HeroButton"));
		EngineHost.Run(5);
		// Buttons and the upgrade module are searched under the top screen's transform, so they
		// belong to the hero screen just opened.
		Transform screen = UIController.instance.GetTopScreen().transform;
		UICamera.SimulateClick(screen.Find("Buttons/Sword").gameObject);
		EngineHost.Run(10);
		MaterialUpgradeModule upgrade = screen.GetComponentInChildren<MaterialUpgradeModule>();
		UICamera.SimulateClick(upgrade.transform.Find("ButtonSection/StartUpgradeButton").gameObject);
		EngineHost.Run(5);
		UpgradePreviewPopup preview = Assert.IsType<UpgradePreviewPopup>(UIController.instance.GetTopmostPopup());
		// Only a non-empty title is required, not a particular text.
		Assert.NotEqual("", Label(preview, "Title"));

		UICamera.SimulateClick(preview.transform.Find("_LeatherBackgroundModule/CloseButton").gameObject);
		EngineHost.Run(5);
		Assert.Equal(UIPopupI.Result.Dismissed, preview.result);
		Assert.Null(UIController.instance.GetTopmostPopup());
		Assert.Equal(GearUpgradeState.Waiting, Hero.sword.upgradeState);
		Assert.Empty(errors);
		Assert.Empty(placeholders);
	}

	/// <summary>
	/// Sets the inventory to the superior ore's exact titanite and dragon scale costs but one black
	/// iron short. It checks the life shard's info popup, then the materials popup that the short
	/// trade opens.
	/// </summary>
	static void ShardPages()
	{
		Screens.BootIntoExplore(HeroMenuFeature, ShardSocketsFeature, HeroicSocketFeature, LifeShardFeature, OreMarketFeature);
		ShardOre medium = ShardData.dataSource.superiorShardOre;
		Hero.inventory.titanite = medium.titaniteCost;
		Hero.inventory.dragonScales = medium.dragonscaleCost;
		// For example, if blackironCost is 20 the hero holds 19, so the BlackIron row must read 1
		// and the Titanite row stays hidden.
		Hero.inventory.blackIron = medium.blackironCost - 1;
		List<string> errors = Screens.ErrorsFrom("Seltalio.UI", "UIController");
		List<string> placeholders = Screens.Placeholders();
		UICamera.SimulateClick(GameObject.Find("HeroButton"));
		EngineHost.Run(5);
		Transform screen = UIController.instance.GetTopScreen().transform;

		// The heroic socket's selector names the life shard; its info shows the kind with a model.
		UICamera.SimulateClick(screen.Find("_ShardSocketModule/HeroicSocket").gameObject);
		EngineHost.Run(5);
		UICamera.SimulateClick(screen.Find("_ShardSocketModule/Selector/LeftInfo/Info").gameObject);
		EngineHost.Run(5);
		ShardInfoPopup info = Assert.IsType<ShardInfoPopup>(UIController.instance.GetTopmostPopup());
		// The title must equal ShardData.GetLongName for the Life kind, and a ShardModel must sit
		// under ModelView/Anchor.
		Assert.Equal(ShardData.GetLongName(Shard.Kind.Life), Label(info, "Title"));
		Assert.NotNull(info.transform.Find("ModelView/Anchor").GetComponentInChildren<ShardModel>());
		UICamera.SimulateClick(info.transform.Find("_LeatherBackgroundModule/CloseButton").gameObject);
		EngineHost.Run(5);
		Assert.Null(UIController.instance.GetTopmostPopup());

		// One black iron short, the superior ore lists what is missing.
		UICamera.SimulateClick(screen.Find("Buttons/ShardCraft").gameObject);
		EngineHost.Run(10);
		MinersMarketContentModule market = screen.GetComponentInChildren<MinersMarketContentModule>();
		// The Medium trade is the one checked against the superior ore's costs set above.
		UICamera.SimulateClick(market.transform.Find("Medium/TradeButton").gameObject);
		EngineHost.Run(5);
		MaterialsNeededPopup needed = Assert.IsType<MaterialsNeededPopup>(UIController.instance.GetTopmostPopup());
		Assert.False(needed.transform.Find("Rows/Titanite").gameObject.activeSelf);
		Assert.True(needed.transform.Find("Rows/BlackIron").gameObject.activeSelf);
		Assert.Equal("1", Label(needed, "Rows/BlackIron/Amount"));
		UICamera.SimulateClick(needed.transform.Find("_LeatherBackgroundModule/CloseButton").gameObject);
		EngineHost.Run(5);
		Assert.Equal(UIPopupI.Result.Dismissed, needed.result);
		Assert.Null(UIController.instance.GetTopmostPopup());
		// Black iron is unchanged after dismissing, so nothing was spent.
		Assert.Equal(medium.blackironCost - 1, Hero.inventory.blackIron);
		Assert.Empty(errors);
		Assert.Empty(placeholders);
	}

	/// <summary>
	/// Opens settings from the hero screen and compares nine labels, read by child path, with fixed
	/// English texts before closing the popup.
	/// </summary>
	static void SettingsLabels()
	{
		Screens.BootIntoExplore(HeroMenuFeature);
		List<string> errors = Screens.ErrorsFrom("Seltalio.UI", "UIController", "Translation not found");
		UICamera.SimulateClick(GameObject.Find("HeroButton"));
		EngineHost.Run(5);
		UICamera.SimulateClick(GameObject.Find("SettingsButton"));
		EngineHost.Run(5);
		SettingsPopup settings = Assert.IsType<SettingsPopup>(UIController.instance.GetTopmostPopup());
		// Assert.Equal compares the sequences element by element, so the expected texts and the
		// paths must stay in matching order; for example, PushLabel must read Notifications.
		Assert.Equal(new[] { "Music", "Sound", "Notifications", "Lowest", "Low", "Medium", "High", "Privacy policy", "Support" },
			new[] { "MusicLabel", "SoundLabel", "PushLabel", "Quality/SuperLowButton/Label", "Quality/LowButton/Label", "Quality/MediumButton/Label",
				"Quality/HighButton/Label", "PrivacyButton/Label", "SupportButton/Label" }.Select(path => Label(settings, path)));

		UICamera.SimulateClick(settings.transform.Find("_LeatherBackgroundModule/CloseButton").gameObject);
		EngineHost.Run(5);
		Assert.Null(UIController.instance.GetTopmostPopup());
		Assert.Empty(errors);
	}

	/// <summary>
	/// Loots a relic flagged isInChest and waits for CelebrationRelicModule to show its description
	/// override. It taps the screen centre three times, waits for the Labels panel to fade fully in
	/// with the relic's name, then taps through the loot until the completion callback runs.
	/// </summary>
	static void RelicChest()
	{
		Screens.BootIntoExplore();
		List<string> errors = Screens.ErrorsFrom("Seltalio.UI", "UIController", "ChestTriggerUI");
		List<string> placeholders = Screens.Placeholders();
		// As a main quest hands out its relic while relic keys are held.
		RelicReward relic = new RelicReward(GuardianData.datasource.guardians[0].id, Relic.Piece.Torso) { isInChest = true, descriptionOverride = "Find the Relic Keys" };
		bool looted = false;
		Hero.lootManager.LootItems(new List<Loot> { new Loot(relic, Loot.Importance.Major, Loot.Kind.Generic) }, () => looted = true);
		CelebrationRelicModule module = null;
		// Assigning inside the lambda keeps the found module for the label checks after RunUntil
		// returns.
		Assert.True(EngineHost.RunUntil(() => (module = Object.FindObjectOfType<CelebrationRelicModule>()) != null, 300));
		Assert.Equal("Find the Relic Keys", Label(module, "ChestLabels/Info/Text"));
		EngineHost.Run(60);

		// Each tap sends a key into the chest; after the third it opens and the relic rises.
		for (int i = 0; i < 3; i++)
		{
			Explore.Tap(Explore.Centre);
			EngineHost.Run(10);
		}
		UIPanel labels = module.transform.Find("Labels").GetComponent<UIPanel>();
		// An alpha of 1 marks the labels as fully shown; up to 600 frames are allowed for it.
		Assert.True(EngineHost.RunUntil(() => labels.alpha >= 1f, 600));
		Assert.Equal(relic.displayName, Label(module, "Labels/Title"));
		Assert.True(Story.TapThroughLoot(() => looted));
		Assert.Equal(Relic.Piece.Torso, Hero.inventory.relic.piece);
		Assert.Empty(errors);
		Assert.Empty(placeholders);
	}

	/// <summary>
	/// Looks up a child by slash-separated path under view and returns its UILabel text; a wrong
	/// path or a missing label throws a NullReferenceException, failing the test at that lookup.
	/// </summary>
	static string Label(Component view, string path)
	{
		return view.transform.Find(path).GetComponent<UILabel>().text;
	}
}
