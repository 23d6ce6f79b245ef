/*
 * Enemy behaviour scenarios run through Isolated.Run: patrols, name tags, corrupted looks, armour
 * breaking and defeat. Most enter the world through Explore.Enter with a spawn set and feature
 * ids, or through Duel.EnterWorld. They find enemies by spawn point id in the current zone and
 * wait on RunUntil, whose second argument caps the frames waited. Fights are played by
 * Duel.SwipeAttack with 22 frames between swipes, capped by a swipe count so a fight that fails to
 * end still reaches the asserts.
 */
using System;
using System.Linq;
using Seltalio.Controllers;
using Seltalio.data;
using Seltalio.UI;
using UnityEngine;
using Xunit;
using ZoneSystem.Spawn;

public class EnemyTest
{
	/// <summary>
	/// Feature ids handed to Explore.Enter after the spawn set. MeetDemon passes the first,
	/// DefeatDemon the other two.
	/// </summary>
	const string NameTags = "b51e0a6d-0c4d-4e40-b2b7-fe103e13263d";
	const string Missions = "3a99a9c2-7048-4e56-b4cf-7558417b01db";
	const string HardMissions = "fe84f28a-371e-483e-adac-54a51b8b690c";

	[Fact]
	public void AnArmouredDemonPatrolsShowsItsLevelAndStartsCombatWhenTheHeroComesClose()
	{
		Isolated.Run(typeof(EnemyTest), nameof(MeetDemon));
	}

	static void MeetDemon()
	{
		Explore.Enter(Explore.FurySpawns, NameTags);
		var points = GameController.world.currentZone.enemySpawnManager.GetSpawnPoints();

		// The demon at the west point walks the route of its spawn point.
		EnemySpawnPoint west = points.Find(p => p.id == "mz01-e-west");
		Vector3 patrolEnd = west.patrolSettings.patrolPoints[1].position;
		// The patrol counts as walked once the demon is within 0.5 units of the route's second
		// point.
		Assert.True(EngineHost.RunUntil(() => Vector3.Distance(west.enemy.enemyGo.transform.position, patrolEnd) < 0.5f, 300));

		// The demon on the hero's way wears armour for its level.
		Enemy enemy = points.Find(p => p.id == "mz01-e-path").enemy;
		EnemyController controller = enemy.enemyController;
		Assert.True(controller.GetComponent<EnemyVariation>().HasArmor());
		Assert.True(enemy.level >= 1);

		Explore.Tap(Explore.Centre);
		// From afar its name tag shows its name and level.
		Assert.True(EngineHost.RunUntil(() => controller.GetAggroRange().state == AggroRange.ProximityState.FarProximity, 300));
		// Several name tags exist at once, so the one following this enemy's pivot is picked.
		EnemyNameTag tag = UnityEngine.Object.FindObjectsOfType<EnemyNameTag>().First(t => t.CompareTarget(controller.nameTagPivot));
		string[] texts = tag.GetComponentsInChildren<UILabel>(true).Select(l => l.text).ToArray();
		Assert.Contains(enemy.level.ToString(), texts);
		Assert.Contains(enemy.displayName, texts);
		// The name gives the tribe once, then the type.
		Assert.Equal("Fury " + (enemy.type == EnemyData.EnemyType.ShardKeeper ? "Shard Keeper" : enemy.type.ToString()), enemy.displayName);

		// Close by, it turns to the hero and the fight starts.
		Assert.True(EngineHost.RunUntil(() => GameController.gameStateManager.currentState == GameState.Combat, 300));
		Assert.Same(enemy, CombatManager.currentEnemy);
		// The demon must face within 60 degrees of the direction to the hero.
		Assert.True(Vector3.Angle(controller.transform.forward, Hero.ingameModel.transform.position - controller.transform.position) < 60f);
	}

	[Fact]
	public void TheMainQuestsCorruptedSkulksWearTheCorruptedLookAndACleanDemonDoesNot()
	{
		Isolated.Run(typeof(EnemyTest), nameof(CorruptedLook));
	}

	// The saved game is past the tutorial with the first main quest active, and was left in the forest.
	static void CorruptedLook()
	{
		Game.Boot();
		MainQuestTest.ContinueInTheForest();

		var points = GameController.world.currentZone.enemySpawnManager.GetSpawnPoints();
		Enemy clean = EnemySpawnManager.SpawnEnemyAtPos(Hero.ingameModel.transform.position + new Vector3(0, 0, 40), EnemyData.EnemyType.Wanderer, EnemyData.Tribe.Skulk, Hero.level);
		// Checks the quest's skulks and a clean wanderer spawned 40 units ahead of the hero.
		foreach (Enemy enemy in MainQuestTest.Skulks.Select(id => points.Find(point => point.id == id).enemy).Append(clean))
		{
			// Compares both ways, so a clean demon must not wear the corrupted material or show
			// the sphere.
			Assert.Equal(enemy.isCorrupted, enemy.enemyGo.GetComponent<EnemyVariation>().BodyRenderer.sharedMaterial.name.StartsWith("DemonCorrupted"));
			Assert.Equal(enemy.isCorrupted, enemy.enemyGo.transform.Find("CorruptionSphere").gameObject.activeSelf);
		}
		Assert.False(clean.isCorrupted);
	}

	[Fact]
	public void ADemonFourLevelsAboveTheHeroLosesItsArmourPieceByPieceAsItsLifeFalls()
	{
		Isolated.Run(typeof(EnemyTest), nameof(BreakArmour));
	}

	static void BreakArmour()
	{
		Duel.EnterWorld();
		var exceptions = Story.CollectExceptions();
		Enemy enemy = Duel.MeetBlocker(4);
		Transform[] armour = enemy.enemyGo.transform.Find("Armor").Cast<Transform>().ToArray();
		Func<int> worn = () => armour.Count(piece => piece.gameObject.activeSelf);
		// All three armour pieces are worn at full life.
		Assert.Equal(3, worn());

		bool fewerWhileAlive = false;
		// At most 80 swipes, stopping as soon as the demon's life reaches zero.
		for (int i = 0; i < 80 && enemy.currentLife > 0; i++)
		{
			Duel.SwipeAttack();
			EngineHost.Run(22);
			// Latches true if any check while alive saw one or two pieces still worn.
			fewerWhileAlive |= enemy.currentLife > 0 && worn() > 0 && worn() < 3;
		}
		Assert.True(fewerWhileAlive);
		Assert.Equal(0, worn());
		Assert.Empty(exceptions);
	}

	[Fact]
	public void ADemonBeatenInAFightDissolvesAndItsKillCountsInTheMission()
	{
		Isolated.Run(typeof(EnemyTest), nameof(DefeatDemon));
	}

	static void DefeatDemon()
	{
		// The hard missions are unlocked; their first one asks for eight demons of any kind.
		Explore.Enter(Explore.FurySpawns, HardMissions, Missions);
		QuestObjectiveAbs objective = Hero.questManager.missionManager.hardMission.objective;
		Assert.IsType<EnemyObjective>(objective);
		int kills = 0;
		// Only kill actions are counted, not other enemy quest events.
		QuestManager.OnQuestEventFire += args => { if (args is EnemyQuestEventArgs e && e.enemyQuestEventAction == EnemyQuestEventArgs.EnemyQuestEventAction.Kill) kills++; };
		EnemySpawnPoint point = GameController.world.currentZone.enemySpawnManager.GetSpawnPoints().Find(p => p.id == "mz01-e-path");
		Enemy enemy = point.enemy;
		EnemyVariation variation = enemy.enemyController.GetComponent<EnemyVariation>();

		Explore.Tap(Explore.Centre);
		Assert.True(EngineHost.RunUntil(() => GameController.gameStateManager.currentState == GameState.Combat, 300));
		for (int i = 0; i < 40 && enemy.currentLife > 0; i++)
		{
			Duel.SwipeAttack();
			EngineHost.Run(22);
		}
		Assert.Equal(1, kills);
		Assert.Equal(1, objective.currentTargetCount);
		// One kill of the eight asked for leaves the objective open.
		Assert.False(objective.complete);

		// Back in the world the body dissolves, and the spent demon leaves its spawn point.
		Assert.True(EngineHost.RunUntil(() => GameController.gameStateManager.currentState == GameState.Explore, 600));
		Assert.True(EngineHost.RunUntil(() => variation.Body.GetComponent<DisolvingScript>() != null && variation.BodyRenderer.material.GetFloat("_DissolveValue") < 0.5f, 300));
		Assert.True(EngineHost.RunUntil(() => !point.inUse, 300));
		// A destroyed engine object compares equal to null.
		Assert.True(enemy.enemyGo == null);
		// Dissolving and releasing the spawn point fires no further kill event.
		Assert.Equal(1, kills);
	}
}
