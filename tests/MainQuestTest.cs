using System.Collections.Generic;
using System.Linq;
using Cinematics;
using Seltalio.Controllers;
using Seltalio.data;
using Seltalio.UI;
using UnityEngine;
using Xunit;
using ZoneSystem.Spawn;

public class MainQuestTest
{
	const string ForestZone = "76675328-3cec-4b53-94df-8e53ea7e1145";
	const string Gold = "36cceeb7-b199-44d8-88a2-369d71ae8118";
	internal static readonly string[] Skulks = { "fz01-e-overlook-1", "fz01-e-overlook-2", "fz01-e-overlook-3" };

	[Fact]
	public void MainQuestProgressesThroughItsObjectivesAndMovesToTheNext()
	{
		Isolated.Run(typeof(MainQuestTest), nameof(FollowMainQuest));
	}

	static void FollowMainQuest()
	{
		Game.Boot();

		// Loaded from the quest files that Data/QuestLoadingSettings lists.
		Assert.Equal(3, QuestData.mainQuestCount);
		Assert.NotNull(QuestData.FindMainQuestChapter(QuestData.mainQuests[0]));
		Assert.Single(TutorialManager.tutorials, t => t.isStartingQuest);

		ContinueInTheForest();
		MainQuest quest = Hero.questManager.mainQuest;
		Assert.Equal("mainquest-1-1", quest.questId);
		QuestObjectiveAbs objective = quest.currentObjective;

		// The corrupted skulks the quest asks for stand at their points in the Overlook; each one
		// slain in a fight counts.
		List<EnemySpawnPoint> points = GameController.world.currentZone.enemySpawnManager.GetSpawnPoints();
		List<Enemy> skulks = Skulks.Select(id => points.Find(point => point.id == id).enemy).ToList();
		Assert.All(skulks, skulk =>
		{
			Assert.Equal(EnemyData.Tribe.Skulk, skulk.tribe);
			Assert.True(skulk.isCorrupted);
			Assert.Equal(Zone.RegionId.Forest1Overlook, skulk.location.regionId);
			Assert.NotNull(skulk.enemyGo);
		});
		for (int i = 0; i < skulks.Count; i++)
		{
			Enemy skulk = skulks[i];
			Assert.True(EngineHost.RunUntil(() => !CombatManager.isInCombat && GameController.gameStateManager.currentState == GameState.Explore, 900));
			Explore.StandBeside(skulk.enemyGo.transform.position, 3f);
			Assert.True(EngineHost.RunUntil(() => CombatManager.isInCombat && CombatManager.currentEnemy == skulk && !CombatManager.enemyDamageImmune, 900));
			for (int swipe = 0; swipe < 40 && skulk.currentLife > 0; swipe++)
			{
				Duel.SwipeAttack();
				EngineHost.Run(22);
			}
			Assert.Equal(i + 1, objective.currentTargetCount);
		}
		Assert.True(objective.complete);
		Assert.Equal(1, quest.currentQuestObjectiveIndex);
		Assert.Equal(25, QuestData.GetGameProgress());

		// As the NPC dialog does when a talk ends; its loot hands out the talk's gold.
		int gold = Hero.inventory.hardCurrency;
		QuestManager.FireQuestEvent(new NPCQuestEventArgs(Location.anywhere, NPCQuestEventArgs.NPCQuestEventAction.Talk));
		Assert.True(Story.TapThroughLoot(() => Hero.questManager.mainQuest.questId == "mainquest-1-2"));

		Assert.True(quest.isComplete);
		Assert.Equal(gold + 20, Hero.inventory.hardCurrency);
		Assert.Equal(50, QuestData.GetGameProgress());
		Assert.Equal(0, Hero.questManager.mainQuest.currentQuestObjectiveIndex);
	}

	// The saved game is past the tutorial, whose end unlocked gold and activated the first main quest,
	// and was left in the forest (visited before); it is continued from the title.
	internal static void ContinueInTheForest()
	{
		Hero.playerProfile.isTutorialOver = true;
		FeatureUnlockSystem.UnlockFeature(Gold, true);
		Assert.True(Hero.questManager.ActivateNextMainQuest());
		FeatureUnlockSystem.UnlockFeature(ForestZone);
		FeatureUnlockSystem.UseFeature(ForestZone);
		Hero.playerProfile.SetHeroPlacement(Vector3.zero, Quaternion.identity, Zone.ZoneId.Forest1);
		Hero.Restore();
		Screens.Begin();
	}

	const string JournalFeature = "380d38e7-df9a-44eb-a3e0-6ac19a634231";
	const string MainQuestFeature = "291d6d42-e6ff-4e8c-b2eb-d22ac0b336d7";
	const string MapFeature = "49806987-7efc-4a00-ad8a-02b9f809dd2d";
	const string WorldMapFeature = "44078044-9e6b-4dbe-945e-8f68c43da05a";
	const string SanctumMapFeature = "b642b8bd-3734-4143-bb05-f062fcaa5abf";
	const string ForestMapFeature = "8abf11c5-ab77-46f9-8a84-0487a9e7add8";
	const string InnerSanctumZone = "49921ffa-88ea-45a5-b8e0-80054f568f11";

	// The first main quest starts and its skulks fall (as the fights report them): its talk with the
	// guide is the current objective.
	static void SlaySkulks()
	{
		Assert.True(Hero.questManager.ActivateNextMainQuest());
		Enemy skulk = new Enemy { corruptionState = 1, tribe = EnemyData.Tribe.Skulk, type = EnemyData.EnemyType.Wanderer,
			difficulty = EnemyData.Difficulty.Easy, location = new Location(Zone.ZoneId.Forest1, Zone.RegionId.Forest1Overlook) };
		for (int i = 0; i < Skulks.Length; i++)
		{
			QuestManager.FireQuestEvent(new EnemyQuestEventArgs(skulk, EnemyQuestEventArgs.EnemyQuestEventAction.Kill));
			EngineHost.Run(5);
		}
		Assert.IsType<NPCObjective>(Hero.questManager.mainQuest.currentObjective);
	}

	[Fact]
	public void TheJournalAndQuestPopupNameTheTalkWithTheGuide()
	{
		Isolated.Run(typeof(MainQuestTest), nameof(TalkTitle));
	}

	static void TalkTitle()
	{
		Screens.BootIntoExplore(JournalFeature, MainQuestFeature, Gold);
		SlaySkulks();

		UICamera.SimulateClick(GameObject.Find("JournalButton"));
		EngineHost.Run(5);
		JournalPopup journal = Assert.IsType<JournalPopup>(UIController.instance.GetTopmostPopup());
		Assert.Equal("Report to the guide", journal.transform.Find("RelicQuest/Text/Objective").GetComponent<UILabel>().text.Trim());
		UICamera.SimulateClick(journal.transform.Find("RelicQuest").gameObject);
		EngineHost.Run(5);
		MainQuestPopup questPopup = Assert.IsType<MainQuestPopup>(UIController.instance.GetTopmostPopup());
		Assert.Equal("Report to the guide", questPopup.transform.Find("Objective/Description").GetComponent<UILabel>().text);
	}

	// Travels by the world map to the zone, as the player does.
	internal static void TravelTo(string button, Zone.ZoneId zone)
	{
		UICamera.SimulateClick(GameObject.Find("MapButton"));
		EngineHost.Run(5);
		UICamera.SimulateClick(GameObject.Find("MapPanel/WorldMap/" + button));
		EngineHost.Run(10);
		ZoneTravelPopup popup = Object.FindObjectOfType<ZoneTravelPopup>();
		// Where the main quest leads, the popup says so.
		Transform mainQuest = popup.transform.Find("Content/MainQuest");
		Assert.True(!mainQuest.gameObject.activeSelf || mainQuest.GetComponent<UILabel>().text == "Main Quest");
		UICamera.SimulateClick(popup.transform.Find("ConfirmButton").gameObject);
		Assert.True(EngineHost.RunUntil(() => GameController.world.currentZone.zoneId == zone && SceneLoader.instance.currentState == SceneLoader.State.IDLE, 600));
		EngineHost.Run(10);
	}

	[Fact]
	public void BackInTheInnerSanctumForTheTalkTheGuideStepsOutOfItsCamp()
	{
		Isolated.Run(typeof(MainQuestTest), nameof(BackToCamp));
	}

	// The game was left in the Inner Sanctum; the hero goes to the forest for the skulks and comes
	// back for the talk.
	static void BackToCamp()
	{
		Game.Boot();
		List<string> exceptions = Story.CollectExceptions();
		Screens.ContinueIn(Zone.ZoneId.InnerSanctum, Gold, MapFeature, WorldMapFeature, SanctumMapFeature, ForestMapFeature, ForestZone, InnerSanctumZone);
		TravelTo("ForestButton", Zone.ZoneId.Forest1);
		SlaySkulks();

		// The guide leaves its camp for the first node of the way down and turns to the hero.
		TravelTo("InnerSanctumButton", Zone.ZoneId.InnerSanctum);
		NpcController guide = NPCData.GetNpc().GetComponent<NpcController>();
		Assert.Equal(new Vector3(85, 0, -22), guide.transform.position);
		Assert.Equal(NpcController.State.IDLE_STANDING, guide.GetState());
		Assert.False(NPCCampNodes.Instance.IsInCamp(guide));
		Vector3 toHero = Hero.ingameModel.transform.position - guide.transform.position;
		Vector3 facing = guide.transform.forward;
		toHero.y = facing.y = 0f;
		Assert.InRange(Vector3.Angle(facing, toHero), 0f, 5f);
		Assert.Empty(exceptions);
	}

	[Fact]
	public void TheLastMainQuestLeavesNoNextQuest()
	{
		Isolated.Run(typeof(MainQuestTest), nameof(LastQuest));
	}

	static void LastQuest()
	{
		Game.Boot();

		Hero.questManager.SetMainQuest(QuestData.mainQuests[2]);
		Assert.Null(Hero.questManager.nextMainQuest);
		Assert.False(Hero.questManager.ActivateNextMainQuest());
		Assert.Equal("mainquest-1-3", Hero.questManager.mainQuest.questId);
		Assert.Equal("mainquest-1-2", Hero.questManager.previousMainQuest.questId);
	}

	const string TowerRoomEel = "c4a80fbb-545c-4124-98ac-893939593e96";
	const string Act1Complete = "ccbf3736-59b2-432c-88da-bf5477834094";
	const string ThroneRoomDoor = "2f0cc2e3-7a89-4797-a3e8-773cae37e6a3";

	[Fact]
	public void TheChainEndsWithXarielsDuelInTheInnerSanctumAndTheActsEnding()
	{
		Isolated.Run(typeof(MainQuestTest), nameof(Finale));
	}

	// The game was saved in the forest at the urns' quest; the hero smashes Redgrove's urns, goes to
	// the Inner Sanctum and meets Xariel there.
	static void Finale()
	{
		Game.Boot();
		List<string> exceptions = Story.CollectExceptions();
		Hero.questManager.SetMainQuest(QuestData.mainQuests[1]);
		Screens.ContinueIn(Zone.ZoneId.Forest1, Gold, JournalFeature, MainQuestFeature, MapFeature, WorldMapFeature, SanctumMapFeature, ForestMapFeature, ForestZone, InnerSanctumZone, ThroneRoomDoor);
		foreach (DestructibleSpawnPoint point in GameController.world.currentZone.destructibleSpawnManager.GetSpawnPoints().Where(p => p.id.StartsWith("fz01-d-redgrove")).ToList())
		{
			DestructibleController urn = point.destructible.destructibleController;
			Explore.StandBeside(urn.transform.position, 1.5f);
			Explore.Tap(Explore.OnScreen(urn.transform.position + Vector3.up * 0.6f));
			Assert.True(EngineHost.RunUntil(() => urn.destructed, 120));
			Assert.True(Story.TapThroughLoot(() => GameController.gameStateManager.currentState == GameState.Explore && !point.inUse, 600));
		}
		Assert.True(Story.TapThroughLoot(() => Hero.questManager.mainQuest.questId == "mainquest-1-3"));
		Assert.True(FeatureUnlockSystem.IsGameFeatureUnlocked(TowerRoomEel));

		// Xariel waits in the Inner Sanctum; the first close approach plays the act's last duel in.
		TravelTo("InnerSanctumButton", Zone.ZoneId.InnerSanctum);
		Enemy xariel = GameController.world.currentZone.enemySpawnManager.GetSpawnPoints().Find(point => point.id == "is-xariel").enemy;
		Assert.True(xariel.isNemesis);
		List<string> played = new List<string>();
		CutsceneObject seen = Cutscene.lastCreatedCutscene;
		System.Func<bool> noting(System.Func<bool> condition) => () =>
		{
			CutsceneObject current = Cutscene.lastCreatedCutscene;
			if (current != null && current != seen && current.cutscene != null)
			{
				seen = current;
				played.Add(current.cutscene.name);
			}
			return condition();
		};
		Assert.True(Explore.RunTo(xariel.enemyGo.transform.position, 2f, 1500, noting(() => CombatManager.isInCombat && CombatManager.currentEnemy == xariel && !CombatManager.enemyDamageImmune)));
		Assert.Equal(new[] { "EndOfAct1Intro" }, played);

		// The duel is fought by swipes; won, the act's ending plays and the quest's gold is paid.
		int gold = Hero.inventory.hardCurrency;
		for (int swipe = 0; swipe < 300 && xariel.currentLife > 0; swipe++)
		{
			if (!CombatAction.GetInstance().GetParryWindowOpened() || !Duel.ParryNextAttack())
			{
				Duel.SwipeAttack();
			}
			EngineHost.Run(22);
		}
		Assert.True(Story.TapThroughLoot(noting(() => GameController.gameStateManager.currentState == GameState.Explore && FeatureUnlockSystem.IsGameFeatureUnlocked(Act1Complete)), 3000));
		EngineHost.RunUntil(noting(() => false), 300);
		Assert.Equal(new[] { "EndOfAct1Intro", "EndOfAct1" }, played);
		Assert.Equal(gold + 50, Hero.inventory.hardCurrency);
		// Its loot taken, the finished quest is claimed: nothing leads to it any more.
		Assert.True(Story.TapThroughLoot(() => Hero.questManager.mainQuest == null));

		// The journal shows the act ended, with no quest to open from its entry, in this session and
		// after a restart.
		for (int run = 0; run < 2; run++)
		{
			UICamera.SimulateClick(GameObject.Find("JournalButton"));
			EngineHost.Run(5);
			JournalPopup journal = Assert.IsType<JournalPopup>(UIController.instance.GetTopmostPopup());
			Assert.True(journal.transform.Find("RelicQuest/ActEnded").gameObject.activeSelf);
			Assert.Equal("Act 1 complete", journal.transform.Find("RelicQuest/ActEnded").GetComponent<UILabel>().text);
			Assert.False(journal.transform.Find("RelicQuest/Text").gameObject.activeSelf);
			UICamera.SimulateClick(journal.transform.Find("RelicQuest").gameObject);
			EngineHost.Run(5);
			Assert.Same(journal, UIController.instance.GetTopmostPopup());
			UIController.instance.CloseAllPopups();
			EngineHost.Run(5);
			if (run == 0)
			{
				Hero.UpdateProfile();
				Hero.LoadProfile(Hero.playerProfile.filename, false, false);
				Assert.Null(Hero.questManager.mainQuest);
			}
		}
		Assert.Empty(exceptions);
	}
}
