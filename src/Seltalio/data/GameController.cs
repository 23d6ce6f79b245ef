/*
 * Holds the game's global state: the world, the state manager and a root object that survives
 * scene loads. Initialize runs startup once, wiring data, hero, shop, platform services, UI and
 * sound in a fixed order. Afterwards, entering a game state switches the pause and render mode.
 * Enemies and chests in the current zone can be respawned, and a screen resolution is picked from
 * the aspect ratio.
 */
using System;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using Seltalio.Controllers;
using Seltalio.UI;
using UnityEngine;

namespace Seltalio.data
{
	public static class GameController
	{
		public static World world;
		public static readonly GameStateManager gameStateManager;
		private static GameObject _persistentRoot;

		static GameController()
		{
			// Needed for reflection serialization of classes which contains properties (in this case world)
			Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");
			gameStateManager = new GameStateManager();
		}

		/// <summary>
		/// Created on first access and kept across scene loads. Because of Unity's null check, a
		/// destroyed root is created again on the next access.
		/// </summary>
		public static GameObject persistentRoot
		{
			get
			{
				if (_persistentRoot == null)
				{
					_persistentRoot = new GameObject("_persistentRoot");
					GameObject.DontDestroyOnLoad(_persistentRoot);
				}

				return _persistentRoot;
			}
		}


		public static bool initialized { get; private set; }

		public static void Initialize()
		{
			if (initialized)
			{
				return;
			}

			// The flag is set before any work, so a call made during startup returns early.
			initialized = true;

			// Dungeon structures load before the World is built. Shop.Init must come before
			// StoreItemManager.Init, which takes Shop.instance.
			DungeonData.LoadDungeonStructures();

			world = new World();
			QuestData.LoadQuestData();

			Shop.Init();
			Hero.Initialize();
			// Google Play setup runs only on Android or in the editor.
			if (Application.platform == RuntimePlatform.Android || Application.isEditor)
			{
				QuestData.LoadGooglePLayAchievements();
				GPGSAchievementManager.instance.ActivateAchievements();
				LogInGooglePlayGames();
			}

			TutorialManager.Initialize();

			StoreItemManager.Init(Shop.instance);
			StoreItemManager.instance.Update(PurchaseManager.Init);

			StatisticsManager.instance.Init();

			gameStateManager.TryMenu();

			UIController.instance.InitializeUI();

			// Added after TryMenu, so the handler sees only state entries that come after this
			// point.
			gameStateManager.onEnterState += OnEnterGameState;

			MobileDeviceManager.AutoDetect();

			GameObject sceneLoader = (GameObject) GameObject.Instantiate(Resources.Load("Data/SceneLoader"));
			sceneLoader.transform.parent = persistentRoot.transform;
			sceneLoader.name = "SceneLoader";

			Singleton<SoundManager>.GetInstance.Init(persistentRoot);

			Singleton<SoundManager>.GetInstance.FadeInMusic(false);
		}

		public static void InitializeSpawning()
		{
			world.InitializeSpawning();
		}

		private static void LogInGooglePlayGames()
		{
			// Google Play Games becomes the social platform that the sign-in and the achievement
			// reports go to.
			PlayGamesPlatform.Activate();
			Social.localUser.Authenticate((bool success) =>
			{
				if (success)
				{
					if (PlayGamesPlatform.Instance != null)
					{
						GPGSAchievementManager.instance.SyncAchievements();
					}
				}
			});
		}

		/// <summary>
		/// Returns quietly when the world, the zone or the zone's enemy manager is missing.
		/// Otherwise it recreates both the enemy and the chest spawns, passing false.
		/// </summary>
		public static void RespawnEnemys()
		{
			if (world == null || world.currentZone == null || world.currentZone.enemySpawnManager == null)
			{
				return;
			}
			world.currentZone.enemySpawnManager.CreateSpawn(false);
			world.currentZone.chestSpawnManager.CreateSpawn(false);
		}

		/// <summary>
		/// Height is fixed, and width is the height times the aspect rounded up. With 16:9, the 720
		/// branch gives 1280x720 and the 480 branch gives ceil(853.33) = 854, so 854x480. Android
		/// devices above 400 dpi or below 720 pixels high get 480.
		/// </summary>
		public static void SetResolution()
		{
			Vector2 ratio = AspectRatio.GetAspectRatio(Screen.width, Screen.height);
			float aspect = ratio.x / ratio.y;

			if (Application.platform == RuntimePlatform.Android)
			{
				if (Screen.dpi > 400 || Screen.height < 720)
				{
					Screen.SetResolution(Mathf.CeilToInt(480 * aspect), 480, true);
					Debug.Log("Setting resolution: " + Mathf.CeilToInt(480 * aspect) + "x" + 480);
				}
				else
				{
					Screen.SetResolution(Mathf.CeilToInt(720 * aspect), 720, true);
					Debug.Log("Setting resolution: " + Mathf.CeilToInt(720 * aspect) + "x" + 720);
				}
			}
			else
			{
				Screen.SetResolution(Mathf.CeilToInt(720 * aspect), 720, true);
				Debug.Log("Setting resolution: " + Mathf.CeilToInt(720 * aspect) + "x" + 720);
			}
		}

		/// <summary>
		/// Menu pauses and stops rendering, and combat pause pauses but keeps rendering. States
		/// with no case, such as Cinematic, leave the pause mode unchanged.
		/// </summary>
		private static void OnEnterGameState(GameState gameState)
		{
			switch (gameState)
			{
				case GameState.Menu:
					GameInterface.SetPauseStopRender(true);
					break;
				case GameState.Explore:
					GameInterface.SetPauseStopRender(false);
					break;
				case GameState.Combat:
					GameInterface.SetPauseStopRender(false);
					break;
				case GameState.CombatPause:
					GameInterface.SetPauseWithRender(true);
					break;
			}
		}
	}
}
