/*
 * Controls one companion NPC. Update runs a state machine keyed on State, which picks idle, busy
 * and run animations. To move, the NPC eases toward a PathTrain object that the FollowPath and
 * WalkTo overloads spawn on a PatrolPath obtained from NPCCampNodes. When _train compares equal to
 * null during a path state, Update drops to IDLE_STANDING and fires walkCallback once; the WalkTo
 * overloads use this to chain an end state or a final rotation. ClickedNpc sets playerWantsToTalk,
 * which pauses the train and sends Update through UpdateTalk until the hero is close enough for
 * PlayDialogType1 to start a dialog cutscene, whose start and end handling branch on tutorial and
 * quest progress.
 */
using UnityEngine;
using System.Collections;
using Cinematics;
using System.Collections.Generic;
using System;
using System.Linq;
using Seltalio;
using Seltalio.data;
using Seltalio.Controllers;
using DorteVan;
using NpcDialogData = Seltalio.data.NpcDialogData;
using Relic = Seltalio.data.Relic;
using Guardian = Seltalio.data.GuardianData.Guardian;

/// <summary>
/// Every direct child of this object is deactivated while the player status is Cinematic (unless
/// playDuringCutscene is set), so visuals and the cue root belong under children rather than on
/// this object.
/// </summary>
public class NpcController : MonoBehaviour
{

    #region Constants

    /// <summary>
    /// Scene object names that carry a PatrolPath for each tutorial run; they are looked up with
    /// GameObject.Find, so renaming the scene object makes the matching ExecTutorialPathRun call do
    /// nothing.
    /// </summary>
    public const string PATH_LOCATOR_TUTORIAL_01 = "NpcPath01";
    public const string PATH_LOCATOR_TUTORIAL_02 = "NpcPath02";
    public const string PATH_LOCATOR_TUTORIAL_03 = "NpcPath03";
    public const string PATH_LOCATOR_TUTORIAL_04 = "NpcPath04";

    #endregion

    #region Enumerators

    /// <summary>
    /// Update switches on this value. FOLLOWING_PATH and FOLLOWING_PATH_WITH_PLAYER share the
    /// movement code and differ only in how speed and animation are chosen; BUSY_IN_CAMP is entered
    /// through PreformCampAction.
    /// </summary>
    public enum State
    {
        IDLE_STANDING,
        BUSY,
        FOLLOWING_PATH,
        FOLLOWING_PATH_WITH_PLAYER,
        MOVE_ABOUT_CAMP,
        BUSY_IN_CAMP,
        BEING_ATTACKED
    }

    /// <summary>
    /// Destinations that NPCCampNodes turns into a path (GetPathTo) or a spot (GetPlacePosition).
    /// </summary>
    public enum WalkToPlace
    {
        WALK_TO_THRONE_ROOM_0,
        WALK_TO_THRONE_ROOM_1,
        WALK_TO_THRONE_ROOM_2,
        WALK_TO_CAMP,
    }

    #endregion

    /// <summary>
    /// Invoked by Update when a followed path ends; the field is cleared before the call, so a
    /// callback may start a new walk and set a new callback.
    /// </summary>
    public delegate void WalkingComplete();

    #region Member variables

    public bool debugUi = false;
    public bool skipNextFadeIn = false;

    /// <summary>
    /// Clip names are picked with Random.Range(0, Length); each array read this way needs at least
    /// one entry, or indexing element zero of an empty array throws.
    /// </summary>
    public string[] idleStandingAnimations;
    public string[] busyAnimations;
    public string walkAnimation;
    public string runAnimation;
    public string lieDownAnimation;

    /// <summary>
    /// Invoked by Poke when set.
    /// </summary>
    public Action onPokeNpc;

    /// <summary>
    /// Default train speed. The run clip's speed is train speed divided by 0.98, so at this default
    /// of 0.98 the clip plays at exactly 1x, and at 1.0 (the camp speed) at about 1.02x.
    /// </summary>
    public float walkSpeed = 0.98f;
    public float runSpeed = 4.0f;

    /// <summary>
    /// Passed by the tutorial runs as maxPlayerDistance: while the hero is farther away than this,
    /// the NPC halts on its path.
    /// </summary>
    public float stopWhenDistanceGreaterThan = 10f;

    /// <summary>
    /// Only its areaRadius is read, compared against squared distances to the hero to decide when
    /// to stop the hero and when to start talking.
    /// </summary>
    public Trigger2 StopHeroWhenClose;
    public Trigger2 HeroCanTalk;

    public GameObject collision;

    /// <summary>
    /// Cue instance created in Awake from _visualCuePrefab; Update keeps it turned toward the
    /// camera while it is active.
    /// </summary>
    private GameObject _arrow;

	[SerializeField]
	private GameObject _visualCuePrefab;

	[SerializeField]
	private GameObject _visualCueRoot;

    /// <summary>
    /// Written only by ShowArrow. Because it starts false, Start's placement outside the camp runs
    /// only if ShowArrow(true) was called before Start.
    /// </summary>
    [NonSerialized]
    private bool showArrow = false;

    /// <summary>
    /// True once the NPC has been placed or has walked to nodesToCamp[1]; ShowArrow(false) then
    /// sends it back into the camp.
    /// </summary>
    private bool standingOutsideCamp = false;
    /// <summary>
    /// The moving target the NPC follows. FollowPath and FollowPathWithPlayer create it,
    /// StopWalking clears it, and a null value during a path state means the path is finished.
    /// </summary>
    private PathTrain _train;

    private Animation _animation;

    /// <summary>
    /// Gathered in Awake; disabled when the game enters Combat and re-enabled on Explore.
    /// </summary>
    private List<Trigger2> _triggers = new List<Trigger2>();

    /// <summary>
    /// When true, children stay visible during cinematics; UpdateTalk sets it false just before
    /// starting its own dialog.
    /// </summary>
    public bool playDuringCutscene = false;

    LiMov2 myHeroMove;

	/// <summary>
	/// Starts in camp mode; Start may switch to IDLE_STANDING instead.
	/// </summary>
	private State _state = State.MOVE_ABOUT_CAMP;
	public WalkingComplete walkCallback;

    /// <summary>
    /// Infinity means FOLLOWING_PATH_WITH_PLAYER never halts for distance until
    /// FollowPathWithPlayer sets a real limit.
    /// </summary>
    private float _maxPlayerDistance = Mathf.Infinity;
    
    /// <summary>
    /// Transform of the skeleton on the target throne. It is set by WalkTo(string),
    /// WalkToThroneRoomIfPlayerDelivers and GetThrone, and cleared while the NPC idles in camp.
    /// PlayDialogType1 uses it to aim the dialog camera.
    /// </summary>
    private Transform throneTransform;

    /// <summary>
    /// Armed with a one-second countdown by the dialog start callback during the NpcRelicTalk
    /// tutorial; Update finishes the tutorial delivery once stageDuration drops below zero.
    /// </summary>
    private bool stageTutorialDelivery;
    float stageDuration = -1f;

    /// <summary>
    /// Negative means the lazy cullingMask property has not filled it yet.
    /// </summary>
    int _cullingMask = -1;
    /// <summary>
    /// Whether the children are currently active; compared against the cinematic status so they are
    /// toggled only on a change.
    /// </summary>
    bool _renderersActive = true;

    #region Rotation attributes
    /// <summary>
    /// Filled by RotateToDirection or RotateToRotation and consumed by RotateNpc each frame while
    /// rotationEnabled is true.
    /// </summary>
    Quaternion startRotationDir;
    Quaternion endRotationDir;
    float rotationDuration;
    float rotationCurDuration;
    bool rotationEnabled;
    #endregion Rotation attributes

    #region Busy In Camp Attributes
    /// <summary>
    /// Set by PreformCampAction. campRotationDuration runs from 0 past 1 at twice real time, so the
    /// turn toward targetNpcDirection takes about half a second.
    /// </summary>
    NPCCampNodes.CampActions campAction = NPCCampNodes.CampActions.CAMP_ACTION_FIDDLE;
    float targetNpcDirection;
    Quaternion busyStartRotation;
    float campRotationDuration;
    #endregion Busy In Camp Attributes

    /// <summary>
    /// Seconds left idling in camp before the next camp task is fetched.
    /// </summary>
    float durationToNextTask;

    /// <summary>
    /// Ensures BUSY_IN_CAMP plays a single clip and then returns to MOVE_ABOUT_CAMP once that clip
    /// ends.
    /// </summary>
    bool hasPlayedAnimation;

    /// <summary>
    /// While true, Update runs UpdateTalk instead of the state switch; trainSpeed keeps the train's
    /// speed from before the pause so it can be restored.
    /// </summary>
    bool playerWantsToTalk;
    float trainSpeed;

    /// <summary>
    /// Rotation at the moment of the click; UpdateTalk slerps from it toward the hero as
    /// lookAtHeroDuration grows. hasTalked keeps the dialog from starting more than once per click.
    /// </summary>
    Quaternion talkStartRotation;
    float lookAtHeroDuration;
    bool hasTalked;

    /// <summary>
    /// Dialog cutscene returned by the last PlayDialogType1; Update's tutorial delivery uses it to
    /// skip the cutscene to its end.
    /// </summary>
    CutsceneObject cutsceneObjectUsed;

    #endregion Member variables
    #region Methods

    #region Main quest line tutorial helper methods
    /// <summary>
    /// Runs 01, 02 and 04 teleport the NPC to the path's first point and walk it to the last point,
    /// pausing whenever the hero is farther away than stopWhenDistanceGreaterThan. A missing scene
    /// object or PatrolPath makes the call do nothing.
    /// </summary>
    public static void ExecTutorialPathRun01()
    {
        GameObject pathPlaceHolder = GameObject.Find(PATH_LOCATOR_TUTORIAL_01);
        if (pathPlaceHolder != null)
        {
            PatrolPath path = pathPlaceHolder.GetComponent<PatrolPath>();
            if (path != null)
            {
                ExecPathRun(path, true);
            }
        }
    }

    public static void ExecTutorialPathRun02()
    {
        GameObject pathPlaceHolder = GameObject.Find(PATH_LOCATOR_TUTORIAL_02);
        if (pathPlaceHolder != null)
        {
            PatrolPath path = pathPlaceHolder.GetComponent<PatrolPath>();
            if (path != null)
            {
                ExecPathRun(path, true);
            }
        }
    }

    /// <summary>
    /// Unlike the other runs, this one does not wait for the hero. On arrival the NPC turns over
    /// one second to face back toward the path's first point.
    /// </summary>
    public static void ExecTutorialPathRun03()
    {
        GameObject pathPlaceHolder = GameObject.Find(PATH_LOCATOR_TUTORIAL_03);
        if (pathPlaceHolder != null)
        {
            PatrolPath path = pathPlaceHolder.GetComponent<PatrolPath>();
            if (path != null)
            {
                ExecPathRun(path);
                GameObject npcGo = NPCData.npc;
                if (npcGo != null)
                {
                    NpcController ctrl = npcGo.GetComponent<NpcController>();
                    if (ctrl != null && path.patrolPoints.Count > 0)
                    {
                        // Assigned after ExecPathRun because the two-argument FollowPath leaves
                        // walkCallback alone; the callback fires when Update sees the train gone.
                        ctrl.walkCallback = delegate()
                        {
                            ctrl.RotateToDirection(path.patrolPoints[0].position - ctrl.transform.position, 1f);
                        };
                    }
                }

            }
        }
    }

    public static void ExecTutorialPathRun04()
    {
        GameObject pathPlaceHolder = GameObject.Find(PATH_LOCATOR_TUTORIAL_04);
        if (pathPlaceHolder != null)
        {
            PatrolPath path = pathPlaceHolder.GetComponent<PatrolPath>();
            if (path != null)
            {
                ExecPathRun(path, true);
            }
        }
    }

    /// <summary>
    /// Requires NPCData.npc to have an NpcController and the path to have at least one point, since
    /// patrolPoints[0] is read without a count check. The target index is the last point, e.g. 5
    /// points give target 4.
    /// </summary>
    private static void ExecPathRun(PatrolPath path, bool waitForPlayer = false)
    {
        GameObject npcGo = NPCData.npc;

        if (npcGo == null)
        {
            return;
        }

        NpcController ctrl = npcGo.GetComponent<NpcController>();
        if (ctrl == null)
        {
            return;
        }

        npcGo.transform.position = path.patrolPoints[0].position;

        if (waitForPlayer)
        {
            ctrl.FollowPathWithPlayer(path, path.patrolPoints.Count - 1, ctrl.stopWhenDistanceGreaterThan);
        }
        else
        {
            ctrl.FollowPath(path, path.patrolPoints.Count - 1);
        }
    }
    #endregion Main quest line tutorial helper methods

    #region Properties
    /// <summary>
    /// Cached lazily from the hero model; it stays null, and the lookup is retried on the next
    /// access, while Hero.ingameModel is null.
    /// </summary>
    LiMov2 heroMove
    {
        get
        {
            if ((myHeroMove == null) && (Hero.ingameModel != null))
            {
                myHeroMove = Hero.ingameModel.GetComponent<LiMov2>();
            }

            return myHeroMove;
        }
    }

    /// <summary>
    /// Fixed layer mask used by PlaceOnGround's sphere casts, filled on first use.
    /// </summary>
    int cullingMask
    {
        get
        {
            if (_cullingMask < 0)
            {
                _cullingMask = 67223809;
            }
            return _cullingMask;
        }
    }

    /// <summary>
    /// GetComponentInChildren also checks this object itself. If no Animation is found, the search
    /// is repeated on every access.
    /// </summary>
    Animation animationPlyr
    {
        get
        {
            if (this._animation == null)
            {
                this._animation = this.transform.GetComponentInChildren<Animation>();
            }

            return this._animation;
        }
    }

    #endregion Properties

    #region Initialization

    /// <summary>
    /// Creates the visual cue under _visualCueRoot and hides it unless showArrow is already set. It
    /// then collects child triggers and subscribes to game state changes: Combat disables them and
    /// Explore enables them, while other states leave them as they are.
    /// </summary>
    void Awake()
    {
		VisualCueController guideArrow = Instantiate(_visualCuePrefab).GetComponent<VisualCueController>();

		guideArrow.transform.parent = _visualCueRoot.transform;
		guideArrow.transform.localPosition = Vector3.zero;
		// Only a starting value; Update overwrites the rotation every frame while the cue is
		// active.
		guideArrow.transform.rotation = Quaternion.Euler(Vector3.zero);
		_arrow = guideArrow.gameObject;
		if (!showArrow) {
	        _arrow.SetActive(false);
		}


        _triggers = GetComponentsInChildren<Trigger2>().ToList();

        if (GameController.gameStateManager != null)
        {
            GameController.gameStateManager.onEnterState += delegate(GameState state)
            {
                if (state == GameState.Combat)
                {
                    foreach (Trigger2 trigger in _triggers)
                    {
                        // The Unity bool conversion skips triggers that have been destroyed since
                        // Awake.
                        if (trigger)
                        {
                            trigger.enabled = false;
                        }
                    }
                }
                if (state == GameState.Explore)
                {
                    foreach (Trigger2 trigger in _triggers)
                    {
                        if (trigger)
                        {
                            trigger.enabled = true;
                        }
                    }
                }
            };
        }
    }

    /// <summary>
    /// Decides the NPC's starting pose and place. If the hero carries a relic piece that its
    /// guardian's skeletonPieces does not yet contain, the NPC faces the player spawn and idles.
    /// Certain tutorials park it far below the level. A cue shown before Start places it outside
    /// the camp. While flying, further setup waits for onStartGame.
    /// </summary>
    void Start()
    {
        Guardian gildedSkull;
        // The assignment inside the condition makes gildedSkull non-null only when the whole chain
        // before it holds; a relic with an unknown skeletonId short-circuits to false.
        if (Hero.inventory != null && Hero.inventory.relic != null && (gildedSkull = GuardianData.datasource.Find(Hero.inventory.relic.skeletonId)) != null && !gildedSkull.skeletonPieces.Contains(Hero.inventory.relic.piece))
        {
            transform.LookAt(gildedSkull.playerSpawnPosition, Vector3.up);
            // Assigned directly rather than through SetState, so no idle clip is forced; Update
            // starts one on the first frame when nothing is playing.
            _state = State.IDLE_STANDING;
        }

        Animation anim = GetComponent<Animation>();
        if (anim != null)
        {
            anim.Sample();
        }

        if (TutorialManager.currentTutorial != null)
        {
            if (TutorialManager.currentTutorial.tutorialId == TutorialManager.TutorialId.EnterInnerSanctumPortal ||
                TutorialManager.currentTutorial.tutorialId == TutorialManager.TutorialId.EnterThroneRoom ||
                TutorialManager.currentTutorial.tutorialId == TutorialManager.TutorialId.DailyDemon)
            {
                SetState(State.IDLE_STANDING);
                // Moved out of sight instead of deactivated, so Update and its callbacks keep
                // running during these tutorials.
                this.transform.position = new Vector3(0f, -1000f, 0f);
            }
        }

        if (showArrow)
        {
            if (NPCCampNodes.Instance.nodesToCamp.Count > 1)
            {
                // Node 1 of nodesToCamp is the spot just outside the camp, which is why at least
                // two nodes are required.
                this.transform.position = NPCCampNodes.Instance.nodesToCamp[1].Position;
                this.transform.LookAt(LiMov2.GetInstance().transform.position, Vector3.up);
                SetState(State.IDLE_STANDING);
                standingOutsideCamp = true;
            }
            else
            {
                Debug.LogError("Missing nodes to camp");
            }
        }

        if (ZoneFlight.IsFlying())
        {
            // Removed again in StartGameInit and OnDisable, so the handler runs at most once per
            // subscription.
            GameInterface.onStartGame += StartGameInit;
        }
    }

    /// <summary>
    /// In the FindTheKeys tutorial, teleports the NPC to the camp position and then walks it to the
    /// first throne room with no callback.
    /// </summary>
    void StartGameInit()
    {
        GameInterface.onStartGame -= StartGameInit;
        if (TutorialManager.currentTutorial != null && TutorialManager.currentTutorial.tutorialId == TutorialManager.TutorialId.FindTheKeys)
        {
            transform.position = NPCCampNodes.Instance.GetPlacePosition(WalkToPlace.WALK_TO_CAMP);
            WalkTo(WalkToPlace.WALK_TO_THRONE_ROOM_0);
        }
    }
    void OnDisable()
    {
        GameInterface.onStartGame -= StartGameInit;
    }

    #endregion Initialization

    #region Update
    /// <summary>
    /// Order per frame: drop talk requests outside Explore or Cinematic, advance the tutorial
    /// delivery countdown, turn the cue toward the camera, hide or show children on cinematic
    /// changes, stop if cinematic, then run either UpdateTalk or the state switch, and finally the
    /// timed rotation.
    /// </summary>
    void Update()
    {
        // Only clears the talk flag; unlike AbortTalk it leaves the train speed and trainSpeed as
        // they are.
        if (GameController.gameStateManager.currentState != GameState.Explore &&
            GameController.gameStateManager.currentState != GameState.Cinematic)
        {
            playerWantsToTalk = false;
        }

        if (stageTutorialDelivery)
        {
            // The check comes before the decrement, so with stageDuration set to 1 this branch
            // runs on the first frame after a full second has elapsed.
            if (stageDuration < 0f)
            {
                stageTutorialDelivery = false;
                stageDuration = -1f;
                bool RelicDelivered = false;
                // With a recorded cutscene and an active tutorial, the cutscene is jumped to END
                // with its end fade suppressed, and in PlaceRelicPiece the camera is staged for
                // StartMainQuestLine. In every other case the camera is staged for PlaceRelicPiece
                // and the matching throne in the current zone starts glowing.
                if(cutsceneObjectUsed != null && TutorialManager.currentTutorial != null)
                {
                    cutsceneObjectUsed.GetPlayer().cutscene.hasAddedEndFade = true;
                    cutsceneObjectUsed.GetPlayer().useEndFadeOut = false;
                    cutsceneObjectUsed.GotoLabel("END", true, true);
                    cutsceneObjectUsed.EndAndDestroyCutscene();
                    if(TutorialManager.currentTutorial.tutorialId == TutorialManager.TutorialId.PlaceRelicPiece)
                    {
                        TutorialManager.StageHeroCameraPos(TutorialManager.TutorialId.StartMainQuestLine);
                        RelicDelivered = true;
                    }
                }
                if(!RelicDelivered)
                {
                    TutorialManager.StageHeroCameraPos(TutorialManager.TutorialId.PlaceRelicPiece);
                    // The same literal id is compared in the inner loop; the Find result must not
                    // be null, because its roomRegionId is read straight away.
                    Guardian gildedSkull = GuardianData.datasource.Find("e764255f-f077-4720-970d-3f0ae98e7b0f");
                    foreach (Region region in GameController.world.currentZone.regions)
                    {
                        if (region.regionId == gildedSkull.roomRegionId)
                        {
                            SkeletonRoom skeletonRoom = region as SkeletonRoom;
                            if (skeletonRoom != null)
                            {
                                foreach (SkeletonThroneController skeletonThroneController in skeletonRoom.skeletonThroneControllers)
                                {

                                    if (skeletonThroneController.skeletonId == "e764255f-f077-4720-970d-3f0ae98e7b0f")  // Gilded skull
                                    {
                                        skeletonThroneController.EnableThroneGlow(true);
                                    }
                                }
                            }
                        }

                    }
                }
            }
            stageDuration -= Time.deltaTime;
        }

		if(_arrow != null)
		{
			if(_arrow.activeSelf)
			{
				// Zeroing the x and z quaternion components removes the tilt, leaving only a turn
				// about the vertical axis, so the cue faces the camera without leaning.
				Quaternion runestoneLookAtCamera = Quaternion.LookRotation(-GameCamera.camera.transform.forward);
				runestoneLookAtCamera.x = 0f;
				runestoneLookAtCamera.z = 0f;
				
				_arrow.transform.rotation = runestoneLookAtCamera;
			}
		}

        // If status turns to cinematic, hide all children
        // else if status is none cinematic unhide all children
        if (_renderersActive == (PlayerStatus.GetInstance().Status == StatusEnum.Cinematic) && !playDuringCutscene)
        {
            // The test above is true only on a mismatch, i.e. children visible while Cinematic or
            // hidden while not. For example, entering a cinematic with _renderersActive true hides
            // every child once, and the flag flips so the next frames skip the loop.
            _renderersActive = PlayerStatus.GetInstance().Status != StatusEnum.Cinematic;
            foreach (Transform child in transform)
            {
                child.gameObject.SetActive(_renderersActive);
            }
        }

        if (PlayerStatus.GetInstance().Status == StatusEnum.Cinematic)
        {
            // Nothing below runs during a cinematic: no talk, no movement and no RotateNpc, so a
            // timed rotation resumes where it stopped.
            return;
        }

        if (playerWantsToTalk)
        {
            UpdateTalk();
        }
        else
        {
            switch (_state)
            {
                // Idle and busy only restart a random clip when the current one has ended, so
                // clips play to completion one after another.
                case State.IDLE_STANDING:
                    if (!animationPlyr.isPlaying)
                    {
                        animationPlyr.Play(idleStandingAnimations[UnityEngine.Random.Range(0, idleStandingAnimations.Length)]);
                    }
                    break;

                case State.BUSY:
                    if (!animationPlyr.isPlaying)
                    {
                        animationPlyr.Play(busyAnimations[UnityEngine.Random.Range(0, busyAnimations.Length)]);
                    }
                    break;

                // Inside the camp, the NPC idles until durationToNextTask runs out, then walks a
                // task path from NPCCampNodes at speed 1. Outside the camp, it walks back and
                // becomes BUSY_IN_CAMP on arrival. Without NPCCampNodes it falls back to idle.
                case State.MOVE_ABOUT_CAMP:
                    if (NPCCampNodes.Instance != null)
                    {
                        if (NPCCampNodes.Instance.IsInCamp(this))
                        {
                            throneTransform = null;
                            if (durationToNextTask <= 0)
                            {
                                PatrolPath path = NPCCampNodes.Instance.GetTask();
                                // FollowPath switches the state to FOLLOWING_PATH, so the camp
                                // branch does not run again until a callback or camp action
                                // restores a camp state.
                                FollowPath(path, path.patrolPoints.Count - 1, 1.0f);
                                walkCallback = delegate()
                                {
                                    NPCCampNodes.Instance.NPCHasWalkedToCamp();
                                };
                                // The int overload of Random.Range excludes its maximum, so the
                                // next wait is a whole number of seconds from 0 to 14.
                                durationToNextTask = UnityEngine.Random.Range(0, 15);
                            }
                            else
                            {
                                if (!animationPlyr.isPlaying)
                                {
                                    animationPlyr.Play(idleStandingAnimations[UnityEngine.Random.Range(0, idleStandingAnimations.Length)]);
                                }
                            }

                            durationToNextTask -= Time.deltaTime;
                        }
                        else
                        {
                            // Because WalkTo changes the state to FOLLOWING_PATH, this starts one
                            // walk rather than one per frame.
                            WalkTo(WalkToPlace.WALK_TO_CAMP, State.BUSY_IN_CAMP, walkSpeed, false);
                        }
                    }
                    else
                    {
                        _state = State.IDLE_STANDING;
                    }

                    // Runs after the camp logic, so when the hero is delivering a relic its walk
                    // to the throne replaces a camp walk started in the same frame; it only acts
                    // while the NPC is in camp.
                    WalkToThroneRoomIfPlayerDelivers();

                    break;

                case State.BUSY_IN_CAMP:
                    // Stage two of a camp action: once the half-second turn is done, play one clip
                    // chosen by campAction and return to MOVE_ABOUT_CAMP when it ends. If a walk
                    // clip is still running, it is stopped so a chosen clip can start on the next
                    // frame.
                    if (campRotationDuration > 1.0f)
                    {
                        throneTransform = null;
                        // Find an animation to play
                        bool isPlaying = animationPlyr.isPlaying;
                        if (!isPlaying && !hasPlayedAnimation)
                        {
                            if (campAction == NPCCampNodes.CampActions.CAMP_ACTION_FIDDLE)
                            {
                                animationPlyr.Play(busyAnimations[UnityEngine.Random.Range(0, busyAnimations.Length)]);
                            }
                            if (campAction == NPCCampNodes.CampActions.CAMP_ACTION_GUARD)
                            {
                                animationPlyr.Play(idleStandingAnimations[UnityEngine.Random.Range(0, idleStandingAnimations.Length)]);
                            }
                            // Set even when campAction matches neither case, in which event the
                            // next frame returns straight to MOVE_ABOUT_CAMP without playing
                            // anything.
                            hasPlayedAnimation = true;
                        }
                        // Already played my animation, I'm done
                        else if (hasPlayedAnimation && !isPlaying)
                        {

                            _state = State.MOVE_ABOUT_CAMP;
                        }
                        else if (isPlaying && animationPlyr.IsPlaying(walkAnimation))
                        {
                            // Fast out of the walk animation
                            animationPlyr.Stop();
                        }
                    }
                    else
                    {
                        // Stage one: turn to the camp action's yaw. Doubling deltaTime means the
                        // slerp factor passes 1 after about 0.5 seconds at any frame rate.
                        campRotationDuration += Time.deltaTime * 2.0f;
                        Quaternion endRotation = Quaternion.Euler(0.0f, targetNpcDirection, 0.0f);
                        transform.rotation = Quaternion.Slerp(busyStartRotation, endRotation, campRotationDuration);
                    }

                    WalkToThroneRoomIfPlayerDelivers();

                    break;

                case State.FOLLOWING_PATH:
                case State.FOLLOWING_PATH_WITH_PLAYER:
                    // Inside the camp, the NPC waits idling while the hero is within 1 unit and
                    // otherwise forces train speed to 1. The early return also skips RotateNpc for
                    // that frame.
                    if (NPCCampNodes.Instance != null)
                    {
                        if (NPCCampNodes.Instance.IsInCamp(this))
                        {
                            Vector3 playerDistance = transform.position - LiMov2.GetInstance().transform.position;
                            if (playerDistance.magnitude < 1.0f)
                            {
                                if (!animationPlyr.isPlaying)
                                {
                                    animationPlyr.Play(idleStandingAnimations[UnityEngine.Random.Range(0, idleStandingAnimations.Length)]);
                                }
                                _train.speed = 0.0f;
                                return;
                            }
                            else
                            {
                                _train.speed = 1.0f;
                            }
                        }
                    }
                    // The train is gone, so the path is finished: the state becomes idle without
                    // forcing a clip, and the pending callback fires once.
                    if (_train == null)
                    {
                        _state = State.IDLE_STANDING;
                        if (walkCallback != null)
                        {
                            // Copied and cleared before the call, so a callback that starts a new
                            // WalkTo keeps the callback that WalkTo assigns.
                            WalkingComplete callback = walkCallback;
                            walkCallback = null;
                            callback();
                        }
                    }
                    else
                    {
                        // Eases toward the train by 3 * deltaTime of the gap each frame, e.g.
                        // about 5% at 60 fps, so the NPC trails slightly behind the train.
                        transform.position = Vector3.Lerp(transform.position, _train.transform.position, 3.0f * Time.deltaTime);

                        // Turn towards direction
                        Vector3 direction = (_train.transform.position - transform.position);
                        direction.y = 0;
                        // Turning only when the horizontal gap exceeds 0.1 units (squared 0.01)
                        // avoids jitter from tiny or zero look directions.
                        if (direction.sqrMagnitude > 0.01)
                        {
                            transform.rotation = Quaternion.Lerp(transform.rotation,
                                                                 Quaternion.LookRotation(direction, Vector3.up),
                                                                 0.2f);
                        }

                        if (_state == State.FOLLOWING_PATH)
                        {
                            animationPlyr.Play(runAnimation);
                            animationPlyr[runAnimation].speed = _train.speed / 0.98f;
                        }
                        else
                        {
                            // Control animation speed by path speed and distance to player
                            float distance = (transform.position - Hero.ingameModel.transform.position).magnitude;
                            if (distance > _maxPlayerDistance)
                            {
                                _train.speed = 0.0f;
                                animationPlyr.Play(idleStandingAnimations[UnityEngine.Random.Range(0, idleStandingAnimations.Length)]);
                            }
                            else
                            {
                                _train.speed = walkSpeed;
                                animationPlyr.Play(runAnimation);
                                animationPlyr[runAnimation].speed = _train.speed / 0.98f;
                            }
                        }

                        PlaceOnGround();
                    }
                    break;
                // Pins the NPC to a fixed lying pose and place every frame for as long as this
                // state lasts.
                case State.BEING_ATTACKED:
                    animationPlyr.Play(lieDownAnimation);
                    transform.position = new Vector3(249.0f, 0.146f, 181.0f);
                    transform.eulerAngles = new Vector3(278.5f, 60.46f, 351.87f);
                    break;
            }
        }

        // Runs after the state logic, so an active timed rotation overrides the facing set by path
        // following in the same frame.
        if (rotationEnabled)
        {
            RotateNpc();
        }

       
    }

    /// <summary>
    /// Sets only the height. It first sphere-casts (radius 0.2) straight down from 1.8 units above
    /// the NPC for up to 5 units. On a miss it uses the train's height; without a train, it casts
    /// from y = 50 down 100 units. For an NPC at y = 0, the first cast covers down to y = -3.2; if
    /// every cast misses, the height is left unchanged.
    /// </summary>
    void PlaceOnGround()
    {
        Vector3 destination = transform.position;
        RaycastHit hit;

        Vector3 rayStart = transform.position;
        rayStart.y += 1.8f;
        Ray ray = new Ray(rayStart, new Vector3(0, -1, 0));

        if (Physics.SphereCast(ray, 0.2f, out hit, 5.0f, cullingMask))
        {
            destination = hit.point;
        }
        else if (_train != null)
        {
            destination = _train.transform.position;
        }
        else
        {
            rayStart.y = 50f;
            ray = new Ray(rayStart, new Vector3(0, -1, 0));

            if (Physics.SphereCast(ray, 0.2f, out hit, 100.0f, cullingMask))
            {
                destination = hit.point;
            }
        }

        transform.position = new Vector3(transform.position.x, destination.y, transform.position.z);
    }
    #endregion Update
    #region Talk update
    /// <summary>
    /// Turns the NPC toward the hero over about half a second and keeps an idle clip playing. While
    /// the hero is still running to this NPC, it stops the hero once within StopHeroWhenClose's
    /// radius. Otherwise it starts the dialog once when in range, or cancels the talk and restores
    /// the train speed when out of range.
    /// </summary>
    void UpdateTalk()
    {
        if (PlayerStatus.GetInstance().Status == StatusEnum.Cinematic)
        {
            return;
        }

        lookAtHeroDuration += Time.deltaTime * 2.0f;
        Quaternion endRotation = new Quaternion();
        Vector3 direction = Hero.ingameModel.transform.position - transform.position;
        direction.y = 0;
        endRotation.SetLookRotation(direction);
        if (lookAtHeroDuration > 1.0f)
        {
            // Past a factor of 1 the rotation tracks the hero exactly, so the NPC keeps facing a
            // hero who moves during the approach.
            transform.rotation = endRotation;
        }
        else
        {
            transform.rotation = Quaternion.Slerp(talkStartRotation, endRotation, lookAtHeroDuration);
        }
        if (!animationPlyr.isPlaying)
        {
            animationPlyr.Play(idleStandingAnimations[UnityEngine.Random.Range(0, idleStandingAnimations.Length)]);
        }

        if (heroMove.RunningToObject == gameObject && PlayerStatus.GetInstance().Status != StatusEnum.Idle)
        {
            //Check if the NPC is close enough to stop the hero
            Vector3 distanceToHeroVect = Hero.ingameModel.transform.position - transform.position;
            float length = distanceToHeroVect.sqrMagnitude;

            if (length <= (StopHeroWhenClose.areaRadius * StopHeroWhenClose.areaRadius))
            {
                GameInterface.StopHero();
                PlayerStatus.GetInstance().Status = StatusEnum.Idle;
            }
        }
        else if (heroMove.RunningToObject != gameObject || PlayerStatus.GetInstance().Status == StatusEnum.Idle)
        {
            //Check if the NPC is close enough to start talking
            float length = (Hero.ingameModel.transform.position - transform.position).sqrMagnitude;
            if (length <= (StopHeroWhenClose.areaRadius * StopHeroWhenClose.areaRadius))
            {
                if (!hasTalked)
                {
                    playDuringCutscene = false;
                    // Passes initiatedByPlayer = true, which later stops the cutscene from
                    // repositioning the hero or matching transforms on exit.
                    PlayDialogType1(null, true);
                    hasTalked = true;
                }
            }
            else
            {
                playerWantsToTalk = false;
                if (_train != null)
                {
                    // Restores the speed saved by ClickedNpc and zeroes the store, so the next
                    // click saves a fresh value.
                    _train.speed = trainSpeed;
                    trainSpeed = 0.0f;
                }
            }
        }
    }
    #endregion Talk update

    #endregion Methods

    #region Interface

    public void Poke()
    {
        if (onPokeNpc != null)
        {
            onPokeNpc();
        }
    }

    /// <summary>
    /// Shows or hides the cue and may move the NPC. Hiding it while outside the camp schedules a
    /// walk back after a random 4 to 10 second delay, which WalkToSoon halves to 2 to 5 seconds
    /// once play is back in Explore. Showing it while in camp walks the NPC outside, except when
    /// there is no tutorial or the tutorial is NpcRelicTalk.
    /// </summary>
    public void ShowArrow(bool active)
    {
        showArrow = active;
        _arrow.SetActive(active);
        if(standingOutsideCamp && !active)
        {
            WalkTo(WalkToPlace.WALK_TO_CAMP, State.MOVE_ABOUT_CAMP, walkSpeed, UnityEngine.Random.Range(4.0f, 10.0f), true);
        }
        else if(!standingOutsideCamp)
        {
            if(active && NPCCampNodes.Instance.IsInCamp(this))
            {
                if(TutorialManager.currentTutorial != null && TutorialManager.currentTutorial.tutorialId != TutorialManager.TutorialId.NpcRelicTalk)
                {
                    WalkTo(NPCCampNodes.Instance.nodesToCamp[1].Position, State.IDLE_STANDING, walkSpeed, true);
                    // Replaces the callback that WalkTo just set, so arrival sets idle and marks
                    // the NPC as standing outside the camp.
                    walkCallback = delegate()
                    {
                        SetState(State.IDLE_STANDING);
                        standingOutsideCamp = true;
                    };
                }
            }
        }
    }

    /// <summary>
    /// Each call creates a new scene object holding a PathTrain. The train is briefly placed one
    /// unit ahead, then moved onto the NPC. The state becomes FOLLOWING_PATH at walkSpeed, and
    /// walkCallback is left untouched, so callers assign it afterwards.
    /// </summary>
    public void FollowPath(PatrolPath path, int targetPoint)
    {
        _state = State.FOLLOWING_PATH;

        GameObject go = new GameObject("NpcTrain");
        go.transform.position = transform.position + transform.forward;

        _train = go.AddComponent<PathTrain>();
        _train.path = path;
        _train.targetPoint = targetPoint;
        _train.speed = walkSpeed;
        _train.transform.position = transform.position;
    }

    /// <summary>
    /// If a talk is pending, the requested speed is stored in trainSpeed and the train held at 0,
    /// so AbortTalk or UpdateTalk can resume the path at this speed.
    /// </summary>
    public void FollowPath(PatrolPath path, int targetPoint, float speed)
    {
        //Start walking
        this.FollowPath(path, targetPoint);

        _train.speed = speed;

        //Should we stop
        if (playerWantsToTalk)
        {
            trainSpeed = speed;
            _train.speed = 0.0f;
        }
    }

    /// <summary>
    /// Like FollowPath, but the train stays one unit ahead of the NPC, and Update stops or resumes
    /// it by the hero's distance against maxPlayerDistance.
    /// </summary>
    public void FollowPathWithPlayer(PatrolPath path, int targetPoint, float maxPlayerDistance)
    {
        _state = State.FOLLOWING_PATH_WITH_PLAYER;

        _maxPlayerDistance = maxPlayerDistance;

        GameObject go = new GameObject("NpcTrain");
        go.transform.position = transform.position + transform.forward;

        _train = go.AddComponent<PathTrain>();
        _train.path = path;
        _train.targetPoint = targetPoint;
        _train.speed = walkSpeed;
    }

    /// <summary>
    /// The speed set here is overwritten by Update with walkSpeed or 0 on the first frame in which
    /// the hero is in range or out of range.
    /// </summary>
    public void FollowPathWithPlayer(PatrolPath path, int targetPoint, float maxPlayerDistance, float speed)
    {
        _state = State.FOLLOWING_PATH_WITH_PLAYER;

        _maxPlayerDistance = maxPlayerDistance;

        GameObject go = new GameObject("NpcTrain");
        go.transform.position = transform.position + transform.forward;

        _train = go.AddComponent<PathTrain>();
        _train.path = path;
        _train.targetPoint = targetPoint;
        _train.speed = speed;
    }

    /// <summary>
    /// Entering IDLE_STANDING starts an idle clip at once; the other states wait for Update to
    /// choose their animation.
    /// </summary>
    public void SetState(State aNewState)
    {
        if (aNewState == State.IDLE_STANDING)
        {
            animationPlyr.Play(idleStandingAnimations[UnityEngine.Random.Range(0,idleStandingAnimations.Length)]);
        }

        _state = aNewState;
    }

    public State GetState()
    {
        return _state;
    }

    /// <summary>
    /// Starts a camp action: BUSY_IN_CAMP first turns to targetRotation (a yaw in degrees) and then
    /// plays one clip chosen by action. Resetting campRotationDuration and hasPlayedAnimation is
    /// what restarts both stages.
    /// </summary>
    public void PreformCampAction(NPCCampNodes.CampActions action, float targetRotation)
    {
        _state = State.BUSY_IN_CAMP;
        targetNpcDirection = targetRotation;
        campAction = action;
        busyStartRotation = transform.rotation;
        campRotationDuration = 0.0f;
        hasPlayedAnimation = false;
    }

    /// <summary>
    /// Only drops the train reference and goes idle. walkCallback is not fired and stays set, so it
    /// fires at the end of a later path unless that walk replaces it.
    /// </summary>
    public void StopWalking()
    {
        _state = State.IDLE_STANDING;
        _train = null;
    }

    /// <summary>
    /// Hides the cue first, because ShowArrow(false) may also send an NPC outside the camp back in.
    /// The menu callback only logs.
    /// </summary>
    public void DisplayNpcMenu()
    {
        ShowArrow(false);

		UIInterface.DisplayNPCMenu(delegate()
        {                                                       
            Debug.Log ("Trigger the loot");

		}, null);
    }
        
    /// <summary>
    /// Makes this NPC the hero's target and turns the hero toward it horizontally, keeping the
    /// hero's forward y. The hero is stopped if already within 2 units (squared 4), e.g. 1.5 units
    /// gives 2.25, and otherwise runs to it. Outside a with-player path, the method also requests a
    /// talk while in Explore, pauses the train, and resets the look-at timer and hasTalked.
    /// </summary>
    public void ClickedNpc()
    {
        heroMove.RunningToObject = gameObject;

        //Let the Hero look at the NPC
        Vector3 distanceVect = transform.position - Hero.ingameModel.transform.position;
        Vector3 direction = distanceVect.normalized;
        float length = (transform.position - Hero.ingameModel.transform.position).sqrMagnitude;

        direction.y = 0;

        float positiveAngle = Vector3.Angle(new Vector3(0, 0, 1), direction);

        if (direction.x < 0)
        {
            positiveAngle = -positiveAngle;
        }


        direction.y = Hero.ingameModel.transform.forward.y;
        heroMove.SetForwardTarget(direction);


        //Check if the NPC is close enough to stop the hero
        if (length < 4)
        {
            GameInterface.StopHero();
        }
        else
        {
            heroMove.SetRunning();
        }

        if (_state != State.FOLLOWING_PATH_WITH_PLAYER)
        {
            if(GameController.gameStateManager.currentState == GameState.Explore)
            {
                playerWantsToTalk = true;
            }
            else
            {
                playerWantsToTalk = false;
            }
           

            if (_state != State.IDLE_STANDING)
            {
                animationPlyr.Play(idleStandingAnimations[UnityEngine.Random.Range(0, idleStandingAnimations.Length)]);
            }

            if (_train != null)
            {
                // Saving only when the store is empty keeps a second click from overwriting the
                // real speed with the 0 set by the first.
                if (trainSpeed == 0.0f)
                {
                    trainSpeed = _train.speed;
                }

                _train.speed = 0.0f;
            }

            talkStartRotation = transform.rotation;
            lookAtHeroDuration = 0.0f;
            hasTalked = false;

            // Also stops the hero right away when already within the trigger radius, so the talk
            // can start on the next UpdateTalk.
            if ((heroMove.RunningToObject == gameObject && PlayerStatus.GetInstance().IsDoingSomething()) ||
                PlayerStatus.GetInstance().Status == StatusEnum.Moving)
            {
                //Check if the NPC is close enough to stop the hero
                if (length <= (StopHeroWhenClose.areaRadius * StopHeroWhenClose.areaRadius))
                {
                    GameInterface.StopHero();
                    PlayerStatus.GetInstance().Status = StatusEnum.Idle;
                }
            }
        }
    }

    /// <summary>
    /// Cancels a talk and resumes the train at the saved speed. If no speed was saved, the train is
    /// left stopped at 0.
    /// </summary>
    public void AbortTalk()
    {
        playerWantsToTalk = false;
        if (_train != null)
        {
            _train.speed = trainSpeed;
            trainSpeed = 0.0f;
        }
    }

    /// <summary>
    /// Each WalkTo overload registers this NPC with NPCCampNodes when none is set, then follows the
    /// returned path to its last point. This one moves at walkSpeed, ignores a pending talk and
    /// clears any callback.
    /// </summary>
    public void WalkTo(WalkToPlace walkTo)
    {
		if(NPCCampNodes.Instance.npc == null)
		{
			NPCCampNodes.Instance.npc = this;
		}
        PatrolPath path = NPCCampNodes.Instance.GetPathTo(walkTo);
        FollowPath(path, path.patrolPoints.Count - 1);
        walkCallback = null;
    }

    /// <summary>
    /// Finds the throne for the given skeleton id in the current zone, records its skeleton as
    /// throneTransform, walks to the throne's NPC anchor, then turns to the anchor's rotation and
    /// idles. The id must exist in GuardianData; if no throne matches, nothing happens.
    /// </summary>
    public void WalkTo(string skeletonId)
    {
        Guardian skeleton = GuardianData.datasource.Find(skeletonId);
        Transform anchor = null;
        bool found = false;
        foreach(Region region in GameController.world.currentZone.regions)
        {
            if(region.regionId == skeleton.roomRegionId)
            {
                SkeletonRoom skeletonRoom = region as SkeletonRoom;
                if(skeletonRoom != null)
                {
                    foreach(SkeletonThroneController skeletonThroneController in skeletonRoom.skeletonThroneControllers)
                    {
                        if(skeletonThroneController.skeletonId == skeletonId)
                        {
                            anchor = skeletonThroneController.npcAnchor.transform;
                            throneTransform = skeletonThroneController.skeletonController.transform;
                            found = true;
                            break;
                        }
                    }
                }
            }
            if(found)
            {
                break;
            }
        }
        if(anchor != null)
        {
            WalkTo(anchor.position, anchor.rotation.eulerAngles, State.IDLE_STANDING, walkSpeed);
        }
    }

    /// <summary>
    /// Same region and throne search as WalkTo(string), returning the matching controller or null;
    /// the argument is matched against skeleton ids.
    /// </summary>
    public SkeletonThroneController GetSkeletonThrone(string throneName)
    {
        Guardian skeleton = GuardianData.datasource.Find(throneName);
        foreach(Region region in GameController.world.currentZone.regions)
        {
            if(region.regionId == skeleton.roomRegionId)
            {
                SkeletonRoom skeletonRoom = region as SkeletonRoom;
                if(skeletonRoom != null)
                {
                    foreach(SkeletonThroneController skeletonThroneController in skeletonRoom.skeletonThroneControllers)
                    {
                        if(skeletonThroneController.skeletonId == throneName)
                        {
                            return skeletonThroneController;
                        }
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Goes through the speed overload of FollowPath, so a pending talk holds the NPC at the start;
    /// callback, which may be null, replaces any previous walkCallback.
    /// </summary>
    public void WalkTo(Vector3 position, float walkSpeed, WalkingComplete callback = null)
    {
		if(NPCCampNodes.Instance.npc == null)
		{
			NPCCampNodes.Instance.npc = this;
		}
        PatrolPath path = NPCCampNodes.Instance.GetPathTo(position);
        FollowPath(path, path.patrolPoints.Count - 1, walkSpeed);
        walkCallback = callback;
    }

    public void WalkTo(WalkToPlace walkTo, float walkSpeed)
    {
		if(NPCCampNodes.Instance.npc == null)
		{
			NPCCampNodes.Instance.npc = this;
		}
        PatrolPath path = NPCCampNodes.Instance.GetPathTo(walkTo);
        FollowPath(path, path.patrolPoints.Count - 1, walkSpeed);
        walkCallback = null;
    }

    /// <summary>
    /// With playIdleFirst, arrival first goes through SetState(IDLE_STANDING) to kick off an idle
    /// clip before switching to stateAfterComplete.
    /// </summary>
    public void WalkTo(WalkToPlace walkTo, State stateAfterComplete, float walkSpeed, bool playIdleFirst = false)
    {
		if(NPCCampNodes.Instance.npc == null)
		{
			NPCCampNodes.Instance.npc = this;
		}
        PatrolPath path = NPCCampNodes.Instance.GetPathTo(walkTo);
        FollowPath(path, path.patrolPoints.Count - 1, walkSpeed);
        walkCallback = delegate()
        {
            if (playIdleFirst)
            {
                this.SetState(State.IDLE_STANDING);
            }
            this.SetState(stateAfterComplete);
        };
    }

    /// <summary>
    /// Polls once a second until play is out of a cinematic and in Explore, then waits half of
    /// delay before walking, e.g. a delay of 6 waits 3 more seconds.
    /// </summary>
    IEnumerator WalkToSoon(WalkToPlace walkTo, State stateAfterComplete, float walkSpeed, float delay, bool playIdleFirst = false)
    {
        while(PlayerStatus.GetInstance().Status == StatusEnum.Cinematic ||
              GameController.gameStateManager.currentState != GameState.Explore)
        {
            yield return new WaitForSeconds(1.0f);
        }

        yield return new WaitForSeconds(delay / 2);

        WalkTo(walkTo, stateAfterComplete, walkSpeed, playIdleFirst);
    }

    /// <summary>
    /// Runs as a coroutine on this component, so deactivating the NPC before the wait ends cancels
    /// the walk.
    /// </summary>
    public void WalkTo(WalkToPlace walkTo, State stateAfterComplete, float walkSpeed, float delay, bool setIdleState = false)
    {
        StartCoroutine(WalkToSoon(walkTo, stateAfterComplete, walkSpeed, delay, setIdleState));
    }

    public void WalkTo(Vector3 walkTo, State stateAfterComplete, float walkSpeed, bool includeCamp = false)
    {
		if(NPCCampNodes.Instance.npc == null)
		{
			NPCCampNodes.Instance.npc = this;
		}
        PatrolPath path = null;
        // With includeCamp, the NPC follows camp path 0, with the triggers on its last point
        // cleared so arrival does not fire them. The GetPathTo call with the target and the first
        // camp node has its return value ignored.
        if (includeCamp)
        {
            path = NPCCampNodes.Instance.GetPathInCamp(0);
            path.patrolPoints[path.patrolPoints.Count - 1].onPointReachedTriggers = null;
            NPCCampNodes.Instance.GetPathTo(walkTo, NPCCampNodes.Instance.campNodes[0].Position, false);
        }
        else
        {
            path = NPCCampNodes.Instance.GetPathTo(walkTo);
        }
        FollowPath(path, path.patrolPoints.Count - 1, walkSpeed);
        walkCallback = delegate()
        {
            this.SetState(stateAfterComplete);
        };
    }

    /// <summary>
    /// On arrival, turns over one second to the given Euler angles (degrees) while switching to
    /// stateAfterComplete.
    /// </summary>
    public void WalkTo(Vector3 walkTo, Vector3 rotation, State stateAfterComplete, float walkSpeed)
    {
		if(NPCCampNodes.Instance.npc == null)
		{
			NPCCampNodes.Instance.npc = this;
		}
        PatrolPath path = NPCCampNodes.Instance.GetPathTo(walkTo);
        FollowPath(path, path.patrolPoints.Count - 1, walkSpeed);
        walkCallback = delegate()
        {
            this.RotateToRotation(rotation);
            this.SetState(stateAfterComplete);
        };
    }

    /// <summary>
    /// Uses walkSpeed for the train; Update then stops and resumes the NPC by the hero's distance
    /// against maxPlayerDistance.
    /// </summary>
    public void WalkToWithPlayer(WalkToPlace walkTo, float maxPlayerDistance)
    {
		if(NPCCampNodes.Instance.npc == null)
		{
			NPCCampNodes.Instance.npc = this;
		}
        PatrolPath path = NPCCampNodes.Instance.GetPathTo(walkTo);
        FollowPathWithPlayer(path, path.patrolPoints.Count - 1, maxPlayerDistance);
    }

    public void WalkToWithPlayer(WalkToPlace walkTo, float maxPlayerDistance, float walkSpeed)
    {
		if(NPCCampNodes.Instance.npc == null)
		{
			NPCCampNodes.Instance.npc = this;
		}
        PatrolPath path = NPCCampNodes.Instance.GetPathTo(walkTo);
        FollowPathWithPlayer(path, path.patrolPoints.Count - 1, maxPlayerDistance, walkSpeed);
    }

    /// <summary>
    /// The only with-player overload that sets an arrival callback.
    /// </summary>
    public void WalkToWithPlayer(WalkToPlace walkTo, State stateAfterComplete, float maxPlayerDistance, float walkSpeed)
    {
		if(NPCCampNodes.Instance.npc == null)
		{
			NPCCampNodes.Instance.npc = this;
		}
        PatrolPath path = NPCCampNodes.Instance.GetPathTo(walkTo);
        FollowPathWithPlayer(path, path.patrolPoints.Count - 1, maxPlayerDistance, walkSpeed);
        walkCallback = delegate()
        {
            this.SetState(stateAfterComplete);
        };
    }

    /// <summary>
    /// Faces targetDirection with world up over duration seconds; RotateNpc does the per-frame
    /// work, and duration should be positive.
    /// </summary>
    public void RotateToDirection(Vector3 targetDirection, float duration = 1.0f)
    {
        startRotationDir = transform.rotation;
        endRotationDir = new Quaternion();
        endRotationDir.SetLookRotation(targetDirection);
        rotationDuration = duration;
        rotationCurDuration = 0.0f;
        rotationEnabled = true;
    }

    public void RotateToRotation(Vector3 targetRotation, float duration = 1.0f)
    {
        startRotationDir = transform.rotation;
        endRotationDir = Quaternion.Euler(targetRotation);
        rotationDuration = duration;
        rotationCurDuration = 0.0f;
        rotationEnabled = true;
    }

    /// <summary>
    /// Lerps using the elapsed time from before this frame's increment, then snaps to the end
    /// rotation once elapsed reaches duration. With duration 1 at 60 fps, this takes 60 frames and
    /// starts at factor 0.
    /// </summary>
    public void RotateNpc()
    {
        transform.rotation = Quaternion.Lerp (startRotationDir, endRotationDir, rotationCurDuration / rotationDuration);
        rotationCurDuration += Time.deltaTime;

        if(rotationCurDuration >= rotationDuration)
        {
            transform.rotation = endRotationDir;
            rotationCurDuration = 0.0f;
            rotationEnabled = false;
        }
    }

    /// <summary>
    /// Starts a dialog cutscene, after a fade unless fadeIn is false or skipNextFadeIn is set, and
    /// skipNextFadeIn is always reset on return. The deferred callback sets the camera anchor from
    /// the throne or the hero, picks the dialog, plays the cutscene and sets tutorial-specific
    /// start handling.
    /// </summary>
    public void PlayDialogType1(System.Action callbackOnCutsceneEnd = null, bool initiatedByPlayer = false, string dialogKey = "", NpcDialogData.Category category = NpcDialogData.Category.Generic, bool fadeSoundDelayed = true, bool fadeIn = true)
    {
        // Captured because skipNextFadeIn is reset at the end of this method, before the callback
        // runs after a fade.
        bool tempSkip = skipNextFadeIn;
        EventDelegate.Callback showDialogCallback = delegate()
        {
            GameObject environment = GameObject.Find("Environment");
            if (environment != null)
            {
                GameObjectHolderScript objectHandler = environment.GetComponent<GameObjectHolderScript>();
                if (objectHandler != null && objectHandler.ToDisable != null)
                {
                    objectHandler.ToDisable.enabled = false;
                }
            }
            bool hasQuestInProgress = false;
            if(Hero.questManager != null && Hero.questManager.mainQuest != null)
            {
                hasQuestInProgress = true;
            }
            // In the PlaceRelicPiece tutorial, with no main quest and no relic held, the NPC is
            // moved to a fixed spot and a feature is unlocked and marked used before the dialog.
            if (TutorialManager.currentTutorial != null && !hasQuestInProgress && TutorialManager.currentTutorial.tutorialId == TutorialManager.TutorialId.PlaceRelicPiece && Hero.inventory.relic == null)
            {
                TutorialManager.StageHeroCameraPos(TutorialManager.TutorialId.StartMainQuestLine);
                this.transform.position = new Vector3(81.62f, -4.966f, -65.27f);
                FeatureUnlockSystem.UnlockFeature("cca63c95-aed5-4d76-972e-b01fbce39c69", true);
                FeatureUnlockSystem.UseFeature("cca63c95-aed5-4d76-972e-b01fbce39c69", true);
            }
            ShowArrow(false);
            GameController.gameStateManager.TryCinematic(true);
            Quaternion cameFromDir = Hero.ingameModel.transform.rotation;
            bool foundThrone = this.throneTransform != null;
            bool customLookAt = false;
            // The throne is ignored once the hero's relic piece is already shown on it, so the
            // camera falls back to other rules.
            if (foundThrone && Hero.questManager.mainQuest != null)
            {
                SkeletonController throneController = throneTransform.GetComponent<SkeletonController>();
                if (throneController != null)
                {
                    if (Hero.inventory != null && Hero.inventory.relic != null && Hero.inventory.relic != null)
                    {
                        GameObject pieceGo = throneController.GetRelicPieceGo(Hero.inventory.relic);
                        if (pieceGo != null && pieceGo.activeSelf)
                        {
                            this.throneTransform = null;
                            foundThrone = false;
                        }
                    }
                }
            }
            if (foundThrone || Hero.questManager.HasMainQuest())
            {
                // The throne direction is used when a throne is known or the quest objective is a
                // relic one; GetThrone tries to find it from the held relic.
                if (foundThrone || Hero.questManager.mainQuest.currentObjective is RelicObjective)
                {
                    Quaternion npcrot = transform.rotation;
                    if (!foundThrone)
                    {
                        GetThrone();
                        foundThrone = this.throneTransform != null;
                    }
                    if (foundThrone)
                    {
                        transform.LookAt(throneTransform.position, Vector3.up);
                    }

                    // Reads the look-at-throne rotation before the NPC's own rotation is restored,
                    // so the NPC does not visibly turn. A throne at yaw 90 gives a camera yaw of
                    // -70 after the offset below.
                    cameFromDir = transform.rotation;
                    transform.rotation = npcrot;//reset axis rotations so we can just do Y
                    Vector3 rot = cameFromDir.eulerAngles;
                    rot.y -= 160f;//should be 180 but apparently not...because the camera is looking via the CENTER of the npc?
                    rot.x = 0f;
                    rot.z = 0f;
                    cameFromDir.eulerAngles = rot;//return to new rotation
                    customLookAt = true;
                }
            }
            if (!customLookAt)
            {
                cameFromDir.SetLookRotation(Hero.ingameModel.transform.position - transform.position); //Turn the camera around, we dont want camera stationed behind NPC
            }
            NpcDialog npcDialog = null;
            // With no key given, the selector either supplies a full NpcDialog object or a key and
            // category through the out parameters.
            if (dialogKey == string.Empty)
            {
                if (NpcDialogSelector.useNpcDialog(initiatedByPlayer))
                {
                    NpcDialogSelector.GetNpcDialog(out npcDialog, initiatedByPlayer);
                }
                else
                {
                    NpcDialogSelector.GetNpcDialog(out dialogKey, out category, initiatedByPlayer);
                }
            }
            // False only in chapter 5, quest 7, when the hero holds a skull piece that is already
            // visible on its throne. The cutscene is then anchored at the hero and rotated 180
            // degrees.
            bool gildedSkullAvailable = true;
            if(Hero.questManager.mainQuest != null && Hero.questManager.mainQuest.chapter == 5 && Hero.questManager.mainQuest.questNumber == 7 && Hero.inventory != null && Hero.inventory.relic != null && Hero.inventory.relic.piece == Relic.Piece.Skull)
            {
                SkeletonThroneController skeletonThroneController = GetSkeletonThrone(Hero.inventory.relic.skeletonId);
                if(skeletonThroneController)
                {
                    SkeletonController skeletonController = skeletonThroneController.skeletonController;
                    if(skeletonController != null)
                    {
                        GameObject pieceGo = skeletonController.GetRelicPieceGo(Hero.inventory.relic);
                        if(pieceGo != null && pieceGo.activeSelf)
                        {
                            gildedSkullAvailable = false;
                        }
                    }
                }
            }

            Transform tempTransform = null;
			if (gildedSkullAvailable) {
				Quaternion desiredRotation = Hero.ingameModel.transform.rotation;
		 	 	desiredRotation.SetLookRotation(Hero.ingameModel.transform.position - transform.position, Vector3.up);
				// A temporary anchor object for the cutscene, destroyed in the cutscene's end
				// callback.
				tempTransform = new GameObject().transform;
				tempTransform.position = transform.position;
	            tempTransform.rotation = Quaternion.Euler(0,cameFromDir.eulerAngles.y,0);
            } else {
                Hero.ingameModel.transform.rotation.SetLookRotation(Hero.ingameModel.transform.position - transform.position, Vector3.up);
                tempTransform = new GameObject().transform;
                tempTransform.position = Hero.ingameModel.transform.position;
                tempTransform.rotation = Quaternion.Euler(0, cameFromDir.eulerAngles.y, 0) * Quaternion.Euler(0, 180.0f, 0);
            }

            // Binds the name "Other" in the dialog cutscene to this NPC's GameObject.
            List<GameCutscenes.CutsceneObjectSeter> objects = new List<GameCutscenes.CutsceneObjectSeter>();
            objects.Add(new GameCutscenes.CutsceneObjectSeter());
            objects[0].objectName = "Other";
            objects[0].gameObject = gameObject;

            AudioPlayer.GetAudioPlayer().CheckForPopups();
            cutsceneObjectUsed = GameCutscenes.PlayGenericCutscene(GameCutscenes.DialogType1, objects, tempTransform , delegate()
            {
                GameCutscenes.FadeFromCurrentColor(new Color(0,0,0,0), GameCutscenes.FadeOutDuration);
                Destroy(tempTransform.gameObject);
                if (callbackOnCutsceneEnd != null)
                {
                    callbackOnCutsceneEnd();
                }
            }, category, delegate(CutsceneObject dialogCutscene)
            {
                if (!Hero.playerProfile.isTutorialOver)//were in tutorial mode, will continue with tutorial stuff IF it is the start relic DILLEMA!
                {
                    if(TutorialManager.currentTutorial != null)
                    {
                        if (TutorialManager.currentTutorial.tutorialId == TutorialManager.TutorialId.NpcRelicTalk)
                        {
                            // NpcRelicTalk: arms the one-second countdown that Update uses to
                            // finish the delivery, loots the tutorial objective with a callback
                            // that skips the dialog to END, and fades music and effects.
                            stageTutorialDelivery = true;
                            stageDuration = 1f;
                            GameController.gameStateManager.TryCinematic(true);
                            TutorialManager.HandleTutorialObjectiveLoot(TutorialManager.currentTutorial.currentObjective, delegate()
                            {
                                if (dialogCutscene != null)
                                {
                                    dialogCutscene.GotoLabel("END", true, true);
                                    dialogCutscene.EndAndDestroyCutscene();
                                }
                            }, null, null);
                            if (Singleton<SoundManager>.GetInstance != null && Singleton<SoundManager>.GetInstance.GetSoundPlayer() != null)
                            {
                                //Fade music and sfx
                                Singleton<SoundManager>.GetInstance.GetSoundPlayer().CutsceneFade(1.0f, 1.0f, 1.0f, 1.0f, -1.0f);
                            }
                        }
                        else if (TutorialManager.currentTutorial.tutorialId == TutorialManager.TutorialId.PlaceRelicPiece)
                        {
                            // PlaceRelicPiece: if the held relic is not yet placed, the cutscene
                            // ends immediately and play returns to Explore. Otherwise it fades
                            // from black and then ends the cutscene, staging the camera for
                            // StartMainQuestLine.
                            bool normalProcession = true;
                            if (Hero.inventory.relic != null)
                            {
                                if(!HasPlacedRelicPice(Hero.inventory.relic))
                                {
                                    dialogCutscene.GetPlayer().cutscene.MatchTransformsOnExit = false;
                                    cutsceneObjectUsed.EndAndDestroyCutscene();
                                    GameController.gameStateManager.TryExplore(false);
                                    normalProcession = false;
                                }
                            }
                            if(normalProcession)
                            {
                                EventDelegate endFadeIn = new EventDelegate(delegate()
                                {
                                    System.Action temp = callbackOnCutsceneEnd;
                                    // Nulling the captured parameter stops the end-of-cutscene
                                    // delegate from calling the caller's callback a second time.
                                    callbackOnCutsceneEnd = null;
                                    dialogCutscene.GetPlayer().cutscene.MatchTransformsOnExit = false;
                                    cutsceneObjectUsed.EndAndDestroyCutscene();
                                    TutorialManager.StageHeroCameraPos(TutorialManager.TutorialId.StartMainQuestLine);
                                    if (temp != null)
                                    {
                                        temp();
                                    }
                                });
                                endFadeIn.oneShot = true;
                                GameCutscenes.FadeFromCurrentColor(Color.black, GameCutscenes.FadeDuration, true, endFadeIn);
                            }
                        }
                        else
                        {
                            UseEndFade(dialogCutscene);
                        }
                    }
                    else
                    {
                        UseEndFade(dialogCutscene);
                    }
                }
                else
                {
                    UseEndFade(dialogCutscene);
                }
            }, dialogKey, false, npcDialog, null, true, fadeSoundDelayed, fadeIn && !tempSkip);
            // For player-started dialogs, the hero is not placed and transforms are not matched
            // when the cutscene exits.
            cutsceneObjectUsed.GetPlayer().cutscene.placeHeroWhenDone = !initiatedByPlayer;
            cutsceneObjectUsed.GetPlayer().cutscene.MatchTransformsOnExit = !initiatedByPlayer;
        };
        if (fadeIn && !skipNextFadeIn)
        {
            GameCutscenes.FadeBeforeCutscene(showDialogCallback, true, true);
        }
        else
        {
            showDialogCallback();
        }
        skipNextFadeIn = false;
    }

    /// <summary>
    /// Fades from black; when the fade ends, play returns to Explore and the dialog cutscene jumps
    /// to its END label. oneShot keeps the delegate from running again on later fades.
    /// </summary>
    void UseEndFade(CutsceneObject dialogCutscene)
    {
        EventDelegate endFadeIn = new EventDelegate(delegate()
        {
            GameController.gameStateManager.TryExplore(false);
            dialogCutscene.GotoLabel("END", true, true);
        });
        endFadeIn.oneShot = true;
        GameCutscenes.FadeFromCurrentColor(Color.black, GameCutscenes.FadeDuration, true, endFadeIn);
    }

    /// <summary>
    /// Called each frame from both camp states. While the NPC is in camp and the hero holds a relic
    /// under a relic objective, it finds that relic's throne and walks to its anchor. The walk
    /// changes the state, so it starts once per stay in camp.
    /// </summary>
    void WalkToThroneRoomIfPlayerDelivers()
    {
        if (Hero.questManager.HasMainQuest() && NPCCampNodes.Instance.IsInCamp(this) && Hero.questManager.mainQuest.currentObjective is RelicObjective)
        {
            if (Hero.inventory != null && Hero.inventory.relic != null)
            {
                Guardian skeleton = GuardianData.datasource.Find(Hero.inventory.relic.skeletonId);
                Transform anchor = null;
                bool found = false;
                foreach (Region region in GameController.world.currentZone.regions)
                {
                    if (region.regionId == skeleton.roomRegionId)
                    {
                        SkeletonRoom skeletonRoom = region as SkeletonRoom;
                        if (skeletonRoom != null)
                        {
                            foreach (SkeletonThroneController skeletonThroneController in skeletonRoom.skeletonThroneControllers)
                            {
                                if (skeletonThroneController.skeletonId == Hero.inventory.relic.skeletonId)
                                {
                                    anchor = skeletonThroneController.npcAnchor.transform;
                                    throneTransform = skeletonThroneController.skeletonController.transform;
                                    found = true;
                                    break;
                                }
                            }
                        }
                    }
                    if (found)
                    {
                        break;
                    }
                }
                if (anchor != null)
                {
                    WalkTo(anchor.position, anchor.rotation.eulerAngles, State.IDLE_STANDING, walkSpeed);
                }
            }
        }
    }

    /// <summary>
    /// Sets throneTransform from the held relic's throne when the main quest has a relic objective;
    /// leaves it unchanged when nothing matches.
    /// </summary>
    void GetThrone()
    {
        if (Hero.questManager.HasMainQuest() && Hero.questManager.mainQuest.currentObjective is RelicObjective)
        {
            if (Hero.inventory.relic != null)
            {
                Guardian skeleton = GuardianData.datasource.Find(Hero.inventory.relic.skeletonId);
                bool found = false;
                foreach (Region region in GameController.world.currentZone.regions)
                {
                    if (region.regionId == skeleton.roomRegionId)
                    {
                        SkeletonRoom skeletonRoom = region as SkeletonRoom;
                        if (skeletonRoom != null)
                        {
                            foreach (SkeletonThroneController skeletonThroneController in skeletonRoom.skeletonThroneControllers)
                            {
                                if (skeletonThroneController.skeletonId == Hero.inventory.relic.skeletonId)
                                {
                                    throneTransform = skeletonThroneController.skeletonController.transform;
                                    found = true;
                                    break;
                                }
                            }
                        }
                    }
                    if (found)
                    {
                        break;
                    }
                }
            }
        }
    }
    /// <summary>
    /// True only when the relic's piece object on its matching throne is active both on its own and
    /// in the hierarchy; false for a null relic, an unknown skeleton or no matching throne.
    /// </summary>
    bool HasPlacedRelicPice(Relic relic)
    {
        if(relic != null)
        {
            Guardian skeleton = GuardianData.datasource.Find(relic.skeletonId);
            if(skeleton != null)
            {
                foreach(Region region in GameController.world.currentZone.regions)
                {
                    if(region.regionId == skeleton.roomRegionId)
                    {
                        SkeletonRoom skeletonRoom = region as SkeletonRoom;
                        if (skeletonRoom != null)
                        {
                            foreach (SkeletonThroneController skeletonThroneController in skeletonRoom.skeletonThroneControllers)
                            {
                                if(skeletonThroneController.skeletonId == Hero.inventory.relic.skeletonId)
                                {
                                    GameObject go = skeletonThroneController.skeletonController.GetRelicPieceGo(Hero.inventory.relic);
                                    if(go != null && go.activeInHierarchy && go.activeSelf)
                                    {
                                        return true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        return false;
    }

    #endregion Interface
}
