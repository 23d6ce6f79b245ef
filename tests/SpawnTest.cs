/*
 * Checks zone spawning, with each test body run through Isolated.Run on a static method. Entering
 * the mountains with given feature unlocks fills the fury enemy points and the chest points, while
 * other tribes' points stay empty. A respawn after a mid-game unlock leaves a point beside the
 * hero empty and fills a distant one. Every booted zone holds at least the corpse and healer
 * points its spawn data sets as minimum. Results are read off the current zone's spawn managers
 * after entry or respawn.
 */
using System.Collections.Generic;
using System.Linq;
using Seltalio.data;
using UnityEngine;
using Xunit;
using ZoneSystem.Spawn;

public class SpawnTest
{
	/// <summary>
	/// Feature ids: ChestSpawns is unlocked at zone entry in PopulateMountains, and SkulkSpawns
	/// only after entry in RespawnAwayFromHero.
	/// </summary>
	const string ChestSpawns = "58dd7670-6a59-408f-96ee-36fb28ced65e";
	const string SkulkSpawns = "2bd8f113-0c7e-4378-82ec-98e949db626b";

	[Fact]
	public void TheMountainsFillTheirStoredPointsWithUnlockedTribesAndChests()
	{
		Isolated.Run(typeof(SpawnTest), nameof(PopulateMountains));
	}

	[Fact]
	public void ARespawnLeavesThePointsNearTheHeroEmpty()
	{
		Isolated.Run(typeof(SpawnTest), nameof(RespawnAwayFromHero));
	}

	static void RespawnAwayFromHero()
	{
		Explore.Enter(Explore.FurySpawns);
		Zone mountains = GameController.world.currentZone;
		List<EnemySpawnPoint> points = mountains.enemySpawnManager.GetSpawnPoints();
		EnemySpawnPoint near = points.Find(p => p.id == "mz01-e-tarn1");
		EnemySpawnPoint far = points.Find(p => p.id == "mz01-e-tarn2");
		// Checked before the unlock, so that near's emptiness afterwards comes from the respawn's
		// handling of the hero's distance.
		Assert.False(near.inUse);

		// The skulk tribe is unlocked while the hero stands by one of its points.
		Hero.Teleport(near.spawnPosition + new Vector3(0, 0, -5));
		FeatureUnlockSystem.UnlockFeature(SkulkSpawns);
		// The unlock must come before RespawnEnemys so the respawn fills the newly unlocked
		// tribe's points; far, away from the hero, gets a skulk with a live GameObject.
		GameController.RespawnEnemys();

		Assert.False(near.inUse);
		Assert.True(far.inUse);
		Assert.Equal(EnemyData.Tribe.Skulk, far.enemy.tribe);
		Assert.NotNull(far.enemy.enemyGo);
	}

	static void PopulateMountains()
	{
		// Only FurySpawns and ChestSpawns are passed, so fury is the only unlocked tribe at entry.
		Explore.Enter(Explore.FurySpawns, ChestSpawns);
		Zone mountains = GameController.world.currentZone;

		List<EnemySpawnPoint> points = mountains.enemySpawnManager.GetSpawnPoints();
		List<EnemySpawnPoint> fury = points.Where(p => p.tribe == EnemyData.Tribe.Fury).ToList();
		Assert.Equal(4, fury.Count);
		// Every fury point holds an enemy standing at the point; the other tribes are still locked.
		foreach (EnemySpawnPoint point in fury)
		{
			Assert.True(point.inUse);
			Assert.Equal(EnemyData.Tribe.Fury, point.enemy.tribe);
			Assert.Contains(point.enemy.type, point.potentialTypes);
			Assert.Same(EnemySpawnManager.enemySpawnPointRoot, point.enemy.enemyGo.transform.parent);
			// An enemy either stands within 0.01 of its point or has a patrol of more than one
			// point, in which case it may have moved off already.
			Assert.True(Vector3.Distance(point.spawnPosition, point.enemy.enemyGo.transform.position) < 0.01f || point.patrolSettings.patrolPoints.Count > 1);
		}
		Assert.All(points.Where(p => p.tribe != EnemyData.Tribe.Fury), p => Assert.False(p.inUse));
		// totalSpawns matches the four fury points, so no other enemies count toward it.
		Assert.Equal(4, mountains.enemySpawnManager.totalSpawns);

		List<ChestSpawnPoint> chests = mountains.chestSpawnManager.GetSpawnPoints();
		Assert.Equal(3, chests.Count(c => c.inUse));
		// This reads c.chest for every chest point, not only those in use.
		Assert.All(chests, c => Assert.Equal(c.spawnPosition, c.chest.chestGo.transform.position));

		// The log holds a header for the zone entry and one "Spawned a" line per enemy and per
		// chest, with the chest's quality.
		string log = SpawnLog.PrintLog();
		Assert.Contains("--- Entered " + mountains.displayName + " ---", log);
		Assert.All(fury, p => Assert.Contains("Spawned a " + p.enemy.displayName, log));
		Assert.All(chests, c => Assert.Contains("Spawned a " + c.chest.quality + " chest.", log));
	}

	[Fact]
	public void EveryZoneHoldsTheCorpseAndHealerPointsItsSpawnDataAsksFor()
	{
		Isolated.Run(typeof(SpawnTest), nameof(CorpsesAndHealers));
	}

	static void CorpsesAndHealers()
	{
		// Boot alone, with no zone entered, is enough for every zone to hold its points.
		Game.Boot();

		Assert.Equal(5, GameController.world.zones.Count);
		foreach (Zone zone in GameController.world.zones.Values)
		{
			SpawnData.ZoneSpawnInfo info = SpawnData.GetZoneInfo(zone.zoneId);
			// Only minimums are checked; areaName is the failure message, so a failing assert
			// names the zone.
			Assert.True(zone.corpseSpawnManager.GetSpawnPoints().Count >= info.corpsesInfo.spawnMin, zone.areaName);
			Assert.True(zone.healerSpawnManager.GetSpawnPoints().Count >= info.healersInfo.spawnMin, zone.areaName);
		}
	}
}
