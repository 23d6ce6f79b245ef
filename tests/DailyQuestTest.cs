using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Seltalio.Controllers;
using Seltalio.data;
using Seltalio.data.FeatureUnlock;
using Seltalio.UI;
using UnityEngine;
using Xunit;
using ZoneSystem.Spawn;

public class DailyQuestTest
{
	/// <summary>
	/// The game's time server on 127.0.0.1: answers every request with the status given and the
	/// server clock as a quoted JSON string.
	/// </summary>
	sealed class TimeServer : IDisposable
	{
		readonly HttpListener _listener = new HttpListener();
		int _requests;
		public volatile int status = 200;
		public DateTime now = DateTime.UtcNow;

		public TimeServer()
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			_listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			_listener.Start();
			Seltalio.Common.Config.webBaseAddress = "http://127.0.0.1:" + port;
			new Thread(Serve) { IsBackground = true }.Start();
		}

		public int requests
		{
			get { return Volatile.Read(ref _requests); }
		}

		void Serve()
		{
			while (_listener.IsListening)
			{
				HttpListenerContext context;
				try { context = _listener.GetContext(); } catch (Exception) { return; }
				byte[] bytes = Encoding.UTF8.GetBytes(status == 200 ? "\"" + now.ToString("yyyy-MM-ddTHH:mm:ss") + "\"" : "error");
				context.Response.StatusCode = status;
				context.Response.OutputStream.Write(bytes, 0, bytes.Length);
				context.Response.Close();
				Interlocked.Increment(ref _requests);
			}
		}

		/// <summary>
		/// Runs frames, in real time, until the game has handled one more reply of the server than
		/// before the action; true when that reply was a success.
		/// </summary>
		public bool Answer(Action sync)
		{
			int replies = 0;
			bool successful = false;
			Action<bool, DailyQuestServer.ServerReply> handler = (ok, reply) => { replies++; successful = ok; };
			DailyQuestServer.serverReplied += handler;
			int before = requests;
			sync();
			bool answered = EngineHost.RunUntil(() => { Thread.Sleep(5); return replies > 0; }, 2000);
			DailyQuestServer.serverReplied -= handler;
			return answered && requests == before + 1 && successful;
		}

		public void Dispose()
		{
			_listener.Close();
		}
	}

	/// <summary>
	/// As combat does for today's daily demon that the hero fights and kills: the killing blow,
	/// the death animation's end, and the loot of the win.
	/// </summary>
	static void FightAndKill(DailyQuestManager daily)
	{
		Enemy demon = new Enemy { type = daily.enemyType, tribe = daily.enemyTribe, isDaily = true,
			location = new Location(DailyQuestManager.DAILY_DEMON_ZONE, DailyQuestManager.DAILY_DEMON_REGION) };
		demon.Init();
		Action<Action> deathAnimation = end => end();
		CombatManager.onAnimateEnemyDeath += deathAnimation;
		CombatManager.InitEnemy(demon);
		CombatManager.ApplyHitOnEnemy(new CombatManager.Hit { damage = demon.currentLife, strength = CombatManager.Hit.Strength.Normal, killingBlow = true });
		CombatManager.onAnimateEnemyDeath -= deathAnimation;
		Hero.lootManager.LootEnemy(CombatManager.currentEnemy, new Loot(MaterialReward.Experience(0), Loot.Importance.Minor, Loot.Kind.Generic));
	}

	/// <summary>
	/// The state after the tutorial: materials and notifications unlocked; then the arena is
	/// unlocked, as a quest reward does, and the server answers the request that follows.
	/// </summary>
	static bool OpenArena(TimeServer server)
	{
		Hero.playerProfile.isTutorialOver = true;
		foreach (string feature in new[] { FeatureUnlockSystemRes.MaterialsTitanite, FeatureUnlockSystemRes.MaterialsBlackIron,
			FeatureUnlockSystemRes.MaterialsDragonScale, FeatureUnlockSystemRes.MaterialsGold, FeatureUnlockSystemRes.Notifications })
		{
			FeatureUnlockSystem.UnlockFeature(feature);
		}
		return server.Answer(() => FeatureUnlockSystem.UnlockFeature(FeatureUnlockSystemRes.JournalDailyQuest));
	}

	[Fact]
	public void TheServerDayDecidesWhenTheDailyDemonIsReadyAndWinsRaiseTheTier()
	{
		Isolated.Run(typeof(DailyQuestTest), nameof(DailyDemon));
	}

	static void DailyDemon()
	{
		Game.Boot();
		using (var server = new TimeServer())
		{
			DailyQuestManager daily = Hero.questManager.dailyQuestManager;
			Assert.Equal(DailyQuestManager.State.NoQuest, daily.currentState);
			DateTime today = DateTime.UtcNow.Date.AddHours(12);
			server.now = today;

			// The arena opens after the tutorial, as a quest reward unlocks it: today counts as won.
			Assert.True(OpenArena(server));
			Assert.Equal(DailyQuestManager.State.Cooldown, daily.currentState);
			Assert.Equal(1, daily.rewardTier);
			Assert.False(Hero.questManager.HasDailyQuest());

			// The next server day brings a demon of the kept tier.
			server.now = today.AddDays(1);
			Assert.True(server.Answer(daily.Sync));
			Assert.Equal(DailyQuestManager.State.Ready, daily.currentState);
			Assert.Equal(1, daily.rewardTier);
			Assert.Equal(EnemyData.EnemyType.Wanderer, daily.enemyType);
			Assert.Contains(daily.enemyTribe, new[] { EnemyData.Tribe.Skulk, EnemyData.Tribe.Fury });
			Assert.InRange(daily.remainingTime.TotalHours, 11.9, 12.0);
			Assert.True(UIController.instance.HasNotificationInCategory(NotificationManager.Category.DailyDemon));
			EngineHost.Run(10);

			int materials = Story.Materials();
			FightAndKill(daily);
			Assert.Equal(DailyQuestManager.State.Cooldown, daily.currentState);
			Assert.Equal(2, daily.rewardTier);
			Assert.True(Story.TapThroughLoot(() => Story.Materials() > materials));

			// Each following day that is won brings a stronger demon, up to the last tier.
			var demons = new[] { EnemyData.EnemyType.Blocker, EnemyData.EnemyType.Blocker, EnemyData.EnemyType.ShardKeeper, EnemyData.EnemyType.ShardKeeper };
			for (int day = 2; day <= 5; day++)
			{
				server.now = today.AddDays(day);
				Assert.True(server.Answer(daily.Sync));
				Assert.Equal(DailyQuestManager.State.Ready, daily.currentState);
				Assert.Equal(demons[day - 2], daily.enemyType);
				materials = Story.Materials();
				FightAndKill(daily);
				Assert.Equal(Math.Min(day + 1, DailyQuestManager.REWARD_TIER_CAP - 1), daily.rewardTier);
				Assert.True(Story.TapThroughLoot(() => Story.Materials() > materials));
			}

			// Skipping a day drops back to the first tier.
			server.now = today.AddDays(7);
			Assert.True(server.Answer(daily.Sync));
			Assert.Equal(DailyQuestManager.State.Ready, daily.currentState);
			Assert.Equal(DailyQuestManager.FIRST_REWARD_TIER, daily.rewardTier);
			Assert.Equal(EnemyData.Tribe.Fury, daily.enemyTribe);
		}
	}

	[Fact]
	public void AFailedTimeRequestKeepsTheWinStreak()
	{
		Isolated.Run(typeof(DailyQuestTest), nameof(FailedRequest));
	}

	static void FailedRequest()
	{
		Game.Boot();
		using (var server = new TimeServer())
		{
			DailyQuestManager daily = Hero.questManager.dailyQuestManager;
			DateTime today = DateTime.UtcNow.Date.AddHours(12);
			server.now = today;
			Assert.True(OpenArena(server));
			server.now = today.AddDays(1);
			Assert.True(server.Answer(daily.Sync));
			int materials = Story.Materials();
			FightAndKill(daily);
			Assert.True(Story.TapThroughLoot(() => Story.Materials() > materials));

			// The next day the first request fails and a second one of the same day is answered.
			server.now = today.AddDays(2);
			server.status = 503;
			Assert.False(server.Answer(daily.Sync));
			server.status = 200;
			Assert.True(server.Answer(daily.Sync));
			Assert.Equal(DailyQuestManager.State.Ready, daily.currentState);
			Assert.Equal(2, daily.rewardTier);
			Assert.Equal(EnemyData.EnemyType.Blocker, daily.enemyType);
		}
	}

	[Fact]
	public void TheDailyDemonSpawnsAtTheFallInTheOuterSanctumWhileTheDayIsReady()
	{
		Isolated.Run(typeof(DailyQuestTest), nameof(DemonInTheSanctum));
	}

	static void DemonInTheSanctum()
	{
		Game.Boot();
		using (var server = new TimeServer())
		{
			server.now = DateTime.UtcNow.Date.AddHours(12);
			Assert.True(OpenArena(server));

			// The next day the saved game goes on in the Outer Sanctum; its restore syncs the day.
			server.now = server.now.AddDays(1);
			Hero.playerProfile.SetHeroPlacement(Vector3.zero, Quaternion.identity, Zone.ZoneId.OuterSanctum);
			Hero.Restore(true, () => GameController.gameStateManager.TryExplore());
			DailyQuestManager daily = Hero.questManager.dailyQuestManager;
			Assert.True(EngineHost.RunUntil(() => { Thread.Sleep(5); return daily.currentState == DailyQuestManager.State.Ready; }, 2000));
			EngineHost.Run(5);
			Assert.Equal(GameState.Explore, GameController.gameStateManager.currentState);

			EnemySpawnPoint point = GameController.world.currentZone.enemySpawnManager.GetSpawnPoints().Single(p => p.isDailySpawnPoint);
			Assert.Equal(Zone.RegionId.OuterSanctumTheFall, point.location.regionId);
			Enemy demon = point.enemy;
			Assert.NotNull(demon);
			Assert.True(demon.isDaily);
			Assert.Equal(daily.enemyType, demon.type);
			Assert.Equal(daily.enemyTribe, demon.tribe);
			Assert.Equal(new Vector3(0, 0, 80), demon.enemyGo.transform.position);

			// A failed time request leaves the day's demon at the Fall.
			server.status = 500;
			Assert.False(server.Answer(daily.Sync));
			Assert.Equal(DailyQuestManager.State.Ready, daily.currentState);
			Assert.NotNull(point.enemy);
		}
	}

	[Fact]
	public void TheArenaLightsForTodaysDemonPlacesTheHeroBeforeItAndGoesDarkAfterTheWin()
	{
		Isolated.Run(typeof(DailyQuestTest), nameof(Arena));
	}

	static void Arena()
	{
		Game.Boot();
		List<string> exceptions = Story.CollectExceptions();
		using (var server = new TimeServer())
		{
			server.now = DateTime.UtcNow.Date.AddHours(12);
			Assert.True(OpenArena(server));
			DailyQuestManager daily = Hero.questManager.dailyQuestManager;

			// Today is won; the saved game goes on in the Outer Sanctum, where the arena stays dark.
			int requests = server.requests;
			Hero.playerProfile.SetHeroPlacement(Vector3.zero, Quaternion.identity, Zone.ZoneId.OuterSanctum);
			Hero.Restore(true, () => GameController.gameStateManager.TryExplore());
			Assert.True(EngineHost.RunUntil(() => { Thread.Sleep(5); return server.requests > requests && GameController.gameStateManager.currentState == GameState.Explore; }, 2000));
			EngineHost.Run(60);
			ArenaController arena = ArenaController.ourInstance;
			ParticleSystem flames = arena.transform.Find("Flames").GetComponent<ParticleSystem>();
			Material glow = arena.transform.Find("Glow").GetComponent<ParticleSystemRenderer>().sharedMaterial;
			Color dark = new Color(1, 1, 1, 0);
			Color lit = new Color(1, 0.4f, 0.1f, 1);
			Assert.Equal(DailyQuestManager.State.Cooldown, daily.currentState);
			Assert.False(flames.isPlaying);
			Assert.Equal(dark, glow.color);

			// The next server day's demon appears in the arena and lights its fire.
			server.now = server.now.AddDays(1);
			Assert.True(server.Answer(daily.Sync));
			EnemySpawnPoint point = GameController.world.currentZone.enemySpawnManager.GetSpawnPoints().Single(p => p.isDailySpawnPoint);
			Enemy demon = point.enemy;
			Assert.NotNull(demon.enemyGo);
			Assert.Equal(arena.transform.position, demon.enemyGo.transform.position);
			Assert.True(EngineHost.RunUntil(() => flames.isPlaying && glow.color == lit, 60));

			// The hero walks toward the arena; the step into it puts him before the demon, and the
			// fight begins.
			Hero.Teleport(arena.transform.position - new Vector3(0, 0, 30), Quaternion.identity);
			Explore.Tap(Explore.Centre);
			Vector3 entered = Vector3.zero;
			Assert.True(EngineHost.RunUntil(() =>
			{
				if (entered == Vector3.zero && Vector3.Distance(Hero.ingameModel.transform.position, arena.transform.position) < arena.triggerDistance)
				{
					entered = Hero.ingameModel.transform.position;
				}
				return GameController.gameStateManager.currentState == GameState.Combat;
			}, 300));
			Transform demonTransform = demon.enemyGo.transform;
			Assert.True(Vector3.Distance(entered, demonTransform.position) < 3.5f);
			Assert.True(Vector3.Dot(entered - demonTransform.position, demonTransform.forward) > 0f);
			Assert.Same(demon, CombatManager.currentEnemy);

			for (int i = 0; i < 60 && demon.currentLife > 0; i++)
			{
				Duel.SwipeAttack();
				EngineHost.Run(22);
			}
			Assert.Equal(DailyQuestManager.State.Cooldown, daily.currentState);
			Assert.Equal(2, daily.rewardTier);

			// After the win the demon leaves and the arena goes dark.
			Assert.True(Story.TapThroughLoot(() => GameController.gameStateManager.currentState == GameState.Explore, 600));
			Assert.True(EngineHost.RunUntil(() => !point.inUse && !flames.isPlaying && glow.color == dark, 600));

			// The hero stays on the demon's spot as three more days come; so close, no demon
			// appears. Once he steps back it comes, and the one retry still waiting replaces it
			// once at most.
			Explore.StandBeside(point.spawnPosition, 3f);
			for (int day = 0; day < 3; day++)
			{
				server.now = server.now.AddDays(1);
				Assert.True(server.Answer(daily.Sync));
			}
			Assert.Null(point.enemy);
			Explore.StandBeside(point.spawnPosition, 40f);
			Assert.True(EngineHost.RunUntil(() => point.enemy != null, 600));
			var demons = new List<GameObject> { point.enemy.enemyGo };
			for (int frame = 0; frame < 900; frame++)
			{
				EngineHost.Run(1);
				if (point.enemy != null && !demons.Contains(point.enemy.enemyGo))
					demons.Add(point.enemy.enemyGo);
			}
			Assert.True(demons.Count <= 2);
		}
		Assert.Empty(exceptions);
	}

	[Fact]
	public void ADemonLeftPastItsDeadlineIsExpiredAfterARestartUntilTheNextSync()
	{
		Isolated.Run(typeof(DailyQuestTest), nameof(Expired));
	}

	static void Expired()
	{
		Game.Boot();
		using (var server = new TimeServer())
		{
			DateTime today = DateTime.UtcNow.Date.AddHours(12);
			server.now = today;
			Assert.True(OpenArena(server));

			// Tomorrow's demon, a second before its day ends; the game is saved and closed.
			server.now = today.AddDays(1).Date.AddDays(1).AddSeconds(-1);
			Assert.True(server.Answer(Hero.questManager.dailyQuestManager.Sync));
			Assert.Equal(DailyQuestManager.State.Ready, Hero.questManager.dailyQuestState);
			Hero.playerProfile.MakeDirty();
			Hero.playerProfile.SaveIfDirty();
			Thread.Sleep(1500);

			Hero.LoadProfile(Hero.playerProfile.filename, false, false);
			DailyQuestManager daily = Hero.questManager.dailyQuestManager;
			Assert.Equal(DailyQuestManager.State.Expired, daily.currentState);
			Assert.False(Hero.questManager.HasDailyQuest());

			// The next day's sync makes it ready again.
			server.now = today.AddDays(2);
			Assert.True(server.Answer(daily.Sync));
			Assert.Equal(DailyQuestManager.State.Ready, daily.currentState);
		}
	}

	[Fact]
	public void TheDailyPopupMarksTodaysRewardAndTicksItOffAfterTheWin()
	{
		Isolated.Run(typeof(DailyQuestTest), nameof(Popup));
	}

	static void Popup()
	{
		Game.Boot();
		List<string> exceptions = Story.CollectExceptions();
		using (var server = new TimeServer())
		{
			DailyQuestManager daily = Hero.questManager.dailyQuestManager;
			server.now = DateTime.UtcNow.Date.AddHours(12);
			Assert.True(OpenArena(server));
			server.now = server.now.AddDays(1);
			Assert.True(server.Answer(daily.Sync));

			UIController.instance.CreateDailyQuestPopup();
			EngineHost.Run(5);
			DailyQuestPanelReferences panel = UnityEngine.Object.FindObjectOfType<DailyQuestPanelReferences>();
			Assert.NotNull(panel);
			Assert.True(panel.current.activeSelf);
			Assert.False(panel.waiting.activeSelf);
			Assert.True(panel.rewardFrames[1].activeSelf);
			Assert.False(panel.rewardFrames[0].activeSelf);
			Assert.True(panel.rewardChecks[0].activeSelf);
			Assert.False(panel.rewardChecks[1].activeSelf);
			Assert.True(panel.remainingTime.transform.parent.gameObject.activeSelf);

			// The open popup follows the state: today's reward is ticked off.
			FightAndKill(daily);
			EngineHost.Run(30);
			Assert.False(panel.current.activeSelf);
			Assert.True(panel.waiting.activeSelf);
			Assert.True(panel.rewardChecks[1].activeSelf);
			Assert.True(panel.rewardFrames[1].activeSelf);
			Assert.False(panel.rewardChecks[2].activeSelf);
		}
		Assert.Empty(exceptions);
	}

	[Fact]
	public void FastForwardMovesTheServerClockToAMinuteBeforeTheDayEnds()
	{
		Isolated.Run(typeof(DailyQuestTest), nameof(FastForward));
	}

	static void FastForward()
	{
		Game.Boot();
		using (var server = new TimeServer())
		{
			DailyQuestManager daily = Hero.questManager.dailyQuestManager;
			server.now = DateTime.UtcNow.Date.AddHours(10);
			Assert.True(OpenArena(server));
			Assert.InRange(daily.remainingTime.TotalHours, 13.9, 14.0);

			Assert.True(server.Answer(daily.FastForwardAndSync));
			Assert.Equal(DailyQuestManager.State.Cooldown, daily.currentState);
			Assert.InRange(daily.remainingTime.TotalSeconds, 55, 60);
		}
	}

	[Fact]
	public void TheDailyPopupNamesItsDaysAndSaysItIsConnectingOnceTheDayRunsOut()
	{
		Isolated.Run(typeof(DailyQuestTest), nameof(PopupConnecting));
	}

	static void PopupConnecting()
	{
		Game.Boot();
		using (var server = new TimeServer())
		{
			DailyQuestManager daily = Hero.questManager.dailyQuestManager;
			DateTime today = DateTime.UtcNow.Date.AddHours(12);
			server.now = today;
			Assert.True(OpenArena(server));
			server.now = today.Date.AddDays(2).AddSeconds(-1);
			Assert.True(server.Answer(daily.Sync));
			UIController.instance.CreateDailyQuestPopup();
			EngineHost.Run(5);
			DailyQuestPanelReferences panel = UnityEngine.Object.FindObjectOfType<DailyQuestPanelReferences>();
			Assert.Equal("Time left:", panel.remainingTimePrefix.text);
			Assert.Equal(new[] { "Day 1", "Day 2", "Day 3", "Day 4", "Day 5" }, panel.dailyLabels.Select(l => l.text));

			// The day's second runs out before the next answer: the countdown gives way to a notice.
			Thread.Sleep(1200);
			EngineHost.Run(40);
			Assert.Equal(DailyQuestManager.State.Ready, daily.currentState);
			Assert.Equal("Connecting...", panel.remainingTimePrefix.text);
			Assert.True(panel.remainingTimePrefix.gameObject.activeInHierarchy);
		}
	}

	[Fact]
	public void TheDailyPopupsTravelTakesTheHeroToTheFallsWaypointFromAnotherZoneAndWithinTheSanctum()
	{
		Isolated.Run(typeof(DailyQuestTest), nameof(TravelToTheFall));
	}

	static void TravelToTheFall()
	{
		Explore.Enter();
		List<string> errors = Screens.ErrorsFrom("Cannot determine the nearest waypoint");
		using (var server = new TimeServer())
		{
			server.now = DateTime.UtcNow.Date.AddHours(12);
			Assert.True(OpenArena(server));
			server.now = server.now.AddDays(1);
			Assert.True(server.Answer(Hero.questManager.dailyQuestManager.Sync));

			// From the mountains the trip names the Fall and today's demon, and ends at the Fall's waypoint.
			ZoneTravelPopup travel = TapDailyTravel();
			Assert.Equal(GameController.world.FindZone(Zone.ZoneId.OuterSanctum).displayName + ", The Fall", travel.transform.Find("Content/Info").GetComponent<UILabel>().text);
			Assert.Equal("Daily Demon", travel.transform.Find("Content/Daily").GetComponent<UILabel>().text);
			UICamera.SimulateClick(travel.transform.Find("ConfirmButton").gameObject);
			Assert.True(EngineHost.RunUntil(() => GameController.world.currentZone.zoneId == Zone.ZoneId.OuterSanctum && GameController.gameStateManager.currentState == GameState.Explore, 600));
			EngineHost.Run(10);
			WayPoint fall = WayPointData.FindWaypointsForRegion(Zone.ZoneId.OuterSanctum, Zone.RegionId.OuterSanctumTheFall).Single();
			Transform hero = Hero.ingameModel.transform;
			Assert.True(Vector3.Distance(fall.position, hero.position) < 0.1f);

			// From the sanctum's start point the same button teleports the hero back there.
			Hero.Teleport(new Vector3(251.267f, 12.252f, 92.618f), Quaternion.identity);
			EngineHost.Run(5);
			UICamera.SimulateClick(TapDailyTravel().transform.Find("ConfirmButton").gameObject);
			EngineHost.Run(10);
			Assert.True(Vector3.Distance(fall.position, hero.position) < 0.1f);
		}
		Assert.Empty(errors);
	}

	static ZoneTravelPopup TapDailyTravel()
	{
		UIController.instance.CreateDailyQuestPopup();
		EngineHost.Run(5);
		UICamera.SimulateClick(UnityEngine.Object.FindObjectOfType<DailyQuestPanelReferences>().travelButton);
		EngineHost.Run(10);
		return UnityEngine.Object.FindObjectOfType<ZoneTravelPopup>();
	}
}
