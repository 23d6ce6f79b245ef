/*
 * Singleton MonoBehaviour that turns a request for a scene by name into a state machine stepped
 * once per frame from Update. LoadScene resets the bookkeeping, looks the name up in
 * SceneLoaderData.package and sets PREP_FOR_LOADING. Update then picks a plan, waits for the sound
 * to fade, and loads the target either singly after a base scene (master or empty) or additively.
 * INIT_SCENE and CLEAN_UP then spawn prefabs, place the hero and restart music. The static actions
 * onPrepForLoading, onLevelWillChange and onLevelStarted mark those phases. Every static member
 * goes through instance, so Awake must have run first.
 */
using UnityEngine;
using System.Collections.Generic;
using Seltalio.Common.Timer;
using Seltalio.data;        
using Seltalio.Common.Extensions;	

using DorteVan.Utility;
using GameCamera = DorteVan.GameCamera; // Handling Plugin conflicts
using System;
using UnityEngine.SceneManagement;		

public class SceneLoader : MonoBehaviour 
{
	public const string SCENE_LIST_PATH = "Data/sceneLoaderData";
	public const string FILETYPE = ".asset";
	
	/// <summary>
	/// Assigned in Awake; static calls made before that throw NullReferenceException.
	/// </summary>
	public static SceneLoader instance;

	public static Action onLevelWillChange;		// We will start changing levels
	public static Action onLevelStarted;		// Seems we have started a level!

	/// <summary>
	/// Read by Update every frame; IDLE means nothing is happening.
	/// </summary>
	private State _state;

	// Keep track of what scenedata is used.
	private SceneData _emptySceneData;
	/// <summary>
	/// Read by UnloadPreviousScene and by the master-scene comparison in PREP_FOR_LOADING.
	/// </summary>
	private SceneData _lastSceneData;
	private SceneData _currentSceneData;

	/// <summary>
	/// LOAD_EMPTY_FIRST forces a full load instead of an additive one.
	/// </summary>
	public SceneLoadMode loadMode;

	/// <summary>
	/// Set to 0 in PREP_FOR_LOADING, to AsyncOperation.progress during a single-mode load, and to 1
	/// in POST_LOADING; the additive path leaves it at 0.
	/// </summary>
	public static float loadingProgress;

	/// <summary>
	/// Plan flags chosen in PREP_FOR_LOADING and read by the later states.
	/// </summary>
	private bool _loadAdditive;
	private bool _loadEmptyFirst;
	private bool _loadMasterSceneFirst;

	/// <summary>
	/// Operation started by the most recent EXEC_* state and polled by the matching WAIT_* state.
	/// </summary>
	private AsyncOperation _asyncOp;	

	private float _loadingStartTime;

	public static Action onPrepForLoading;

	/// <summary>
	/// Name of the master scene last loaded as a base; ClearStack empties it.
	/// </summary>
	private string _currentMasterScene = string.Empty;

	public static bool hasLoadedRootScene = false;	

	/// <summary>
	/// Reset in PREP_FOR_LOADING and set by InitScene once music has been faded in, so music
	/// restarts at most once per load.
	/// </summary>
	public static bool hasAddedMusic = false;

	/// <summary>
	/// When false, InitScene skips the music fade for that call; InitScene sets it back to true at
	/// its end.
	/// </summary>
	private bool _initSound = true;

	#region public static
	/// <summary>
	/// Null before the first load and after ClearStack.
	/// </summary>
	public static SceneData currentScene 
	{
		get {return instance._currentSceneData;}
	}

	/// <summary>
	/// Setting IDLE stops Update from advancing, so any load in progress is abandoned by the state
	/// machine.
	/// </summary>
	public static void ClearStack()
	{
		instance._lastSceneData = null;
		instance._currentSceneData = null;
		instance._currentMasterScene = string.Empty;
		instance._state = State.IDLE;
	}

	/// <summary>
	/// Because ClearStack runs first, _currentSceneData is already null at the same-scene check
	/// below and when it is copied into _lastSceneData.
	/// </summary>
	public static void LoadScene(string sceneName, SceneLoadMode loadMode = SceneLoadMode.NORMAL)
	{
		ClearStack();

		// Prevent from reloading the same scene
		if(instance._currentSceneData != null && instance._currentSceneData.sceneName == sceneName)
		{
			return;
		}

		// data is SceneLoaderData.package, which is null when no asset exists at its resource
		// path.
		if (instance.data == null)
		{
			return;
		}

		// ClearStack has set the state to IDLE, so a request made while a load is in progress
		// replaces it.
		if (instance._state == State.IDLE)
		{
			// The empty scene is looked up by the name "emptyScene" once and cached. If it is not
			// registered, the request is dropped and the loader stays IDLE.
			if (instance._emptySceneData == null)
			{
				instance._emptySceneData = instance.data.GetScene("emptyScene");

				if (instance._emptySceneData == null)
				{
					return;
				}
			}

			// An unknown name leaves the state IDLE, with the stack already cleared.
			SceneData data = instance.data.GetScene(sceneName);
			if (data != null)
			{
				instance._lastSceneData = instance._currentSceneData;
				instance._currentSceneData = data;
				instance.loadMode = loadMode;
				instance._state = State.PREP_FOR_LOADING;
			}		
		}
	}
	#endregion


	#region AddBuildSettings functions
	private static bool PresentInBuildSettings(string sceneName)
	{
		return false;
	}
	#endregion

	#region EditorFunctionality BuildSettings
	private static bool BuildSettingsEqualSceneData()
	{
		return true;
	}

	public static bool AddToBuildSettingsIfUserWantsTo(SceneLoaderData data, bool showDialog = true)
	{
		return false;
	}

	public static bool ReplaceBuildSettingsIfUserWantsTo(List<SceneData> replaceingFiles, List<SceneData> replacedFiles, bool showDialog = true) 
	{
		return false;
	}
	#endregion

	/// <summary>
	/// Destroys every root object whose name starts with the previous scene's name. For example, a
	/// last scene of "Forest" removes the roots "Forest", "Forest_Props" and also "ForestCave". It
	/// then unloads unused assets and forces a collection.
	/// </summary>
	public static void UnloadPreviousScene()
	{
		if (instance._lastSceneData == null)
		{
			return;
		}

		List<Transform> rootsToRemove = new List<Transform>(0);
		// FindObjectsOfType finds active objects only, so inactive roots are left in place.
		Transform[] allTransforms = FindObjectsOfType<Transform>();
		foreach (Transform sceneTransform in allTransforms)
		{
			if (sceneTransform == sceneTransform.root && sceneTransform.name.StartsWith(instance._lastSceneData.sceneName))
			{
				rootsToRemove.Add(sceneTransform);
			}
		}

		if (rootsToRemove.Count > 0)
		{
			for (int i = 0; i < rootsToRemove.Count; i++)
			{
				Destroy(rootsToRemove[i].gameObject);
			}
		}

		Resources.UnloadUnusedAssets();
		GC.Collect();
	}

	private SceneLoaderData data
	{
		get { return SceneLoaderData.package; }
	}

	public State currentState
	{
		get { return _state; }
	}

	/// <summary>
	/// The last loader to run Awake becomes the instance.
	/// </summary>
	private void Awake()
	{
		instance = this;

		if(!BuildSettingsEqualSceneData())
		{
			AddToBuildSettingsIfUserWantsTo(data);
		}
	}

	private void Update()
	{
		switch (_state)
		{
			case State.IDLE:
				break;

			// Detaches from the previous scene, puts the player in cinematic status and decides
			// the load plan, all within one frame.
			case State.PREP_FOR_LOADING:
				
				hasAddedMusic = false;

				CinematicPrefabList.ClearSceneRefs();

				onPrepForLoading.SafeInvoke();

				SoundManager.GetInstance.GetSoundPlayer().OnSceneChange();

				PlayerStatus.GetInstance().SetStatus(StatusEnum.Cinematic);

				_loadingStartTime = Time.realtimeSinceStartup;

				loadingProgress = 0.0f;

				_loadEmptyFirst = false;
				_loadMasterSceneFirst = false;

				bool hasMasterLastScene = _lastSceneData != null && _lastSceneData.MasterSceneName.Length > 0;
				bool hasMasterNextScene = _currentSceneData.MasterSceneName.Length > 0;

				bool isMastersEqual = false;
				if(hasMasterNextScene)
				{
					if(hasMasterLastScene)
					{
						isMastersEqual = _currentSceneData.MasterSceneName.Equals(_lastSceneData.MasterSceneName);
					}
				}
				
				// Full load is skipped only when the next scene names the same master as the last
				// one, allows additive loading, and loadMode is not LOAD_EMPTY_FIRST. For example,
				// masters "M" and "M" with canLoadAdditive load the scene additively at once.
				// Masters "M" and "N" load "N" first and then add the scene. No master loads the
				// empty scene first, then the scene singly.
				bool loadFullScene = !hasMasterNextScene || !isMastersEqual || !_currentSceneData.canLoadAdditive || loadMode == SceneLoadMode.LOAD_EMPTY_FIRST;

				// Set true on every path, so InitScene is always passed true.
				_loadAdditive = true;

				if(!loadFullScene)
				{
					_loadEmptyFirst = false;
					_loadMasterSceneFirst = false;
				}
				else
				{
					if(hasMasterNextScene)
					{
						_loadEmptyFirst = false;
						_loadMasterSceneFirst = true;
					}
					else
					{
						_loadEmptyFirst = true;
						_loadMasterSceneFirst = false;
					}
				}

				GameInterface.StopHero();
				UIInterface.StartLoading(null);

				onLevelWillChange.SafeInvoke();

				// With no base scene to load, the fade wait is skipped and the additive load
				// starts on the next frame.
				if(_loadAdditive && !_loadEmptyFirst && !_loadMasterSceneFirst)
				{
					_state = State.EXEC_ADDITIVE_LOADING;
				}
				else
				{
					_state = State.LOADSCREEN_TRANSITION_IN;
				}
				break;
			
			case State.LOADSCREEN_TRANSITION_IN:

				// Stays in this state, frame after frame, until the sound player reports its
				// fade-out is done.
				if(! SoundManager.GetInstance.GetSoundPlayer().HasFadedOut())
					break;
			
			
				if(_loadEmptyFirst || _loadMasterSceneFirst)
				{
					_state = State.EXEC_BASE_SCENE;
				}
				else
				{
					_state = State.EXEC_LOADING;
				}
				break;

			case State.EXEC_BASE_SCENE:

				if(_loadMasterSceneFirst)
				{
					_currentMasterScene = _currentSceneData.MasterSceneName;
					// A single-mode load, so the master replaces every open scene.
					_asyncOp = SceneManager.LoadSceneAsync(_currentSceneData.MasterSceneName);
				}
				else
				{
					// Loading the empty scene singly drops the previous scene before the target is
					// loaded.
					_asyncOp = SceneManager.LoadSceneAsync(_emptySceneData.sceneName);
				}
				
				_state = State.WAIT_FOR_BASE_COMPLETE;
				break;

			case State.WAIT_FOR_BASE_COMPLETE:
				// A null operation means the base load never started; the loader falls back to
				// loading the target directly.
				if(_asyncOp == null)
				{
					Debug.Log("-----------------------------------------------------------------------------");
					Debug.Log("-----------------------------------------------------------------------------");
					Debug.Log("-----------------------------------------------------------------------------");
					Debug.Log("-----------------------------------------------------------------------------");
					Debug.Log("OH NOES... sum nullrefs be here. " + _asyncOp);
					Debug.Log("-----------------------------------------------------------------------------");
					Debug.Log("-----------------------------------------------------------------------------");
					Debug.Log("-----------------------------------------------------------------------------");
					Debug.Log("-----------------------------------------------------------------------------");

					_state = State.EXEC_LOADING;
				}
				else if(_asyncOp.isDone)
				{
					// After a master, the target is added on top of it. After the empty scene, the
					// target replaces it in single mode.
					if(_loadMasterSceneFirst)
					{
						_state = State.EXEC_ADDITIVE_LOADING;
					}
					else
					{
						_state = State.EXEC_LOADING;
					}
					_asyncOp = null;
				}
				break;

			case State.EXEC_LOADING:
				// Single mode: replaces the base scene, or the previous scene when no base was
				// loaded.
				_asyncOp = SceneManager.LoadSceneAsync(_currentSceneData.sceneName);
				_state = State.WAIT_FOR_LOAD_COMPLETE;
				break;

			case State.WAIT_FOR_LOAD_COMPLETE:
				loadingProgress = _asyncOp.progress;
				if(_asyncOp.isDone)
				{
					_state = State.POST_LOADING;
					_asyncOp = null;

					// Runs the zone flight as soon as loading ends; the additive path does the
					// same in POST_ADDITIVE_LOADING.
					ZoneFlight.BeginZoneFlight(_currentSceneData.sceneName);
				}
				break;

			case State.POST_LOADING:
				loadingProgress = 1.0f;

				_state = State.LOADSCREEN_TRANSITION_OUT;
				break;

			case State.LOADSCREEN_TRANSITION_OUT:
				// Could do nothing, or wait 1 frame before hiding the loadscreen.
				_state = State.INIT_SCENE;
				break;

			case State.EXEC_ADDITIVE_LOADING:
				_asyncOp = SceneManager.LoadSceneAsync(_currentSceneData.sceneName, LoadSceneMode.Additive);
				_state = State.WAIT_FOR_ADDITIVE_LOAD_COMPLETE;
				break;
			case State.WAIT_FOR_ADDITIVE_LOAD_COMPLETE:
				// No progress is reported here, and the operation is not cleared.
				if(_asyncOp.isDone)
					_state = State.POST_ADDITIVE_LOADING;
				break;

			case State.POST_ADDITIVE_LOADING:
				_state = State.INIT_SCENE;

				ZoneFlight.BeginZoneFlight(_currentSceneData.sceneName);
				break;


			case State.INIT_SCENE:
				// InitScene reads _initSound before the assignment below, so the intro result
				// stored here is the value seen by the next InitScene call.
				InitScene(_loadAdditive, _currentSceneData.sceneName, _currentSceneData);

				_initSound = GameCutscenes.PlayPotentialSceneIntro();

				_state = State.CLEAN_UP;

				break;

			// Final step: trims lens flares on lower settings, adds detail objects, ends the
			// loading UI and raises onLevelStarted before returning to IDLE.
			case State.CLEAN_UP:

				// Remove ProFlares from the scene if platform isn't high enough to support them
				if (!MobileDeviceManager.CurrentSettings.useProFlares)
				{
					GameObject GAME_sceneObject = GameObject.Find("Scene");
					if(GAME_sceneObject != null && GAME_sceneObject.transform.Find("ProFlareSetup") != null)
					{
						 GAME_sceneObject = GAME_sceneObject.transform.Find("ProFlareSetup").gameObject;
						if(GAME_sceneObject != null)
						{
							Destroy(GAME_sceneObject);
						}
					}

					GameObject GAME_editorObject = GameObject.Find("EditorSystems");
					if(GAME_editorObject != null && GAME_editorObject.transform.Find("ProFlareSetup") != null)
					{
						GAME_editorObject = GAME_editorObject.transform.Find("ProFlareSetup").gameObject;
						if(GAME_editorObject != null)
						{
							Destroy(GAME_editorObject);
						}
					}
				}

				if (MobileDeviceManager.CurrentSettings.useDetailTerrain == MobileDeviceManager.PresetType.HIGH)
				{
					for (int i = 0; i < _currentSceneData.detailObject.Count; i++)
					{
						string path = _currentSceneData.detailObject[i];
						// Resources.Load takes paths without the extension, e.g.
						// "Props/Rocks.prefab" becomes "Props/Rocks".
						path = path.Replace(".prefab", string.Empty);
						Instantiate(Resources.Load(path));
					}
				}

				PlayerStatus.GetInstance().SetStatus(StatusEnum.Idle);
				UIInterface.EndLoading();

				GameCutscenes.SceneLoadedAfterExploreSet();

				//Invoke new level (end of loading in other words)
				if (onLevelStarted != null)
				{
					onLevelStarted.Invoke();
				}

				// update loading time.
				float timeSpent = Time.realtimeSinceStartup - _loadingStartTime;
				Debug.Log("SceneLoader: Loading time: " + timeSpent + " sec. ");

				GC.Collect();

				uint bytes = UnityEngine.Profiler.usedHeapSize;
				// Decimal megabytes: 150,000,000 bytes logs "150.000".
				float result = bytes / 1000000.0f;
				Debug.Log("Memory usage (MB): " + result.ToString("0.000"));


				// Empty state, we are done loading.
				_state = State.IDLE;

				if (SoundManager.GetInstance != null && SoundManager.GetInstance.GetSoundPlayer() != null)
				{
					SoundManager.GetInstance.GetSoundPlayer().UpdateAmbientSounds();
				}

				Resources.UnloadUnusedAssets();

				break;


		}
	}

	/// <summary>
	/// Update moves at most one state per frame. The three paths are: PREP → (fade) →
	/// EXEC_BASE_SCENE → WAIT_FOR_BASE_COMPLETE → EXEC_LOADING / EXEC_ADDITIVE_LOADING → … →
	/// INIT_SCENE → CLEAN_UP → IDLE, or PREP → EXEC_ADDITIVE_LOADING directly when no base scene is
	/// needed.
	/// </summary>
	public enum State
	{
		IDLE,
		PREP_FOR_LOADING,
		LOADSCREEN_TRANSITION_IN, 
		EXEC_BASE_SCENE,
		WAIT_FOR_BASE_COMPLETE,
		EXEC_LOADING, 
		WAIT_FOR_LOAD_COMPLETE,
		POST_LOADING,
		EXEC_ADDITIVE_LOADING,
		WAIT_FOR_ADDITIVE_LOAD_COMPLETE,
		POST_ADDITIVE_LOADING,
		LOADSCREEN_TRANSITION_OUT,
		MONO_FIRST_UPDATE,
		INIT_SCENE,
		CLEAN_UP
	}

	/// <summary>
	/// Runs zone setup only when the active scene is not one of the listed test scenes and the
	/// world knows sceneName. In that case it instantiates the attached prefabs, switches zones and
	/// rebuilds the combat point objects. The cache, camera, hero placement and music steps below
	/// run in every case.
	/// </summary>
	public static void InitScene(bool loadedAdditive, string sceneName, SceneData aSceneData = null)
	{
		if (SceneManager.GetActiveScene().name != "DungeonLiveTestNewAngel" && 
			SceneManager.GetActiveScene().name != "CombatEffectsTestScene" &&
			SceneManager.GetActiveScene().name != "EnemyTweakScene" &&
			SceneManager.GetActiveScene().name != "CombatTestScene" &&
			SceneManager.GetActiveScene().name != "CombatWandererTestScene" && GameController.world.ZoneNameExists(sceneName))
		{
			// The level's prefabs stand before the zone is entered, as the objects of a loaded
			// scene do, so that entering it finds them (the guide's camp).
			if(aSceneData != null)
			{
				for(int i = 0; i < aSceneData.attachedPrefabs.Count; i++)
				{
					string path = aSceneData.attachedPrefabs[i];
					path = path.Replace(".prefab",string.Empty);
					Instantiate(Resources.Load(path));
				}
			}	

			GameController.world.ZoneChange(sceneName);


			// For an areaName of "Forest" this gives
			// "LevelSpawnData/Forest/Forest_CombatPointsSpawns".
			string resourcePath = "LevelSpawnData/" + GameController.world.currentZone.areaName + "/" + GameController.world.currentZone.areaName + "_CombatPointsSpawns";
			
			CombatPointsData combatPointsData = Resources.Load(resourcePath) as CombatPointsData;
			if (combatPointsData)
			{		
				GameObject combatPointsParent = null;

				combatPointsParent = GameObject.Find("CombatPoints");
				if (combatPointsParent != null)
				{
					// Destroy takes effect at the end of the frame, so the old and new
					// "CombatPoints" objects both exist until then.
					Destroy(combatPointsParent);
				}

				// One child per spawn point, placed at its stored position.
				combatPointsParent = new GameObject("CombatPoints");
				
				for (int i = 0; i < combatPointsData.spawnPoints.Count; i++)
				{
					GameObject combatPointGO = new GameObject("CombatPoint");
					combatPointGO.transform.position = combatPointsData.spawnPoints[i].combatPointPosition;
					combatPointGO.transform.parent = combatPointsParent.transform;
				}
			}
		}

		//Always reset and clean up
		OftenUsedObjectsCache.GetInstance.Init();
		
		GameCamera.instance.ApplyCameraSettings();

		// Gets called after spawn system is reset int terms of dungeon reloading.
		Hero.OnLoadLevelPlaceHero();

		// Call similar before when hero is placed (otherwise simulation no worky)
		if (Hero.isInsideDungeon)
		{
			GameController.world.currentZone.currentDungeon.enemySpawnManager.LoadCombatPointsForDungeon();
		}
		
		if(!hasAddedMusic)
		{
			// Requires an initialized SoundManager; if it is not ready, hasAddedMusic stays false
			// and a later InitScene can try again.
			if(SoundManager.GetInstance != null && SoundManager.GetInstance.HasInited() && instance._initSound)
			{
				SoundManager.GetInstance.FadeOutMusic();
				SoundManager.GetInstance.FadeInMusic(true);
				hasAddedMusic = true;
			}
		}	

		instance._initSound = true;
	}

}
