using Seltalio.Controllers;
using Seltalio.data;
using UnityEngine;
using Xunit;

public class RiftTest
{
	[Fact]
	public void WalkingUpToARiftReleasesItsWaveAndBeatingItClosesTheRiftWithLoot()
	{
		Isolated.Run(typeof(RiftTest), nameof(CloseRift));
	}

	static void CloseRift()
	{
		LootWorld.Enter();
		Zone zone = GameController.world.currentZone;
		Transform hero = Hero.ingameModel.transform;
		RiftSpawnPoint point = new RiftSpawnPoint();
		point.spawnPosition = hero.position + hero.forward * 25f;
		point.spawnScale = Vector3.one;
		point.tribe = EnemyData.Tribe.Fury;
		point.riftSpawnManager = zone.riftSpawnManager;
		zone.riftSpawnManager.GetSpawnPoints().Add(point);
		Rift config = new Rift();
		config.tribe = EnemyData.Tribe.Fury;
		config.enemyType = EnemyData.EnemyType.Blocker;
		config.demonAmount = 2;
		config.levelIncrease = 1;
		point.Spawn(config);
		Rift rift = point.rift;
		bool closedEvent = false;
		QuestManager.OnQuestEventFire += args => closedEvent |= args is RiftQuestEventArgs;
		int materials = Hero.inventory.titanite + Hero.inventory.blackIron + Hero.inventory.dragonScales + Hero.inventory.hardCurrency;

		LootWorld.StandBeside(rift.riftGameObject.transform.position, 4f);

		for (int demon = 0; demon < config.demonAmount; demon++)
		{
			Assert.True(EngineHost.RunUntil(() => CombatManager.isInCombat && CombatManager.currentEnemy != null && !CombatManager.enemyDamageImmune, 900));
			Assert.True(CombatManager.currentEnemy.riftEnemy);
			CombatManager.Hit killingBlow = new CombatManager.Hit();
			killingBlow.damage = Mathf.Ceil(CombatManager.currentEnemyLife);
			killingBlow.strength = CombatManager.Hit.Strength.Normal;
			CombatManager.ApplyHitOnEnemy(killingBlow);
			Assert.True(EngineHost.RunUntil(() => !CombatManager.isInCombat, 900));
		}

		Assert.True(EngineHost.RunUntil(() => rift.finished, 900));
		Assert.True(closedEvent);
		Assert.False(point.inUse);
		Assert.True(Hero.inventory.titanite + Hero.inventory.blackIron + Hero.inventory.dragonScales + Hero.inventory.hardCurrency > materials);
	}
}
