/*
 * Spawns reward pickups and drives each one from spawn to collection. SpawnPickups looks up a
 * Config by reward type, instantiates the configured prefab count times, gives each instance a
 * random scatter target and plays the spawn sound. Each frame, Update computes a sine bob; only in
 * the Explore state does it run the state machine chosen by config.animationType and then spin or
 * face the camera. Both state machines end in PICKUP. There the object is destroyed, the effect,
 * optional flash and sound play, and HandlePickupFeedback applies the reward.
 */
using System;
using UnityEngine;
using Seltalio.data;

public class ItemPickup : MonoBehaviour
{
	/// <summary>
	/// Multiplied by delta time to form the Lerp fraction; at 60 fps a pickup covers about a fifth
	/// of the remaining distance each frame.
	/// </summary>
	private const float LERP_POSITION_SPEED = 12.0f;
	private const float BOB_SPEED 			= 3.0f;
	private const float BOB_HEIGHT 			= 0.25f;
	private const float HERO_Y_OFFSET 		= 1.3f;
	private ItemPickup.State _state;
	private float _timer;
	private float _idleTime;
	private Transform _transform;

	/// <summary>
	/// Both ranges are compared as squared distances to the raised hero position.
	/// </summary>
	public float homeInRange = 100.0f;
	public float pickupRange = 0.5f;
	
	private Vector3 _scatterOffset = Vector3.zero;
	private Vector3 _targetPosition = Vector3.zero;

	[Serializable]
	public class Config
	{
		public RewardType type;
		public string modelPath = String.Empty;
		public string modelPathNoIcon = String.Empty;
		public string pickupEffect = String.Empty;
		public string spawnSound = String.Empty;
		public string pickupSound = String.Empty;
		public Color screenFlashColor = Color.blue;
		public bool  useScreenFlash = false;
		public AnimationType animationType = AnimationType.FLOAT_AND_DISSOLVE;
		public SecondaryAnimationType animationType2 = SecondaryAnimationType.SPIN;
		public float idleTimeMin = 1.0f;
		public float idleTimeMax = 1.2f;
		public float spinSpeed = 1.0f;
	}
	
	public enum AnimationType {
		FLOAT_AND_TRACTOR_BEAM,
		FLOAT_AND_DISSOLVE
	}

	public enum SecondaryAnimationType {
		FACE_CAMERA,
		SPIN
	}

	private enum State
	{
		IDLE,
		READY_FOR_PICKUP,
		PICKUP,
		HOVER
	}

	/// <summary>
	/// Start and Update read this without a null check; SpawnPickups assigns it right after
	/// Instantiate, before Start runs.
	/// </summary>
	public Config config { get; set; }

	public static void SpawnPickups( RewardType pickupType, Vector3 position, int count, float scatterMultiplier, bool playWithoutIcon = false )
	{
		ItemPickup.Config config = ItemPickupList.GetPickup( pickupType );
		
		// A missing entry for the type skips spawning entirely and only logs an error.
		if( config != null ) {
			for( int i = 0; i < count; i++ )
			{
				GameObject newPickup = null;
				if(playWithoutIcon){
					newPickup = Instantiate( Resources.Load<GameObject>( config.modelPathNoIcon ), position, Quaternion.identity );
				} else {
					newPickup = Instantiate( Resources.Load<GameObject>( config.modelPath ), position, Quaternion.identity );
				}
				// With multiplier 2, y is 0.5..1 times 1, then times 2, so it ends 1..2 units up;
				// x and z end within ±2 units.
				float x = UnityEngine.Random.Range( -1.0f, 1.0f );
				float y = UnityEngine.Random.Range( 0.5f, 1.0f ) * scatterMultiplier * 0.5f;
				float z = UnityEngine.Random.Range( -1.0f, 1.0f );
				
				ItemPickup pickup = newPickup.GetComponent<ItemPickup>();
				
				if( pickup == null )
					pickup = newPickup.AddComponent<ItemPickup>();
				
				pickup.config = config;
				// The stored value is an absolute world point: the spawn position plus the scaled
				// random offset.
				pickup.SetScatterOffset( position + ( new Vector3( x, y, z ) * scatterMultiplier ) );
				
				Singleton<SoundManager>.GetInstance.PlaySoundEvent( config.spawnSound );
			}
		} else {
			Debug.LogError( "Missing reward type in item pickup list for: " + pickupType );
		}
	}

	public static void HandlePickupFeedback(RewardType type) {
		
		// Only Health applies anything here; other types do nothing.
		switch( type ) {
		case RewardType.Health:
			Hero.HealthOrbHeal();
			break;
		}
	}
	
	
	// Use this for initialization
	void Start()
	{
		_transform = transform;
		// Each pickup draws its own idle time from the config range, so pickups spawned together
		// change state at different moments.
		_idleTime = UnityEngine.Random.Range( config.idleTimeMin, config.idleTimeMax );
	}
	
	// Update is called once per frame
	void Update()
	{
		Vector3 bobbingScatterPosition = GenericBobbingAnimation();
		
		// Outside Explore the pickup neither moves nor rotates.
		if( GameController.gameStateManager.currentState != GameState.Explore )
			return;
		
		switch( config.animationType ) {
		case AnimationType.FLOAT_AND_TRACTOR_BEAM:
			AnimationFloatAndTractor(bobbingScatterPosition);
			break;
		case AnimationType.FLOAT_AND_DISSOLVE:
			AnimationFloatAndDissolve(bobbingScatterPosition);
			break;
		}

		switch(config.animationType2) {
		case SecondaryAnimationType.SPIN:
			// RotateAround takes degrees, so spinSpeed 1 turns one degree per second.
			_transform.RotateAround(_transform.position, Vector3.up, TimeHandler.GetInstance().DeltaTime * config.spinSpeed);
			break;
		case SecondaryAnimationType.FACE_CAMERA:
			_transform.LookAt(Camera.main.transform);
			break;
		}	
	}
	
	private	Vector3 GenericBobbingAnimation() {
		// Sine of time × 3, scaled by 0.25, gives a vertical offset in -0.25..0.25 that repeats
		// about every 2.1 seconds.
		float bobAmount = ( TimeHandler.GetInstance().Time * BOB_SPEED );
		bobAmount = Mathf.Sin( bobAmount ) * BOB_HEIGHT;
		return new Vector3( 0, bobAmount, 0 );
	}
	
	void SetScatterOffset( Vector3 offset )
	{
		_scatterOffset = offset;
	}
	
	void AnimationFloatAndTractor(Vector3 bobbingScatterPosition)
	{
		switch( _state ) {
		case State.IDLE:
			
			// Bob while scattered
			_transform.position = Vector3.Lerp( _transform.position, ( _scatterOffset + bobbingScatterPosition ), TimeHandler.GetInstance().DeltaTime * LERP_POSITION_SPEED );
			_timer += TimeHandler.GetInstance().DeltaTime;
			
			// Health pickups play a spawned-orb sound when they become collectable.
			if( _timer > _idleTime ) {
				_state = State.READY_FOR_PICKUP;
				
				if( config != null && config.type == RewardType.Health ) {
					Singleton<SoundManager>.GetInstance.Play( SoundType.SPAWNED_HEALTH_ORB );
				}
			}
			
			break;
		case State.READY_FOR_PICKUP:
			Vector3 heroPosition = Hero.ingameModel.transform.position;
			heroPosition.y += HERO_Y_OFFSET;
			
			float pickupSqrRange = pickupRange * pickupRange;
			float homeInRangeSqr = homeInRange * homeInRange;
			
			// Distance is measured before this frame's move; the switch to PICKUP is acted on in
			// the next Update.
			float sqrDistance = ( heroPosition - _transform.position ).sqrMagnitude;
			
			if( sqrDistance < homeInRangeSqr ) {
				// Tractor to Hero and pickup
				_transform.position = Vector3.Lerp( _transform.position, heroPosition, TimeHandler.GetInstance().DeltaTime * LERP_POSITION_SPEED );
				
				if( sqrDistance < pickupSqrRange ) {
					_state = State.PICKUP;
				}
			} else {
				// Bob while scattered
				_transform.position = Vector3.Lerp( _transform.position, ( _scatterOffset + bobbingScatterPosition ), TimeHandler.GetInstance().DeltaTime * LERP_POSITION_SPEED );
				
			}
			
			break;
		case State.PICKUP:
			Vector3 heroPosition2 = Hero.ingameModel.transform.position;
			// The collection point is 0.2 units behind the hero and raised by HERO_Y_OFFSET; the
			// effect spawned there is parented to the hero so it follows.
			heroPosition2 += ( -Hero.ingameModel.transform.forward * 0.2f );
			heroPosition2.y += HERO_Y_OFFSET;
			_transform.position = Vector3.Lerp( _transform.position, heroPosition2, TimeHandler.GetInstance().DeltaTime * LERP_POSITION_SPEED );		
			
			// Destroy takes effect after the frame's updates, so the rest of this case still runs.
			Destroy( gameObject );
			
			GameObject effect = Singleton<EffectManager>.GetInstance.PlayEffect( config.pickupEffect, heroPosition2, false );
			if(effect != null) effect.transform.parent = Hero.ingameModel.transform;
			
			if( config.useScreenFlash ) {
				FlashEffectMesh.AddFlashEffectToRenderers( CombatAction.GetInstance().Hero, config.screenFlashColor, BOB_HEIGHT, 0.8f );
			}
			
			Singleton<SoundManager>.GetInstance.PlaySoundEvent( config.pickupSound );
			
			HandlePickupFeedback( config.type );
			
			break;
		}
	}

	void AnimationFloatAndDissolve(Vector3 bobbingScatterPosition)
	{
		switch( _state ) {
		case State.IDLE:
			// The hover target is fixed once, one unit above where the pickup stands when this
			// first runs.
			_targetPosition = _transform.position + Vector3.up;
			_state = State.HOVER;
			break;
		case State.HOVER:
			// The bob terms are multiplied by zero, so this eases straight to the target at 0.6 of
			// the normal speed.
			_transform.position = Vector3.Lerp( 
				new Vector3(
					(_transform.position.x + (bobbingScatterPosition.x * 0.0f)),
					(_transform.position.y + (bobbingScatterPosition.y * 0.0f)),
					(_transform.position.z + (bobbingScatterPosition.z * 0.0f))), 
				new Vector3(
					_targetPosition.x + (bobbingScatterPosition.x * 0.0f),
					_targetPosition.y + (bobbingScatterPosition.y * 0.0f),
					_targetPosition.z + (bobbingScatterPosition.z * 0.0f)), 
				TimeHandler.GetInstance().DeltaTime * LERP_POSITION_SPEED * 0.6f );
			
			_timer += TimeHandler.GetInstance().DeltaTime;
			
			if( _timer > _idleTime ) {
				// Dissolve pickups collect themselves after the idle time, without checking
				// distance to the hero.
				_state = State.PICKUP;
			}
			
			break;
		case State.PICKUP:		
			Destroy( gameObject );

			Singleton<EffectManager>.GetInstance.PlayEffect( config.pickupEffect, _transform.position, false );

			if( config.useScreenFlash ) {
				FlashEffectMesh.AddFlashEffectToRenderers( CombatAction.GetInstance().Hero, config.screenFlashColor, BOB_HEIGHT, 0.8f );
			}
			
			Singleton<SoundManager>.GetInstance.PlaySoundEvent( config.pickupSound );
			
			HandlePickupFeedback( config.type );
			
			break;
		}
	}
}
