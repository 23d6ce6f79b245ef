/*
 * Moves the player character through a CharacterController, steering by horizontal touch drags.
 * Messenger events for drags, touch releases, stop requests and idle-after-click change the shared
 * PlayerStatus speed and status and the private targetForward. Update measures ground speed and,
 * in Press mode with speed above zero, puts TargetPosition one unit ahead. LateUpdate moves toward
 * that target unless a forward ray hits something, eases the facing toward targetForward and
 * refreshes the camera. Listeners are added first in Start and re-added in OnEnable only after
 * Start has run, so the first enable doesn't add them twice.
 */
using UnityEngine;
using DorteVan;
using Seltalio;
using Seltalio.data;

/// <summary>
/// Awake keeps the first instance as the singleton. A later instance destroys only this component,
/// not its GameObject.
/// </summary>
public class LiliMovment : SingletonMono<LiliMovment> 
{
	/// <summary>
	/// The point the character heads for. LateUpdate moves along the normalized direction to it,
	/// and UpdateMovment turns toward it.
	/// </summary>
	public Vector3 TargetPosition;
	/// <summary>
	/// Seconds loaded into _MovingTimeCounter on a stop or when all touches are released. With 0,
	/// the next UpdateMovment call is already inside the (-1, 0] window and restores the maximum
	/// speeds at once.
	/// </summary>
	public float TimeToMoveWhenAllTouchesReleased = 0;
	
	/// <summary>
	/// Set to 0.1 by IdleAfterTriggerClick and counted down with TimeHandler time in Update.
	/// </summary>
	float _IdleTime;
	private Transform _localTransform;
	private Transform localTransform 
	{
		get 
		{
			if(_localTransform == null)
			{
				_localTransform = transform;
			}
			return _localTransform;
		}
	}
	/// <summary>
	/// Set when a release starts movement from a standstill. While it is true, UpdateMovment holds
	/// MaxRunningSpeed, and a second release stops the character.
	/// </summary>
	private bool _Running;
	private MouseOrbit _MouseOrbit;
	public GameObject RunningToObject;
	
	private LazyAnimationList _lzAnim;
	private LazyAnimationList lzAnim 
	{
		get 
		{
			if(_lzAnim == null)
			{
				_lzAnim = gameObject.GetComponent<LazyAnimationList>();
			}
			return _lzAnim;
		}
	}
	
	public CharacterController CharControll;
	/// <summary>
	/// The last frame's position, used to derive the horizontal speed. StopMessage,
	/// SetPositionRotation and the cinematic and combat frames reset it, so the next sample starts
	/// from the current spot.
	/// </summary>
	private Vector3 _prevPosition = Vector3.zero;
	/// <summary>
	/// -1 means inactive. A positive value counts down in UpdateMovment, and the pass through (-1,
	/// 0] restores the maximum speeds once and sets it back to -1.
	/// </summary>
	private float _MovingTimeCounter = -1;
	/// <summary>
	/// The obstacle rays are tested only on the frame where this exceeds 5, after which it resets
	/// to 0, so they run every sixth LateUpdate.
	/// </summary>
	private int _RaycastFrameCounter = 0;
	private bool _listenersStarted = false;
	/// <summary>
	/// The facing wanted in Press mode. Drags rotate it about Y, and LateUpdate lerps
	/// transform.forward toward it. It starts along +X.
	/// </summary>
	private Vector3 targetForward = new Vector3(1, 0, 0);
	
	void Awake() 
	{
		if (SingletonMono<LiliMovment>._instance != null)
		{
			DestroyImmediate(this);
		}
		else
		{
			SingletonMono<LiliMovment>._instance = this;
		}
	}
	
	private void Start () 
	{
		Messenger<Vector2, Vector2>.AddListener(Messenger.MessageType.DELTA_POSITION, DeltaPositionMessage);
		Messenger.AddListener(Messenger.MessageType.PLAYER_STOP, StopMessage);
		Messenger.AddListener(Messenger.MessageType.ALL_TOUCHES_RELEASED, AllToucesReleased);

		Messenger<Vector2>.AddListener(Messenger.MessageType.TOUCH_RELEASED, TouchReleasedMessage);
		Messenger.AddListener(Messenger.MessageType.IDLE_AFTER_CLICK, IdleAfterTriggerClick);
		
		CharControll = GetComponent<CharacterController>();
		_MouseOrbit = GameCamera.gameObject.GetComponent<MouseOrbit>();
		// Lets later OnEnable calls re-add the listeners that OnDisable removed.
		_listenersStarted = true;
	}
	
	private void OnEnable()
	{
		if (!_listenersStarted)
			return;
		Messenger<Vector2, Vector2>.AddListener(Messenger.MessageType.DELTA_POSITION, DeltaPositionMessage);
		Messenger.AddListener(Messenger.MessageType.PLAYER_STOP, StopMessage);
		Messenger.AddListener(Messenger.MessageType.ALL_TOUCHES_RELEASED, AllToucesReleased);
		Messenger<Vector2>.AddListener(Messenger.MessageType.TOUCH_RELEASED, TouchReleasedMessage);
	}
	
	private void OnDisable()
	{
		Messenger<Vector2, Vector2>.RemoveListener(Messenger.MessageType.DELTA_POSITION, DeltaPositionMessage);
		Messenger.RemoveListener(Messenger.MessageType.PLAYER_STOP, StopMessage);
		Messenger.RemoveListener(Messenger.MessageType.ALL_TOUCHES_RELEASED, AllToucesReleased);

		Messenger<Vector2>.RemoveListener(Messenger.MessageType.TOUCH_RELEASED, TouchReleasedMessage);
	}
	
	private void Update () 
	{
		if (TimeHandler.GetInstance().isPause)
			return;
		
		// In cinematics and combat the reported speed is zero, but the position is still recorded
		// so that measuring resumes cleanly.
		if (PlayerStatus.GetInstance().Status == StatusEnum.Cinematic || PlayerStatus.GetInstance().Status == StatusEnum.Combat)
		{
			_prevPosition = localTransform.transform.position;
			PlayerStatus.GetInstance().CurrentDeltaSpeed = 0;
			return;
		}

		// Only horizontal movement counts, divided by Unity's Time.deltaTime rather than
		// TimeHandler's. For example, 0.1 units in a 0.02 s frame gives 5.
		Vector3 delta = localTransform.transform.position - _prevPosition;
		delta.y = 0;
		
		PlayerStatus.GetInstance().CurrentDeltaSpeed =  delta.magnitude / Time.deltaTime;

		_prevPosition = localTransform.transform.position;
		
		if (localTransform.position.y < -10)
		{
			Hero.TeleportToNearestWaypoint();
		}
		
		// Each frame this countdown is positive, speed is zeroed, running is cleared and
		// SET_PLAYER_STATUS Idle is broadcast.
		if (_IdleTime > 0)
		{
			_IdleTime -= TimeHandler.GetInstance().DeltaTime;
			PlayerStatus.GetInstance().CurrentSpeed = 0;
			_Running = false;
			Messenger<StatusEnum>.Invoke(Messenger.MessageType.SET_PLAYER_STATUS, StatusEnum.Idle);
		}

		// The target always lies one horizontal unit along the current facing, so the turn in
		// UpdateMovment only levels the rotation. Steering itself comes from targetForward in
		// LateUpdate.
		if (PlayerStatus.GetInstance().WalkingMode == WalkingModeEnum.Press && PlayerStatus.GetInstance().CurrentSpeed > 0f)
		{
			TargetPosition = localTransform.position +
				new Vector3(transform.forward.x, 0, transform.forward.z).normalized;
			UpdateMovment();
		}

		// A frame that ends with zero speed outside combat falls back to Idle, which also makes
		// DeltaPositionMessage ignore drags.
		if (PlayerStatus.GetInstance().CurrentSpeed == 0 && PlayerStatus.GetInstance().Status != StatusEnum.Combat)
		{
			 PlayerStatus.GetInstance().Status = StatusEnum.Idle;
		}

	}
	
	/// <summary>
	/// Applies the speed-timer and running rules, then sets the status to Moving and slerps the
	/// rotation toward TargetPosition. It is called only from Update.
	/// </summary>
	private void UpdateMovment()
	{
		if (_MovingTimeCounter > 0)
		{
			_MovingTimeCounter -= TimeHandler.GetInstance().DeltaTime;
			// In the countdown's last half second, speed above MaxWalkingSpeed eases toward it.
			// With a delta of 0.02, each frame closes 6% of the gap.
			if(PlayerStatus.GetInstance().CurrentSpeed > PlayerStatus.GetInstance().MaxWalkingSpeed && _MovingTimeCounter < 0.5f)
			{
				PlayerStatus.GetInstance().CurrentSpeed = Mathf.Lerp(PlayerStatus.GetInstance().CurrentSpeed, PlayerStatus.GetInstance().MaxWalkingSpeed, TimeHandler.GetInstance().DeltaTime * 3.0f);
			}
		}
		
		if (_MovingTimeCounter <= 0 && _MovingTimeCounter > - 1)
		{
			PlayerStatus.GetInstance().CurrentSpeed = PlayerStatus.GetInstance().MaxCurrentSpeed;
			PlayerStatus.GetInstance().CurrentRotationSpeed = PlayerStatus.GetInstance().MaxRotationSpeed;
			_MovingTimeCounter = -1;
		}
		
		// This runs after the ease-down, so while _Running is set the speed stays at
		// MaxRunningSpeed.
		if (_Running)
		{
			PlayerStatus.GetInstance().CurrentSpeed = PlayerStatus.GetInstance().MaxRunningSpeed;
		}
		
		SingletonMono<MouseOrbit>.GetInstance().RemoveCameraOverride();
		
		PlayerStatus.GetInstance().Status = StatusEnum.Moving;
		// The distance guard keeps LookRotation from getting a near-zero direction.
		if (Vector3.Distance(TargetPosition, localTransform.position) > 0.1f)
		{
			Quaternion targetRotation =  Quaternion.LookRotation(TargetPosition - localTransform.position, Vector3.up);
			localTransform.rotation = Quaternion.Slerp(localTransform.rotation, targetRotation, TimeHandler.GetInstance().DeltaTime * PlayerStatus.GetInstance().CurrentRotationSpeed);
		}
	}
	
	private void LateUpdate () 
	{
		if (PlayerStatus.GetInstance().Status == StatusEnum.Cinematic)
		{
			return;			
		}
		
		// Any disabling of the controller elsewhere lasts only until the next non-cinematic
		// LateUpdate.
		if (!CharControll.enabled)
		{
			CharControll.enabled = true;
		}
		
		if (PlayerStatus.GetInstance().Status == StatusEnum.Combat)
		{
			// In combat the target follows the current facing, so steering resumes from there
			// afterward.
			targetForward = transform.forward;
			
			Vector3 moveVector = Vector3.zero;
			moveVector.y = -1 * TimeHandler.GetInstance().DeltaTime * 10;
		}
		else
		{
			_RaycastFrameCounter++;
			RaycastHit hit;
			// The rays start one unit above the position on layers 0, 7, 8 and 31. The
			// straight-ahead ray reaches 1 unit and the two 45° diagonals reach 1.3 units.
			int layerMask = (1 << 0) | (1 << 7) | (1 << 8) | (1 << 31);
			Ray cc = new Ray(localTransform.position + new Vector3(0, 1, 0), localTransform.forward);
			Ray cc2 = new Ray(localTransform.position + new Vector3(0, 1, 0), localTransform.forward + localTransform.right);
			Ray cc3 = new Ray(localTransform.position + new Vector3(0, 1, 0), localTransform.forward - localTransform.right);
			// A hit broadcasts PLAYER_STOP instead of moving on that frame. StopMessage here and
			// the one in TapWalkRun both receive it.
			if (_RaycastFrameCounter > 5 && 
				(Physics.Raycast(cc, out hit, 1f, layerMask) || 
					Physics.Raycast(cc2, out hit, 1.3f, layerMask) || 
						Physics.Raycast(cc3, out hit, 1.3f, layerMask)))
			{
				Messenger.Invoke(Messenger.MessageType.PLAYER_STOP);
			}
			else
			{
				// Distance sets only the heading here. When the target coincides with the
				// position, the normalized vector is zero and only the downward step applies.
				Vector3 DirectionMovement = TargetPosition - localTransform.position;
				DirectionMovement = DirectionMovement.normalized;
				
				float currentSpeed = PlayerStatus.GetInstance().CurrentSpeed;
				// While runStart plays, speed grows with the square of the clip's progress.
				// Halfway through the clip, it is 0.25 × MaxRunningSpeed.
				if (lzAnim.IsPlaying("runStart")) {
					float t = lzAnim["runStart"].time / lzAnim["runStart"].length;
					currentSpeed = PlayerStatus.GetInstance().MaxRunningSpeed * (t * t);
				}
				
				Vector3 moveVector = DirectionMovement * TimeHandler.GetInstance().DeltaTime * currentSpeed;
				// Adds a constant downward step of 10 units per second.
				moveVector.y = -1 * TimeHandler.GetInstance().DeltaTime * 10;
			
				CharControll.Move(moveVector);
			}
			
			if (_RaycastFrameCounter > 5)
			{
				_RaycastFrameCounter = 0;
			}
			if (PlayerStatus.GetInstance().WalkingMode == WalkingModeEnum.Press)
			{
				// Each frame closes 12 × Time.deltaTime of the gap to targetForward, which is 20%
				// at 60 fps.
				transform.forward = Vector3.Lerp(transform.forward, targetForward, Time.deltaTime * 12.0f);
			}		
		}
		
		// The camera updates after the movement. In combat it updates only while the orbit is
		// resetting from combat.
		if(PlayerStatus.GetInstance().Status != StatusEnum.Combat || GameCamera.instance.GetMouseOrbit().IsResetingFromCombat())
		{
			GameCamera.instance.GetMouseOrbit().UpdateCamera();
		}
	}
	
	/// <summary>
	/// Ignored in cinematics and combat. If RunningToObject is set, this call only clears it.
	/// Otherwise it zeroes speed, arms _MovingTimeCounter and sets Idle.
	/// </summary>
	private void StopMessage()
	{
		if (PlayerStatus.GetInstance().Status == StatusEnum.Cinematic)
			return;
		
		if (PlayerStatus.GetInstance().Status == StatusEnum.Combat)
			return;
		
		if (RunningToObject != null)
		{
			RunningToObject = null;
			return;
		}
		_MovingTimeCounter = TimeToMoveWhenAllTouchesReleased;
		PlayerStatus.GetInstance().CurrentSpeed = 0;
		Messenger<StatusEnum>.Invoke(Messenger.MessageType.SET_PLAYER_STATUS, StatusEnum.Idle);
		PlayerStatus.GetInstance().Status = StatusEnum.Idle;
		_prevPosition = localTransform.transform.position;
	}

	/// <summary>
	/// Turns targetForward only while moving in Press mode outside combat. speedModifier is
	/// |dx|/width, capped at width × 0.24414062, then multiplied by width × 0.1171875. For width
	/// 1024 and dx 10, that gives 0.009765625 × 120 ≈ 1.17, which is times deltaTime for RotateY.
	/// </summary>
	private void DeltaPositionMessage(Vector2 aDirection, Vector2 aPosition)
	{
		if (PlayerStatus.GetInstance().Status == StatusEnum.Cinematic)
			return;

		if(_MouseOrbit.IsResetingFromCombat())
		{
			return;
		}


		if (PlayerStatus.GetInstance().Status == StatusEnum.Idle ||
			PlayerStatus.GetInstance().WalkingMode != WalkingModeEnum.Press || 
			PlayerStatus.GetInstance().Status == StatusEnum.Combat)
			return;
		
		float speedModifier = Mathf.Abs(aDirection.x) / Screen.width;
		if (speedModifier > Screen.width * 0.24414062f)
		{
			speedModifier = Screen.width * 0.24414062f;
		}
		speedModifier = speedModifier * Screen.width * 0.1171875f;
		
		// Drags within ±0.01 cause no turn.
		if(aDirection.x > 0.01)
		{
			targetForward = targetForward.RotateY((Time.deltaTime * speedModifier));
		}
		else if(aDirection.x < -0.01)
		{
			targetForward = targetForward.RotateY(-(Time.deltaTime * speedModifier));
		}
	}
	
	
	
	/// <summary>
	/// A release toggles movement. From a standstill it starts a run facing the camera; while
	/// running it stops.
	/// </summary>
	private void TouchReleasedMessage(Vector2 aScreenPos)
	{		
		if (PlayerStatus.GetInstance().Status == StatusEnum.Cinematic)
			return;

		if(_MouseOrbit.IsResetingFromCombat())
		{
			return;
		}
		
		if(!UIController.instance.TouchMayBeAvailable())
		{
			return;
		}
		
		if (PlayerStatus.GetInstance().Status == StatusEnum.Combat || PlayerStatus.GetInstance().Status == StatusEnum.Cinematic)
			return;
			
		// Syncing targetForward with the new facing keeps LateUpdate from turning it back.
		// runStart drives the speed ramp in LateUpdate.
		if (PlayerStatus.GetInstance().CurrentSpeed == 0)
		{
			PlayerStatus.GetInstance().CurrentSpeed = PlayerStatus.GetInstance().MaxWalkingSpeed;
			_Running = true;
			
			Vector3 forward = GameCamera.camera.transform.forward;
			forward.y = 0;
			localTransform.LookAt(localTransform.position + forward.normalized);
			targetForward = localTransform.forward;
			GetComponent<CharacterAnimationHandler>().RunStart();
		}
		else if (PlayerStatus.GetInstance().CurrentSpeed > 0 && _Running)
		{
			// PLAYER_STOP reaches StopMessage, which sets Idle. Then the status is set to Moving
			// below, and Update returns it to Idle on the next frame because speed is zero.
			_Running = false;
			PlayerStatus.GetInstance().CurrentSpeed = 0;
			Messenger.Invoke(Messenger.MessageType.PLAYER_STOP);
		}
		
		SingletonMono<MouseOrbit>.GetInstance().RemoveCameraOverride();
		
		PlayerStatus.GetInstance().Status = StatusEnum.Moving;
	}
	
	/// <summary>
	/// Arms the speed countdown once every touch has lifted, unless the camera is resetting from
	/// combat.
	/// </summary>
	private void AllToucesReleased()
	{
		if(_MouseOrbit.IsResetingFromCombat())
		{
			return;
		}
		
		_MovingTimeCounter = TimeToMoveWhenAllTouchesReleased;
	}
	
	private void IdleAfterTriggerClick()
	{
		_IdleTime = 0.1f;
	}
	
	public void ResetTargetForward()
	{
		targetForward = transform.forward;	
	}
	
	public void SetRunning()
	{
		// Starts a run like a release from a standstill, but without turning or playing runStart.
		PlayerStatus.GetInstance().CurrentSpeed = PlayerStatus.GetInstance().MaxWalkingSpeed;
		_Running = true;
	}
	
	public void SetForward(Vector3 aForward)
	{
		// Setting the facing and the target together leaves nothing for LateUpdate's lerp to
		// correct.
		transform.forward = aForward;
		targetForward = transform.forward;
	}
	
	public void SetForwardTarget(Vector3 aForward)
	{
		// Changes only the target. In Press mode the facing eases toward it in LateUpdate.
		targetForward = aForward;
	}
	
	public void SetPositionRotation(Vector3 position, Quaternion rotation)
	{
		lzAnim.StopAll();
		
		// Syncing the previous position keeps the jump from being counted as speed in Update.
		_prevPosition = position;
		
		transform.position = position;
		transform.rotation = Hero.ToUprightRotation(rotation);
		SetForward(transform.forward);
	}
}
