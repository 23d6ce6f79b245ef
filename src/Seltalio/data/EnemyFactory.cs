using System.Collections.Generic;
using Seltalio.UI;
using UnityEngine;
using ZoneSystem.Spawn;

namespace Seltalio.data
{
	/// <summary>
	/// Builds enemies for spawn points and their scene objects from the minion prefabs.
	/// </summary>
	public static class EnemyFactory
	{
		private static EnemyThemeData _enemyThemeData;

		/// <summary>
		/// The tint themes, loaded from Resources on first use; empty when the asset is missing.
		/// </summary>
		public static EnemyThemeData enemyThemeData
		{
			get
			{
				if (!_enemyThemeData)
				{
					_enemyThemeData = Resources.Load<EnemyThemeData>(Resource.GetResourcePath("EnemyThemeData", Resource.Type.Data));
					if (!_enemyThemeData)
					{
						_enemyThemeData = ScriptableObject.CreateInstance<EnemyThemeData>();
					}
				}
				return _enemyThemeData;
			}
		}

		/// <summary>
		/// A new enemy for the point: the given type, or one of the point's types when Any, of the
		/// point's tribe, difficulty and level.
		/// </summary>
		public static Enemy CreateEnemy(EnemySpawnPoint spawnPoint, EnemyData.EnemyType typeOverride = EnemyData.EnemyType.Any)
		{
			Enemy enemy = new Enemy();
			enemy.type = typeOverride != EnemyData.EnemyType.Any ? typeOverride : PickType(spawnPoint.potentialTypes);
			enemy.tribe = spawnPoint.tribe;
			PlaceAtSpawnPoint(enemy, spawnPoint);
			enemy.level = spawnPoint.GenerateEnemyLevel(enemy.type);
			enemy.Init();
			return enemy;
		}

		/// <summary>
		/// A new enemy for the point from a quest's enemy description. The description is copied, so
		/// one description can fill many points; its Any type and tribe are settled by the point.
		/// </summary>
		public static Enemy CreateEnemy(EnemySpawnPoint spawnPoint, Enemy config)
		{
			Enemy enemy = new Enemy();
			enemy.type = config.type != EnemyData.EnemyType.Any && config.type != EnemyData.EnemyType.None
				? config.type
				: PickType(spawnPoint.potentialTypes);
			enemy.tribe = config.tribe != EnemyData.Tribe.Any && config.tribe != EnemyData.Tribe.None
				? config.tribe
				: spawnPoint.tribe;
			enemy.uniqueID = config.uniqueID;
			enemy.isDaily = config.isDaily;
			enemy.isGateKeeper = config.isGateKeeper;
			enemy.isRelicBoss = config.isRelicBoss;
			enemy.overrideSpawnLevel = config.overrideSpawnLevel;
			enemy.manualSpawnLevel = config.manualSpawnLevel;
			enemy.useCustomDisplayName = config.useCustomDisplayName;
			enemy.displayNameKey = config.displayNameKey;
			enemy.enemyThemeId = config.enemyThemeId;
			enemy.debug = config.debug;
			enemy.nonlootable = config.nonlootable;
			enemy.sequential = config.sequential;
			enemy.riftEnemy = config.riftEnemy;
			enemy.corruptionState = config.corruptionState;
			enemy.guardianId = config.guardianId;
			enemy.shouldBeGuarded = config.shouldBeGuarded;
			enemy.hasVisualCue = config.hasVisualCue;
			enemy.areaType = config.areaType;
			PlaceAtSpawnPoint(enemy, spawnPoint);
			enemy.level = config.overrideSpawnLevel
				? config.manualSpawnLevel
				: spawnPoint.GenerateEnemyLevel(enemy.type, config.isRelicBoss);
			enemy.Init();
			return enemy;
		}

		/// <summary>
		/// An enemy outside the spawn system (debug tools, rift waves), standing at the position
		/// with its scene object already made. It is not marked debug: a rift counts its wave by
		/// the kills it reports.
		/// </summary>
		public static Enemy CreateDebugEnemy(Vector3 position, EnemyData.EnemyType enemyType, EnemyData.Tribe tribe, int level, EnemyData.Difficulty difficulty = EnemyData.Difficulty.Normal, EnemyData.UniqueEnemyIdentifier uniqueId = EnemyData.UniqueEnemyIdentifier.NotSet)
		{
			EnemySpawnPoint spawnPoint = new EnemySpawnPoint();
			spawnPoint.spawnPosition = position;
			spawnPoint.tribe = tribe;

			Enemy enemy = new Enemy();
			enemy.type = enemyType;
			enemy.tribe = tribe;
			enemy.difficulty = difficulty;
			enemy.uniqueID = uniqueId;
			enemy.spawnPoint = spawnPoint;
			enemy.level = level;
			enemy.Init();
			enemy.CreateVisual();
			return enemy;
		}

		/// <summary>
		/// Instantiates the character package's prefab for the enemy (by unique id, else by type
		/// and tribe) at its spawn point, under the enemy spawn root, with an EnemyController and
		/// the enemy's variation applied.
		/// </summary>
		public static GameObject CreateEnemyGameObject(Enemy enemy)
		{
			string path = CharacterPackage.package.GetCharacter(enemy.type, enemy.tribe, enemy.uniqueID).projectPath.Replace("Assets/Resources/", string.Empty).Replace(".prefab", string.Empty);
			GameObject enemyGo = SpawnPrefab(path, enemy.spawnPoint, EnemySpawnManager.enemySpawnPointRoot);

			EnemyController controller = enemyGo.GetComponent<EnemyController>();
			if (controller == null)
			{
				controller = enemyGo.AddComponent<EnemyController>();
			}
			controller.SetupVariation(enemy);
			HandOnPatrol(enemyGo, enemy.spawnPoint as EnemySpawnPoint);
			return enemyGo;
		}

		/// <summary>
		/// The patrol authored on the spawn point (its route, clips, loop and walking speed) goes to
		/// the enemy's patrol AI.
		/// </summary>
		private static void HandOnPatrol(GameObject enemyGo, EnemySpawnPoint spawnPoint)
		{
			PatrolPointAI patrol = enemyGo.GetComponent<PatrolPointAI>();
			if (patrol == null || spawnPoint == null || spawnPoint.patrolSettings == null)
			{
				return;
			}
			PatrolPointSettings settings = spawnPoint.patrolSettings;
			patrol.patrolPoints = settings.patrolPoints;
			patrol.IdleAction = settings.IdleAction;
			patrol.WalkAction = settings.WalkAction;
			patrol.Loop = settings.loop;
			patrol.WalkingSpeed = settings.speed;
		}

		private static void PlaceAtSpawnPoint(Enemy enemy, EnemySpawnPoint spawnPoint)
		{
			enemy.location = spawnPoint.location;
			enemy.spawnPoint = spawnPoint;
			enemy.difficulty = spawnPoint.difficulty;
		}

		/// <summary>
		/// A random type among the given ones; None (the guardian marker) and Any are skipped, and
		/// Blocker is used when nothing else is left.
		/// </summary>
		private static EnemyData.EnemyType PickType(List<EnemyData.EnemyType> types)
		{
			List<EnemyData.EnemyType> candidates = new List<EnemyData.EnemyType>();
			if (types != null)
			{
				candidates.AddRange(types.FindAll(type => type != EnemyData.EnemyType.None && type != EnemyData.EnemyType.Any));
			}
			return candidates.Count > 0 ? candidates[Random.Range(0, candidates.Count)] : EnemyData.EnemyType.Blocker;
		}

		/// <summary>
		/// The prefab at the path (shared by the spawn factories), placed at the spawn point's
		/// transform values (a zero scale leaves the prefab's scale).
		/// </summary>
		internal static GameObject SpawnPrefab(string path, SpawnPoint spawnPoint, Transform parent)
		{
			Vector3 position = spawnPoint != null ? spawnPoint.spawnPosition : Vector3.zero;
			Quaternion rotation = spawnPoint != null ? spawnPoint.spawnRotation : Quaternion.identity;

			GameObject go = Object.Instantiate(Resources.Load<GameObject>(path), position, rotation);
			go.transform.parent = parent;
			if (spawnPoint != null && spawnPoint.spawnScale != Vector3.zero)
			{
				go.transform.localScale = spawnPoint.spawnScale;
			}
			return go;
		}
	}
}
