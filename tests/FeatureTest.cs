/*
 * Checks how feature rewards and locks reach the game. Each fact runs its scenario through
 * Isolated.Run in a fresh load context. Rewards built by FeatureReward go through
 * Hero.lootManager.LootItems. Scene objects tied to a feature id are checked before and after the
 * reward: a ToggleWithFeature gate and a FeatureIdTrigger door.
 */
using System.Collections.Generic;
using DorteVan;
using Seltalio.data;
using UnityEngine;
using Xunit;

public class FeatureTest
{
	private const string ZoneMountain = "10ff37bb-28f8-4c0e-b4ef-4670b12d033e";
	private const string DungeonRandomSmall = "4c26392c-b680-4c7f-ba80-4ddee8c520c1";

	[Fact]
	public void AFeatureRewardUnlocksAZoneAndSwitchesItsGate()
	{
		Isolated.Run(typeof(FeatureTest), nameof(UnlockZone));
	}

	[Fact]
	public void ALockRewardLocksAFeatureAgainAndFiresTheLockTriggers()
	{
		Isolated.Run(typeof(FeatureTest), nameof(LockAgain));
	}

	[Fact]
	public void AnUnlockedFeatureIsHighlightedUntilItsFirstUseAndALockedOneCannotBeUsed()
	{
		Isolated.Run(typeof(FeatureTest), nameof(HighlightUntilUsed));
	}

	static void UnlockZone()
	{
		Game.Boot();
		Zone.ZoneId unlockedZone = Zone.ZoneId.None;
		GameController.world.onZoneUnlock += zone => unlockedZone = zone;

		GameObject gate = new GameObject("MountainGate");
		GameObject open = new GameObject("Open");
		GameObject closed = new GameObject("Closed");
		open.transform.parent = gate.transform;
		closed.transform.parent = gate.transform;
		ToggleWithFeature toggle = gate.AddComponent<ToggleWithFeature>();
		toggle.featureId = ZoneMountain;
		toggle.enables.Add(open);
		toggle.disables.Add(closed);
		// One frame lets the toggle apply the locked state: open hidden, closed shown.
		EngineHost.Run(1);
		Assert.False(GameController.world.IsZoneUnlocked(Zone.ZoneId.Mountain1));
		Assert.False(open.activeSelf);
		Assert.True(closed.activeSelf);

		// With its flag true the reward unlocks the zone; one frame later onZoneUnlock has passed
		// Mountain1 and the gate's children have swapped.
		Hero.lootManager.LootItems(new List<Loot> { new Loot(FeatureReward(ZoneMountain, true)) });
		EngineHost.Run(1);

		Assert.True(GameController.world.IsZoneUnlocked(Zone.ZoneId.Mountain1));
		Assert.Equal(Zone.ZoneId.Mountain1, unlockedZone);
		Assert.True(open.activeSelf);
		Assert.False(closed.activeSelf);

		Assert.True(Hero.playerProfile.gameFeatures.Find(feature => feature.id == ZoneMountain).unlocked);
	}

	static void LockAgain()
	{
		Explore.EnterWithProgress();
		// Explore's progress list holds this same id, so small dungeons start unlocked.
		Assert.True(DungeonData.IsDungeonSizeUnlocked(DungeonData.DungeonSize.Small));

		GameObject door = new GameObject("DungeonDoor");
		Trigger2 onLocked = door.AddComponent<Trigger2>();
		// The Trigger2 disables the door when fired; the FeatureIdTrigger fires it on lock.
		onLocked.inputType = Trigger2.TriggerInputType.NULL;
		onLocked.targetType = Trigger2.TriggerTargetType.DISABLE_GAMEOBJECT;
		onLocked.targetGameObjects.Add(door);
		FeatureIdTrigger featureTrigger = door.AddComponent<FeatureIdTrigger>();
		featureTrigger.featureId = DungeonRandomSmall;
		featureTrigger.onLocked = new[] { onLocked };
		EngineHost.Run(2);
		Assert.True(door.activeSelf);

		// With its flag false the reward locks the feature again.
		Hero.lootManager.LootItems(new List<Loot> { new Loot(FeatureReward(DungeonRandomSmall, false)) });
		EngineHost.Run(3);

		Assert.False(DungeonData.IsDungeonSizeUnlocked(DungeonData.DungeonSize.Small));
		Assert.False(door.activeSelf);
	}

	static void HighlightUntilUsed()
	{
		Game.Boot();
		int uses = 0;
		FeatureUnlockSystem.onFeatureUse += id => uses++;

		FeatureUnlockSystem.UseFeature(ZoneMountain);
		Assert.False(FeatureUnlockSystem.IsGameFeatureUsed(ZoneMountain));

		FeatureUnlockSystem.UnlockFeature(ZoneMountain);
		Assert.True(FeatureUnlockSystem.IsGameFeatureHighlighted(ZoneMountain));

		// The repeated use fires onFeatureUse no second time, and the use before the unlock fired
		// none, so uses ends at 1.
		FeatureUnlockSystem.UseFeature(ZoneMountain);
		FeatureUnlockSystem.UseFeature(ZoneMountain);
		Assert.False(FeatureUnlockSystem.IsGameFeatureHighlighted(ZoneMountain));
		Assert.True(FeatureUnlockSystem.IsGameFeatureUsed(ZoneMountain));
		Assert.Equal(1, uses);
	}

	private static GameFeatureReward FeatureReward(string id, bool unlocked)
	{
		GameFeatureReward reward = new GameFeatureReward();
		reward.gameFeature = new GameFeature(string.Empty, string.Empty, id, unlocked, true);
		return reward;
	}
}
