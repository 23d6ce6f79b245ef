/*
 * Exercises the mission tiers: boot, unlock features by id, raise an inventory count until a
 * mission completes, claim it, and check which mission and tier follow. Claims pass through
 * Story.TapThroughLoot, whose predicate says when the loot screens are done and whose result is
 * asserted true. Panels in MissionPopup are found by path, Short for the easy tier, Medium for
 * hard and Long for epic. The restart test runs two isolated scenarios in sequence that share one
 * save folder, handed between them through AppContext data under the "MissionTest.save" key.
 */
using System.Collections.Generic;
using System.Linq;
using Seltalio.Controllers;
using Seltalio.data;
using Seltalio.UI;
using UnityEngine;
using Xunit;

public class MissionTest
{
	/// <summary>
	/// HardMissions is never unlocked directly; the tests expect the easy claim to unlock it.
	/// </summary>
	const string Missions = "3a99a9c2-7048-4e56-b4cf-7558417b01db";
	const string EasyMissions = "7994f18d-34a1-414c-bc46-a42b40cdbc62";
	const string HardMissions = "fe84f28a-371e-483e-adac-54a51b8b690c";
	const string BlackIron = "e62bd555-e04a-4c75-aa10-15d72acedb65";
	const string HardCurrency = "36cceeb7-b199-44d8-88a2-369d71ae8118";
	const string Notifications = "ba8819da-c9cf-40da-98e9-cda921ddff04";
	const string EpicMissions = "98eaeb9b-568a-4bec-b5e8-569041ccf8cd";
	const string Titanite = "3d8a8641-a690-4df7-9ae6-7001c24da99e";

	[Fact]
	public void ClaimingTheFirstEasyMissionGrantsItsRewardAndUnlocksTheHardTier()
	{
		Isolated.Run(typeof(MissionTest), nameof(DoEasyMission));
	}

	static void DoEasyMission()
	{
		Game.Boot();
		List<string> exceptions = Story.CollectExceptions();
		MissionManager missions = Hero.questManager.missionManager;
		// The easy slot must be empty before the unlocks so the later non-null read proves they
		// filled it.
		Assert.Null(missions.easyMission);

		FeatureUnlockSystem.UnlockFeature(BlackIron);
		FeatureUnlockSystem.UnlockFeature(HardCurrency);
		FeatureUnlockSystem.UnlockFeature(EasyMissions);
		FeatureUnlockSystem.UnlockFeature(Missions);

		// A newly unlocked tier hands out its introductory mission; the locked tiers stay empty.
		Mission easy = missions.easyMission;
		Assert.Equal("8a5b9c11-0ff0-412c-8f37-acfa2c1e7d51", easy.questId);
		Assert.Equal(Mission.Difficulty.Easy, easy.missionDifficulty);
		Assert.Null(missions.hardMission);

		// Six leaves the mission short of its target and four more reach it, a total of 10; the
		// restart test relies on the same 6/10 split.
		Hero.inventory.blackIron += 6;
		Assert.False(easy.isComplete);
		Hero.inventory.blackIron += 4;
		Assert.True(easy.isComplete);

		// Snapshot before the claim so the reward can be checked as exactly 5 more.
		int gold = Hero.inventory.hardCurrency;
		bool claimed = false;
		missions.Claim(easy, () => claimed = true);
		Assert.True(Story.TapThroughLoot(() => claimed));

		Assert.Equal(gold + 5, Hero.inventory.hardCurrency);
		// NotSame checks that the claimed mission was replaced by a different instance, not just
		// reset.
		Assert.NotSame(easy, missions.easyMission);
		Assert.True(FeatureUnlockSystem.IsGameFeatureUnlocked(HardMissions));
		Assert.Equal("4081924a-e963-45dc-b9bd-ed59c2628fc1", missions.hardMission.questId);
		Assert.Empty(exceptions);
	}

	[Fact]
	public void TheMissionPoolsLoadFromTheirDataFiles()
	{
		Isolated.Run(typeof(MissionTest), nameof(Pools));
	}

	static void Pools()
	{
		Game.Boot();

		Assert.Equal(2, MissionData.easyMissions.Count);
		Assert.Single(MissionData.hardMissions);
		Assert.Single(MissionData.epicMissions);
		// Loading a template into a slot gives the slot its own copy.
		Hero.questManager.missionManager.LoadMission(MissionData.epicMissions[0], Mission.Difficulty.Epic);
		// NotSame with an equal questId shows the slot holds a copy, so the pool template stays
		// untouched.
		Assert.NotSame(MissionData.epicMissions[0], Hero.questManager.missionManager.epicMission);
		Assert.Equal(MissionData.epicMissions[0].questId, Hero.questManager.missionManager.epicMission.questId);
	}

	[Fact]
	public void ClaimingFromTheMissionPanelShowsTheHardTiersFirstMissionBesideIt()
	{
		Isolated.Run(typeof(MissionTest), nameof(ClaimInPanel));
	}

	static void ClaimInPanel()
	{
		// Notifications is unlocked here because the scenario waits for the MissionComplete
		// notification to open the panel.
		Screens.BootIntoExplore(Notifications, BlackIron, HardCurrency, EasyMissions, Missions);
		MissionManager missions = Hero.questManager.missionManager;

		// The black iron completes the easy mission; its notification opens the mission panel.
		Hero.inventory.blackIron += 10;
		IconTextNotification notification = null;
		// The lambda assigns notification as it searches, so it is non-null once RunUntil returns
		// true within its 300-frame limit.
		Assert.True(EngineHost.RunUntil(() => (notification = Object.FindObjectsOfType<IconTextNotification>().FirstOrDefault(n => n.name.Contains("MissionComplete"))) != null, 300));
		UICamera.SimulateClick(notification.transform.Find("Background").gameObject);
		EngineHost.Run(5);
		MissionPopup popup = Assert.IsType<MissionPopup>(UIController.instance.GetTopmostPopup());
		Transform hard = popup.transform.Find("Missions/Medium/_MissionInfoModule");
		// Before the claim the hard panel shows the placeholder title, since the hard tier is
		// still locked.
		Assert.Equal("[No missions available]", hard.Find("Title").GetComponent<UILabel>().text);

		UICamera.SimulateClick(popup.transform.Find("Missions/Short/_MissionInfoModule/ClaimButton").gameObject);
		// Loot taps stop once the mission popup is topmost again.
		Assert.True(Story.TapThroughLoot(() => UIController.instance.GetTopmostPopup() == popup));

		// The claim unlocked the hard tier: its panel shows the new mission and its progress.
		Assert.Equal(missions.hardMission.objective.objectivePresentation.GetTitle(), hard.Find("Title").GetComponent<UILabel>().text);
		Assert.Equal("0/8", hard.Find("ProgressBar/Label").GetComponent<UILabel>().text);
	}

	[Fact]
	public void BlackIronCollectedBeforeARestartStillCountsTowardsTheEasyMission()
	{
		// Format "N" gives 32 hex digits without hyphens; a fresh folder per run keeps older saves
		// out of the test.
		System.AppContext.SetData("MissionTest.save", System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-tests-" + System.Guid.NewGuid().ToString("N")));
		Isolated.Run(typeof(MissionTest), nameof(CollectBeforeRestart));
		// This second run only passes if the first one's save is still in the shared folder.
		Isolated.Run(typeof(MissionTest), nameof(CollectAfterRestart));
	}

	// Both starts use the same save folder.
	static void BootWithSave()
	{
		EngineHost.PersistentDataPath = (string) System.AppContext.GetData("MissionTest.save");
		// Boots through the StartUp component rather than Game.Boot so the save path set just
		// above is used; 30 frames let it finish.
		new GameObject("StartUp").AddComponent<StartUp>();
		EngineHost.Run(30);
	}

	static void CollectBeforeRestart()
	{
		BootWithSave();
		FeatureUnlockSystem.UnlockFeature(BlackIron);
		FeatureUnlockSystem.UnlockFeature(EasyMissions);
		FeatureUnlockSystem.UnlockFeature(Missions);
		Hero.inventory.blackIron += 6;
		// Saving after the black iron is added is what lets the restarted game show 6/10.
		Hero.UpdateProfile();
	}

	static void CollectAfterRestart()
	{
		BootWithSave();
		// The popup is opened directly with only the short slot filled, so no notification is
		// needed.
		UIController.instance.CreateMissionPopup(new MissionsBundle { shortMission = Hero.questManager.missionManager.easyMission });
		EngineHost.Run(5);
		Transform easy = UIController.instance.GetTopmostPopup().transform.Find("Missions/Short/_MissionInfoModule");
		Assert.Equal("6/10", easy.Find("ProgressBar/Label").GetComponent<UILabel>().text);
		Hero.inventory.blackIron += 4;
		Assert.True(Hero.questManager.missionManager.easyMission.isComplete);
	}

	[Fact]
	public void ClaimingTheEpicMissionRollsTheNextEpicMissionIntoItsPanel()
	{
		Isolated.Run(typeof(MissionTest), nameof(ClaimEpic));
	}

	static void ClaimEpic()
	{
		Screens.BootIntoExplore(Notifications, Titanite, EpicMissions, Missions);

		// The epic tier's first mission asks for titanite; the titanite completes it.
		Assert.Equal("6a7e2494-4169-44ba-b99e-d1c731055cb8", Hero.questManager.missionManager.epicMission.questId);
		// 25 titanite matches the target that the replacement mission also shows as 0/25.
		Hero.inventory.titanite += 25;
		IconTextNotification notification = null;
		Assert.True(EngineHost.RunUntil(() => (notification = Object.FindObjectsOfType<IconTextNotification>().FirstOrDefault(n => n.name.Contains("MissionComplete"))) != null, 300));
		UICamera.SimulateClick(notification.transform.Find("Background").gameObject);
		EngineHost.Run(5);
		MissionPopup popup = Assert.IsType<MissionPopup>(UIController.instance.GetTopmostPopup());
		UICamera.SimulateClick(popup.transform.Find("Missions/Long/_MissionInfoModule/ClaimButton").gameObject);
		Assert.True(Story.TapThroughLoot(() => UIController.instance.GetTopmostPopup() == popup));

		// Its replacement, a titanite mission like any other of the pool, shows in the epic panel.
		Transform epic = popup.transform.Find("Missions/Long/_MissionInfoModule");
		Assert.Equal("Collect 25 titanite", epic.Find("Title").GetComponent<UILabel>().text);
		Assert.Equal("0/25", epic.Find("ProgressBar/Label").GetComponent<UILabel>().text);
	}
}
