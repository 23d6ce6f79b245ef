/*
 * Turns player input, hero proximity and Unity lifecycle events into delayed actions on other
 * objects. Input handlers (the lifecycle callbacks, the Messenger touch listeners, or the
 * per-frame distance check) call ExecuteTrigger. That arms a state machine in Update: IDLE, then
 * EXECING, then HAS_FIRED, then RESET_TIMER. Update calls ExecuteTriggerAction once the delay runs
 * out, and that method applies targetType to the configured targets. Touch input goes through
 * TouchPressMessage and TouchReleasedMessage into UpdateOnce, which relies on CheckRaycast.
 * CheckRaycast keeps its hit results in static fields shared by every instance and recomputes them
 * at most once per frame.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Seltalio;
using Seltalio.data;

namespace DorteVan {
	public class Trigger2 : MonoBehaviour {
		public enum TriggerState {
			IDLE,
			EXECING,
			HAS_FIRED,
			RESET_TIMER,
		}
		
		public enum TriggerRepeat {
			ONCE,
			REPEAT,
			PLAYER_EXIT_AREA,
		}
		
		public enum TriggerInputType {
			NULL,
			SCREEN_AREA,
			RAYCAST,
			PLAYER_DISTANCE,
			ON_START,
			ON_ENABLE,
			ON_DESTROY,
			ON_DISABLE,
			ON_TRIGGER,
			SCREEN_AREA_HOLD_AND_RAYCAST,
		}
		
		public enum TriggerTargetType {
			SEND_MESSAGE,
			PLAY_ANIMATION,
			TRIGGER_RELAY,
			DESTROY_GAMEOBJECT,
			ENABLE_GAMEOBJECT,
			DISABLE_GAMEOBJECT,
			TOGGLE_GAMEOBJECT,
			GLOBAL_TRIGGER,
		}
		
		public enum PlayerDistanceType {
			ON_ENTER,
			ON_EXIT,
			ENTER_AND_EXIT,
			ON_STAY,
			ON_NOT_STAY,
		}
		
		public enum TriggerButtonState {
			UP,
			DOWN,
			WAITING_FOR_RELEASE,
			FINISHED_RUNNING,
		}
		
		/// <summary>
		/// A non-empty id registers this component in TriggerGlobals while it is enabled, and
		/// firing also invokes that id there.
		/// </summary>
		public string id = string.Empty;
		public bool showGizmos = false;
		public bool verbose;
		public TriggerRepeat repeatType = TriggerRepeat.REPEAT;
		public TriggerInputType inputType = TriggerInputType.RAYCAST;
		public TriggerTargetType targetType;
		public LayerMask raycastLayers = 1;
		/// <summary>
		/// Seconds spent in RESET_TIMER after firing before the trigger returns to IDLE and can
		/// fire again.
		/// </summary>
		public float triggerResetTimer = 1.0f;
		public PlayerDistanceType playerDistanceType;
		public bool triggerHeroFaceObjectWhenTriggered;
		public bool triggerHeroStopWhenTrigger = true;
		
		public List<GameObject> triggerColliders = new List<GameObject>();
		public List<GameObject> targetGameObjects = new List<GameObject>();
		public List<Trigger2> targetTriggers = new List<Trigger2>();
		public string sendMessage;
		
		/// <summary>
		/// Radius around this transform for the hero-distance checks. It is also the requested
		/// raycast length in CheckRaycast, where it is capped at the camera's far clip plane.
		/// </summary>
		public float areaRadius = 10;
		public bool updateColliderWithDistance = false;
		public float lowendSize = 1;
		public float highendSize = 3;
		
		public float coneForwardX = 0;
		/// <summary>
		/// When greater than zero, the distance and press checks also require the hero to pass a
		/// cone test built from coneForwardX and half this value.
		/// </summary>
		public float coneRadiusDistance = 0;
		
		public float screenRadiusPct = 10.0f;
		/// <summary>
		/// Seconds counted down in EXECING between ExecuteTrigger and the actual
		/// ExecuteTriggerAction.
		/// </summary>
		public float triggerDelay = 0.02f;
		
		public Trigger2 triggerToTriggerOnPress;
		public float screenAreaHoldTime = 0.1f;
		
		public Vector3 WorldPositionPresseded;
		/// <summary>
		/// Touch state: UP accepts a new press, DOWN means a press hit this trigger and a hold is
		/// in progress, and WAITING_FOR_RELEASE or FINISHED_RUNNING ignore presses until a release
		/// message sets UP again.
		/// </summary>
		private TriggerButtonState _triggerButtonState = TriggerButtonState.UP;

		private List<Vector3> _debugLines = new List<Vector3>( 0 );
		private List<float> _debugLinesTimer = new List<float>( 0 );
		
		[NonSerialized]
		private List<Vector3> _colliderSizes = new List<Vector3>( 0 );
		
		private TriggerState _triggerState = TriggerState.IDLE;
		private float _delayTimer = 0.0f;
		private bool _playerInArea = false;
		private float _pressTime = 0;
		private bool _inDisable = false;
		
		public int gameObjectComponentNumber;
		
		public float PressTime
		{
			get { return _pressTime; }
			set { _pressTime = value; }
		}
		
		public TriggerButtonState TriggerButtonStateValue
		{
			get { return this._triggerButtonState; }
			set { this._triggerButtonState = value; }
		}
		
		/// <summary>
		/// Returns to IDLE so the trigger can fire again. Passing true also reloads the delay timer
		/// with triggerResetTimer.
		/// </summary>
		public void Reset(bool resetTimer = false) {
			_triggerState = TriggerState.IDLE;
			if (resetTimer) {
				_delayTimer = triggerResetTimer;
			}
		}
		
		private void DebugLine(Vector3 position){
		}
		
		private void OnTriggerEnter() {
			if(inputType == TriggerInputType.ON_TRIGGER){
				ExecuteTrigger();
			}
		}
		
		private void Awake() {
			
		}
		
		public Trigger2() {
		}
		
		private void OnEnable() {
			if(inputType == TriggerInputType.ON_ENABLE){
				this.ExecuteTrigger ();
			}
				
			if(!string.IsNullOrEmpty (id)){
				TriggerGlobals.AddTrigger(id, this);
			}
			
			// Listeners are added only for the touch input types, and OnDestroy removes them under
			// the same condition.
			if( this.wantsTouchInput ){
				Messenger<Vector2>.AddListener(Messenger.MessageType.HOLD_DOWN, TouchPressMessage);
				Messenger<Vector2>.AddListener(Messenger.MessageType.TOUCH_RELEASED, TouchReleasedMessage);
				Messenger.AddListener(Messenger.MessageType.ALL_TOUCHES_RELEASED, AllTouchReleasedMessage);
			}
			
			if(updateColliderWithDistance){
				for(int i = 0; i < triggerColliders.Count; ++i){
					_colliderSizes.Add(triggerColliders[i].transform.localScale);
				}
			}
		}
		
		private void OnDisable() {
			// OnDisable runs OnDestroy's cleanup, unregistering the id and the listeners. The
			// _inDisable flag tells OnDestroy that the object is only being disabled.
			if(inputType == TriggerInputType.ON_DISABLE){
				ExecuteTrigger();
			}
			_inDisable = true;
			this.OnDestroy ();			
			_inDisable = false;
		}
			
		/// <summary>
		/// True for the input types that need Messenger touch events: RAYCAST, SCREEN_AREA and
		/// SCREEN_AREA_HOLD_AND_RAYCAST.
		/// </summary>
		private bool wantsTouchInput {
			get {
				return( 
				    inputType == TriggerInputType.RAYCAST
				    || inputType == TriggerInputType.SCREEN_AREA
				    || inputType == TriggerInputType.SCREEN_AREA_HOLD_AND_RAYCAST
				);
			}
		}
		
		private void Start() {
			_debugLines.Clear();
			_debugLinesTimer.Clear();
			if(inputType == TriggerInputType.ON_START){
				ExecuteTrigger();
			}
		}

	    void OnDestroy() {
			if(!string.IsNullOrEmpty (id) && TriggerGlobals.Exists(id)){
	            TriggerGlobals.RemoveTrigger(id);
	        }
			if( this.wantsTouchInput ){
				Messenger<Vector2>.RemoveListener(Messenger.MessageType.TOUCH_RELEASED, TouchReleasedMessage);
				Messenger.RemoveListener(Messenger.MessageType.ALL_TOUCHES_RELEASED, AllTouchReleasedMessage);
				Messenger<Vector2>.RemoveListener(Messenger.MessageType.HOLD_DOWN, TouchPressMessage);
			}
			// While disabling, the action goes through the normal delayed path. On real
			// destruction no further Update will run, so the action is performed at once.
			if(inputType == TriggerInputType.ON_DESTROY){
				if(_inDisable){
					this.ExecuteTrigger ();
				} else {
					this.ExecuteTriggerAction ();
				}
			}
	    }
		
		void Update() {
			// Each frame advances the state machine. ExecuteTrigger moves any state to EXECING,
			// and the other transitions happen only here.
			switch(this._triggerState)
			{
				case TriggerState.IDLE:
					switch(inputType) {
						case TriggerInputType.PLAYER_DISTANCE:
							GameObject theHero = Seltalio.data.Hero.ingameModel;
							float sqrDist = (theHero.transform.position - this.transform.position).sqrMagnitude;
							// Plain radius test on squared distances. With areaRadius 10, a hero 9
							// units away gives 81 < 100, so he is inside.
							bool inNoColliderArea = sqrDist < (this.areaRadius * this.areaRadius);
							bool inColliderArea = true;
							if(coneRadiusDistance > 0)
							{
								// check if hero is in the collider
								Vector3 toHero = (theHero.transform.position - this.transform.position).normalized;
								toHero.y = 0;
								Vector3 origForward = new Vector3(this.transform.forward.x, 0, this.transform.forward.z).normalized;
								// RotateY takes radians, while Vector3.Angle returns degrees. The
								// hero counts as inside the cone when his angle from lowRay is
								// smaller than the difference between the high-ray angle and that
								// same angle.
								Vector3 lowRay = -RotateY(origForward, coneForwardX);
								Vector3 highRay = -RotateY(origForward, coneForwardX + coneRadiusDistance / 2);
								float angleMinHeromax = Vector3.Angle(origForward,  highRay);
								float angleMinHero = Vector3.Angle( toHero ,lowRay);
								float minRayAngle = Mathf.Abs(angleMinHeromax - angleMinHero);
								inColliderArea = Mathf.Abs(angleMinHero) < minRayAngle;
							}

							switch(playerDistanceType) {
								case PlayerDistanceType.ON_ENTER:
									// ON_ENTER fires only on the frame the hero crosses into the
									// radius, because _playerInArea still holds the previous
									// frame's result. ON_STAY and ON_NOT_STAY fire whenever the
									// trigger is IDLE and the condition holds, so they repeat once
									// per reset cycle.
									if(inNoColliderArea && !_playerInArea) {
										if(inColliderArea){
											ExecuteTrigger();
										}
									}
									break;
								case PlayerDistanceType.ON_STAY:
									if(inNoColliderArea) {
										if(inColliderArea) {
											ExecuteTrigger();
										}
									}
									break;
								case PlayerDistanceType.ON_EXIT:
									// ON_EXIT ignores the cone test and fires when the hero leaves
									// the radius.
									if(!inNoColliderArea && _playerInArea) {
										ExecuteTrigger();
									}
									break;
								case PlayerDistanceType.ENTER_AND_EXIT:
									if(inNoColliderArea != _playerInArea) {
										_playerInArea = inNoColliderArea;
										ExecuteTrigger();
									}
									break;
								case PlayerDistanceType.ON_NOT_STAY:
									if(!inNoColliderArea) {
										ExecuteTrigger();
									}
									break;
							};
							// Remembers this frame's radius result so that the next frame can
							// detect an entry or an exit.
							_playerInArea = inNoColliderArea;
						break;
					}
					break;
				case TriggerState.EXECING:
					// The delay is paused while the game is in Menu or Combat, so the action waits
					// until normal play resumes.
					if(GameController.gameStateManager.currentState != GameState.Menu && GameController.gameStateManager.currentState != GameState.Combat)
					{
						_delayTimer -= TimeHandler.GetInstance().DeltaTime;
						if(_delayTimer <= 0)
						{
							ExecuteTriggerAction();
							_triggerState = TriggerState.HAS_FIRED;
						}
					}
					break;
				case TriggerState.HAS_FIRED:
					switch(repeatType) {
						case TriggerRepeat.ONCE:
							// ONCE stops Update by disabling the component, so the state stays
							// HAS_FIRED.
							this.enabled = false;
						break;
						case TriggerRepeat.REPEAT:
							_delayTimer = triggerResetTimer;
							_triggerState = TriggerState.RESET_TIMER;
						break;
						// PLAYER_EXIT_AREA stays in HAS_FIRED until the hero is outside
						// areaRadius, and only then starts the reset countdown.
						case TriggerRepeat.PLAYER_EXIT_AREA:
							GameObject theHero = Seltalio.data.Hero.ingameModel;
							float sqrDist = (theHero.transform.position - this.transform.position).sqrMagnitude;
							if(sqrDist > (this.areaRadius * this.areaRadius)) {
								_delayTimer = triggerResetTimer;
								_triggerState = TriggerState.RESET_TIMER;
							}
						break;
					}
					break;
				case TriggerState.RESET_TIMER:
					_delayTimer -= TimeHandler.GetInstance().DeltaTime;
					if(_delayTimer <= 0) {
						_triggerState = TriggerState.IDLE;
					}
					break;
			}
		}
		
		/// <summary>
		/// Rotates v about the Y axis by angle in radians, keeping y. For example, (1,0,0) rotated
		/// by π/2 gives (0,0,-1).
		/// </summary>
		public Vector3 RotateY(Vector3 v, float angle) {
			float sin = Mathf.Sin(angle);
			float cos = Mathf.Cos(angle);
		
			float tx = v.x;
			float tz = v.z;
			v.x = (cos * tx) + (sin * tz);
			v.z = (cos * tz) - (sin * tx);

			return v;
		}
		
		/// <summary>
		/// Runs the per-event touch logic. It returns early when there is no hero. A hero outside
		/// areaRadius puts the button in WAITING_FOR_RELEASE, so TouchPressMessage ignores presses
		/// until the next release.
		/// </summary>
		private void UpdateOnce(Vector2 inputPos){
			GameObject theHero = Seltalio.data.Hero.ingameModel;
			
			if(theHero == null) {
				return;
			}
			
			float sqrDist = (theHero.transform.position - this.transform.position).sqrMagnitude;
			if(sqrDist > (this.areaRadius * this.areaRadius)) {
				_triggerButtonState = TriggerButtonState.WAITING_FOR_RELEASE;
				return;
			}
			
			if(updateColliderWithDistance){
				// Collider scale blends from lowendSize near the centre to highendSize at the
				// radius, using the squared distance ratio. With areaRadius 10 and the hero 5
				// away, alpha is 25/100 = 0.25, and the defaults give a factor of 0.75·1 + 0.25·3
				// = 1.5.
				float alpha = sqrDist / (this.areaRadius * this.areaRadius);
				for(int i = 0; i < triggerColliders.Count; ++i) {
					triggerColliders[i].transform.localScale = _colliderSizes[i] * ( (1.0f - alpha)*this.lowendSize + alpha * this.highendSize);
				}
			}
			
			switch(inputType)
			{
				case TriggerInputType.SCREEN_AREA:
				case TriggerInputType.SCREEN_AREA_HOLD_AND_RAYCAST:
					// Hold logic runs only while DOWN, which TouchPressMessage sets after an
					// accepted press.
					if(_triggerButtonState == TriggerButtonState.DOWN)
					{
						bool isOk = this.CheckRaycast(inputPos);
						if( isOk )
						{
							bool passedTest = false;
							if(triggerColliders.Count > 0)
							{
								for(int i = 0; i < triggerColliders.Count; ++i) {
									// A hit on one of the listed colliders fires
									// triggerToTriggerOnPress once per matching entry. A
									// non-matching entry executes this trigger as soon as the hold
									// time has passed.
									if(lastCustomHit != null && lastCustomHit.gameObject.Equals(triggerColliders[i]))
									{
										if(triggerToTriggerOnPress != null)
										{
											triggerToTriggerOnPress.ExecuteTrigger();
										}
										passedTest = true;
									}
									else if(lastHit.collider != null && lastHit.collider.Equals(triggerColliders[i].GetComponent<Collider>()))
									{
										if(triggerToTriggerOnPress != null)
										{
											triggerToTriggerOnPress.ExecuteTrigger();
										}
										passedTest = true;
									}
									else if(TimeHandler.GetInstance().Time - _pressTime > screenAreaHoldTime)
									{
										this.ExecuteTrigger();
										_triggerButtonState = TriggerButtonState.FINISHED_RUNNING;
									}
								}
							}
							else
							{
								passedTest = true;
							}
							
							if( passedTest )
							{
								// wait
								if(TimeHandler.GetInstance().Time - _pressTime < screenAreaHoldTime )
								{
									break;
								}
								else
								{
									this.ExecuteTrigger();
									_triggerButtonState = TriggerButtonState.FINISHED_RUNNING;
								}
							}
						}
						else 
						{
							// With no hit at all, holding longer than screenAreaHoldTime still
							// executes the trigger.
							if(TimeHandler.GetInstance().Time - _pressTime > screenAreaHoldTime)
							{
								this.ExecuteTrigger();
								_triggerButtonState = TriggerButtonState.FINISHED_RUNNING;
							}
						}
					}
					break;
				case TriggerInputType.RAYCAST:
					// RAYCAST triggers are evaluated from TouchReleasedMessage, on release rather
					// than on press, and only when IDLE.
					if(_triggerState == TriggerState.IDLE) 
					{
						// Converts from Screen pixels to the game camera's pixel size. For
						// example, x 960 on a 1920-wide screen with a 960-pixel camera becomes
						// 480.
						Vector2 posInScreen = new Vector2(0,0);
						posInScreen.x = inputPos.x / Screen.width * GameCamera.camera.pixelWidth;
						posInScreen.y = inputPos.y / Screen.height * GameCamera.camera.pixelHeight;
						if( CheckRaycast(posInScreen) )
						{
							bool passedTest = false;
							// With an empty triggerColliders list passedTest stays false, so a
							// RAYCAST trigger needs at least one listed collider to fire.
							if(triggerColliders.Count > 0)
							{
								for(int i = 0; i < triggerColliders.Count; ++i) {
									if(lastCustomHit != null && lastCustomHit.gameObject.Equals(triggerColliders[i]))
									{
										passedTest = true;
										break;
									}
									else if(lastHit.collider != null && lastHit.collider.Equals(triggerColliders[i].GetComponent<Collider>()))
									{
										passedTest = true;
										break;
									}
								}
							}
							
							if( passedTest)
							{
								if(triggerHeroStopWhenTrigger)
								{
									GameInterface.StopHero();
								}
								if(triggerHeroFaceObjectWhenTriggered) 
								{
									GameInterface.HeroFaceObject(this.gameObject);
								}
								this.ExecuteTrigger();
							}
						}
					}
					break;
			}
		}
		
		/// <summary>
		/// Only arms the trigger; Update performs the action after triggerDelay. Calling it again
		/// before the action runs restarts the delay.
		/// </summary>
		public void ExecuteTrigger() {
			this._triggerState = TriggerState.EXECING;
			this._delayTimer = triggerDelay;
		}
		
		/// <summary>
		/// Handles HOLD_DOWN messages for the screen-area types. A new press is accepted only from
		/// UP. The same message is then passed to UpdateOnce so that the hold time is checked on
		/// each repeat.
		/// </summary>
		private void TouchPressMessage(Vector2 inputPos) {
			if( inputType == TriggerInputType.SCREEN_AREA_HOLD_AND_RAYCAST
			   || inputType == TriggerInputType.SCREEN_AREA
			)
			{
				if(_triggerButtonState == TriggerButtonState.UP)
				{
					bool isInNoBodyArea = false;
					bool isOk = this.CheckRaycast(inputPos);
					if( isOk || isInNoBodyArea )
					{
						bool passedTest = false;
						// check that we actually have a raycast hit
						if( !isInNoBodyArea )
						{
							if(triggerColliders.Count > 0)
							{
								// A non-matching entry sets WAITING_FOR_RELEASE, but the DOWN set
								// below overrides it whenever any entry matched. The last matching
								// entry supplies WorldPositionPresseded.
								for(int i = 0; i < triggerColliders.Count; ++i) {
									if(lastCustomHit != null && lastCustomHit.gameObject.Equals(triggerColliders[i]))
									{
										this.WorldPositionPresseded = lastCustomHitPoint;
										passedTest = true;
									}
									else if(lastHit.collider != null && lastHit.collider.Equals(triggerColliders[i].GetComponent<Collider>()))
									{
										this.WorldPositionPresseded = lastHit.point;
										passedTest = true;
									}
									else
									{
										_triggerButtonState = TriggerButtonState.WAITING_FOR_RELEASE;
									}
								}
							}
							else
							{
								passedTest = true;
							}
						}
						else
						{
							passedTest = true;
						}
						if( passedTest )
						{
							_pressTime = TimeHandler.GetInstance().Time;
							_triggerButtonState = TriggerButtonState.DOWN;
							if( !isInNoBodyArea )
							{
								// isInArea only true if we are headed in the right direction!!!!
								bool isInArea = true;
								GameObject theHero = Seltalio.data.Hero.ingameModel;
								if(coneRadiusDistance > 0)
								{
									// check if hero is in the collider
									Vector3 toHero = (theHero.transform.position - this.transform.position).normalized;
									toHero.y = 0;
									Vector3 origForward = new Vector3(this.transform.forward.x, 0, this.transform.forward.z).normalized;
									Vector3 lowRay = -RotateY(origForward, coneForwardX);
									Vector3 highRay = -RotateY(origForward, coneForwardX + coneRadiusDistance / 2);
									float angleMinHeromax = Vector3.Angle(origForward,  highRay);
									float angleMinHero = Vector3.Angle( toHero ,lowRay);
									float minRayAngle = Mathf.Abs(angleMinHeromax - angleMinHero);
									isInArea = Mathf.Abs(angleMinHero) < minRayAngle;
								}
								// Outside the cone, the hero is moved one unit along this
								// transform's negative right axis. He is then turned to face away
								// from the parent's position projected onto the ground. This
								// requires the transform to have a parent.
								if( !isInArea )
								{
									theHero.transform.position = this.transform.position + -this.transform.right;
									
									Vector3 cameraPos = this.transform.parent.position;
									Vector3 cameraOnGround = new Vector3( cameraPos.x, 0, this.transform.parent.position.z );
									float heroX = theHero.transform.position.x;
									float zeroY = 0;
									Vector3 heroXZ = theHero.transform.position;
									Vector3 camPosToHero = ( cameraOnGround - new Vector3(heroX, zeroY, heroXZ.z) ).normalized;
									theHero.transform.forward = -camPosToHero;
									camPosToHero.y = theHero.transform.forward.y;
								}
								
								// Runs for every accepted press, whether or not the hero was
								// moved. The hero must carry a LiMov2 component.
								theHero.GetComponent<LiMov2>().ResetTargetForward();
							}
						}
					} 
					else 
					{
						_triggerButtonState = TriggerButtonState.WAITING_FOR_RELEASE;
					}
				}
				
				this.UpdateOnce(inputPos);
			}
		}

		/// <summary>
		/// Any touch release rearms screen-area input by setting UP. RAYCAST triggers do their hit
		/// test here, at the release position.
		/// </summary>
		private void TouchReleasedMessage(Vector2 inputPos) {
			_triggerButtonState = TriggerButtonState.UP;
			if( inputType == TriggerInputType.RAYCAST ) 
			{
				this.UpdateOnce(inputPos);
			}
		}
		
		private void AllTouchReleasedMessage() {
			_triggerButtonState = TriggerButtonState.UP;
		}
		
		private void ExecuteTriggerAction() {
			// The global registry entry for this id is invoked first, before the per-type target
			// handling below.
			if(!string.IsNullOrEmpty (id) && TriggerGlobals.Exists(id)){
                TriggerGlobals.Invoke(id);
            }
			
			GameObject target;
			switch(targetType)
			{
			case TriggerTargetType.SEND_MESSAGE:
				for(int i = 0; i < targetGameObjects.Count; ++i){
					target = targetGameObjects[i];
					// Sending either of these names to its own object would run this trigger again
					// from its own action, so that case is skipped.
					if( target == this.gameObject 
						&& ( sendMessage == "ExecuteTrigger" || sendMessage == "ExecuteTriggerAction" ) )
					{
						continue;
					}
					
					if(target != null) {
						target.SendMessage(sendMessage, SendMessageOptions.DontRequireReceiver);
						DebugLine(targetGameObjects[i].transform.position);
					}
				}
				break;
			case TriggerTargetType.PLAY_ANIMATION:
				for(int i = 0; i < targetGameObjects.Count; ++i) {
					target = targetGameObjects[i];
					
					if(target == this) {
						continue;
					}
					
					if(target != null && target.GetComponent<Animation>() != null) {
						// For PLAY_ANIMATION, sendMessage is used as the clip name. Targets
						// without an Animation component are skipped.
						target.GetComponent<Animation>().Play(sendMessage);
						DebugLine(targetGameObjects[i].transform.position);
					}
				}
				break;
			case TriggerTargetType.TRIGGER_RELAY:
				for(int i = 0; i < targetTriggers.Count; ++i) {
					if(targetTriggers[i] != null) {
						// Relayed triggers go through their own ExecuteTrigger, so each one
						// applies its own triggerDelay and repeat rules.
						targetTriggers[i].ExecuteTrigger();
						DebugLine(targetTriggers[i].transform.position);
					}
				}
				break;
			case TriggerTargetType.DESTROY_GAMEOBJECT:
				for(int i = 0; i < targetGameObjects.Count; ++i)
				{
					if(targetGameObjects[i] != null) {
						DebugLine(targetGameObjects[i].transform.position);
						UnityEngine.Object.Destroy(targetGameObjects[i]);
					}
				}
				break;
			case TriggerTargetType.DISABLE_GAMEOBJECT:
				for(int i = 0; i < targetGameObjects.Count; ++i)
				{
					if(targetGameObjects[i] != null) {
						DebugLine(targetGameObjects[i].transform.position);
						targetGameObjects[i].SetActive(false);
					}
				}
				break;
			case TriggerTargetType.ENABLE_GAMEOBJECT:
				for(int i = 0; i < targetGameObjects.Count; ++i)
				{
					if(targetGameObjects[i] != null) {
						DebugLine(targetGameObjects[i].transform.position);
						targetGameObjects[i].SetActive(true);
					}
				}
				break;
			case TriggerTargetType.TOGGLE_GAMEOBJECT:
				for(int i = 0; i < targetGameObjects.Count; ++i)
				{
					if(targetGameObjects[i] != null) {
						DebugLine(targetGameObjects[i].transform.position);
						targetGameObjects[i].SetActive(!targetGameObjects[i].activeSelf);
					}
				}
				break;
			case TriggerTargetType.GLOBAL_TRIGGER:
				if(!string.IsNullOrEmpty(sendMessage)) {
					// For GLOBAL_TRIGGER, sendMessage holds the registry id passed to
					// TriggerGlobals.
					TriggerGlobals.ExecuteTrigger(sendMessage);
				}
				break;
			}
		}
		
		[ContextMenu("Clear All")]
		void ClearAll(){
			triggerColliders = new List<GameObject>(0);
			targetTriggers = new List<Trigger2>(0);
			targetGameObjects = new List<GameObject>(0);
		}
		
		/// <summary>
		/// Raycast results shared by every Trigger2 and reused by all callers within the same
		/// frame. longestRay only grows, up to the largest areaRadius seen, capped at the far clip
		/// plane.
		/// </summary>
		static RaycastHit lastHit;
		static CustumCapsuleCollider lastCustomHit;
		static float longestRay = 0;
		static Vector3 lastCustomHitPoint = Vector3.zero;
		static int lastUpdateHit = 0;
		static bool hasHit = false;
		/// <summary>
		/// Returns whether a physics hit or a custom capsule hit was found. Callers then read
		/// lastHit and lastCustomHit to see what was hit.
		/// </summary>
		bool CheckRaycast( Vector2 screenPos )
		{
			bool updateLastHit = false;
			if( this.areaRadius > longestRay )
			{
				if( this.areaRadius < GameCamera.instance.farClipPlane )
				{
					longestRay = this.areaRadius;
					updateLastHit = true;
				}
				else
				{
					longestRay = GameCamera.instance.farClipPlane;
				}
			}
			
			// Recasts on the first call in a frame, or when this trigger raised longestRay. A
			// later call in the same frame with a different screen position otherwise gets the
			// cached result.
			if( lastUpdateHit != Time.frameCount || updateLastHit )
			{
				lastUpdateHit = Time.frameCount;
				Ray ray = GameCamera.camera.ScreenPointToRay(new Vector3(screenPos.x, screenPos.y, 0.1f));
				int layerMask = 0;
				layerMask = 1<<9;
				layerMask |= 1<<LayerMask.NameToLayer("CloseView (T4M)");
				layerMask |= 1<<LayerMask.NameToLayer("Normal (T4M)");
				layerMask |= 1<<LayerMask.NameToLayer("FarView (T4M)");
				layerMask |= 1<<LayerMask.NameToLayer("Background (T4M)");
				layerMask |= 1<<LayerMask.NameToLayer("TM4Obj (T4M)");
				layerMask |= 1<<LayerMask.NameToLayer("ZoneTrigger"); // for triggers
				// Layer 9 and the named layers are combined and then inverted, so the ray hits
				// every layer except those.
				layerMask = ~layerMask;
				hasHit = Physics.Raycast(ray, out lastHit, longestRay, layerMask);
				float minDist = longestRay;
				if( hasHit )
				{
					minDist = lastHit.distance;
				}
				
				// Capsules are tested only along the segment up to the physics hit, so a capsule
				// behind the physical hit is ignored.
				Intersection.LineSegment3D lineVSSphere = new Intersection.LineSegment3D( ray.origin, ray.origin + ray.direction * (minDist) );
				
				lastCustomHit = null;
				// for each sphere pair
				for(int i = 0; i < CustumCapsuleCollider.allSpheres.Count; ++i)
				{
					if( !CustumCapsuleCollider.allSpheres[i].enabled )
					{
						continue;
					}
					Intersection.SwepthSphere lineSphere = new Intersection.SwepthSphere();
					lineSphere.myRadius = CustumCapsuleCollider.allSpheres[i].sphere.myRadius;
					lineSphere.myFirstPoint = CustumCapsuleCollider.allSpheres[i].transform.position 
						+ CustumCapsuleCollider.allSpheres[i].sphere.myFirstPoint;
					lineSphere.mySecondPoint = CustumCapsuleCollider.allSpheres[i].transform.position 
						+ CustumCapsuleCollider.allSpheres[i].sphere.mySecondPoint;

					Vector3 intsectionPointLineSphere;
					if( Intersection.LineVsSwepthSphere(lineVSSphere, lineSphere, out intsectionPointLineSphere) )
					{
						float batLinSphereDist = (intsectionPointLineSphere - ray.origin).magnitude;
						// Keeps the nearest capsule. A capsule closer than the physics hit is
						// stored alongside lastHit and is checked first by callers.
						if(batLinSphereDist < minDist)
						{
							minDist = batLinSphereDist;
							lastCustomHit = CustumCapsuleCollider.allSpheres[i];
							lastCustomHitPoint = intsectionPointLineSphere;
						}
					}
				}
			}
			return hasHit || (lastCustomHit != null);
		}
		
		private Ray currentRay;
	}
}
