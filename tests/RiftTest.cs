/*
 * Drives the rift feature end to end in a running game: each fact hands a static body to
 * Isolated.Run by name, and the bodies enter exploring, plant a Fury rift through SpawnRift, then
 * step frames with EngineHost.RunUntil until the game reaches an expected state. CloseRift fights
 * every demon of a two-demon rift and checks that the rift closes, frees its point and pays
 * materials. FirstRift checks the one-time intro cutscene and the camera path it takes.
 */
using Seltalio.Controllers;
using Seltalio.data;
using Cinematics;
using DorteVan;
using Seltalio.UI;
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
		Explore.EnterWithProgress();
		// Collected before the rift exists, so exceptions thrown while spawning and fighting are
		// caught too.
		var exceptions = Story.CollectExceptions();
		RiftSpawnPoint point = SpawnRift(2);
		Rift rift = point.rift;
		// The crack's renderer is taken now because the dissolve check after the fight reads its
		// material.
		Renderer crack = rift.riftGameObject.transform.Find("NormalCrack").GetComponent<Renderer>();
		bool closedEvent = false;
		// The |= keeps the flag set once any rift quest event fires, whatever other events follow.
		QuestManager.OnQuestEventFire += args => closedEvent |= args is RiftQuestEventArgs;
		// Baseline for the loot check at the end, which only needs the count to grow.
		int materials = Story.Materials();

		Explore.StandBeside(rift.riftGameObject.transform.position, 4f);

		for (int demon = 0; demon < rift.demonAmount; demon++)
		{
			// The loop expects one fight per demon, each awaited within 900 frames, and the kill
			// is only tried once the enemy is no longer damage immune.
			Assert.True(EngineHost.RunUntil(() => CombatManager.isInCombat && CombatManager.currentEnemy != null && !CombatManager.enemyDamageImmune, 900));
			Assert.True(CombatManager.currentEnemy.riftEnemy);
			Duel.KillCurrentEnemy();
			Assert.True(EngineHost.RunUntil(() => !CombatManager.isInCombat, 900));
		}

		// The beaten rift's crack dissolves away.
		Assert.True(EngineHost.RunUntil(() => crack.GetComponent<DisolvingScript>() != null && crack.material.GetFloat("_DissolveValue") < 0.5f, 300));
		Assert.True(EngineHost.RunUntil(() => rift.finished, 900));
		Assert.True(closedEvent);
		// The closed rift releases its spawn point.
		Assert.False(point.inUse);
		Assert.True(Story.Materials() > materials);
		Assert.Empty(exceptions);
	}

	[Fact]
	public void TheFirstRiftPlaysItsIntroCutsceneAndThenExploringGoesOn()
	{
		Isolated.Run(typeof(RiftTest), nameof(FirstRift));
	}

	static void FirstRift()
	{
		// The first Fury rift's cutscene is unlocked and not seen yet.
		Explore.Enter(Explore.FurySpawns, RiftIntro);
		RiftSpawnPoint point = SpawnRift(1);
		Transform crack = point.rift.riftGameObject.transform;

		// Within sight of the rift the intro starts, once only.
		Assert.True(EngineHost.RunUntil(() => GameController.gameStateManager.currentState == GameState.Cinematic, 120));
		// Checked right after the Cinematic state begins, so the feature counts as used when the
		// cutscene starts, not when it ends.
		Assert.True(FeatureUnlockSystem.IsGameFeatureUsed(RiftIntro));
		Assert.True(EngineHost.RunUntil(() => Cutscene.lastCreatedCutscene != null && Cutscene.lastCreatedCutscene.GetPlayer().cutscene.currentTime > 1.5f, 300));
		Cutscene cutscene = Cutscene.lastCreatedCutscene.GetPlayer().cutscene;
		// One timeStep is taken off currentTime, so the expected pose is the one for the time
		// before the latest step; at time 1.5 that is z = -14 + 8/3 × 1.5 = -10 and y = 6 - 1.5 =
		// 4.5.
		float time = cutscene.currentTime - cutscene.timeStep;
		// The camera closes in on the crack from 14 to 6 units in front of it over three seconds.
		Vector3 camera = GameCamera.gameObject.transform.position - crack.position;
		Assert.Equal(-14f + 8f / 3f * time, camera.z, 2);
		Assert.Equal(6f - time, camera.y, 2);
		Assert.Equal(typeof(NpcDialogScreen), UIController.instance.GetTopScreenType());
		Assert.False(CombatManager.isInCombat);

		Assert.True(EngineHost.RunUntil(() => GameController.gameStateManager.currentState == GameState.Explore, 300));
		// Back in Explore, no cutscene object is left in the scene.
		Assert.Null(Object.FindObjectOfType<CutsceneObject>());
	}

	const string RiftIntro = "ea574990-f5d3-49a8-b570-c91a4b777a29";

	/// <summary>
	/// A Fury rift of blockers on a new point of the zone, 25 units in front of the hero.
	/// </summary>
	private static RiftSpawnPoint SpawnRift(int demons)
	{
		Zone zone = GameController.world.currentZone;
		Transform hero = Hero.ingameModel.transform;
		RiftSpawnPoint point = new RiftSpawnPoint();
		// Placed 25 units along the hero's facing; CloseRift walks up to it with StandBeside
		// before the wave starts.
		point.spawnPosition = hero.position + hero.forward * 25f;
		point.spawnScale = Vector3.one;
		point.tribe = EnemyData.Tribe.Fury;
		point.riftSpawnManager = zone.riftSpawnManager;
		// The point is added to the zone manager's own list as well as pointing back at that
		// manager.
		zone.riftSpawnManager.GetSpawnPoints().Add(point);
		Rift config = new Rift();
		config.tribe = EnemyData.Tribe.Fury;
		config.enemyType = EnemyData.EnemyType.Blocker;
		config.demonAmount = demons;
		config.levelIncrease = 1;
		point.Spawn(config);
		return point;
	}
}
