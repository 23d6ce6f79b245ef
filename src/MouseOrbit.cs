/*
 * Third-person orbit camera for the hero. It keeps a yaw (x) and a pitch (y) that ease toward
 * target angles set by DELTA_POSITION drag messages, and each UpdateCamera call places the camera
 * at the current distance from Target along that rotation. A frame runs through rotation easing,
 * recentering behind the moving hero, the blend back from the combat camera, corner ray casts that
 * pull the camera in, and hiding the hero when the camera gets too close. Distance and offsets
 * blend toward idle or running presets according to the player status. Start must run before
 * UpdateCamera, because it assigns Target and seeds the angles.
 */
#define DEBUG_LEVEL_1
using UnityEngine;
using DorteVan;

public class MouseOrbit : SingletonMono<MouseOrbit>
{
	private Transform Target;

	/// <summary>
	/// Resting distance that _CurrentDistance eases toward. It blends toward IdleDistance or
	/// RunningDistance by status and also sets the collision-free central destination.
	/// </summary>
	private float OriginalDistance;

	/// <summary>
	/// Eased toward CameraOffsetTarget at three times the TimeHandler delta per UpdateCamera call.
	/// </summary>
	private Vector2 CameraOffset = new Vector3(0, 0, 0);
	[HideInInspector]
	public Vector2 CameraOffsetTarget = new Vector2(0, 1.5f);

	public float RotationSpeedX = 10.0f;
	public float RotationSpeedY = 12.0f;
	/// <summary>
	/// Pitch bounds in degrees for drag input on flat ground. While IsRunningUpHill is set,
	/// UpHillMinLimitY replaces the lower bound.
	/// </summary>
	public float MinLimitY = -15f;
	public float MaxLimitY = 35f;
	public float UpHillMinLimitY = 0f;
	public bool IsRunningUpHill = false;

	/// <summary>
	/// Seconds that _CounterToRestore must exceed before the camera recenters behind a hero in the
	/// Moving status.
	/// </summary>
	public float TimeToResetCamera = 0.5f;
	/// <summary>
	/// Pitch in degrees that InstantCameraReset and HandleCameraReset aim for.
	/// </summary>
	public float DefaultY = 23.1f;

	private float _CameraResetSpeed = 0f;
	private float _CurrentDistance;
	/// <summary>
	/// Target yaw and pitch. HandleCameraRotationDirectionSwitch eases x and y toward them.
	/// </summary>
	public float _TargetX;
	private float _TargetY;

	/// <summary>
	/// Current yaw (x) and pitch (y) in degrees, always applied as Quaternion.Euler(y, x, 0).
	/// </summary>
	private float x = -4f;
	private float y = 27f;

	public void InstantCameraPositionReset()
	{
		// Snaps the camera to the idle framing at the current x/y with no easing. Setting
		// _CounterToRestore to TimeToResetCamera means the next HandleCameraReset call already
		// passes the threshold, so recentering starts at once if the hero is moving.
		if (transform == null || Target == null) {
			return;
		}
		
		Quaternion orbitRotation = Quaternion.Euler(y, x, 0);
		
		_CurrentDistance = IdleDistance;
		OriginalDistance = IdleDistance;
		CameraOffset = CameraOffsetTarget;
		_CounterToRestore = TimeToResetCamera;
		_CounterToRestoreY = 1.0f;
		
		OffsetCenter = OffsetCenterIdle;
		
		
		transform.rotation = orbitRotation;
		// Rotating (0,0,-IdleDistance) places the camera IdleDistance behind the view direction.
		// For example, with x = y = 0 and IdleDistance 20 it sits 20 units along -Z from Target,
		// then is raised by the center offset and shifted along Target.right.
		Vector3 cameraOriginalPos = 
			transform.rotation * new Vector3(
				0.0f,
				0.0f,
				-IdleDistance) + 
			Target.position + 
			new Vector3(
				0.0f,
				OffsetCenterIdle.y,
				0.0f) +
			Target.right * OffsetCenterIdle.x;
		transform.position = cameraOriginalPos;
		
		// The look point is measured from the camera, not from the hero. The camera faces
		// Target.forward, tilted by the idle look offsets.
		_lookAtPosition = transform.position + Target.forward + new Vector3(0, 1f, 0) * OffsetLookAtIdle.y
			+ Target.right * OffsetLookAtIdle.x;
		transform.LookAt(_lookAtPosition);
	}


	public void InstantCameraReset()
	{
		// Aligns current and target yaw with the hero's yaw and sets pitch to DefaultY without
		// moving the camera. Reading eulerAngles back gives values in 0..360, so a pitch of -10
		// would come back as 350.
		if (Target == null || Target.gameObject == null) {
			return;
		}

		GameObject characterDefinition = Target.gameObject;

		Quaternion rotation = characterDefinition.transform.rotation;
		rotation.eulerAngles = new Vector3(DefaultY, rotation.eulerAngles.y, rotation.eulerAngles.z);

		Quaternion orbitRotation = rotation;
		
		x = orbitRotation.eulerAngles.y;
		_TargetX = x;
		y = orbitRotation.eulerAngles.x;
		_TargetY = y;
	}

	public void OverrideCameraPosAndRot(UnityEngine.Vector3 newPosition, UnityEngine.Vector3 newRotation, bool isEulerAngles = true)
	{
		// Position comes first because OverrideCameraPosition writes a rotation from x/y, which
		// OverrideCameraRotation then replaces.
		OverrideCameraPosition(newPosition);
		OverrideCameraRotation(newRotation, isEulerAngles);
	}

	public void OverrideCameraPosition(UnityEngine.Vector3 newPosition)
	{
		// The flag is raised before the null check. UpdateCamera stops moving the camera even when
		// this returns early.
		_overrideCamera = true;
		if (transform == null || Target == null) {
			return;
		}

		Quaternion orbitRotation = Quaternion.Euler(y, x, 0);

		// The distance from the LiMov2 instance to the new position becomes both the current and
		// the resting distance, so orbiting later keeps that range.
		float dist = (newPosition-LiMov2.GetInstance().transform.position).magnitude;
		_CurrentDistance = dist;
		OriginalDistance = dist;
		CameraOffset = CameraOffsetTarget;
		_CounterToRestore = TimeToResetCamera;
		_CounterToRestoreY = 1.0f;

		OffsetCenter = OffsetCenterIdle;


		transform.rotation = orbitRotation;
		Vector3 cameraOriginalPos = newPosition;
			
		transform.position = cameraOriginalPos;
	}
	/// <summary>
	/// With isEulerAngles true, newRotation is a set of Euler angles. With false, it is a world
	/// point the camera turns to face.
	/// </summary>
	public void OverrideCameraRotation(Vector3 newRotation, bool isEulerAngles = true)
	{
		_overrideCamera = true;

		Quaternion orbitRotation;

		if(isEulerAngles){


		GameObject characterDefinition = Target.gameObject;

		Quaternion rotation = characterDefinition.transform.rotation;
		rotation.eulerAngles = newRotation;

		orbitRotation = rotation;

		} else {
		transform.LookAt(newRotation);
			orbitRotation = transform.rotation;

			}
		if (Target == null || Target.gameObject == null) {
			return;
		}


		// Splits the rotation back into yaw and pitch so that later orbiting resumes from this
		// view. Roll is dropped.
		x = orbitRotation.eulerAngles.y;
		_TargetX = x;
		y = orbitRotation.eulerAngles.x;
		_TargetY = y;

		transform.rotation = orbitRotation;
	}
	public void RemoveCameraOverride(){
		_overrideCamera = false;
	}

	public void SetTargetX(float aXValue)
	{
		// Sets both values so the yaw jumps with no easing.
		_TargetX = aXValue;
		x = aXValue;
	}
	
	/// <summary>
	/// While true, UpdateCamera returns before moving anything. RemoveCameraOverride clears it, and
	/// so does a drag message that passes the combat-reset and pause checks.
	/// </summary>
	private bool _overrideCamera = false;

	public Vector3 OffsetLookAtIdle = new Vector3(0f, 0f, 0f);
	public Vector3 OffsetLookAtRunning = new Vector3(0f, 0f, 0f);
	public float IdleDistance = 20f;
	public float RunningDistance = 20f;
    public Vector3 OffsetCenterIdle = new Vector3(0, 0, 0);
	public Vector3 OffsetCenterRunning = new Vector3(0, 0, 0);
	
	
	
	public float FOVRunning = 60;
	public float FOVStanding = 60;

	public float TransitionOffsetRunningSpeed = 6;
	public float TransitionOffsetIdleSpeed = 6;
	/// <summary>
	/// Easing rate for x/y. DeltaPositionMessage raises it to MaxLerpRotationSpeed when the drag
	/// reverses and otherwise puts back OriginalLerpRotationSpeed.
	/// </summary>
	float LerpRotationSpeed = 7;
	float MaxLerpRotationSpeed = 10;
	private Vector3 OffsetLookAt = new Vector3(0, 0, 0);
	private Vector3 OffsetCenter = new Vector3(0, 0, 0);
	
	Vector3 _CurrentPos;
	Vector3 _PrePos;
	float _CurrentFOV;
	float _CurrentDisBo;

	Vector3 _lookAtPosition;

	Vector3 targetPosLastFrame = new Vector3(0, 0, 0);
	private float LookAtFocusObjectValue;

	/// <summary>
	/// Start and end pose of the blend out of combat. CopyValuesFromCombatCamera captures them and
	/// HandleResetingFromCombat interpolates between them.
	/// </summary>
	Vector3 _CameraResetTargetPosition;
	Vector3 _CameraResetStartPosition;
	Quaternion _CameraResetTargetQuaternion;
	Quaternion _CameraResetStartQuaternion;

	public bool InputIsActive = true;

	public float ResetSpeed = 5;
	public float MaxResetSpeed = 5;

	void Awake()
	{
		// Keeps the first instance. A later duplicate destroys only this component, not its
		// GameObject.
		if (SingletonMono<MouseOrbit>._instance != null) {
			DestroyImmediate(this);
			return;
		}
		
		SingletonMono<MouseOrbit>._instance = this;
	}

	private float CameraHandlingSpeed
	{
		get
		{
			// Callers clamp this to 1. Frames longer than 1/28 s (about 35.7 ms) therefore snap
			// fully to the target, and at 60 fps the factor is about 0.47.
			return Time.deltaTime * 28.0f;
		}
	}

	float OffsetFromChar = 0.01f;
	
	public void UpdateCamera()
	{
		// Per-frame step whose easing rates all scale with delta time. The Space and H keys are
		// read before the pause check, so they work while paused.
		if (transform == null) {
			return;
		}
		
		if (Input.GetKey(KeyCode.Space)) {
			CopyValuesFromCombatCamera();
		}
		
		if (Input.GetKey(KeyCode.H)) {
			InstantCameraReset();
		}


		
		if (TimeHandler.GetInstance().isPause) {
			return;
		}

		if (PlayerStatus.GetInstance().Status == StatusEnum.Cinematic) {
			return;
		}
		// The combat camera has control here. Only _PrePos keeps following the hero unless the
		// combat-exit blend is running.
		if (PlayerStatus.GetInstance().Status == StatusEnum.Combat && !ResetingFromCombat) {
			_PrePos = Target.position + OffsetCenter;
			//Lock camera on combat
			return;
		}
		
		if (_overrideCamera) {
			return;
		}
		
		if ((bool)Target) {
			HandleCameraRotationDirectionSwitch();
			
			HandleCameraReset();
			
			CameraOffset = Vector2.Lerp(CameraOffset, CameraOffsetTarget, TimeHandler.GetInstance().DeltaTime * 3.0f);

			//Basic camera stuff
			if (ResetingFromCombat) {
				// The combat-exit blend runs only with no ActiveRift. With one, it ends at once
				// and normal orbiting resumes on the next frame.
				if(GameInterface.ActiveRift == null){
				HandleResetingFromCombat();
				} else {
						ResetingFromCombat = false;
					}
				_PrePos = Target.position;
			}
				else
			{
				
				Quaternion orbitRotation = Quaternion.Euler(y, x, 0);
				transform.rotation = orbitRotation;
				// Desired orbit position: _CurrentDistance behind the rotation, plus the center
				// offsets.
				Vector3 targetCameraPos =
					transform.rotation * new Vector3(
						0.0f,
						0.0f,
						-_CurrentDistance) +
					Target.position + 
						new Vector3(
						0.0f,
							1,
						0.0f) * OffsetCenter.y +
						transform.right * OffsetCenter.x;
				Vector3 lastCameraPos = transform.position;
				// Only height is smoothed here. The rate is max(0.5, CurrentDeltaSpeed) times
				// verticalStiffness: with the default 8 and a still hero that is 4, so at 60 fps
				// the height closes about 6.7% of the gap per frame.
				float lerpSpeed = Mathf.Max(0.5f,1f*PlayerStatus.GetInstance().CurrentDeltaSpeed) * verticalStiffness;
					targetCameraPos.y = Mathf.Lerp(lastCameraPos.y,targetCameraPos.y, Time.deltaTime*lerpSpeed);
			
			// The collision step makes the actual position write. It moves toward this target, or
			// toward a nearer hit point.
			HandleCameraCollisionSecondTry(targetCameraPos);
			
			// Aim is set after the move. With zero OffsetLookAt the camera keeps its current
			// forward and loses any roll.
			_lookAtPosition = transform.position + transform.forward + new Vector3(0, 1f, 0) * OffsetLookAt.y
				+ transform.right * OffsetLookAt.x;
			transform.LookAt(_lookAtPosition);
			}
			
			
			if (PlayerStatus.GetInstance().Status == StatusEnum.Idle)
			{
				float idleDistance = IdleDistance;
				Vector3 idleCenter = OffsetCenterIdle;
				Vector3 idleLookAt = OffsetLookAtIdle;
				
				OriginalDistance = Mathf.Lerp(OriginalDistance, idleDistance, Time.deltaTime * TransitionOffsetIdleSpeed);
				OffsetCenter = Vector3.Lerp(OffsetCenter, idleCenter, Time.deltaTime * TransitionOffsetIdleSpeed);
				OffsetLookAt = Vector3.Lerp(OffsetLookAt, idleLookAt, Time.deltaTime * TransitionOffsetIdleSpeed);
			}
			else if (PlayerStatus.GetInstance().Status == StatusEnum.Moving)
			{
				float runningDistance = RunningDistance;
				Vector3 targetCenter = OffsetCenterRunning;
				Vector3 targetLookAt = OffsetLookAtRunning;
				
				OriginalDistance = Mathf.Lerp(OriginalDistance, runningDistance, Time.deltaTime * TransitionOffsetRunningSpeed);
				OffsetCenter = Vector3.Lerp(OffsetCenter, targetCenter, Time.deltaTime * TransitionOffsetRunningSpeed);
				OffsetLookAt = Vector3.Lerp(OffsetLookAt, targetLookAt, Time.deltaTime * TransitionOffsetRunningSpeed);
			}
			else if (PlayerStatus.GetInstance().Status == StatusEnum.ANIMATION_EVENT)
			{
				// During animation events the distance eases to a third of RunningDistance, for
				// example 20 becomes about 6.67.
				float runningDistance = RunningDistance / 3;
				Vector3 targetCenter = OffsetCenterRunning;
				Vector3 targetLookAt = OffsetLookAtRunning;
				
				OriginalDistance = Mathf.Lerp(OriginalDistance, runningDistance, Time.deltaTime * TransitionOffsetRunningSpeed);
				OffsetCenter = Vector3.Lerp(OffsetCenter, targetCenter, Time.deltaTime * TransitionOffsetRunningSpeed);
				OffsetLookAt = Vector3.Lerp(OffsetLookAt, targetLookAt, Time.deltaTime * TransitionOffsetRunningSpeed);
			}
			
			_PrePos = Target.position;
			_CurrentFOV = DorteVan.GameCamera.camera.fieldOfView;
			_CurrentDisBo = OriginalDistance;
			
			_DeltaRotationOfCamera--;
		}
		
		
		// When running uphill, a target pitch outside [UpHillMinLimitY, MaxLimitY] is moved back by
		// RotationSpeedY degrees per second (12 with the default) until it is back in range.
		if(IsRunningUpHill){
			if (_TargetY < UpHillMinLimitY) {
				_TargetY += RotationSpeedY * Time.deltaTime;
			} else if (_TargetY > MaxLimitY) {
				_TargetY -= RotationSpeedY * Time.deltaTime;
			}
		}
		
	}

	void Start()
	{
		// Registers the message handlers and takes Target from the Seltalio hero model. Target is
		// used without a null check in most methods, so this must happen before UpdateCamera.
		if (GetComponent<Rigidbody>()) {
			GetComponent<Rigidbody>().freezeRotation = true;
		}

		Messenger<Vector2, Vector2>.AddListener(Messenger.MessageType.DELTA_POSITION, DeltaPositionMessage);
		
		Messenger.AddListener(Messenger.MessageType.RESET_CAMERA, ResetCameraMessage);

		Target = Seltalio.data.Hero.ingameModel.transform;
		
		_TargetX = x;
		_TargetY = y;
		OriginalLerpRotationSpeed = LerpRotationSpeed;
		
		// OriginalDistance is still 0 here. InstantCameraPositionReset below replaces both values
		// with IdleDistance.
		_CurrentDistance = OriginalDistance;
		
		_PrePos = Target.position + OffsetCenter;
		_CurrentFOV = DorteVan.GameCamera.camera.fieldOfView;
		_CurrentDisBo = OriginalDistance;
		
		//Reset camera to idle just in case
		InstantCameraReset();
		// InstantCameraReset goes first so that the snapped position uses the hero-aligned angles
		// instead of the initial -4/27.
		InstantCameraPositionReset();
	}

	void OnDestroy()
	{
		// Unsubscribing is skipped when UIController.stoppingFromEditor is set. The singleton slot
		// is cleared only if it still points at this instance.
		if (UIController.stoppingFromEditor) {
			return;
		}
		
		Messenger<Vector2, Vector2>.RemoveListener(Messenger.MessageType.DELTA_POSITION, DeltaPositionMessage);
		Messenger.RemoveListener(Messenger.MessageType.RESET_CAMERA, ResetCameraMessage);

		if (SingletonMono<MouseOrbit>._instance == this) {
			SingletonMono<MouseOrbit>._instance = null;
		}
	}

	public float verticalStiffness = 8;


	/// <summary>
	/// A ResetCameraMessage sets _ResetCamera and starts this timer at 0.7 s. Recentering is forced
	/// until the timer runs out.
	/// </summary>
	float _CameraResetTimer = 0;
	bool _ResetCamera = false;
	Vector2 _LastRotateMessageDirection = new Vector2();
	/// <summary>
	/// Time since the last vertical drag made during a dash. It blocks pitch recentering for one
	/// second after such a drag.
	/// </summary>
	private float _CounterToRestoreY;
	/// <summary>
	/// Time since the last yaw-carrying drag. Recentering waits until it passes TimeToResetCamera.
	/// </summary>
	private float _CounterToRestore = 0;
	private float _dynamicChestResetSpeed = 1f;
	private float _DeltaRotationOfCamera = 0f;
	
	public void HandleCameraReset()
	{
		Quaternion orbitRotation = Quaternion.Euler(y, x, 0);
		_CounterToRestore += TimeHandler.GetInstance().DeltaTime;
		_CounterToRestoreY += TimeHandler.GetInstance().DeltaTime;
		
		// && binds tighter than ||, so this means (Moving and timer past threshold) or a forced
		// reset.
		if (PlayerStatus.GetInstance().Status == StatusEnum.Moving && _CounterToRestore > TimeToResetCamera || _ResetCamera) {
			Quaternion rotation = Target.gameObject.transform.rotation;
			rotation.eulerAngles = new Vector3(DefaultY, rotation.eulerAngles.y, rotation.eulerAngles.z);
			
			// Reset speed ramps up from 0. With the defaults (5/5) at 60 fps the first frame gives
			// 0.42, so the first slerp step is only about 0.7% of the gap.
			_CameraResetSpeed = Mathf.Lerp(_CameraResetSpeed, MaxResetSpeed, TimeHandler.GetInstance().DeltaTime * ResetSpeed);
			
			orbitRotation = Quaternion.Slerp(orbitRotation, rotation, TimeHandler.GetInstance().DeltaTime * _CameraResetSpeed);
			
			
			
			// Writes x and _TargetX together so that rotation easing does not pull the yaw back.
			x = orbitRotation.eulerAngles.y;
			_TargetX = x;

			
			// Pitch follows too, unless the hero is dashing and made a vertical drag less than a
			// second ago.
			if (PlayerStatus.GetInstance().WalkingMode != WalkingMode.DASH || _CounterToRestoreY > 1.0f) {
				y = orbitRotation.eulerAngles.x;
				_TargetY = y;
			}
			
			
		} else {
			// Clears the speed so the next recentering ramps up again from zero.
			_CameraResetSpeed = 0f;
		}

		if (_ResetCamera) {
			_CameraResetTimer -= TimeHandler.GetInstance().DeltaTime;
			if (_CameraResetTimer <= 0) {
				_ResetCamera = false;
			}
		}
	}

	private float OriginalLerpRotationSpeed;
	bool ResetingFromCombat = false;
	float ResetingFromCombatTimer = 0;

	public void CopyValuesFromCombatCamera()
	{
		//Copy values for combat to here
		CombatCameraAction combatCamera = SingletonMono<CombatController>.GetInstance().GetComponent<CombatCameraAction>();



		// Takes the combat camera's angles and idle distance/center. It works out where the orbit
		// camera would stand and which rotation LookAt would give there, then sets the transform
		// back to where it was. Nothing moves visibly in between, and the 3-second blend is armed.
		_TargetX = combatCamera._x;
		_TargetY = combatCamera._y;

		x = combatCamera._x;
		y = combatCamera._y;
		
		
		ResetingFromCombat = true;
		OriginalDistance = IdleDistance;
		_CurrentDistance = IdleDistance;
		OriginalDistance = IdleDistance;

		 OffsetCenter = OffsetCenterIdle;
		
		Quaternion orbitRotation = Quaternion.Euler(y, x, 0);
		
		
		
		Vector3 targetCameraPos =
			orbitRotation * new Vector3(
				0.0f,
				0.0f,
				-_CurrentDistance) +
			Target.position + 
				new Vector3(
				0.0f,
					1,
				0.0f) * OffsetCenter.y +
				transform.right * OffsetCenter.x;
		
		_CameraResetTargetPosition = targetCameraPos;
		
		_CameraResetStartPosition = transform.position;
		_CameraResetStartQuaternion = transform.rotation;
		

		transform.rotation = orbitRotation;
				transform.position = targetCameraPos;
				
				
					
					
					
					transform.LookAt(transform.position + transform.forward + new Vector3(0, 1f, 0) * OffsetLookAt.y
									 + transform.right * OffsetLookAt.x);
				
				// Captured while the transform is at the target pose. The two lines after it put
				// the real pose back, so the blend starts from where the camera actually was.
				_CameraResetTargetQuaternion = transform.rotation;

				transform.rotation = _CameraResetStartQuaternion;
				transform.position = _CameraResetStartPosition;
				
				ResetingFromCombatTimer = 0;
	}
	
	public AnimationCurve CombatToExplorationCurve = AnimationCurve.EaseInOut(0.0f,0.0f,1.0f,1.0f);

	public void NewCombat(){
		// Cancels the exit blend, so UpdateCamera's combat branch locks the camera again.
		ResetingFromCombat = false;
	}

	void HandleResetingFromCombat()
	{
		//this is the middle of the process camera will move closer to idle values
			float time = 3;
			// Progress over 3 seconds. For example, at 1.5 s lerpTime is 0.5 and the default
			// ease-in-out curve gives 0.5. Lerp clamps past the end.
			float lerpTime = ResetingFromCombatTimer / time;
		float combatTransitionValue = CombatToExplorationCurve.Evaluate(lerpTime);

		transform.position = Vector3.Lerp(_CameraResetStartPosition,_CameraResetTargetPosition,combatTransitionValue);

		transform.rotation = Quaternion.Lerp(_CameraResetStartQuaternion,_CameraResetTargetQuaternion,combatTransitionValue);
		
		// Advances with Time.deltaTime, not TimeHandler's delta.
		ResetingFromCombatTimer += Time.deltaTime;
		if (ResetingFromCombatTimer >= time) {
			ResetingFromCombat = false;
		}
	}

	/// <summary>
	/// Picks one viewport corner per frame in turn. While TimeSinceCollision is under 5 s (within
	/// five seconds of the last hit, and at startup), all four corners are cast every frame.
	/// </summary>
	int _RayCastTurn = 0;
	float TimeSinceCollision = 0.0f;
	private void HandleCameraCollisionSecondTry(Vector3 aOriginalNoCollisionPosition)
	{
		TimeSinceCollision += TimeHandler.GetInstance().DeltaTime;
		Vector3 newTargetPosition = transform.position;
		
		//The position of the camera if there were no collisions
		
		
		Vector3 camCentralDestination = transform.rotation * new Vector3( 
				0.0f, 
				0.0f, 
				-OriginalDistance) + 
			Target.position + 
			new Vector3(
				0.0f, 
				1, 
				0.0f) * OffsetCenter.y 
				+ transform.right * OffsetCenter.x;
		
		int layerMask = 67223809;
		
		bool foundCollision = false;
		// Passed by ref through the corner checks, so the nearest hit across all corners wins.
		float closestDist = 9999999.0f;
		
		if (_RayCastTurn == 0 || TimeSinceCollision < 5)
		{
			if (CheckCameraCornerCollision(1,1,ref newTargetPosition,ref closestDist,ref foundCollision,layerMask))
			{
				TimeSinceCollision =0;
			}
		}
		
		if (_RayCastTurn == 1 || TimeSinceCollision < 5)
		{
			if (CheckCameraCornerCollision(0,1,ref newTargetPosition,ref closestDist,ref foundCollision,layerMask))
			{
				TimeSinceCollision =0;
			}
		}

		if (_RayCastTurn == 2 || TimeSinceCollision < 5)
		{
			if (CheckCameraCornerCollision(1,0,ref newTargetPosition,ref closestDist,ref foundCollision,layerMask))
			{
				TimeSinceCollision =0;
			}
		}

		if (_RayCastTurn == 3 || TimeSinceCollision < 5)
		{
			if (CheckCameraCornerCollision(0,0,ref newTargetPosition,ref closestDist,ref foundCollision,layerMask))
			{
				TimeSinceCollision =0;
			}
		}
		_RayCastTurn ++;
		if (_RayCastTurn > 3) {
			_RayCastTurn = 0;
		}
		
		//Simple scroll lerp, slow at edges
		
		if (!InputManager.GetInstance.IsZoomed) {
			// When the target pitch is below -5 degrees, the camera eases in to 1.8 units.
			// Otherwise it returns to OriginalDistance, at a rate of three times the delta.
			if (_TargetY < -5) {
				_CurrentDistance = Mathf.Lerp(_CurrentDistance, 1.8f, TimeHandler.GetInstance().DeltaTime * 3);
			} else {
				_CurrentDistance = Mathf.Lerp(_CurrentDistance, OriginalDistance, TimeHandler.GetInstance().DeltaTime * 3);
			}
		} else {
			// log some error here 
			Debug.LogError("Zooming is not supported when in collision at the moment - Sam");
			
			if (_TargetY < -5) {
				_CurrentDistance = Mathf.Lerp(_CurrentDistance, 1.8f, TimeHandler.GetInstance().DeltaTime * 3);
			} else {
				_CurrentDistance = Mathf.Lerp(_CurrentDistance, OriginalDistance, TimeHandler.GetInstance().DeltaTime * 3);
			}
		}
		
		
		if (foundCollision) {
			// The factor is capped at 1 so a long frame cannot overshoot the target.
			transform.position = Vector3.Lerp(transform.position, newTargetPosition, Mathf.Min(CameraHandlingSpeed, 1));
		} else {//set back to normal
			transform.position = Vector3.Lerp(transform.position, aOriginalNoCollisionPosition, Mathf.Min(CameraHandlingSpeed, 1));
		}
		DisableCharacterIfClose();
		
	}

	private bool CheckCameraCornerCollision(float xValue, float yValue, ref Vector3 newTargetPosition, ref float closestDist, ref bool foundCollision, int layerMask)
	{
		// xValue/yValue pick a viewport corner (0 or 1) on the near plane of
		// DorteVan.GameCamera.camera. The near-clip value comes from this object's own Camera.
		Vector3 viewportPos = DorteVan.GameCamera.camera.ViewportToWorldPoint(new Vector3(xValue, yValue, GetComponent<Camera>().nearClipPlane));
		
		Vector3 camFwd = DorteVan.GameCamera.camera.transform.forward;
		float distBetweenCamAndCharacter = _CurrentDistance - OffsetFromChar - GetComponent<Camera>().nearClipPlane;
		// The ray starts near the hero's center, shifted by the offset from the corner to the
		// camera center. It is cast backward along the view direction.
		Vector3 castSource = Target.position + OffsetCenter + (DorteVan.GameCamera.camera.transform.position - viewportPos) - camFwd * OffsetFromChar; //make camera smaller if closer than character distance
		Vector3 castTarget = Target.position + OffsetCenter - camFwd * OffsetFromChar;
		
		Debug.DrawLine(castSource - camFwd * distBetweenCamAndCharacter, castSource);
		
		Ray ray = new Ray(castSource, -camFwd);
		RaycastHit hitInfo;
		
		// No cast is made when the camera is closer than the near plane plus OffsetFromChar.
		if (distBetweenCamAndCharacter > 0 && Physics.Raycast(ray, out hitInfo, distBetweenCamAndCharacter, layerMask)) {
			float actualDist = hitInfo.distance - GetComponent<Camera>().nearClipPlane;
			
			if (actualDist < closestDist) {
				// The candidate sits on the center line from the hero, so a corner hit decides
				// only how far back the camera goes.
				newTargetPosition = castTarget - camFwd * (OffsetFromChar + actualDist);
				closestDist = actualDist;
			}
			foundCollision = true;
			Debug.DrawLine(ray.origin, ray.origin + ray.direction * Vector3.Distance(ray.origin, hitInfo.point), Color.red);
			return true;
		}
		return false;
	}

	private void DisableCharacterIfClose()
	{
		HeroGearIngameController heroIngameController = Seltalio.data.Hero.ingameController;
		// Logs an error and returns when the controller is missing.
		if (heroIngameController == null) {
			Log.Error("Hero.ingameController was null in MouseOrbit");
			
			return;
			}
		
		//The point on the characters body where the camera is closest
		Vector3 closestPoint = transform.position.GetClosestPoint(Target.position, Target.position + new Vector3(0, 2, 0));
		//The squared distance between the camera and the closest point
		float dist = (transform.position - closestPoint).sqrMagnitude;
		
		// Hides the hero when the squared distance is under (0.6 - 0.01)², which is 0.3481 (closer
		// than 0.59 units).
		heroIngameController.HideRenderers(dist < (0.6f - OffsetFromChar) *(0.6f - OffsetFromChar));
	}

	public void EnableCharacterInCombat()
	{
		HeroGearIngameController heroIngameController = Seltalio.data.Hero.ingameController;
		if (heroIngameController == null) {
			Log.Error("Hero.ingameController was null in MouseOrbit");
			
			return;
		}
		
		// Shows the hero whatever the distance.
		heroIngameController.HideRenderers(false);
	}


	void OnTriggerEnter(Collider other)
	{
		// Hides the renderer of objects tagged Tree when they enter this trigger. OnTriggerExit
		// shows it again.
		if (other.gameObject.CompareTag("Tree")) {
			other.gameObject.GetComponent<Renderer>().enabled = false;
		}
	}

	void OnTriggerExit(Collider other)
	{
		if (other.gameObject.CompareTag("Tree")) {
			other.gameObject.GetComponent<Renderer>().enabled = true;
		}
	}
	
	void HandleCameraRotationDirectionSwitch()
	{
		//lerps x and y values if theyre not close
		if (Mathf.Abs(_TargetX - x) > 1) {
			x = Mathf.Lerp(x, _TargetX, TimeHandler.GetInstance().DeltaTime * LerpRotationSpeed);
		}

		if (Mathf.Abs(_TargetY - y) > 1) {
			y = Mathf.Lerp(y, _TargetY, TimeHandler.GetInstance().DeltaTime * LerpRotationSpeed);
		}
	}

	//Methods
	void DeltaPositionMessage(Vector2 aDirection, Vector2 aPosition)
	{
		// Turns drag deltas into target angles. The order of steps: combat-exit and pause checks,
		// clearing the override, dash detection, the combat and multi-touch gates, then
		// InputIsActive.
		if (ResetingFromCombat) {
			return;
		}
		
		if (TimeHandler.GetInstance().isPause) {
			return;
		}
		
		_overrideCamera = false;
		
		bool set = false;
		if (PlayerStatus.GetInstance().Status != StatusEnum.Idle &&
		    PlayerStatus.GetInstance().Status != StatusEnum.Cinematic &&
		    PlayerStatus.GetInstance().WalkingMode == WalkingMode.DASH) {
			
			// While dashing, yaw input is ignored and the last direction and the restore timer are
			// kept. A vertical drag restarts _CounterToRestoreY.
			set = true;
			
			if (Mathf.Abs(aDirection.y) > 0 ) {
				_CounterToRestoreY = 0f;
			}
		}
		
		if (PlayerStatus.GetInstance().Status == StatusEnum.Combat) {
			return;
		}
		if (Input.touchCount > 1 && PlayerStatus.GetInstance().CurrentSpeed <= 0)
			return;
		
		if (InputIsActive == false) {
			return;
		}
		
			float multiplier = 0.02f;
		
			float _TargetYLast = _TargetY;
			// Each input unit moves pitch by 12 × 0.02 = 0.24 degrees and yaw by 10 × 0.02 = 0.2
			// degrees. For example, a 50-unit horizontal drag turns the yaw 10 degrees.
			_TargetY -= aDirection.y * RotationSpeedY * multiplier;
			if(!set)
			
			_TargetX += aDirection.x * RotationSpeedX * multiplier;
		// A target pitch above 359 wraps to 0, and the current pitch snaps with it.
		if (_TargetY > 359) {
		_TargetY = 0;
		y = 0;
		}
		if (IsRunningUpHill) {
			// A step that leaves the allowed pitch range is added back, which returns the target
			// to its previous value.
			if (_TargetY < UpHillMinLimitY || _TargetY > MaxLimitY) {
				_TargetY += aDirection.y * RotationSpeedY * multiplier;
				if (_TargetY < UpHillMinLimitY && _TargetYLast > _TargetY) {
					_TargetY += aDirection.y * RotationSpeedY * multiplier;
				}
			}
		} else {
			if (_TargetY < MinLimitY || _TargetY > MaxLimitY) {
				_TargetY += aDirection.y * RotationSpeedY * multiplier;
			}
		}
		
		// A reversal of drag direction on any axis switches easing to MaxLerpRotationSpeed (10
		// against the base 7) so the camera catches up faster.
		LerpRotationSpeed = OriginalLerpRotationSpeed;
		if (!set && _LastRotateMessageDirection.x > 0 && aDirection.x < 0) {
			LerpRotationSpeed = MaxLerpRotationSpeed;
		}
		if (!set && _LastRotateMessageDirection.x < 0 && aDirection.x > 0) {
			LerpRotationSpeed = MaxLerpRotationSpeed;
		}
		if (_LastRotateMessageDirection.y > 0 && aDirection.y < 0) {
			LerpRotationSpeed = MaxLerpRotationSpeed;
		}
		if (_LastRotateMessageDirection.y < 0 && aDirection.y > 0) {
			LerpRotationSpeed = MaxLerpRotationSpeed;
		}
		
		float changeFactor = Vector2.Distance(_LastRotateMessageDirection, aDirection);
		if (!set) {
			_LastRotateMessageDirection = aDirection;
			
			_CounterToRestore = 0f;
		}
		
		if (changeFactor > 35.0f) {
			// A jump of more than 35 between consecutive directions sets _DeltaRotationOfCamera to
			// 5. UpdateCamera lowers it by one per frame.
			_DeltaRotationOfCamera = 5;
		}
	}

	public void SetTargetRotation(float eulerAngleX, float eulerAngleY)
	{
		// Note the swap: eulerAngleX becomes the pitch y and eulerAngleY the yaw x. Both snap with
		// no easing.
		x = eulerAngleY;
		_TargetX = eulerAngleY;
		y = eulerAngleX;
		_TargetY = eulerAngleX;
	}

	//Methods
	void ResetCameraMessage()
	{
		// Forces recentering for 0.7 s whatever the status.
		_ResetCamera = true;
		_CameraResetTimer = 0.7f;
	}

	public float GetX()
	{
		return x;
	}

	public float GetY()
	{
		return y;
	}

	public GameObject GetClosestGameObject(Transform aParent)
	{
		// Linear scan. Ties keep the earlier child, and index 0 comes back if no child is closer
		// than 99999. At least one child is needed for GetChild.
		Vector3 location = transform.position;
		int closestIndex = 0;
		float dist = 99999f;
		for (int i = 0; i < aParent.childCount; i++) {
			float childDistance = Vector3.Distance(aParent.GetChild(i).position, location);
			if (childDistance < dist) {
				dist = childDistance;
				closestIndex = i;
			}
		}
		return aParent.GetChild(closestIndex).gameObject;
	}
	
	public bool IsResetingFromCombat(){
		return ResetingFromCombat;
		}
	
	public void RunningUpHill(bool isRunningUpHill){
		// Switches the drag clamp to UpHillMinLimitY and turns on the pitch pull-back at the end
		// of UpdateCamera.
		IsRunningUpHill = isRunningUpHill;
	}

}
