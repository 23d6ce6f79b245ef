using Seltalio.Controllers;
using Seltalio.data;
using UnityEngine;
using Xunit;
using ZoneSystem.Spawn;

public class DestructibleTest
{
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
		DestructibleSpawnPoint point = Spawn(GameController.world.currentZone.destructibleSpawnManager, Destructible.DestructibleType.Urn);
		DestructibleController urn = point.destructible.destructibleController;
		bool broken = false;
		QuestManager.OnQuestEventFire += args => broken |= args is DestructibleQuestEventArgs;

		Explore.StandBeside(urn.transform.position, 1.5f);
		Explore.Tap(Explore.OnScreen(urn.transform.position + Vector3.up * 0.6f));

		Assert.True(EngineHost.RunUntil(() => urn.destructed, 120));
		Assert.True(broken);
		Assert.Equal(1, Hero.statManager[Stat.DESTRUCTABLES_DESTROYED]);
		Assert.True(EngineHost.RunUntil(() => !point.inUse, 600));
	}

	static void SmashHealer()
	{
		Explore.EnterWithProgress();
		Hero.currentLife = Hero.maxLife / 2f;
		DestructibleSpawnPoint point = Spawn(GameController.world.currentZone.healerSpawnManager, Destructible.DestructibleType.Healer);
		DestructibleController healer = point.destructible.destructibleController;

		Explore.StandBeside(healer.transform.position, 1.5f);
		Explore.Tap(Explore.OnScreen(healer.transform.position + Vector3.up * 0.7f));

		Assert.True(EngineHost.RunUntil(() => healer.destructed, 120));
		Assert.True(EngineHost.RunUntil(() => Hero.currentLife > Hero.maxLife / 2f, 300));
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
		ClumpController[] clumps = tower.GetComponentsInChildren<ClumpController>();
		Assert.Equal(2, clumps.Length);
		ParticleSystem smoke = tower.transform.Find("Smoke").GetComponent<ParticleSystem>();
		Assert.True(smoke.isPlaying);
		bool fallen = false;
		tower.OnDestruct += () => fallen = true;

		foreach (ClumpController clump in clumps)
		{
			Assert.False(fallen);
			Assert.True(smoke.isPlaying);
			SubdestructibleController[] spikes = clump.GetComponentsInChildren<SubdestructibleController>();
			Assert.Equal(2, spikes.Length);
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
		Assert.Equal(0f, tower.transform.Find("Model").GetComponent<Renderer>().material.GetFloat("_DissolveValue"));
	}

	/// <summary>
	/// A point of the zone's spawn data, 25 units in front of the hero, spawning its prop.
	/// </summary>
	private static DestructibleSpawnPoint Spawn(DestructibleSpawnManager manager, Destructible.DestructibleType type)
	{
		Transform hero = Hero.ingameModel.transform;
		DestructibleSpawnPoint point = new DestructibleSpawnPoint();
		point.destructibleType = type;
		point.spawnPosition = hero.position + hero.forward * 25f;
		point.spawnScale = Vector3.one;
		point.destructibleSpawnManager = manager;
		manager.GetSpawnPoints().Add(point);
		point.Spawn();
		return point;
	}
}
