/*
 * Drives the player hero each frame: touch messages set a target heading and start or stop
 * running, and Update picks a behaviour from the shared PlayerStatus (Idle, Moving,
 * ANIMATION_EVENT, Combat, Cinematic). While Moving, a frame runs grounding and gravity, then the
 * parkour check, then wall avoidance, then run-animation blending, then the forward step. A
 * parkour move switches status to ANIMATION_EVENT, and HandleAnimationEvent then moves the hero
 * along the move's path until it hands control back to Moving. Heading lives in _targetForward,
 * written by input, avoidance and run-to-object code and read by HandleInput and UpdateRun.
 * Vertical state (_momentum, _falltimer, _isFalling, lastGroundPos, groundUp) is shared by the
 * gravity and grounding helpers.
 */
using UnityEngine;
using System.Collections.Generic;
using ParkourMechanics;
using Seltalio.Common.Extensions;
using NodeSys;
using UnityEngine.SceneManagement;
using DG.Tweening;
using DorteVan;
using System;

public class LiMov2 : MonoBehaviour
{

	// enums




	public enum FOOT
	{
		NONE = 0,
		LEFT,
		RIGHT
	}




	// Exposed variables



	public float stopDistanceForward = 1.8f;
	/// <summary>
	/// Fed the collider march and the current probe each Moving frame; its parkourEvent and
	/// parkourMove decide whether a locked move starts.
	/// </summary>
	public ParkourMechanics.Parkour parkourComponent;
	/// <summary>
	/// Supplies collisionPoints, collisionObjects and visibility data that the slope, run and
	/// parkour code read after UpdateOnce has run that frame.
	/// </summary>
	public PlayerColliderMarch playerColliderMarch;
	/// <summary>
	/// When false, drag steering and tap-to-run input are ignored; the frame loop still runs.
	/// </summary>
	public bool canMovePlayer = true;
	/// <summary>
	/// When set, UpdateRun and UpdateHitUrn steer toward this object instead of _targetForward, and
	/// a drag or a stop message clears it.
	/// </summary>
	public GameObject RunningToObject;
	/// <summary>
	/// Sampled by GetRunSpeed with a value in [0.25, 0.75] mapped from the slope, so only that part
	/// of the curve affects speed.
	/// </summary>
	public AnimationCurve slopeSpeedMod = AnimationCurve.Linear(0.0f, 1.0f, 1.0f, 1.0f);
	public float runCycleSpeed = 1.0f;
	/// <summary>
	/// Top run speed; SetRunningSpeed and ResetRunningSpeed swap it, while _runSpeed is the
	/// smoothed current speed that eases toward it.
	/// </summary>
	private float runSpeed = 6.0f;
	public GameObject HeroFBX;
	
	// Local variables
	private string _currentRunAnimation = "run";
	private LazyAnimationList _lzAnim;
	/// <summary>
	/// Fetched from this GameObject on first access and cached; a null result is looked up again on
	/// the next access.
	/// </summary>
	public LazyAnimationList lzAnim
	{
		get
		{
			if (_lzAnim == null) {
				_lzAnim = gameObject.GetComponent<LazyAnimationList>();
			}			

			return _lzAnim;
		}
	}
	
	/// <summary>
	/// Starts true so the hero is treated as airborne until HandleGravity finds ground near the
	/// feet.
	/// </summary>
	private bool _isFalling = true;
	
	private Animation myHeroAnimation;
	/// <summary>
	/// Cached from HeroFBX once found; returns null while HeroFBX is unassigned.
	/// </summary>
	public Animation heroAnimation
	{
		get
		{
			if (myHeroAnimation == null && HeroFBX != null) {
				myHeroAnimation = HeroFBX.GetComponent<Animation>();
			}
			return myHeroAnimation;
		}
	}

	public Transform leftFootBone;
	public Transform rightFootBone;
	public Vector3 safePosition;
	private Vector3 _leftFootPosition;
	private Vector3 _rightFootPosition;

	/// <summary>
	/// Desired flat heading; HandleInput turns the transform toward it each frame, so writing it
	/// steers the hero gradually rather than instantly.
	/// </summary>
	private Vector3 _targetForward = new Vector3(0, 0, 1);

	/// <summary>
	/// The parkour move being played while status is ANIMATION_EVENT; its animationTime accumulates
	/// across frames.
	/// </summary>
	private ParkourData.Move _animationEventData;

	private float _runSpeed;
	/// <summary>
	/// Single slot written by SetRunningSpeed, so two SetRunningSpeed calls in a row make
	/// ResetRunningSpeed restore the first override rather than the original speed.
	/// </summary>
	private float _storedRunningSpeed;
	/// <summary>
	/// Call counter that makes CollisionDetection alternate between waist-height rays and
	/// head-height rays across calls.
	/// </summary>
	private int _raycastNumber;
	private Vector3 _prevPosition = Vector3.zero;
	/// <summary>
	/// Position at the end of the previous HandleGravity; the next call derives ground momentum
	/// from the difference.
	/// </summary>
	private Vector3 _prevPositionMomentum = Vector3.zero;
	private Vector3 _momentum = Vector3.zero;
	/// <summary>
	/// Set to 1 while touching parkour tags and reduced by delta time each Moving frame; parkour
	/// stays allowed while it is above 0.1, about 0.9 seconds after contact ends.
	/// </summary>
	private float _parkourTagSustain;

	private float _falltimer = 0f;
	
	const string PARKOUR_ENABLED_STRING = "ParkourEnabled";

	private float FALL_TIME = 0.1f;
	public float TimeSinceTapedOnObject = 0.0f;
	public float TimeSinceExitedUi = 0;

	private int _cullingMask = -1;
	/// <summary>
	/// Layer mask used by every masked raycast here; built on first read and cached because the
	/// backing field starts at -1.
	/// </summary>
	private int cullingMask
	{
		get
		{
			if (_cullingMask < 0) {
				_cullingMask = 67223809;
			}

			return _cullingMask;		
		}
	}	
	
	public float turnSpeed = 5;
	public float inputTurnSpeed = 30.0f;
	
	public float runnableHillAngle = 0.25f;
	public float avoidanceForce = 3.0f;

	/// <summary>
	/// Public so other components can fill it; only declared in this class.
	/// </summary>
	public List<CapsuleCollider> characterColliderHits = new List<CapsuleCollider>();
	
	public bool hasBeenPlaced = true;
	/// <summary>
	/// Counts Updates down after PlaceOnGound; at 2 the flag flips on the third Update, which runs
	/// after the LateUpdates in between.
	/// </summary>
	private int hasBeenPlacedDelay = -1;
	private GameObject groundObject;

	private float idleDuration = 0.0f;
	
	/// <summary>
	/// Queued actions; when its Update returns true the frame skips gravity, input and movement.
	/// </summary>
	private ActionManager actionManager = new ActionManager();
	
	/// <summary>
	/// Mirrors whether child objects are active, so they are toggled only when Cinematic status
	/// starts or ends, not every frame.
	/// </summary>
	private bool _renderersActive = true;

	/// <summary>
	/// Animation nodes loaded in Awake; BlendInRun looks up a run clip's key frame events here by
	/// lowName.
	/// </summary>
	private List<NodePanel> animationNodes;
	private NpcController npc;

	#region Orignal MONOBehaviour functions

	/// <summary>
	/// Reads the component from the hero model registered in shared data, so it returns null when
	/// that model lacks one.
	/// </summary>
	public static LiMov2 GetInstance()
	{
		return Seltalio.data.Hero.ingameModel.GetComponent<LiMov2>();
	}
	
	/// <summary>
	/// A second instance on another object destroys itself, leaving the registered hero model as
	/// the only driver.
	/// </summary>
	void Start()
	{
		if(Seltalio.data.Hero.ingameModel != null && Seltalio.data.Hero.ingameModel != gameObject)
		{
			Destroy (gameObject);
			
			return;
		}
		
		// OnEnable runs before Start and has already registered these handlers, so removing first
		// keeps exactly one registration of each.
		Messenger<Vector2, Vector2>.RemoveListener(Messenger.MessageType.DELTA_POSITION, DeltaPositionMessage);
		Messenger.RemoveListener(Messenger.MessageType.PLAYER_STOP, StopMessage);
		Messenger.RemoveListener(Messenger.MessageType.ALL_TOUCHES_RELEASED, AllToucesReleased);
		Messenger<Vector2>.RemoveListener(Messenger.MessageType.TOUCH_RELEASED, TouchReleasedMessage);
		Messenger.RemoveListener (Messenger.MessageType.IDLE_AFTER_CLICK, IdleAfterTriggerClick);
		
		Messenger<Vector2, Vector2>.AddListener(Messenger.MessageType.DELTA_POSITION, DeltaPositionMessage);
		Messenger.AddListener(Messenger.MessageType.PLAYER_STOP, StopMessage);
		Messenger.AddListener(Messenger.MessageType.ALL_TOUCHES_RELEASED, AllToucesReleased);
		Messenger<Vector2>.AddListener(Messenger.MessageType.TOUCH_RELEASED, TouchReleasedMessage);
		Messenger.AddListener (Messenger.MessageType.IDLE_AFTER_CLICK, IdleAfterTriggerClick);

	}

	void OnDisable()
	{
		Messenger<Vector2, Vector2>.RemoveListener(Messenger.MessageType.DELTA_POSITION, DeltaPositionMessage);
		Messenger.RemoveListener(Messenger.MessageType.PLAYER_STOP, StopMessage);
		Messenger.RemoveListener(Messenger.MessageType.ALL_TOUCHES_RELEASED, AllToucesReleased);
		Messenger<Vector2>.RemoveListener(Messenger.MessageType.TOUCH_RELEASED, TouchReleasedMessage);
	}

	void OnEnable()
	{
		Messenger<Vector2, Vector2>.AddListener(Messenger.MessageType.DELTA_POSITION, DeltaPositionMessage);
		Messenger.AddListener(Messenger.MessageType.PLAYER_STOP, StopMessage);
		Messenger.AddListener(Messenger.MessageType.ALL_TOUCHES_RELEASED, AllToucesReleased);
		Messenger<Vector2>.AddListener(Messenger.MessageType.TOUCH_RELEASED, TouchReleasedMessage);
	}
	
	

	/// <summary>
	/// Loads the node package from Resources before any Update, so animationNodes is ready when
	/// BlendInRun first runs.
	/// </summary>
	void Awake()
	{
		NodePackage nodePackage = Resources.Load("DorteVan/CombatSequenceGraph/AngelNode") as NodePackage;
		animationNodes = nodePackage.ReadNodes();
	}

	// Public functions


	public bool StackRunToObj(RunToObject runTo)
	{
		// While the weapon or urn animations play, or the sword is in hand, no run target is
		// assigned.
		if (lzAnim.IsPlaying("unsheathWeapon") ||lzAnim.IsPlaying("HitUrn") || lzAnim.IsPlaying("HitUrnStandStill") || Seltalio.data.Hero.ingameController.swordIsInHands)
		{
			return false;
		}
		// The target is only assigned when none is set, so an active run-to-object is not
		// replaced.
		if(RunningToObject == null)
		{
			runTo.SetRunToObject();
			return false;
		}
		return false;
	}
	
	/// <summary>
	/// Gates starting a run to an object on how far the urn-hit animations have played: early in
	/// either clip the hero is forced Idle and false comes back.
	/// </summary>
	public bool ReadyToRunToObj()
	{
		LazyAnimationList lzAnim = Seltalio.data.Hero.ingameModel.GetComponent<LazyAnimationList>();
		
		if(lzAnim._TargetGameObject.GetComponent<Animation>().IsPlaying("HitUrn"))
		{
			// HitUrn earlier than 1.25 seconds locks the hero in place; past that point the run
			// clip is played directly so the run can begin.
			if(lzAnim._TargetGameObject.GetComponent<Animation>()["HitUrn"].time < 1.25f)
			{
				PlayerStatus.GetInstance().CurrentSpeed = 0.0f;
				Messenger<StatusEnum>.Invoke(Messenger.MessageType.SET_PLAYER_STATUS, StatusEnum.Idle);
				PlayerStatus.GetInstance().Status = StatusEnum.Idle;
				PlayerStatus.GetInstance().SetStatus(StatusEnum.Idle);
				return false;
			}
			else
			{
				lzAnim._TargetGameObject.GetComponent<Animation>().Play("run");
			}
		}
		
		if(lzAnim._TargetGameObject.GetComponent<Animation>().IsPlaying("HitUrnStandStill"))
		{
			// Same gate for HitUrnStandStill, with an earlier cutoff of 0.625 seconds.
			if(lzAnim._TargetGameObject.GetComponent<Animation>()["HitUrnStandStill"].time < 0.625f)
			{
				PlayerStatus.GetInstance().CurrentSpeed = 0.0f;
				Messenger<StatusEnum>.Invoke(Messenger.MessageType.SET_PLAYER_STATUS, StatusEnum.Idle);
				PlayerStatus.GetInstance().Status = StatusEnum.Idle;
				PlayerStatus.GetInstance().SetStatus(StatusEnum.Idle);
				return false;
			}
			else
				lzAnim._TargetGameObject.GetComponent<Animation>().Play("run");
		}
		
		if(PlayerStatus.GetInstance().Status == StatusEnum.Idle)
		{
			lzAnim.CrossFade("run");
			// Reassigns the run state's own time.
			lzAnim["run"].time = lzAnim["run"].time;
		}
		return true;
	}

	/// <summary>
	/// Returns true in Menu state so Update skips all movement. While in Menu and no urn, weapon or
	/// rift animation is active, it forces idle and puts the sword away.
	/// </summary>
	private bool UpdateControllerState()
	{
		// Prohibit this from being done until Seltalio.data.GameController has been initialized.
		bool isMenuState = Seltalio.data.GameController.gameStateManager.currentState == GameState.Menu;

		// The returned flag does not wait for initialization; only the forced idle and the resets
		// are skipped until the controller is initialized.
		if (Seltalio.data.GameController.initialized) {

			if (isMenuState && 
				!lzAnim.IsPlaying("unsheathWeapon") &&
				!lzAnim.IsPlaying("HitUrn") &&
				!lzAnim.IsPlaying("HitUrnStandStill") &&
				GameInterface.ActiveRift == null
				)
			{
				if ((PlayerStatus.GetInstance().Status != StatusEnum.Idle) || (lzAnim.LastPlayedAnimation != "idle"))
				{
					// Cinematic status is left untouched even in the menu, so cutscenes keep their
					// own animation.
					if (PlayerStatus.GetInstance().Status != StatusEnum.Cinematic)
					{
						PlayerStatus.GetInstance().Status = StatusEnum.Idle;
						heroAnimation.CrossFade("idle", 0.3f);
                        lzAnim.LastPlayedAnimation = "idle";
                    }
				}
				
				if (Seltalio.data.Hero.ingameController.swordIsInHands)
				{
					Seltalio.data.Hero.ingameController.SetSwordPositionHand(false);
				}
			}
			// Outside Explore the tracking positions follow the hero and momentum is cleared, so
			// returning to Explore does not read a teleport as a fall or as a burst of speed.
			if (Seltalio.data.GameController.gameStateManager.currentState != GameState.Explore)
			{
				_prevPosition = transform.position;
				_prevPositionMomentum = transform.position;
				_momentum = Vector3.zero;
			}
		}

		return isMenuState;
	}
	
	/// <summary>
	/// Handles the lunge while HitUrn plays toward a run target and returns true whenever the
	/// normal movement code must be skipped this frame.
	/// </summary>
	private bool UpdateHitUrn()
	{
		if(RunningToObject != null)
		{
			Animation anim = lzAnim._TargetGameObject.GetComponent<Animation>();
			// Only the first 2 seconds of HitUrn move the hero; later frames fall through to the
			// speed reset below.
			if (lzAnim.IsPlaying("HitUrn") && anim["HitUrn"].time < 2.0f)
			{
				// After 1.2083334 s the hero creeps: speedWhileStanding eases toward 0.7 at rate
				// dt*3, e.g. from 0 at dt 0.02 it reaches 0.042 after one frame.
				if(anim["HitUrn"].time > 1.2083334f)
				{
					Vector3 forw = transform.forward;
					
					if(RunningToObject != null)
					{
						Vector3 d = RunningToObject.transform.position - transform.position; 
						forw = d.normalized;
					}
					speedWhileStanding = Mathf.Lerp(speedWhileStanding, 0.7f, Time.deltaTime * 3.0f);
					transform.position += forw * speedWhileStanding * Time.deltaTime;
				}
				else
				{
					Vector3 forw = transform.forward;
					
					if(RunningToObject != null)
					{
						forw = (RunningToObject.transform.position - transform.position).normalized;
					}
					// Before that point the lunge moves a fixed 6 units per second toward the
					// target.
					transform.position += forw * 6 * Time.deltaTime;
				}
				HandleGravity();
				// Faces the stored heading rather than the lunge direction; PlaceOnGound then
				// snaps to the ground and restarts the hasBeenPlaced countdown.
				transform.forward = _targetForward;
				
				PlaceOnGound();
				return true;
			}
			// Once the lunge is over, both speeds return to their starting values for the next urn
			// hit.
			if(speedWhileSliding != 0)
			{
				speedWhileSliding = 8;
			}
			if(speedWhileStanding != 0)
			{
				speedWhileStanding = 0.0f;
			}
		}
		
		// Sheathing the sword blocks movement until the clip finishes.
		if (lzAnim.IsPlaying("sheathSword"))
		{
			return true;
		}
		else if(!lzAnim.IsPlaying("unsheathWeapon") &&
		        !lzAnim.IsPlaying("HitUrn") &&
		        !lzAnim.IsPlaying("HitUrnStandStill") &&
		        GameInterface.ActiveRift == null
		        )
		{
			// With no urn, weapon or rift animation running, the sword goes back to its holstered
			// position when CheckSword returns false.
			if (!Seltalio.data.Hero.ingameController.CheckSword())
			{
				Seltalio.data.Hero.ingameController.SetSwordPositionHand(false);
			}
		}
		else // WE ARE HITTING URN
		{
			return true;
		}

		return false;
	}
	
	/// <summary>
	/// Runs the frame in order: placement countdown, menu state, cinematic visibility, combat
	/// sword, blocking animations, actions and urn hit, then falling or the status-specific
	/// behaviour, then the void reset and speed update.
	/// </summary>
	void Update()
	{
		//this a hack to ensure that hasBeenPlaced is set to true after one LateUpdate
		//This is done to ensure collision checks wait for the player's position to stabilize before calculation thier own positions.
		if (hasBeenPlacedDelay >= 0)
		{
			hasBeenPlacedDelay -= 1;
			if (hasBeenPlacedDelay < 0) 
			{
				hasBeenPlaced = true;
			}
		}

		TimeSinceTapedOnObject += Time.deltaTime;

		if (UpdateControllerState()) 
		{
			return; // Menu setup. Do not update any animations or movements.
		}

		// The two sides are equal only when status has just changed: active children with
		// Cinematic status, or inactive children without it.
		if (_renderersActive == (PlayerStatus.GetInstance().Status == StatusEnum.Cinematic))
		{
			_renderersActive = !(PlayerStatus.GetInstance().Status == StatusEnum.Cinematic);
			
			foreach (Transform child in transform)
			{
				child.gameObject.SetActive(_renderersActive);
			}
		}
		
		if (PlayerStatus.GetInstance().Status == StatusEnum.Cinematic)
		{
			return;
		}
		else if (PlayerStatus.GetInstance().Status == StatusEnum.Combat && 
			Seltalio.data.CombatManager.currentEnemy != null &&
			Seltalio.data.CombatManager.currentEnemyLife > 0.0f &&
			!Seltalio.data.Hero.ingameController.swordIsInHands)
		{
			Seltalio.data.Hero.ingameController.SetSwordPositionHand(true);
		}

		bool exec_main_update = 
			!(PlayerStatus.GetInstance().Status == StatusEnum.Combat ||
			lzAnim.IsPlaying("openChest") || 
			lzAnim.IsPlaying("releaseSoul"));
		
		// Combat and the chest and soul animations freeze movement; clearing momentum keeps the
		// hero from drifting when control returns.
		if (!exec_main_update) {
			_momentum = Vector3.zero;
			return;
		}

		bool execActions = actionManager.Update();
		// The urn-hit check runs even when an action already claimed the frame, so its speed
		// resets still happen.
		execActions = UpdateHitUrn () ? true : execActions;
		
		if (execActions) 
		{
			return;
		}
		else if (_isFalling) 
		{
			HandleGravity();
			if (_isFalling) {
				lzAnim.CrossFade("falling", 0.05f, false);
			}
		}
		else
		{
			switch (PlayerStatus.GetInstance().Status)
			{
			case StatusEnum.Idle:
				
                HandleInput();
				HandleGravity();
				_runSpeed = 0.0f;
				// _runSpeed is zero here, so the normalised speed passed to the march is 0.
				playerColliderMarch.UpdateOnce(transform, HermiteLerp(0.0f, runSpeed, _runSpeed));
				
				// Without any urn, weapon or rift animation the hero idles; otherwise idle only
				// replaces a running clip and LastPlayedAnimation is left as it is.
				if (
					!lzAnim.IsPlaying("unsheathWeapon") &&
					!lzAnim.IsPlaying("HitUrn") &&
					!lzAnim.IsPlaying("HitUrnStandStill") &&
					GameInterface.ActiveRift == null) 
				{
					heroAnimation.CrossFade("idle", 0.3f);
                    lzAnim.LastPlayedAnimation = "idle";
                }
				else if(lzAnim.IsPlaying("run"))
				{
					heroAnimation.CrossFade("idle", 0.3f);
				}

				DorteVan.GameCamera.instance.GetMouseOrbit().RunningUpHill(false);

				_momentum = Vector3.zero;
				break;
				
			case StatusEnum.Moving:
				
                HandleInput();
				HandleGravity();
				
				// Gravity can start a fall this frame, and then the ground-dependent run steps
				// wait until landing.
				if (!_isFalling)
				{
					playerColliderMarch.UpdateOnce(transform, HermiteLerp(0.0f, runSpeed, _runSpeed));
					// A parkour move that has started owns the frame, so avoidance and the run
					// step are skipped.
					if (HandleParkour()) {
						break;
					}
					AvoidCollisions();
					BlendInRun();
					UpdateRun();
				}
				break;
			// A locked parkour move is advanced; input steering is allowed only if the move
			// permits it.
			case StatusEnum.ANIMATION_EVENT:
				if (_animationEventData != null)
				{
					HandleAnimationEvent();
					if (_animationEventData.allowPlayerControl)
					{
						HandleInput();
					}
				}
				else
				{
					Debug.Log("_animationEventData is null");
					// Recovers from a missing move by returning to normal running rather than
					// staying stuck in ANIMATION_EVENT.
					PlayerStatus.GetInstance().SetStatus(StatusEnum.Moving);
				}
				break;
			}
		}

		// Anything below y = -10 is treated as lost and the hero is returned to the last safe
		// position.
		if (transform.position.y < -10.0f)
		{
			transform.position = safePosition;
		}
		TimeSinceExitedUi += Time.deltaTime;
		SetPlayerStatusDeltaSpeed();
	}

	/// <summary>
	/// Refreshes the orbit camera after all movement. Outside Explore it only handles the combat
	/// reset and combat camera, and NPC separation is skipped.
	/// </summary>
	private void LateUpdate()
	{
		if (Seltalio.data.GameController.initialized) {
			if (DorteVan.GameCamera.instance.GetMouseOrbit() != null) 
			{
				if (DorteVan.GameCamera.instance.GetMouseOrbit().IsResetingFromCombat()) {
					DorteVan.GameCamera.instance.GetMouseOrbit().UpdateCamera();
				}
			}

			if (Seltalio.data.GameController.gameStateManager.currentState != GameState.Explore)
			{
				if (Seltalio.data.GameController.gameStateManager.currentState == GameState.Combat)
				{
					DorteVan.GameCamera.instance.GetMouseOrbit().EnableCharacterInCombat();
				}
				return;
			}
		}

		// The camera follows the hero except during combat, unless it is returning from combat.
		if (PlayerStatus.GetInstance().Status != StatusEnum.Combat || DorteVan.GameCamera.instance.GetMouseOrbit().IsResetingFromCombat())
		{
			if (DorteVan.GameCamera.instance.GetMouseOrbit() != null)
			{
				DorteVan.GameCamera.instance.GetMouseOrbit().UpdateCamera();
			}
		}
		
		SeperateFromNpc();
	}
	
	/// <summary>
	/// Looks up the NPC controller once from shared data, then pushes the hero away from it when
	/// they are closer than 1 unit.
	/// </summary>
	void SeperateFromNpc()
	{
		if(npc == null)
		{
			GameObject npcObject = Seltalio.data.NPCData.npc;
			if(npcObject != null)
			{
				npc = npcObject.GetComponent<NpcController>();
			}
		}
		if(npc != null && npc.gameObject.activeSelf && npc.gameObject.activeInHierarchy)
		{
			if((npc.gameObject.transform.position - transform.position).magnitude < 1.0f)
			{
				Vector3 a = transform.position;
				Vector3 b = npc.transform.position;
				
				Vector3 d = a - b;
				float dLen = d.magnitude;
				if(dLen < 1.0f)
				{
					// The push grows as they get closer: at 0.5 units apart with dt 0.02 the hero
					// moves 0.5*0.02*10 = 0.1 units directly away.
					d = d.normalized * (1.0f - dLen) * Time.deltaTime * 10.0f;
					
					a += d * 1.0f;
					b += -d * 0.0f;
					
					transform.position = a;
					npc.transform.position = b;
					// Re-grounds after the push, since a sideways move can leave the hero off the
					// ground height.
					PlaceOnGround(5.0f);
				}
			}
		}
	}

	/// <summary>
	/// Keeps the previous top speed so ResetRunningSpeed can restore it.
	/// </summary>
	public void SetRunningSpeed(float aRunningSpeed)
	{
		_storedRunningSpeed = runSpeed;
		runSpeed = aRunningSpeed;
	}

	public float GetRunningSpeed() {
		
		return this.runSpeed;
		
	}

	public void ResetRunningSpeed()
	{
		runSpeed = _storedRunningSpeed;
	}
	

	
	#endregion
	/// <summary>
	/// Snaps the hero's height to the first masked surface within 5.3 units below a point 0.8 above
	/// the feet; with no hit the height is left unchanged. groundUp is updated from the hit normal.
	/// </summary>
	private void PlaceOnGround(float maxTestVal = 5.0f)
	{
		Vector3 point = transform.position;

		Vector3 startCast = transform.position;
		startCast.y = startCast.y + 0.8f;
		// Does the ray intersect any objects excluding the player layer
		Ray ray = new Ray(startCast, Vector3.down);
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit, maxTestVal + 0.3f, cullingMask))
		{
			point = hit.point;
			groundUp = hit.normal;
		}

		transform.position = new Vector3(transform.position.x, point.y, transform.position.z);
	}
	
	/// <summary>
	/// Like PlaceOnGround but only ever raises the hero, and smoothly: height lerps toward the
	/// ground at rate dt*max(runSpeed, 1), e.g. 0.12 of the gap per frame at dt 0.02 and speed 6.
	/// </summary>
	private void MoveAboveGround(float maxTestVal = 5.0f)
	{
		Vector3 point = transform.position;

		Vector3 startCast = transform.position;
		startCast.y = startCast.y + 0.8f;
		// Does the ray intersect any objects excluding the player layer
		Ray ray = new Ray(startCast, Vector3.down);
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit, maxTestVal + 0.3f, cullingMask))
		{
			point = hit.point;
			groundUp = hit.normal;
		}

		if (transform.position.y < point.y)
		{
			transform.position = new Vector3(transform.position.x, Mathf.Lerp(transform.position.y, point.y, Time.deltaTime * Mathf.Max(runSpeed, 1.0f)), transform.position.z);
		}

		
	}
	
	
	
	/// <summary>
	/// Sets the run speed from code.
	/// </summary>
	public void SetRunSpeedFromCode() {
		
		this._runSpeed = 4.0f;

	}

	#region Private utility functions






	
	#region Parkour utility functions
	
	/// <summary>
	/// Returns the foot moving forward in the hero's local space, using each bone's motion since
	/// the last call; the stored positions change on every call.
	/// </summary>
	private ParkourData.FootLand Footing()
	{
		Vector3 currentLeftFootBonePosition = transform.worldToLocalMatrix.MultiplyPoint3x4(leftFootBone.position);
		Vector3 deltaLeftFootBonePosition = currentLeftFootBonePosition - _leftFootPosition;
		_leftFootPosition = currentLeftFootBonePosition;
		Vector3 currentRightFootBonePosition = transform.worldToLocalMatrix.MultiplyPoint3x4(rightFootBone.position);
		Vector3 deltaRightFootBonePosition = currentRightFootBonePosition - _rightFootPosition;
		_rightFootPosition = currentRightFootBonePosition;
		ParkourData.FootLand foot = ParkourData.FootLand.RIGHT_FOOT;
		
		// A foot counts when it moved forward (delta z > 0) and is no more than 0.1 behind the
		// hero; the right foot is checked last, so it wins when both qualify and is the default
		// when neither does.
		if (deltaLeftFootBonePosition.z > 0 && currentLeftFootBonePosition.z > -0.1f)
		{
			foot = ParkourData.FootLand.LEFT_FOOT;
		}
		if (deltaRightFootBonePosition.z > 0 && currentRightFootBonePosition.z > -0.1f)
		{
			foot = ParkourData.FootLand.RIGHT_FOOT;
		}

		return foot;
	}
	#endregion
	
	/// <summary>
	/// Publishes horizontal speed from actual displacement, so teleports and pushes count too: 0.1
	/// units in a 0.02 s frame gives 5.
	/// </summary>
	private void SetPlayerStatusDeltaSpeed()
	{
		Vector3 delta = transform.position - _prevPosition;
		delta.y = 0;
		float speed = delta.magnitude / Time.deltaTime;
		PlayerStatus.GetInstance().CurrentDeltaSpeed = speed;
		_prevPosition = transform.position;
	}



	/// <summary>
	/// Scales the top speed by the slope curve. The direction from march point 1 to point 0 gives a
	/// vertical component in [-1, 1], clamped to [-0.5, 0.5] and mapped to [0.25, 0.75], e.g. 0.2
	/// becomes 0.6.
	/// </summary>
	private float GetRunSpeed(PlayerColliderMarch pcm)
	{
		Vector3 dirBackFront = (pcm.collisionPoints[0] - pcm.collisionPoints[1]).normalized;
		float dot = Vector3.Dot(dirBackFront, Vector3.up);
		float slope = dot;
		if (slope < -0.5f)
		{
			slope = -0.5f;
		}
		if (slope > 0.5f)
		{
			slope = 0.5f;
		}

		float speedMod = slopeSpeedMod.Evaluate(slope * 0.5f + 0.5f);

		return runSpeed * speedMod;
	}

	/// <summary>
	/// Picks the run clip from the height difference between march columns 0 and 2: at least 0.035
	/// is uphill, at most -0.035 is downhill, otherwise flat. The lower-case name is for node
	/// lookup and the other for animation states.
	/// </summary>
	private void RunCycle(PlayerColliderMarch pcm, out string lowerString, out string realString)
	{
		float sampleMod = pcm.GetColumnsDifference(0, 2);
		lowerString = "run";
		realString = "run";

		DorteVan.GameCamera.instance.GetMouseOrbit().RunningUpHill((sampleMod >= 0.035f));

		if (sampleMod >= 0.035f)
		{
			lowerString = "runuphill";
			realString = "runUpHill";
		}
		else if (sampleMod <= -0.035f)
		{
			lowerString = "rundownhill";
			realString = "runDownHill";
		}

		// When the variant changes, the new clip takes the old clip's time so the stride phase
		// carries over without a foot pop.
		if (realString != _currentRunAnimation)
		{
			AnimationState prevState = lzAnim[_currentRunAnimation];
			AnimationState toState = lzAnim[realString];
			toState.time = prevState.time;
			_currentRunAnimation = realString;
		}

	}

	/// <summary>
	/// Decides whether to start a parkour move this frame and returns true when one starts, so
	/// Update skips the normal run step.
	/// </summary>
	private bool HandleParkour()
	{
		if (playerColliderMarch.TouchingParkourTags)
		{
			_parkourTagSustain = 1.0f;
		}

		_parkourTagSustain -= TimeHandler.GetInstance().DeltaTime;
		ParkourProbe probe = ParkourProbe.IntersectingProbes();

		// A move may start while a probe intersects or shortly after touching parkour tags, which
		// covers moves detected just after contact ends.
		bool parkour = probe != null || _parkourTagSustain > 0.1f;

		parkourComponent.UpdateOnce(playerColliderMarch, probe);

		if (playerColliderMarch != null && 
		    parkourComponent != null && 
		    parkourComponent.parkourEvent) 
		{
			ParkourData.Move move = parkourComponent.parkourMove;
			
			if (move != null) 
			{
				if (parkour)
				{
					ExecLockedAnimationEvent(move, 0.0f);
					return true;
				}
			}
		}

		return false;
	}
	
	/// <summary>
	/// Advances the locked parkour move one frame: the clip is reissued with the move's blend type,
	/// the hero is placed on the move's path by progress, and control returns to Moving near the
	/// end.
	/// </summary>
	private void HandleAnimationEvent()
	{
		float progress;
		AnimationState state;

		Vector3 currentPosition = Vector3.zero;
		string animationName = string.Empty;
		animationName = _animationEventData.animationName[_animationEventData.currentAnim];

		switch(_animationEventData.blendType)
		{
		case ParkourData.BlendType.NORMAL:
			lzAnim.Play(animationName);
			break;
		case ParkourData.BlendType.CROSS_FADE:
			lzAnim.CrossFade(animationName, 0.12f, false);
			break;
		case ParkourData.BlendType.ADDITIVE:
			lzAnim.Blend(animationName, 1.0f, 0.3f);
			break;
		default:
			lzAnim.Play(animationName);
			break;
		}


		// Progress is time scaled by the move's speedMultiplier over the clip length, clamped to
		// [0, 1]; a 1.2 s clip at multiplier 1 reaches 0.5 after 0.6 s.
		_animationEventData.animationTime += TimeHandler.GetInstance().DeltaTime * _animationEventData.speedMultiplier;
		state = lzAnim [animationName];
		progress = Mathf.Clamp01 (_animationEventData.animationTime / state.clip.length);
		currentPosition = Vector3Extension.MultiPointLerp (currentPosition, progress, new Vector3[]{ _animationEventData.startPosition, _animationEventData.midPosition, _animationEventData.endPosition });
		// The curve value is subtracted from the path height, so positive curve values lower the
		// hero.
		currentPosition.y -= _animationEventData.yPositionCurve.Evaluate(progress);
		transform.position = currentPosition;
		
		state = _animationEventData.CurrentAnimationState(heroAnimation);
		
		if (state != null)
		{
			// The animation is driven by the same progress as the position, keeping the pose in
			// step with the path.
			state.normalizedTime = progress;
		}

		// At 88% the move ends early: the run clips are phased to the current foot, the hero snaps
		// to the end point and status returns to Moving.
		if (progress >= 0.88f)
		{
			
			SyncRunFooting();
			transform.position = _animationEventData.endPosition;
			PlayerStatus.GetInstance().Status = StatusEnum.Moving;
		}
	} 
	
	/// <summary>
	/// Phases all three run clips from the foot moving forward (right 0.9, left 0.4 of the cycle),
	/// so running resumes on the matching step.
	/// </summary>
	private void SyncRunFooting()
	{
		float runFooting = 0;
		
		if (Footing() == ParkourData.FootLand.RIGHT_FOOT)
		{
			runFooting = 0.9f;
		}
		else
		{
			runFooting = 0.4f;
		}
		
		AnimationState state = heroAnimation["run"];
		
		state.normalizedTime = runFooting;
		
		state = heroAnimation["runUpHill"];
		state.normalizedTime = runFooting;
		
		state = heroAnimation["runDownHill"];
		state.normalizedTime = runFooting;
	}
	
	/// <summary>
	/// Normal of the last ground hit; AvoidCollisions uses it to lay its probe directions along the
	/// slope.
	/// </summary>
	Vector3 groundUp = Vector3.up;
    /// <summary>
    /// Ground point from the last raycast in HandleGravity or the last placement; reused while the
    /// hero stands idle to avoid raycasting every frame.
    /// </summary>
    Vector3 lastGroundPos = Vector3.zero;

	/// <summary>
	/// Keeps the hero on the ground or simulates a fall. It measures height above ground, uses a
	/// short timer to tell steps from drops, integrates _momentum while airborne and keeps
	/// _momentum as the measured ground velocity otherwise.
	/// </summary>
	private void HandleGravity()
	{
		// Skipped for the first 0.1 s after a level load.
		if (Time.timeSinceLevelLoad < 0.1f) //Note: Character may stand on the GROUNELESS abyss of despair
		{
			return;
		}

		Vector3 point = transform.position;

		Vector3 startCast = transform.position;
		startCast.y = startCast.y + 0.8f;
		// Does the ray intersect any objects excluding the player layer
		Ray ray = new Ray(startCast, Vector3.down);
		RaycastHit hit;

		bool determine = true;
		// While idle and grounded for under 2 seconds the cached ground point is used; after that,
		// or while falling or moving, a new raycast is made each call.
		if (PlayerStatus.GetInstance().Status == StatusEnum.Idle)
		{
			if (!_isFalling && idleDuration < 2.0f)
			{
				determine = false;
			}

			idleDuration += Time.deltaTime;
		}
		else
		{
			idleDuration = 0.0f;
		}

		if (determine)
		{
			if (Physics.Raycast(ray, out hit, 5.0f, cullingMask))
			{
				point = hit.point;
				groundUp = hit.normal;
			}
			else
			{
				// No ground within 5 units makes the ground count as y = -10, so the hero starts
				// to fall.
				point = new Vector3(point.x, -10.0f, point.z);
			}
			lastGroundPos = point;
		}
		else
		{
			point = lastGroundPos;
		}

		float delta = transform.position.y - point.y;

		// More than 0.6 above ground builds the fall timer, less than 0.04 clears it, and between
		// the two it holds, so short steps do not count as falls.
		if (delta > 0.6f)
		{
			_falltimer += TimeHandler.GetInstance().DeltaTime;
		}
		else
		if (delta < 0.04f)
		{
			_falltimer = 0.0f;
		}

		// Below ground the hero is lifted back; a cached point is first refreshed by a raycast so
		// the lift goes to current ground.
		if (delta < 0.0f)
		{

			if (!determine)
			{
				if (Physics.Raycast(ray, out hit, 5.0f, cullingMask))
				{
					point = hit.point;
					groundUp = hit.normal;
				}
				else
				{
					point = new Vector3(point.x, -10.0f, point.z);
				}
			}

			if (delta < 0.0f)
			{
				transform.position = new Vector3(transform.position.x, 
				                             Mathf.Lerp(transform.position.y, point.y, Time.deltaTime * 10.0f), 
				                             transform.position.z);
			}
		}

		// Falling starts once the timer passes FALL_TIME (0.1 s).
		_isFalling = _falltimer > FALL_TIME;
		
		if (_isFalling) 
		{
			if (PlayerStatus.GetInstance().Status == StatusEnum.Idle ||
			    PlayerStatus.GetInstance().Status == StatusEnum.Moving ||
			    PlayerStatus.GetInstance().Status == StatusEnum.Jumping)
			{
				
				// Vertical speed drops by 10 per second and is clamped at Physics.gravity.y.
				_momentum.y -= TimeHandler.GetInstance().DeltaTime * 10.0f;
				_momentum.y = (_momentum.y < Physics.gravity.y) 
					? Physics.gravity.y : 
					_momentum.y;
				// Horizontal momentum is multiplied by dt*6 capped at 0.999, e.g. 0.12 at dt 0.02,
				// so sideways carry fades within a few frames.
				float modX = Mathf.Min (0.999f, TimeHandler.GetInstance().DeltaTime * 6.0f);
				_momentum.x *= modX;
				_momentum.z *= modX;
				
				// Probes as far as this frame's fall; a nearest hit more than 0.1 away lands the
				// hero 0.03 above it and stops vertical momentum instead of integrating.
				RaycastHit[] hits = CollisionFal(Vector3.down, -_momentum.y * TimeHandler.GetInstance().DeltaTime);
				
				bool normal_fallin = false;
				if (hits != null)
				{
					int minimumHit = -1;
					float shortestDistance = 9.999999E+06f;
					
					for (int h = 0; h < hits.Length; ++h)
					{
						if (hits[h].distance < shortestDistance)
						{
							shortestDistance = hits[h].distance;
							minimumHit = h;
						}
					}
					if (minimumHit != -1)
					{
						if (hits [minimumHit].distance > 0.1f)
						{
							_momentum.y = 0.0f;
							transform.position = hits[minimumHit].point + Vector3.up * 0.03f;
							normal_fallin = true;
						}
					}
				}

				if (!normal_fallin) {
					transform.position += _momentum * TimeHandler.GetInstance().DeltaTime;
				}
			}
			else 
			{
				// Other statuses keep their momentum unchanged and just drift with it.
				transform.position += _momentum * TimeHandler.GetInstance().DeltaTime;
			}
		}
		else 
		{
			if (PlayerStatus.GetInstance().Status == StatusEnum.Idle || 
			    PlayerStatus.GetInstance().Status == StatusEnum.Moving ||
			    PlayerStatus.GetInstance().Status == StatusEnum.Jumping) 
			{
				// On the ground, momentum is the measured velocity since the last call, falling
				// back to a 30 fps step when delta time is zero. Upward motion is dropped so
				// walking up a slope cannot launch the hero.
				Vector3 deltaMomentum = transform.position - _prevPositionMomentum;

				if (TimeHandler.GetInstance().DeltaTime > 0) {
					_momentum = deltaMomentum / TimeHandler.GetInstance().DeltaTime;
				} 
				else 
				{
					_momentum = deltaMomentum / 0.033333335f;
				}

				//Just to make sure newMomentum isn't screwy
				if (_momentum.y > 0.0f) {
					_momentum.y = 0.0f;
				}
			}

			// Slightly above ground (more than 0.04 but not yet falling) gravity pulls the hero
			// down.
			if (delta > 0.04f)
			{
				_momentum.y -= TimeHandler.GetInstance().DeltaTime * 10.0f;
				_momentum.y = (_momentum.y < Physics.gravity.y) 
					? Physics.gravity.y : 
					_momentum.y;

				RaycastHit[] hits = CollisionFal(Vector3.down, -_momentum.y * TimeHandler.GetInstance().DeltaTime);
				if (hits != null) 
				{
					int minimumHit = -1;
					float shortestDistance = 9.999999E+06f;
					
					for (int h = 0; h < hits.Length; ++h) 
					{
						if (hits [h].distance < shortestDistance) 
						{
							shortestDistance = hits [h].distance;
							minimumHit = h;
						}
					}
					if (minimumHit != -1) 
					{
						_momentum.y = 0.0f;
						// CollisionFal starts its ray 0.5 above the feet, so 0.5 is subtracted
						// from the hit distance to compare against the feet.
						if(hits[minimumHit].distance - 0.5f > 0.1f)
						{
							transform.position = hits[minimumHit].point + Vector3.up * 0.03f;
						}
					}
				}
				
				transform.position = new Vector3(transform.position.x, transform.position.y + _momentum.y * TimeHandler.GetInstance().DeltaTime, transform.position.z);
			}
		}

		// Stored last, so the next ground-momentum measurement includes this call's own changes.
		_prevPositionMomentum = transform.position;
	}

	/// <summary>
	/// Validates a parkour move along its path and, if it is clear, starts it as an
	/// ANIMATION_EVENT. A blocked path sends PLAYER_STOP instead.
	/// </summary>
	private void ExecLockedAnimationEvent(ParkourData.Move move, float startingTime)
	{
		// Records the object under the hero as groundObject, which the first path check below lets
		// through.
		CheckDistanceToGround(transform.position);
		// Path points are raised 0.3 so the checks do not hit the surfaces they start on.
		Vector3 moveStartPosition = move.startPosition + new Vector3(0.0f, 0.3f, 0.0f);
		Vector3 moveMidPosition   = move.midPosition   + new Vector3(0.0f, 0.3f, 0.0f);
		Vector3 moveEndPosition   = move.endPosition   + new Vector3(0.0f, 0.3f, 0.0f);

		RaycastHit hit;
		Vector3 directionToCheck = (moveMidPosition - moveStartPosition).normalized;
		float distance = (moveMidPosition - moveStartPosition).magnitude;
		float startDist = 10000000f;

		if (Physics.Raycast(moveStartPosition, directionToCheck, out hit, distance, cullingMask))
		{
			startDist = hit.distance;
			// A hit on the start-to-mid leg blocks the move unless it is parkour-tagged or the
			// ground the hero stands on.
			if (!hit.transform.CompareTag(PARKOUR_ENABLED_STRING))
			{
				if (hit.transform.gameObject != groundObject)
				{
					// Dont allow animation;
					Messenger.Invoke(Messenger.MessageType.PLAYER_STOP);
					return;
				}
			}
		}

		directionToCheck = (moveEndPosition - moveMidPosition).normalized;
		distance = (moveEndPosition - moveMidPosition).magnitude;

		if (Physics.Raycast(moveMidPosition, directionToCheck, out hit, distance, cullingMask))
		{
			bool check = true;
			// Moves named "jump down" skip the mid-to-end check when the first leg hit something
			// within 3 units.
			if (move.name.ToLower().Contains("jump down") && startDist < 3.0f)
			{
				check = false;
			}

			if (check && !hit.transform.CompareTag(PARKOUR_ENABLED_STRING))
			{
				// Dont allow animation;
				Messenger.Invoke(Messenger.MessageType.PLAYER_STOP);
				return;
			}
		}

		// The move also needs the march's visibility flags to match its column checks; otherwise
		// nothing happens and no stop is sent.
		if (playerColliderMarch.VisibilityFlags(move.columnChecks))
		{
			// Picks the animation variant from the foot moving forward.
			move.SetNextAnimation(Footing());
			if (heroAnimation != null)
			{
				AnimationState state = move.CurrentAnimationState(heroAnimation);

				if (state != null)
				{
					PlayerStatus.GetInstance().Status = StatusEnum.ANIMATION_EVENT;
					state.time = 0.0f;
					state.normalizedTime = startingTime;
					_animationEventData = move;
					Singleton<SoundManager>.GetInstance.Play(move.GetCurrentSound(), false, false);
				}
			}

			if (RunningToObject == null) {
				// Slows the run on entering a move (6 becomes 4), except when running to an
				// object.
				_runSpeed /= 1.5f;
            }
		}
	}
		
	/// <summary>
	/// Turns the hero toward _targetForward, flattened to the horizontal. The lerp factor is dt*30,
	/// so at 60 fps half the remaining angle closes each frame.
	/// </summary>
	private void HandleInput()
	{
		if (PlayerStatus.GetInstance().Status == StatusEnum.Cinematic)
		{
			return;
		}
		else if (lzAnim.IsPlaying("HitUrn") &&
         lzAnim._TargetGameObject.GetComponent<Animation>()["HitUrn"].time < 0.8333334f)
		{
			return;
		}

		_targetForward = new Vector3(_targetForward.x, 0, _targetForward.z);
		_targetForward.Normalize();
		
		transform.forward = Vector3.Lerp(transform.forward, _targetForward, Time.deltaTime * inputTurnSpeed);
	}
	
	/// <summary>
	/// Handles PLAYER_STOP, which obstacle checks here also send. A stop shortly after tapping an
	/// object, or during Cinematic or Combat, is ignored.
	/// </summary>
	private void StopMessage()
	{
		if (TimeSinceTapedOnObject < 0.1f)
		{
			return;
		}
		if (PlayerStatus.GetInstance().Status == StatusEnum.Cinematic)
		{
			return;
		}
		if (PlayerStatus.GetInstance().Status == StatusEnum.Combat)
		{
			return;
		}
		// While running to an object outside the urn hit, a stop only clears the target and keeps
		// the hero moving.
		if(!lzAnim.IsPlaying("HitUrn") && RunningToObject != null) 
		{
     	        	RunningToObject = null;
	                return;
                }
        		PlayerStatus.GetInstance().CurrentSpeed = 0.0f;
        		Messenger<StatusEnum>.Invoke(Messenger.MessageType.SET_PLAYER_STATUS, StatusEnum.Idle);
	        	PlayerStatus.GetInstance().Status = StatusEnum.Idle;
        		// Aligns the target with the current facing so the hero does not keep turning
        		// after stopping.
        		ResetTargetForward();
        	}

	/// <summary>
	/// Steers by horizontal drag while Moving: the drag's x is scaled by screen width into a turn
	/// step applied to _targetForward, unless a wall lies in that direction.
	/// </summary>
	private void DeltaPositionMessage(Vector2 aDirection, Vector2 aPosition)
	{
		if (!canMovePlayer)
		{
			return;
		}
		
		if (PlayerStatus.GetInstance().Status == StatusEnum.Cinematic)
		{
			return;
		}
		
		if (DorteVan.GameCamera.gameObject.GetComponent<MouseOrbit>().IsResetingFromCombat())
		{
			return;
		}

		if(PlayerStatus.GetInstance().Status == StatusEnum.Idle || 
		   PlayerStatus.GetInstance().Status == StatusEnum.Combat)
		{
			return;
		}
		
		float w = DorteVan.GameCamera.instance.renderScreenWidth;
		float screenDragScale = w;
		// With w = 1024 and x = 100, delta = 100/1024; the cap is w*0.24414062; the scaling below
		// gives 100*0.1171875 = 11.7, applied times dt as the turn.
		float delta = Mathf.Abs(aDirection.x) / screenDragScale;

		if (delta > w * 0.24414062f) 
		{
			delta = w * 0.24414062f;
		}

		delta = delta * w * 0.1171875f;

		if (aDirection.x > 0.01) 
		{
			// Each direction is checked for walls within 1 unit before turning toward it.
			if (CollisionDetection(_targetForward + transform.right, 1.0f) == null) 
			{
				_targetForward = _targetForward.RotateY(Time.deltaTime * delta);
			}
		} 
		else if (aDirection.x < -0.01) 
		{
			if (CollisionDetection(_targetForward - transform.right, 1.0f) == null)
			{
				_targetForward = _targetForward.RotateY(-Time.deltaTime * delta);
			}
		}
		
		// Any drag that reaches this point cancels running to an object.
		RunningToObject = null;
	}
	
	/// <summary>
	/// Handles a tap release: an idle hero starts running, a moving hero stops, and late in an
	/// urn-hit animation the hero is put back to running.
	/// </summary>
	private void TouchReleasedMessage(Vector2 aScreenPos)
	{
		// Taps just after tapping an object or leaving the UI are ignored, since those touches
		// belong to them.
		if (TimeSinceTapedOnObject < 0.1f)
		{
			return;
		}

		if (TimeSinceExitedUi < 0.1f) {
			return;
		}

		if (!canMovePlayer)
		{
			return;
		}

		Animation anim = lzAnim._TargetGameObject.GetComponent<Animation>();
		if (lzAnim.IsPlaying("HitUrn"))
		{
			if (anim["HitUrn"].time < 0.8333334f)
			{
				return;
			}
			
			// In the last 0.3 s of HitUrn the hero is set to Idle with run blended in, so the tap
			// handling below can start a run.
			if (anim["HitUrn"].length - anim["HitUrn"].time < 0.3f)
			{
				PlayerStatus.GetInstance().Status = StatusEnum.Idle;
				anim.CrossFade("run", 0.3f);
				PlayerStatus.GetInstance().CurrentSpeed = 0.0f;
				PlayerStatus.GetInstance().CurrentDeltaSpeed = 0;
			}
		}
		
		if (lzAnim.IsPlaying("HitUrnStandStill"))
		{
			// HitUrnStandStill uses an earlier lock (0.27083334 s) and the same 0.3 s end window.
			if (anim["HitUrnStandStill"].time < 0.27083334f)
			{
				return;
			}
			
			if (anim["HitUrnStandStill"].length - anim["HitUrnStandStill"].time < 0.3f)
			{
				PlayerStatus.GetInstance().Status = StatusEnum.Idle;
				PlayerStatus.GetInstance().CurrentSpeed = 0.0f;
				anim.CrossFade("run", 0.3f);
				PlayerStatus.GetInstance().CurrentDeltaSpeed = 0;
			}
		}
		
		if (PlayerStatus.GetInstance().Status == StatusEnum.Cinematic)
		{
			return;
		}
		
		if (DorteVan.GameCamera.gameObject.GetComponent<MouseOrbit>().IsResetingFromCombat())
		{
			return;
		}

		if (!UIController.instance.TouchMayBeAvailable())
		{
			return;
		}
		
		if(PlayerStatus.GetInstance().Status == StatusEnum.Combat || 
		   PlayerStatus.GetInstance().Status == StatusEnum.Cinematic)
		{
			return;
		}
		
		// No measured movement means stationary, so the tap starts a run; any movement while
		// Moving makes the tap a stop.
		if (PlayerStatus.GetInstance().CurrentDeltaSpeed < Mathf.Epsilon)
		{
			StartRun();
		}
		else if (PlayerStatus.GetInstance().CurrentDeltaSpeed > 0.0f &&
		         PlayerStatus.GetInstance().Status == StatusEnum.Moving)
		{
			PlayerStatus.GetInstance().CurrentSpeed = 0.0f;
			Messenger.Invoke(Messenger.MessageType.PLAYER_STOP);
			PlayerStatus.GetInstance().Status = StatusEnum.Idle;
		}
		else if (lzAnim.IsPlaying("HitUrnStandStill"))
		{
			if (anim["HitUrnStandStill"].time > 0.27083334f)
			{
				if (Seltalio.data.Hero.ingameController.swordIsInHands)
				{
					Seltalio.data.Hero.ingameController.SetSwordPositionHand(false);
				}
				PlayerStatus.GetInstance().CurrentSpeed = 0.0f;
				lzAnim.Play("run");
				Messenger.Invoke(Messenger.MessageType.PLAYER_STOP);
				PlayerStatus.GetInstance().Status = StatusEnum.Idle;
				PlayerStatus.GetInstance().CurrentDeltaSpeed = 0;
				StartRun();
			}
		}
		else if (lzAnim.IsPlaying("HitUrn") && anim["HitUrn"].time > 0.8333334f)
		{
			if (Seltalio.data.Hero.ingameController.swordIsInHands)
			{
				Seltalio.data.Hero.ingameController.SetSwordPositionHand(false);
			}
			PlayerStatus.GetInstance().CurrentSpeed = 0.0f;
			lzAnim.Play("run");
			Messenger.Invoke(Messenger.MessageType.PLAYER_STOP);
			PlayerStatus.GetInstance().Status = StatusEnum.Idle;
			PlayerStatus.GetInstance().CurrentDeltaSpeed = 0;
			StartRun();
		}
		
	}
	
	private void AllToucesReleased()
	{
		if (!canMovePlayer)
		{
			return;
		}
		
		if (DorteVan.GameCamera.gameObject.GetComponent<MouseOrbit>().IsResetingFromCombat())
		{
			return;
		}
	}


	/// <summary>
	/// Registered in Start.
	/// </summary>
	private void IdleAfterTriggerClick()
	{
	}

	#endregion

	/// <summary>
	/// Combat keeps its own facing.
	/// </summary>
	public void ResetTargetForward()
	{
		if (PlayerStatus.GetInstance().Status == StatusEnum.Combat)
		{
			return;
		}
		_targetForward = transform.forward;
	}

	/// <summary>
	/// Maps mu linearly from [min, max] to a fraction, e.g. min 0, max 6, mu 3 gives 0.5; an empty
	/// range gives 0.
	/// </summary>
	private float HermiteLerp(float min, float max, float mu)
	{
		float range = max - min;
		if (range * range < float.Epsilon)
		{
			return 0.0f;
		}

		mu = mu - min;

		return mu / range;
	}

	/// <summary>
	/// Starts running at walking speed unless in combat or a wall is within 1 unit ahead at waist
	/// or head height, depending on CollisionDetection's alternation.
	/// </summary>
	public void SetRunning()
	{
		if (PlayerStatus.GetInstance().Status == StatusEnum.Combat)
		{
			return;
		}

		if (CollisionDetection(_targetForward, 1.0f, 1.15f, 1.85f) != null)
		{
			return;
		}
		PlayerStatus.GetInstance().CurrentSpeed = PlayerStatus.GetInstance().MaxWalkingSpeed;
		PlayerStatus.GetInstance().SetStatus(StatusEnum.Moving);
	}

	/// <summary>
	/// Sets facing and target together, so HandleInput has nothing to turn toward.
	/// </summary>
	public void SetForward(Vector3 aForward)
	{
		transform.forward = aForward;
		_targetForward = transform.forward;
	}

	public void SetForwardTarget(Vector3 aForward)
	{
		_targetForward = aForward;
	}

	/// <summary>
	/// Teleports the hero. Ground cache, speed and momentum tracking are reset to the new spot so
	/// the jump is not read as motion, and the camera, grounding, fog and color volume are
	/// optionally resynced.
	/// </summary>
	public void SetPositionRotation(Vector3 position, Quaternion rotation, bool stopAnimations = true, bool placeOnGround = true, bool updateFog = true)
	{
		lastGroundPos = position;
		if (stopAnimations) {
			lzAnim.StopAll();
		}
		transform.position = position;
		_prevPosition = position;
		_prevPositionMomentum = position;
		_momentum = Vector3.zero;
		// Rotation is made upright through shared hero data before the facing is taken from it.
		transform.rotation = Seltalio.data.Hero.ToUprightRotation ( rotation );
		SetForward(transform.forward);
		safePosition = position;

		if (MouseOrbit.GetInstance() != null)
		{
			MouseOrbit.GetInstance().InstantCameraReset();
			MouseOrbit.GetInstance().InstantCameraPositionReset();
		}
		
		if (placeOnGround)
		{
			PlaceOnGound();
		}
		else
		{
			// Without placement the hero starts airborne, and gravity finds ground on the next
			// frame.
			_isFalling = true;
		}
		
		if (updateFog)
		{
			if (FogTexture2D.instance != null)
			{
				FogTexture2D.instance.SetFogFromPosition(position, false, false);
			}
			
			if (MouseOrbit.GetInstance() != null)
			{
				AmplifyColorBringer acb = MouseOrbit.GetInstance().GetComponentInChildren<AmplifyColorBringer>();
				if (acb != null)
				{
					AmplifyColorVolume[] volumes = UnityEngine.Object.FindObjectsOfType<AmplifyColorVolume>();
					if (volumes != null)
					{
						// Only the first volume containing the hero is entered.
						for (int i = 0; i < volumes.Length; ++i)
						{
							if (volumes[i].TestInside(transform))
							{
								acb.EnterVolume(volumes[i]);
								acb.SetBlending();
								break;
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// In the inner sanctum scene, re-enables every behaviour on the portal trigger, resets
	/// Trigger2 components and replays the teleport effect after a 3 second delay.
	/// </summary>
	public void OnHeroRespawn()
	{
		string sanctumName = Seltalio.data.Zone.GetZoneInternalName(Seltalio.data.Zone.ZoneId.InnerSanctum);
		
		if (SceneManager.GetActiveScene().name == sanctumName)
		{    
			InnerSanctumPortalTrigger portal = UnityEngine.Object.FindObjectOfType<InnerSanctumPortalTrigger>();
			if (portal != null)
			{
				MonoBehaviour[] monos = portal.GetComponents<MonoBehaviour>();

				if (monos != null)
				{
					for (int i = 0; i < monos.Length; ++i)
					{
						if (monos[i] != null)
						{
							monos[i].enabled = true;
							if (monos[i] is Trigger2)
							{
								Trigger2 trig = monos[i] as Trigger2;
								if (trig != null)
								{
									trig.Reset(true);
								}
							}
						}
					}
				}

				portal.initialDelay = 3.0f;
				portal.CreateTeleportEffect();
			}
		}
	}
	
	/// <summary>
	/// Snaps the hero onto the first surface within 10 units below a point 0.5 above the feet,
	/// using no layer mask, and clears the fall timer. It always restarts the hasBeenPlaced
	/// countdown, even with no hit.
	/// </summary>
	public void PlaceOnGound()
	{
		Ray ray = new Ray(transform.position + Vector3.up * 0.5f, Vector3.down);

		RaycastHit hit;
		if (Physics.Raycast(ray, out hit, 10.0f))
		{
			lastGroundPos = hit.point;
			transform.position = hit.point + new Vector3(0, 0.01f, 0);

			_falltimer = 0;
		}

		hasBeenPlacedDelay = 2;
	}

	/// <summary>
	/// Checks line of sight from 1.5 up to the urn, stopping 0.3 short. Only hits outside the urn
	/// parent's hierarchy block it, and an urn within 0.3 always counts as reachable.
	/// </summary>
	public bool CanHitUrn(Transform urnTransform)
	{
		Vector3 toUrn = urnTransform.position - transform.position;
		Ray ray = new Ray(transform.position + Vector3.up * 1.5f, toUrn.normalized);
		RaycastHit hit;
		float distance = toUrn.magnitude - 0.3f;
		if (distance > 0.0f)
		{
			if (Physics.Raycast(ray, out hit, distance, cullingMask))
			{
				if (!hit.transform.IsChildOf(urnTransform.parent))
				{
					return false;
				}
			}
		}

		return true;
	}

	public ActionManager GetActionManager()
	{
		return actionManager;
	}

	/// <summary>
	/// Casts a ray in three directions.
	/// First on the middle of the character moving in the given direction.
	/// Then it checks slighty to the right, and again to the left.
	/// </summary>
	/// <param name="direction"> The direction to shoot the rays in.</param>
	/// <param name="distance">Distance of the ray.</param>
	private RaycastHit[] CollisionDetection(Vector3 direction, float distance, float waistHeight  = 1.15f, float headHeight = 1.85f)
	{
		Vector3 right = Vector3.Cross(direction, Vector3.up);
		_raycastNumber ++;
		RaycastHit[] hits = null;

		Vector3 origin = transform.position + Vector3.up * waistHeight;
		Vector3 originTop = transform.position + Vector3.up * headHeight;
		float dirDiff = 0.6f;
		float rayHeightDiff = 0.5f;

		if (_raycastNumber == 1)
		{
			RaycastHit hit;

			Ray ray = new Ray(origin, direction);
			// The side rays lean by half the right vector, about 27 degrees off the main ray.
			Ray rayRight = new Ray(origin, direction + right * rayHeightDiff);
			Ray rayLeft = new Ray(origin, direction - right * rayHeightDiff);

			if (Physics.Raycast(ray, out hit, distance, cullingMask) || Physics.Raycast(rayRight, out hit, distance, cullingMask) || Physics.Raycast(rayLeft, out hit, distance, cullingMask))
			{
				float normalUpDot = Vector3.Dot(Vector3.up, hit.normal);
				if (normalUpDot > -dirDiff && normalUpDot < dirDiff)
				{
					hits = new RaycastHit[] { hit };
				}
			}
		}
		else if (_raycastNumber > 1)
		{
			RaycastHit hit;

			Ray topRay = new Ray(originTop, direction);
			Ray rayRightTop = new Ray(originTop, direction + right * rayHeightDiff);
			Ray rayLeftTop = new Ray(originTop, direction - right * rayHeightDiff);
			
			if (Physics.Raycast(topRay, out hit, distance, cullingMask) || Physics.Raycast(rayRightTop, out hit, distance, cullingMask) || Physics.Raycast(rayLeftTop, out hit, distance, cullingMask))
			{
				float normalUpDot = Vector3.Dot(Vector3.up, hit.normal);
				if (normalUpDot > -dirDiff && normalUpDot < dirDiff)
				{
					hits = new RaycastHit[] { hit };
				}
			}
			// The head check resets the counter, so the next call tests waist height again.
			_raycastNumber = 0;
		}

		return hits;
	}

	/// <summary>
	/// Probes downward from 0.5 above the feet over distance + 0.5, so a returned hit distance
	/// includes that 0.5; a non-positive distance returns null without casting.
	/// </summary>
	private RaycastHit[] CollisionFal(Vector3 direction, float distance)
	{
		if (distance > 0.0f)
		{
			RaycastHit[] hits = null;

			Vector3 origin = transform.position;
			Ray ray = new Ray(origin + Vector3.up * 0.5f, direction);
			
			RaycastHit hit;
			if (Physics.Raycast(ray, out hit, distance + 0.5f, cullingMask))
			{
				hits = new RaycastHit[] { hit };
			}
			
			return hits;
		}
		return null;
	}

	/// <summary>
	/// Keeps the run clip matching the terrain, cross-fading when the clip changes and attaching
	/// key frame events when a matching NODE is found in animationNodes.
	/// </summary>
	private void BlendInRun()
	{
		string lowerString = "run";
		string realString = "run";
		RunCycle(playerColliderMarch, out lowerString, out realString);

		// Starting from idle on flat ground, the run clip begins 0.1 s in.
		if (lzAnim.IsPlaying("idle") && lowerString == "run" && !lzAnim.IsPlaying(realString))
		{
			lzAnim[realString].time = 0.1f;
			lzAnim.LastPlayedAnimation = "idle";
		}

		int index = -1;
		if (animationNodes != null)
		{
			for (int i = 0; i < animationNodes.Count; ++i)
			{
				if (animationNodes[i].lowName == lowerString && animationNodes[i].type == NodeType.NODE)
				{
					index = i;
					break;
				}
			}
		}
		
		// sameRun is passed to the cross-fade when both the previous and the new clip are run
		// variants.
		bool sameRun = StringExtensions.Contains(lzAnim.LastPlayedAnimation, "run", StringComparison.OrdinalIgnoreCase) && StringExtensions.Contains(lowerString, "run", StringComparison.OrdinalIgnoreCase);

		if (lzAnim.LastPlayedAnimation != realString)
		{
			if (index == -1)
			{
				lzAnim.CrossFade(realString, 0.3f, sameRun);
			}
			else
			{
				lzAnim.CrossFade(realString, ((AnimNode)animationNodes[index]).KeyFrameEvents, 0.3f, sameRun);
			}
		}
		else if (index != -1)
		{
			lzAnim.UpdateCrossFade(realString, ((AnimNode)animationNodes[index]).KeyFrameEvents);
		}
	}

	/// <summary>
	/// Moves the hero forward one frame: the heading comes from the target or run object, the
	/// height component from the march slope, and speed eases toward the slope speed.
	/// </summary>
	private void UpdateRun()
	{

		Vector3 forw = playerColliderMarch.collisionPoints[1] - playerColliderMarch.collisionPoints[0];
		forw.Normalize();

		// Only the vertical part of the march direction is kept; the horizontal heading is
		// replaced by the target.
		forw.x = _targetForward.x;
		forw.z = _targetForward.z;

		if (RunningToObject != null)
		{
			Vector3 d = (RunningToObject.transform.position - transform.position);
			Vector3 target = d.normalized;

			forw.x = target.x;
			forw.z = target.z;
		}

		// Eases at rate dt*3, e.g. from 0 toward 6 at dt 0.02 gives 0.36 after one frame.
		_runSpeed = Mathf.Lerp(_runSpeed, GetRunSpeed(playerColliderMarch), Time.deltaTime * 3.0f);

		float runDistance = _runSpeed * Time.deltaTime;

		Ray ray = new Ray(transform.position + Vector3.up * 0.5f, forw.normalized);
		RaycastHit hit;
		// Anything not parkour-tagged within this frame's step stops the run.
		if (Physics.Raycast(ray, out hit, runDistance, cullingMask))
		{
			if (hit.collider.gameObject.tag != PARKOUR_ENABLED_STRING)
			{
				Messenger.Invoke (Messenger.MessageType.PLAYER_STOP);
				return;
			}
		}

		// Returns the ground collider's bounds size at the next position, or 0 for parkour ground
		// or no ground.
		float dist = UpdateGround(transform.position + forw * _runSpeed * Time.deltaTime);
		Vector3 dir = playerColliderMarch.collisionPoints[1] - playerColliderMarch.collisionPoints[0];
		Vector3 norm = dir.normalized;

		// dirDiff is 1 minus the up component of the march direction, so 0 means the march points
		// straight up.
		float dirDiff = Mathf.Abs(1.0f - Vector3.Dot (norm, Vector3.up));

		if (norm.y > forw.y)
		{
			Debug.LogError("Steap ground");
		}

		// A near-vertical march over ground larger than 25 only lets the hero advance when one of
		// the march's collision objects is parkour-tagged; otherwise the run stops.
		if (dirDiff < runnableHillAngle && dist > 25.0f)
		{
			if (playerColliderMarch.collisionObjects [0] != null && playerColliderMarch.collisionObjects [0].CompareTag (PARKOUR_ENABLED_STRING)) 
			{
				transform.position += forw * _runSpeed * Time.deltaTime;
			} 
			else if (playerColliderMarch.collisionObjects [1] != null && playerColliderMarch.collisionObjects [1].CompareTag (PARKOUR_ENABLED_STRING))
			{
				transform.position += forw * _runSpeed * Time.deltaTime;
			}
			else
			{
				Messenger.Invoke(Messenger.MessageType.PLAYER_STOP);
			}
		}
		else
		{
			transform.position += forw * _runSpeed * Time.deltaTime;
		}

		if (RunningToObject != null)
		{
			Vector3 d = (RunningToObject.transform.position - transform.position);
			
			Vector3 target = d.normalized;

			// The target keeps the current vertical facing component so only the horizontal turn
			// changes.
			target.y = transform.forward.y;
			SetForwardTarget(target);
		}

		// Lifts the hero onto ground found within 0.8 below a point 0.8 up after the step.
		MoveAboveGround(0.5f);
	}

	/// <summary>
	/// Measures the drop to ground within 5 units of a point 0.8 above startPosition and records
	/// the ground object; with no hit it clears groundObject and returns 999999.9.
	/// </summary>
	private float CheckDistanceToGround(Vector3 startPosition)
	{
		startPosition.y = startPosition.y + 0.8f;
		// Does the ray intersect any objects excluding the player layer
		Ray ray = new Ray(startPosition, new Vector3(0, -1, 0));
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit, 5.0f, cullingMask))
		{
			groundObject = hit.transform.gameObject;
			return hit.distance;
		}
		else
		{
			groundObject = null;
			return 999999.9f;
		}
	}

	/// <summary>
	/// Also updates groundUp from the hit normal even for parkour-tagged ground.
	/// </summary>
	private float UpdateGround(Vector3 startPos)
	{
		Vector3 startCast = startPos;
		startCast.y = startCast.y + 0.8f;
		// Does the ray intersect any objects excluding the player layer
		Ray ray = new Ray(startCast, new Vector3(0, -1, 0));
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit, 5.0f, cullingMask))
		{
			groundUp = hit.normal;
			if (!hit.collider.CompareTag("ParkourEnabled"))
			{
				return hit.collider.bounds.size.magnitude;
			}
		}

		return 0.0f;
	}

    /// <summary>
    /// Lunge speeds for UpdateHitUrn: speedWhileStanding eases toward 0.7 during HitUrn and returns
    /// to 0 after.
    /// </summary>
    private float speedWhileSliding = 8.0f;
    private float speedWhileStanding = 0;

	/// <summary>
	/// Points the hero along the camera's horizontal forward, then decides whether an idle hero may
	/// switch to Moving.
	/// </summary>
	private void StartRun()
	{
		PlayerStatus.GetInstance().CurrentSpeed = PlayerStatus.GetInstance().MaxWalkingSpeed;
		Vector3 tempForw = DorteVan.GameCamera.camera.transform.forward;
		tempForw.y = 0;
		transform.forward = _targetForward = tempForw.normalized;

		if (PlayerStatus.GetInstance().Status == StatusEnum.Idle)
		{
			Vector3 forw = MouseOrbit.GetInstance().transform.forward;
			forw.y = 0.0f;

			// Low probe (0.5 and 0.6 heights) 2 units along the orbit camera's forward; the result
			// is accepted only if the hit is parkour-tagged.
			RaycastHit[] hits = CollisionDetection(forw, 2.0f, 0.5f, 0.6f);
			bool free = hits != null ? true : false;
			if (hits != null)
			{
				for (int i = 0; i < hits.Length && i < 1; ++i)
				{
					if (!hits[i].transform.CompareTag(PARKOUR_ENABLED_STRING))
					{
						free = false;
					}
				}
			}

			// Moving starts when the probe result is accepted or the march visibility equals 6;
			// otherwise the hero stays Idle while facing the new direction.
			if (free || playerColliderMarch.visibility == 6)
			{
				MouseOrbit.GetInstance().RemoveCameraOverride();
				PlayerStatus.GetInstance().Status = StatusEnum.Moving;
			}
		}
	}
	
	/// <summary>
	/// Avoides the collisions. Raycasts from the character
	/// to detect any nearby collision and calculates a 
	/// new direction for the character, influincing the _targetForward variable.
	/// </summary>
	private void AvoidCollisions()
	{
		// Projects the facing onto the ground plane, so the probe directions follow the slope.
		Vector3 right = Vector3.Cross(groundUp, transform.forward);
		Vector3 rel = Vector3.Cross(right, groundUp);

		// The diagonal probes lean half a side vector outward and tilt 0.3 up to clear small
		// bumps.
		Vector3 rightD = (rel + Vector3.Cross(rel, Vector3.up) * 0.5f + Vector3.up * 0.3f).normalized;
		Vector3 leftD = (rel - Vector3.Cross(rel, Vector3.up) * 0.5f + Vector3.up * 0.3f).normalized;
		Vector3 forwardD = (rel + Vector3.up * 0.3f).normalized;
		Vector3 castOrigin = transform.position + Vector3.up * 1.0f;

		Vector3 tempForward = _targetForward;
		RaycastHit hit;
		bool hitThis = false;
		// A non-parkour obstacle within stopDistanceForward ahead stops the run outright.
		if (Physics.Raycast(castOrigin, forwardD, out hit, stopDistanceForward, cullingMask))
		{
			if (!hit.transform.CompareTag(PARKOUR_ENABLED_STRING))
			{
				Messenger.Invoke (Messenger.MessageType.PLAYER_STOP);
				return;
			}
		}

		if (Physics.Raycast(castOrigin, rightD, out hit, 2.0f, cullingMask))
		{
			if (!hit.transform.CompareTag(PARKOUR_ENABLED_STRING))
			{
				// Side hits push the heading away, harder when closer: at 0.5 units with force 3
				// the opposite diagonal is added 6 times.
				tempForward += leftD / hit.distance * avoidanceForce;
				hitThis = true;
			}
		}
		
		if (Physics.Raycast(castOrigin, leftD, out hit, 2.0f, cullingMask))
		{
			if (!hit.transform.CompareTag(PARKOUR_ENABLED_STRING))
			{
				tempForward += rightD / hit.distance * avoidanceForce;
				hitThis = true;
			}
		}
		if (hitThis)
		{
			tempForward.y = 0;
			tempForward.Normalize();
			// Turns toward the avoided heading at dt*turnSpeed and makes it the new target, so
			// HandleInput does not steer back.
			transform.forward = Vector3.Lerp(transform.forward, tempForward, Time.deltaTime * turnSpeed);
			_targetForward = transform.forward;
		}
	}
}
