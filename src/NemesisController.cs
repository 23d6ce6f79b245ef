/*
 * Moves a tutorial character along scene patrol paths, plays its idle, fight and run clips, and
 * paces its walk toward a tower by the player's distance. The character never moves along a path
 * directly: FollowPath creates a separate PathTrain object, and the path, tower and idle logic
 * chase or stop that shared train. Start picks a path for the current tutorial. When one feature
 * is unlocked in the inner sanctum, Start also sends the aggro-range proximity event into a
 * cutscene that resumes combat after a short delay. Each frame, Update first hides child objects
 * during cinematics and restores them afterwards, then acts on the state field.
 */
using Seltalio;
using Seltalio.data;
using DorteVan;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using ZoneSystem.Spawn;

public class NemesisController : MonoBehaviour
{
	/// <summary>
	/// Update's switch has no case for ANIMATION_EVENT, so a clip started by PlayAnimation is not
	/// replaced by idle, fight or run clips.
	/// </summary>
	public enum State
	{
		IDLE_STANDING,
		FOLLOWING_PATH,
		ANIMATION_EVENT,
		WALK_TO_TOWER,
		FIGHTING
	}

	public const string PATH_LOCATOR_TUTORIAL_01 = "NemesisPath01";

	public const string PATH_LOCATOR_TUTORIAL_02 = "NemesisPath02";

	public const string PATH_LOCATOR_TUTORIAL_03 = "NemesisPath03";

	public const string PATH_LOCATOR_TUTORIAL_04 = "NemesisPath04";

	public const string PATH_LOCATOR_TUTORIAL_05 = "NemesisPath05";

	public const float MaxWalkingSpeed = 6.4f;

	public const float MaxRunningSpeed = 6.4f;

	public HealthBarrier HealthBarrier;

	public Renderer ArmRenderer;

	public GameObject ArmGlow;

	public ParticleSystem ArmStart;

	public bool ArmIsActive;

	/// <summary>
	/// Keeps the enemy controller's own proximity handler so it can be subscribed again and called
	/// once the StartCombatDelayed countdown expires.
	/// </summary>
	private Action LastCombatCall;

	public string[] idleStandingAnimations;

	public string[] fightAnimations;

	public string runAnimation;

	public GameObject sword;

	public bool debugUi = true;

	[SerializeField]
	private GameObject _arrow;

	private NemesisController.State _state;

	/// <summary>
	/// Set by WalkToTower; it makes IDLE_STANDING loop tutorialIdle instead of a random idle clip.
	/// </summary>
	private bool useTutorialIdle;

	/// <summary>
	/// Replaced on each FollowPath call; null until the first path starts, and the path states fall
	/// back to idle when it is null.
	/// </summary>
	private PathTrain _train;

	/// <summary>
	/// Gathered in Awake; these triggers are disabled when the game enters Combat and enabled again
	/// on Explore.
	/// </summary>
	private List<Trigger2> _triggers = new List<Trigger2>();

	private Animation _animation;

	private bool isWalkingToTower;

	public string tutorialIdle = string.Empty;

	/// <summary>
	/// Compared with the cinematic status every frame, so the hide and restore loops run only when
	/// that status changes.
	/// </summary>
	private bool _renderersActive = true;

	/// <summary>
	/// Holds one activeSelf flag per child, in child index order. It is filled when children are
	/// hidden and read, then cleared, when they are restored.
	/// </summary>
	private List<bool> beforeCinematicState = new List<bool>();

	/// <summary>
	/// When the player is farther than this, UpdatePathToTower stops the train. When the player is
	/// closer than minDistanceBeforeStart, the train moves.
	/// </summary>
	private float maxDistanceBeforeStop = 10f;

	private float minDistanceBeforeStart = 5f;

	private bool alowEarlyStart = true;

	/// <summary>
	/// -1 means no countdown. A positive value counts down in Update and calls LastCombatCall once
	/// it drops below zero.
	/// </summary>
	private float StartCombatDelayed = -1f;

	public Action onPokeNemesis;

	/// <summary>
	/// When true, Update skips the cinematic hide and restore and keeps running the state logic
	/// during cinematics.
	/// </summary>
	public bool overRideCutsceneTurnOff;

	private void Start()
	{
		// Registers this object as the shared nemesis only if no other object has been registered
		// yet.
		if (NemesisData.nemesis == null)
		{
			NemesisData.nemesis = gameObject;
		}
		if (Hero.playerProfile != null && !Hero.playerProfile.isTutorialOver)
		{
			if (TutorialManager.currentTutorial != null)
			{
				if (TutorialManager.currentTutorial.tutorialId == TutorialManager.TutorialId.Running)
				{
					ExecTutorialPathRun01();
				}
				else if (TutorialManager.currentTutorial.tutorialId == TutorialManager.TutorialId.DailyDemon)
				{
					// The DailyDemon and RunToTheTower tutorials both start on path 03, already
					// moved to node 3, with the sword hidden.
					ExecTutorialPathRun03();
					_train.SkipToNode(3);
					if (sword != null)
					{
						sword.SetActive(false);
					}
				}
				else if (TutorialManager.currentTutorial.tutorialId == TutorialManager.TutorialId.RunToTheTower)
				{
					ExecTutorialPathRun03();
					_train.SkipToNode(3);
					if (sword != null)
					{
						sword.SetActive(false);
					}
				}
			}
		}
		// If this feature is unlocked, Start returns here and none of the proximity rerouting
		// below happens.
		if (FeatureUnlockSystem.IsGameFeatureUnlocked("ccbf3736-59b2-432c-88da-bf5477834094"))
		{
			return;
		}
		// If SceneLoader has no current scene, the check compares the active Unity scene name with
		// the inner sanctum's internal zone name.
		bool isInnerSanctum = (!(SceneLoader.currentScene == null)) ? SceneLoader.currentScene.type.Equals(ZoneType.INNER_SANCTUM) : (SceneManager.GetActiveScene().name == Zone.GetZoneInternalName(Zone.ZoneId.InnerSanctum));
		if (FeatureUnlockSystem.IsGameFeatureUnlocked("c4a80fbb-545c-4124-98ac-893939593e96") && isInnerSanctum)
		{
			EnemyController enemyController = GetComponent<EnemyController>();
			AggroRange aggroRange = enemyController.GetAggroRange();
			if (aggroRange != null)
			{
				// Replaces the enemy's proximity handler with TriggerAct1IntoFight. The original
				// is kept in LastCombatCall so the cutscene callback can restore it and call it.
				LastCombatCall = enemyController.OnVeryNearProximity;
				aggroRange.OnVeryNearProximity -= enemyController.OnVeryNearProximity;
				aggroRange.OnVeryNearProximity += TriggerAct1IntoFight;
			}
			// While this feature is not marked used, the cinematic hiding in Update is bypassed,
			// so the character stays visible through the cutscene.
			if (!FeatureUnlockSystem.IsGameFeatureUsed("c4a80fbb-545c-4124-98ac-893939593e96"))
			{
				overRideCutsceneTurnOff = true;
			}
		}
	}

	private void OnDestroy()
	{
		if (_train != null)
		{
			// Detaches SetIdle, which ExecTutorialPathRun03 assigned, from the train's completion
			// callback.
			_train.completedCallback -= SetIdle;
		}
	}

	/// <summary>
	/// Starts path 01 from its first point, then switches to WALK_TO_TOWER so that
	/// UpdatePathToTower sets the train's speed from the player's distance. It also clears the
	/// current combat enemy.
	/// </summary>
	public void WalkToTower(float playerMaxDistance, float playerMinDistance, bool alowEarlyStart)
	{
		useTutorialIdle = true;
		this.alowEarlyStart = alowEarlyStart;
		minDistanceBeforeStart = playerMinDistance;
		maxDistanceBeforeStop = playerMaxDistance;
		GameObject pathObject = GameObject.Find("NemesisPath01");
		if (pathObject != null)
		{
			PatrolPath path = pathObject.GetComponent<PatrolPath>();
			if (path != null)
			{
				ExecPathRun(path, MaxRunningSpeed);
			}
		}
		if (sword != null)
		{
			sword.SetActive(false);
		}
		// ExecPathRun set FOLLOWING_PATH. Overriding that state here hands movement to
		// UpdatePathToTower instead of the plain chase.
		state = NemesisController.State.WALK_TO_TOWER;
		CombatAction.GetInstance().Enemy = null;
	}

	public void ExecTutorialPathRun01()
	{
		// On the lowest quality preset with at most 1024 MB of memory, clips whose names contain
		// attack, parried or stun are removed. Unused assets are then unloaded.
		if (MobileDeviceManager.CurrentPresetType == MobileDeviceManager.PresetType.SUPER_LOW && SystemInfo.systemMemorySize <= 1024)
		{
			Animation animation = GetComponent<Animation>();
			List<string> clipsToRemove = new List<string>();
			foreach (AnimationState item in animation)
			{
				if (item.clip.name.Contains("attack") || item.clip.name.Contains("parried") || item.clip.name.Contains("stun"))
				{
					clipsToRemove.Add(item.clip.name);
				}
			}
			// Names are gathered first and removed afterwards, so the Animation's states are not
			// changed while they are being enumerated.
			for (int i = 0; i < clipsToRemove.Count; i++)
			{
				animation.RemoveClip(clipsToRemove[i]);
			}
			RZExtensions.UnloadUnusedAssetsOnLowEnd();
		}
		GameObject pathObject = GameObject.Find("NemesisPath01");
		if (pathObject != null)
		{
			PatrolPath path = pathObject.GetComponent<PatrolPath>();
			if (path != null)
			{
				ExecPathRun(path, MaxRunningSpeed);
			}
		}
		if (sword != null)
		{
			sword.SetActive(false);
		}
	}

	public void ExecTutorialPathRun02()
	{
		GameObject pathObject = GameObject.Find("NemesisPath02");
		if (pathObject != null)
		{
			PatrolPath path = pathObject.GetComponent<PatrolPath>();
			if (path != null)
			{
				ExecPathRun(path, MaxRunningSpeed);
			}
		}
	}

	public void ActivateArm()
	{
		if (ArmStart != null)
		{
			ArmStart.Play();
		}
		// ArmRenderer must be set, but ArmStart and ArmGlow are optional. _Multi is set to 1 on
		// every material that has that property, and DeActivateArm sets it back to 0.
		for (int i = 0; i < ArmRenderer.materials.Length; i++)
		{
			if (ArmRenderer.materials[i].HasProperty("_Multi"))
			{
				ArmRenderer.materials[i].SetFloat("_Multi", 1f);
			}
		}
		if (ArmGlow != null)
		{
			ArmGlow.SetActive(true);
		}
		ArmIsActive = true;
	}

	public void DeActivateArm()
	{
		for (int i = 0; i < ArmRenderer.materials.Length; i++)
		{
			if (ArmRenderer.materials[i].HasProperty("_Multi"))
			{
				ArmRenderer.materials[i].SetFloat("_Multi", 0f);
			}
		}
		if (ArmGlow != null)
		{
			ArmGlow.SetActive(false);
		}
		ArmIsActive = false;
	}

	public void ExecTutorialPathRun03()
	{
		GameObject pathObject = GameObject.Find("NemesisPath03");
		if (pathObject != null)
		{
			PatrolPath path = pathObject.GetComponent<PatrolPath>();
			if (path != null)
			{
				ExecPathRun(path, MaxRunningSpeed);
				// Path 03 is the only path here given a completion callback: when the train
				// finishes, the character crossfades to tutorialIdle. Because this uses =, any
				// other callback is replaced.
				_train.completedCallback = SetIdle;
			}
		}
	}

	public void ExecTutorialPathRun04()
	{
		GameObject pathObject = GameObject.Find("NemesisPath04");
		if (pathObject != null)
		{
			PatrolPath path = pathObject.GetComponent<PatrolPath>();
			if (path != null)
			{
				ExecPathRun(path, MaxRunningSpeed);
			}
		}
	}

	public void ExecTutorialPathRunToTower()
	{
		GameObject pathObject = GameObject.Find("NemesisPath05");
		if (pathObject != null)
		{
			PatrolPath path = pathObject.GetComponent<PatrolPath>();
			if (path != null)
			{
				ExecPathRun(path, MaxRunningSpeed);
			}
		}
	}

	/// <summary>
	/// Moves the character to the path's first point, then targets the last point; for example, a
	/// 5-point path targets index 4. FollowPath reads the position after this move, so the train
	/// spawns one unit ahead of that first point.
	/// </summary>
	private void ExecPathRun(PatrolPath path, float speed = MaxRunningSpeed)
	{
		base.gameObject.transform.position = path.patrolPoints[0].position;
		FollowPath(path, path.patrolPoints.Count - 1, speed);
	}

	public void MoveTrainTo(int nodeId)
	{
		if (_train != null)
		{
			_train.SkipToNode(nodeId);
		}
	}

	public void PlayAnimation(string animationName)
	{
		state = NemesisController.State.ANIMATION_EVENT;
		animationPlyr.Play(animationName);
	}

	public State state
	{
		get
		{
			return _state;
		}
		set
		{
			_state = value;
		}
	}

	/// <summary>
	/// Finds the first Animation on this object or its children on first use and caches it.
	/// </summary>
	public Animation animationPlyr
	{
		get
		{
			if (_animation == null)
			{
				_animation = base.transform.GetComponentInChildren<Animation>();
			}
			return _animation;
		}
	}

	private void Awake()
	{
		_triggers = GetComponentsInChildren<Trigger2>().ToList();
		if (GameController.gameStateManager != null)
		{
			// The handler is subscribed once in Awake and switches every collected trigger that
			// still exists.
			GameController.gameStateManager.onEnterState += delegate(GameState state)
			{
				if (state == GameState.Combat)
				{
					foreach (Trigger2 trigger in _triggers)
					{
						if ((bool)trigger)
						{
							trigger.enabled = false;
						}
					}
				}
				if (state == GameState.Explore)
				{
					foreach (Trigger2 trigger in _triggers)
					{
						if ((bool)trigger)
						{
							trigger.enabled = true;
						}
					}
				}
			};
		}
	}

	private void Update()
	{
		// For example, the cutscene callback sets 0.35. After about 0.35 seconds of frames the
		// value goes below zero, LastCombatCall runs once and the value is reset to -1.
		if (StartCombatDelayed != -1f)
		{
			StartCombatDelayed -= Time.deltaTime;
			if (StartCombatDelayed < 0f)
			{
				LastCombatCall();
				StartCombatDelayed = -1f;
			}
		}
		if (!overRideCutsceneTurnOff)
		{
			// This is true only when the current visibility differs from the wanted one (hidden
			// during a cinematic), so the child loops run once per change.
			if (!_renderersActive != (PlayerStatus.GetInstance().Status == StatusEnum.Cinematic))
			{
				_renderersActive = !(PlayerStatus.GetInstance().Status == StatusEnum.Cinematic);
				if (!_renderersActive)
				{
					for (int i = 0; i < base.transform.childCount; i++)
					{
						Transform child = base.transform.GetChild(i);
						// Each child's own active flag is recorded before it is disabled, so
						// children that were already inactive stay inactive after the restore.
						beforeCinematicState.Add(child.gameObject.activeSelf);
						child.gameObject.SetActive(false);
					}
				}
				else
				{
					for (int j = 0; j < base.transform.childCount; j++)
					{
						Transform child = base.transform.GetChild(j);
						child.gameObject.SetActive(beforeCinematicState[j]);
					}
					beforeCinematicState.Clear();
				}
			}
			// While a cinematic is running, the state logic is skipped for the frame.
			if (PlayerStatus.GetInstance().Status == StatusEnum.Cinematic)
			{
				return;
			}
		}
		switch (_state)
		{
		case State.IDLE_STANDING:
			// A new idle clip starts only after the previous one ends. Random.Range with integers
			// excludes its maximum, so every index from 0 to Length-1 can be chosen.
			if (!animationPlyr.isPlaying)
			{
				if (useTutorialIdle)
				{
					animationPlyr.Play(tutorialIdle);
				}
				else
				{
					animationPlyr.Play(idleStandingAnimations[UnityEngine.Random.Range(0, idleStandingAnimations.Length)]);
				}
			}
			break;
		case State.FIGHTING:
		{
			if (animationPlyr.isPlaying)
			{
				break;
			}
			int animationIndex = UnityEngine.Random.Range(0, fightAnimations.Length);
			animationPlyr.Play(fightAnimations[animationIndex]);
			break;
		}
		case State.FOLLOWING_PATH:
		{
			if (_train == null)
			{
				_state = NemesisController.State.IDLE_STANDING;
				break;
			}
			// With a factor of 3*deltaTime (about 0.05 at 60 fps), each frame closes about 5% of
			// the gap, so the character trails the train. Turning is yaw-only and is skipped
			// within 0.1 units horizontally (sqrMagnitude 0.01).
			base.transform.position = Vector3.Lerp(base.transform.position, _train.transform.position, 3f * Time.deltaTime);
			Vector3 direction = _train.transform.position - base.transform.position;
			direction.y = 0f;
			if (direction.sqrMagnitude > 0.01f)
			{
				base.transform.rotation = Quaternion.Lerp(base.transform.rotation, Quaternion.LookRotation(direction, Vector3.up), 0.2f);
			}
			animationPlyr.Play(runAnimation);
			break;
		}
		case State.WALK_TO_TOWER:
			UpdatePathToTower();
			break;
		}
	}

	public void Poke()
	{
		if (onPokeNemesis != null)
		{
			onPokeNemesis();
		}
	}

	public void ShowArrow(bool shown)
	{
		_arrow.SetActive(shown);
	}

	/// <summary>
	/// Unlike ExecPathRun, this does not move the character to the path's first point first.
	/// </summary>
	public void FollowPath(PatrolPath path)
	{
		FollowPath(path, path.patrolPoints.Count - 1);
	}

	public void FollowPath(PatrolPath path, int targetPoint, float speed = MaxRunningSpeed)
	{
		_state = NemesisController.State.FOLLOWING_PATH;
		// A new train object is created on each call. The train moves along the path, and Update
		// only chases it.
		GameObject trainObject = new GameObject("NemesisTrain");
		trainObject.transform.position = base.transform.position + base.transform.transform.forward;
		_train = trainObject.AddComponent<PathTrain>();
		_train.path = path;
		_train.targetPoint = targetPoint;
		_train.speed = speed;
	}

	public void UpdatePathToTower()
	{
		if (_train == null)
		{
			UnityEngine.Debug.LogWarning("Warning, the train for the nemesis walk to tower was not created.");
			_state = NemesisController.State.IDLE_STANDING;
			return;
		}
		// With the defaults of 10 and 5: a player 12 away stops the train and brings tutorialIdle;
		// at 3 away the train moves at the player's walking speed; at 7 away, if not walking and
		// no clip is playing, it starts early when allowed or otherwise plays a random idle. Once
		// walking, the middle band keeps the current speed.
		float playerDistance = (base.transform.position - Hero.ingameModel.transform.position).magnitude;
		if (playerDistance > maxDistanceBeforeStop)
		{
			_train.speed = 0f;
			isWalkingToTower = false;
			// This crossfades to tutorialIdle when nothing is playing, or when a clip other than
			// the run and tutorialIdle clips is playing. A run clip that is still playing is left
			// to finish.
			if ((!animationPlyr.IsPlaying(runAnimation) && animationPlyr.isPlaying && !animationPlyr.IsPlaying(tutorialIdle)) || !animationPlyr.isPlaying)
			{
				animationPlyr.CrossFade(tutorialIdle, 0.3f);
			}
		}
		else if (playerDistance < minDistanceBeforeStart)
		{
			isWalkingToTower = true;
			_train.speed = PlayerStatus.GetInstance().MaxWalkingSpeed;
			animationPlyr.CrossFade(runAnimation, 0.4f);
		}
		else if (!isWalkingToTower && !animationPlyr.isPlaying)
		{
			if (alowEarlyStart && playerDistance < maxDistanceBeforeStop)
			{
				isWalkingToTower = true;
				_train.speed = PlayerStatus.GetInstance().MaxWalkingSpeed;
				animationPlyr.Play(runAnimation);
			}
			else
			{
				animationPlyr.Play(idleStandingAnimations[UnityEngine.Random.Range(0, idleStandingAnimations.Length)]);
			}
		}
		// This is the same chase as FOLLOWING_PATH, used only while the train is moving.
		if (_train.speed > 0.0001f)
		{
			base.transform.position = Vector3.Lerp(base.transform.position, _train.transform.position, 3f * Time.deltaTime);
			Vector3 direction = _train.transform.position - base.transform.position;
			direction.y = 0f;
			if (direction.sqrMagnitude > 0.01f)
			{
				base.transform.rotation = Quaternion.Lerp(base.transform.rotation, Quaternion.LookRotation(direction, Vector3.up), 0.2f);
			}
			animationPlyr.Play(runAnimation);
		}
	}

	public void SetIdle()
	{
		_state = NemesisController.State.IDLE_STANDING;
		animationPlyr.CrossFade(tutorialIdle, 0.3f);
	}

	/// <summary>
	/// It unsubscribes itself first, so the cutscene plays once. When the cutscene ends, LiMov2's
	/// PlaceOnGound runs, a 0.35-second countdown to LastCombatCall starts, the screen fades from
	/// white over 2 seconds, and the enemy's own proximity handler is restored.
	/// </summary>
	private void TriggerAct1IntoFight()
	{
		EnemyController controller = GetComponent<EnemyController>();
		AggroRange range = controller.GetAggroRange();
		range.OnVeryNearProximity -= TriggerAct1IntoFight;
		GameCutscenes.PlayEndOfAct1Intro(delegate
		{
			LiMov2.GetInstance().PlaceOnGound();
			StartCombatDelayed = 0.35f;
			UIInterface.FadeFromColor(UnityEngine.Color.white, 2f, true, null);
			range.OnVeryNearProximity += controller.OnVeryNearProximity;
		}, Seltalio.data.NpcDialogData.Category.Any, null, string.Empty, true);
	}
}
