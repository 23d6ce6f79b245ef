/*
 * Checks destructible objects by standing the hero next to them and tapping their projected screen
 * position. The cases are an urn, a healer, the corrupted urns of the second main quest, and a
 * corruption tower's spike clumps. Results are read from quest events, stats, hero life, spawn
 * points, renderer materials and the tower's OnDestruct event. Explore helpers do the placing and
 * tapping, and EngineHost.RunUntil polls each outcome within a step bound.
 */
using System.Linq;
using Seltalio.Controllers;
using Seltalio.data;
using UnityEngine;
using Xunit;
using ZoneSystem.Spawn;

public class DestructibleTest
{
	/// <summary>
	/// Passed to Explore.Enter by SmashHealer; the zone entered must hold in-use corpse and healer
	/// spawn points.
	/// </summary>
	const string CorpseSpawns = "4d6f4275-7cd6-4dfb-b166-d7e62f73978e";

	[Fact]
	public void TappingAnUrnBesideTheHeroSmashesItAndFreesItsSpawnPoint()
	{
		Isolated.Run(typeof(DestructibleTest), nameof(SmashUrn));
	}

	[Fact]
	public void SmashingAHealerHealsTheHeroThroughItsOrbs()
	{
		Isolated.Run(typeof(DestructibleTest), nameof(SmashHealer));
	}

	static void SmashUrn()
	{
		Explore.EnterWithProgress();
		// First in-use urn point in the current zone; First throws if there is none.
		DestructibleSpawnPoint point = GameController.world.currentZone.destructibleSpawnManager.GetSpawnPoints().First(p => p.inUse && p.destructibleType == Destructible.DestructibleType.Urn);
		DestructibleController urn = point.destructible.destructibleController;
		bool broken = false;
		// Any DestructibleQuestEventArgs sets the flag, and |= keeps it set once it has been
		// raised.
		QuestManager.OnQuestEventFire += args => broken |= args is DestructibleQuestEventArgs;

		Explore.StandBeside(urn.transform.position, 1.5f);
		// The tap is aimed 0.6 units above the urn's position and projected to the screen, from a
		// stand 1.5 units away.
		Explore.Tap(Explore.OnScreen(urn.transform.position + Vector3.up * 0.6f));

		Assert.True(EngineHost.RunUntil(() => urn.destructed, 120));
		Assert.True(broken);
		Assert.Equal(1, Hero.statManager[Stat.DESTRUCTABLES_DESTROYED]);
		// The spawn point is freed well after the urn breaks, so this check gets a 600-step bound
		// against 120 for the break.
		Assert.True(EngineHost.RunUntil(() => !point.inUse, 600));
	}

	static void SmashHealer()
	{
		Explore.Enter(CorpseSpawns);
		Zone mountains = GameController.world.currentZone;
		// The zone's corpses and healers stand at its own points, away from the hero.
		Assert.All(new DestructibleSpawnManager[] { mountains.corpseSpawnManager, mountains.healerSpawnManager }, manager =>
			Assert.Contains(manager.GetSpawnPoints(), p => p.inUse && p.destructible.destructibleGo != null));
		// Half life leaves room for the heal to show as a rise above maxLife / 2.
		Hero.currentLife = Hero.maxLife / 2f;
		DestructibleController healer = mountains.healerSpawnManager.GetSpawnPoints().First(p => p.inUse).destructible.destructibleController;

		Explore.StandBeside(healer.transform.position, 1.5f);
		Explore.Tap(Explore.OnScreen(healer.transform.position + Vector3.up * 0.7f));

		Assert.True(EngineHost.RunUntil(() => healer.destructed, 120));
		// Life rises only after the healer breaks, so it is polled for up to 300 steps instead of
		// read once.
		Assert.True(EngineHost.RunUntil(() => Hero.currentLife > Hero.maxLife / 2f, 300));
	}

	[Fact]
	public void TheSecondMainQuestsRedgroveUrnsLookCorrupted()
	{
		Isolated.Run(typeof(DestructibleTest), nameof(CorruptedUrns));
	}

	// The saved game was left in the forest during the first main quest; its skulks fall and the guide is told
	// (as the fights and the talk report them), and the second one asks for Redgrove's urns.
	static void CorruptedUrns()
	{
		Game.Boot();
		MainQuestTest.ContinueInTheForest();
		// The same skulk is reported killed once for each id in MainQuestTest.Skulks, so the
		// number of kills equals that list's length.
		Enemy skulk = new Enemy { corruptionState = 1, tribe = EnemyData.Tribe.Skulk, type = EnemyData.EnemyType.Wanderer,
			difficulty = EnemyData.Difficulty.Easy, location = new Location(Zone.ZoneId.Forest1, Zone.RegionId.Forest1Overlook) };
		foreach (string id in MainQuestTest.Skulks)
		{
			QuestManager.FireQuestEvent(new EnemyQuestEventArgs(skulk, EnemyQuestEventArgs.EnemyQuestEventAction.Kill));
		}
		QuestManager.FireQuestEvent(new NPCQuestEventArgs(Location.anywhere, NPCQuestEventArgs.NPCQuestEventAction.Talk));
		// Loot is tapped through until the main quest moves on to mainquest-1-2.
		Assert.True(Story.TapThroughLoot(() => Hero.questManager.mainQuest.questId == "mainquest-1-2"));

		var urns = GameController.world.currentZone.destructibleSpawnManager.GetSpawnPoints().Where(p => p.inUse && p.destructibleType == Destructible.DestructibleType.Urn).Select(p => p.destructible).ToList();
		// Five in-use urns are expected, each corrupted and drawn with a material whose name
		// starts with DestructibleCorrupted.
		Assert.Equal(5, urns.Count);
		Assert.All(urns, urn => Assert.True(urn.isCorrupted && urn.destructibleGo.transform.Find("Model").GetComponent<Renderer>().sharedMaterial.name.StartsWith("DestructibleCorrupted")));
	}

	[Fact]
	public void SmashingEverySpikeOfACorruptionTowersClumpsDissolvesTheTower()
	{
		Isolated.Run(typeof(DestructibleTest), nameof(SmashTower));
	}

	static void SmashTower()
	{
		Explore.Enter();
		// The tower in the mountains stands with its clumps of spikes around it, smoking.
		CorruptionTowerController tower = Object.FindObjectOfType<CorruptionTowerController>();
		// Two clumps of two spikes each are expected. Before each clump the loop checks that the
		// tower is still standing and smoking.
		ClumpController[] clumps = tower.GetComponentsInChildren<ClumpController>();
		Assert.Equal(2, clumps.Length);
		ParticleSystem smoke = tower.transform.Find("Smoke").GetComponent<ParticleSystem>();
		Assert.True(smoke.isPlaying);
		bool fallen = false;
		// OnDestruct sets the flag, so the tower's fall can be polled below.
		tower.OnDestruct += () => fallen = true;

		foreach (ClumpController clump in clumps)
		{
			Assert.False(fallen);
			Assert.True(smoke.isPlaying);
			SubdestructibleController[] spikes = clump.GetComponentsInChildren<SubdestructibleController>();
			Assert.Equal(2, spikes.Length);
			// The stand is 3 units from the clump, wider than the 1.5 used for single objects, and
			// each spike is then tapped and must break within 30 steps.
			Explore.StandBeside(clump.transform.position, 3f);
			foreach (SubdestructibleController spike in spikes)
			{
				Explore.Tap(Explore.OnScreen(spike.transform.position + Vector3.up * 0.6f));
				Assert.True(EngineHost.RunUntil(() => spike.destructed, 30));
			}
		}

		// With the last clump broken the smoke stops and the tower dissolves away.
		Assert.True(EngineHost.RunUntil(() => !smoke.isPlaying, 30));
		Assert.True(EngineHost.RunUntil(() => fallen, 300));
		// Once the tower has fallen, its model material's _DissolveValue reads 0.
		Assert.Equal(0f, tower.transform.Find("Model").GetComponent<Renderer>().material.GetFloat("_DissolveValue"));
	}
}
