/*
 * A chest spawned two units in front of the hero opens on a hold of 45 and scatters pickups,
 * raising the ChestsFound stat and crediting materials or experience, and a hold of 10 leaves it
 * shut with the stat at zero. Either way the game stays in Explore. Loot of a material whose
 * feature is still locked after boot is not credited, while experience in the same call is.
 */
using System.Collections.Generic;
using System.Linq;
using Seltalio.data;
using UnityEngine;
using Xunit;
using ZoneSystem.Spawn;

public class ChestTest
{
	[Fact]
	public void HoldingOnAChestOpensItScattersPickupsAndFillsTheInventory()
	{
		Isolated.Run(typeof(ChestTest), nameof(OpenChest));
	}

	[Fact]
	public void AShortPressLeavesTheChestClosed()
	{
		Isolated.Run(typeof(ChestTest), nameof(ShortPress));
	}

	[Fact]
	public void LootOfAMaterialThatIsStillLockedIsNotCredited()
	{
		Isolated.Run(typeof(ChestTest), nameof(LockedMaterial));
	}

	static void OpenChest()
	{
		Explore.EnterWithProgress();
		ChestController chest = SpawnChestInFront(ChestQuality.Large);
		int opened = Hero.statManager[Stat.ChestsFound];
		int materials = Story.Materials();
		int xp = Hero.xp;

		// 45 here against 10 in ShortPress: only the longer hold opens the chest.
		Explore.Hold(Explore.OnScreen(chest.transform.position + Vector3.up * 0.5f), 45);

		Assert.True(EngineHost.RunUntil(() => Object.FindObjectsOfType<ItemPickup>().Length > 0, 600));
		Assert.Equal(opened + 1, Hero.statManager[Stat.ChestsFound]);
		// A large chest's roll in the (still locked) shard band gives experience instead of materials.
		Assert.True(Story.Materials() > materials || Hero.xp > xp);
		// After opening, the chest object is deactivated and the pickups later disappear.
		Assert.True(EngineHost.RunUntil(() => !chest.gameObject.activeSelf, 300));
		Assert.Equal(GameState.Explore, GameController.gameStateManager.currentState);
		Assert.True(EngineHost.RunUntil(() => Object.FindObjectsOfType<ItemPickup>().Length == 0, 300));
	}

	static void ShortPress()
	{
		Explore.EnterWithProgress();
		ChestController chest = SpawnChestInFront(ChestQuality.Small);

		Explore.Hold(Explore.OnScreen(chest.transform.position + Vector3.up * 0.5f), 10);
		EngineHost.Run(200);

		Assert.True(chest.gameObject.activeSelf);
		// A fresh profile starts at zero, so any opened chest would show here.
		Assert.Equal(0, Hero.statManager[Stat.ChestsFound]);
		Assert.Equal(GameState.Explore, GameController.gameStateManager.currentState);
	}

	static void LockedMaterial()
	{
		Game.Boot();
		// The material's feature is still locked right after boot, which is what the credit check
		// below depends on.
		Assert.False(FeatureUnlockSystem.IsGameFeatureUnlocked("3d8a8641-a690-4df7-9ae6-7001c24da99e"));

		Hero.lootManager.LootItems(new List<Loot> { new Loot(MaterialReward.Titanite(12)), new Loot(MaterialReward.Experience(5)) });

		// The 12 titanite are dropped while the 5 experience are credited.
		Assert.Equal(0, Hero.inventory.titanite);
		Assert.Equal(5, Hero.xp);
	}

	private static ChestController SpawnChestInFront(ChestQuality quality)
	{
		Transform hero = Hero.ingameModel.transform;
		// E.g. a hero at (0, 0, 0) facing +z gives (0, 0, 2).
		Vector3 position = hero.position + hero.forward * 2f;
		ChestSpawnManager.CreateChestAtPos(position, EnemyData.Tribe.Fury, quality);
		// Two frames let the spawned chest appear before it is looked up.
		EngineHost.Run(2);
		// The chest nearest the chosen spot is taken, since the zone may hold other chests.
		return Object.FindObjectsOfType<ChestController>().OrderBy(chest => Vector3.Distance(chest.transform.position, position)).First();
	}
}
