/*
 * Drives the main camera during combat once Run has started it. Each frame Update turns the camera
 * toward the enemy, derives a goal point behind and beside the hero from that rotation and moves
 * the camera toward it, then aims at a smoothed point between enemy and hero. Run picks offset
 * presets by enemy kind and snapshots them, so the hit setters can swap in temporary presets that
 * ResetCamera restores when a countdown ends. TriggerCameraMove pushes the look point sideways or
 * upward, now or after a delay, and Update eases that push in and back out.
 */
using UnityEngine;
using Seltalio;
using ObfuscatorAttributes;

[Skip]
public class CombatCameraAction : BaseAction
{
    public Vector3 test = new Vector3(0, 0.78f, 1.08f);
    public GameObject Target;
	public GameObject LookAtTarget;
    public GameObject SkeletonTarget;

    public float OriginalDistance = 1.7f;
	private float _CurrentDistance;
    public Vector2 CameraOffset = new Vector2(2.2f, 1.0f);
    public Vector2 originalCameraOffset = new Vector2(2.2f, 1.0f);
	public Vector3 TargetOffset = new Vector3(0, 0, 0);
	public Vector3 TargetOffsetSpecialAttack = new Vector3(0, 0, 0);
	Vector3 DynamicTargetOffset = new Vector3(0, 0, 0);
    public float _x = 101.3f;
	public float _y;
	private float TargetFOV = 60;
	private Vector3 _LookAtPosition;
	public float _DefaultY = 30;
	private float _CameraSpeed;
	private Vector3 _LastFramePos;
	private float _TimeToFit;
	private float _TimeToStartFollow;
	private bool _FirstTimeRunning = true;

	public GameObject _SwordObject;
	
	private float _CurrentDynamicDist = 1;
	private Vector3 _LastFrameLookAt = new Vector3(0, 0, 0);

	public float Distance = 1.7f;
	public float DistanceForTweaking = 5.0f;

	private float runningtime;
	private int _Random;
	private Vector3 _LastFrameBody;
	private Vector3 position;

	private LazyAnimationList _heroLazyAnim;

	bool CameraMoveAway;

	/// <summary>
	/// Offset added to the hero position when the look point is built. It lerps toward
	/// _LerpDirection while _StartLerpingIntoSideAttack is set, and back toward zero otherwise.
	/// </summary>
	Vector3 _WhenAttackOffset = new Vector3(0,0,0);
	bool _StartLerpingIntoSideAttack;

	bool firstTimePlaceOnGround = true;

	Vector3 _LerpDirection = new Vector3(0,0,0);

	public float _YOffset;
	public float SinOffset = 10;
	public float SinOffset2 = 3;

	public float _XOffset;
	public float SinOffsetX = 10;
	public float SinOffsetX2 = 3;
	Vector3 HandheldOffset = new Vector3(0,0,0);
	Vector3 TargetHandheldOffset = new Vector3(1, 0, 0);

	public float _Speed = 1;

	/// <summary>
	/// Seconds left before a delayed TriggerCameraMove fires; -1 means none is pending.
	/// </summary>
	private float _DelayTimeForCameraMove = -1;
	private Vector3 _DelayedSideCameraMove;

	private LazyAnimationList heroLazyAnim
	{
		get
		{
			// Finds the hero's LazyAnimationList on first use and caches it. Run goes through this
			// property, which fills the field that Update later reads directly.
			if(_heroLazyAnim == null)
			{
				_heroLazyAnim = Seltalio.data.Hero.ingameModel.GetComponent<LazyAnimationList>();
			}
			return _heroLazyAnim;
		}
	}

	public override void Run()
	{

		_SwordObject = null;
        Target = Seltalio.data.Hero.ingameModel;
		DynamicTargetOffset = TargetOffset;
		_FirstTimeRunning = true;
		runningtime = 0;
		_Random = UnityEngine.Random.Range(0, 2);

		LookAtTarget = ((CombatController)GetComponent(typeof(CombatController))).Enemy;
		// While the rift is not completed, the listed nemesis identifiers get the nemesis preset
		// and every other enemy gets the normal one. Once the rift is completed neither preset is
		// applied here, and the presets keep their previous values.
		if (!GameInterface.CompletetRiftInNemesisCombat)
		{
			if (LookAtTarget.GetComponent<EnemyController>().enemy.uniqueID == Seltalio.data.EnemyData.UniqueEnemyIdentifier.NemesisNonCorruptedTutorial || 
			    LookAtTarget.GetComponent<EnemyController>().enemy.uniqueID == Seltalio.data.EnemyData.UniqueEnemyIdentifier.NemesisNonCorrupted ||
			    LookAtTarget.GetComponent<EnemyController>().enemy.uniqueID == Seltalio.data.EnemyData.UniqueEnemyIdentifier.NemesisCorruptedState0 ||
			    LookAtTarget.GetComponent<EnemyController>().enemy.uniqueID == Seltalio.data.EnemyData.UniqueEnemyIdentifier.NemesisCorruptedState1 ||
			    LookAtTarget.GetComponent<EnemyController>().enemy.uniqueID == Seltalio.data.EnemyData.UniqueEnemyIdentifier.NemesisCorruptedState2 ||
			    LookAtTarget.GetComponent<EnemyController>().enemy.uniqueID == Seltalio.data.EnemyData.UniqueEnemyIdentifier.NemesisCorruptedState05 ||
			    LookAtTarget.GetComponent<EnemyController>().enemy.uniqueID == Seltalio.data.EnemyData.UniqueEnemyIdentifier.NemesisCorruptedState15 ||
			    LookAtTarget.GetComponent<EnemyController>().enemy.uniqueID == Seltalio.data.EnemyData.UniqueEnemyIdentifier.NemesisCorruptedState3)
			{
				NemesisSettings();
			}
			else
			{
				NormalCombatSettings();
			}
		}

		// Wanderers get the nemesis preset whatever the rift state, overriding the choice above.
		if(LookAtTarget.GetComponent<EnemyController>().enemy.type == Seltalio.data.EnemyData.EnemyType.Wanderer)
		{
			NemesisSettings();
		}
		_Running = true;
		_CurrentDistance = OriginalDistance;
		// Starts three quarters of the enemy's Y scale above its pivot, e.g. a scale of 2 gives
		// 1.5 units. Update replaces this every frame with half the scale.
		_LookAtPosition = LookAtTarget.transform.position + new Vector3(0, LookAtTarget.transform.localScale.y / 4 * 3, 0);


		GameObject swordObject = null;
		// Update aims the camera only when this child exists. That same block is the only place
		// that clears _FirstTimeRunning, so without the child the camera is neither aimed nor
		// moved toward its goal.
		swordObject = Singleton<DorteVan.Utility.OftenUsedObjectsCache>.GetInstance.RecursiveFindChildNotCache(LookAtTarget, "SwordFollow");
		if (swordObject != null)
		{
			_SwordObject = swordObject;
		}
		
		_LastFrameLookAt = new Vector3(0, 0, 0);

		//Idle pose
		heroLazyAnim.Play("idleWeapon");

		// Snapshots the chosen preset. ResetCamera restores these values unless a hit setter has
		// saved newer ones since.
		originalCameraOffsetTemp = originalCameraOffset;
		originalTargetOffsetTemp = TargetOffset;
		DistanceForTweakingTemp = DistanceForTweaking;
	}

	public void NemesisSettings()
	{
		originalCameraOffset = new Vector2(1.67777f, 1.77771f);
		TargetOffset = new Vector2(-0.34f, 1.2f);
		DistanceForTweaking = 2.08f;
	}
	public void NormalCombatSettings()
	{
		originalCameraOffset = new Vector2(1.1777f, 1.2771f);
		TargetOffset = new Vector2(0.16f, 2.2f);
		DistanceForTweaking = 2.08f;
	}

	public override BaseAction.ActionType GetActionType ()
	{
		return BaseAction.ActionType.Combat;
	}

	private void Update()
	{
		CombatAction combatAction = GetComponent<CombatAction>();
		// The whole frame is skipped while the combat enemy has fewer than three child transforms,
		// including the stop check below.
		if (combatAction.Enemy != null && combatAction.Enemy.transform.childCount < 3)
		{
			return;
		}

		if (LookAtTarget != null)
		{
			_LookAtPosition = LookAtTarget.transform.position + new Vector3(0, LookAtTarget.transform.localScale.y / 4 * 2, 0);
		}

		CameraOffset = originalCameraOffset;

		// Takes the Distance set in the previous frame, so a change to DistanceForTweaking reaches
		// _CurrentDistance one frame later.
		OriginalDistance = Distance;
		// Leaving Combat status, or a combat reset of the orbit camera, stops this action until
		// Run is called again.
		if (PlayerStatus.GetInstance().Status != StatusEnum.Combat || DorteVan.GameCamera.gameObject.GetComponent<MouseOrbit>().IsResetingFromCombat())
		{
			_Running = false;
            if (TargetFOV > 60)
            {
                TargetFOV = 60;
            }
		}

		if (_Running)
		{
			if(timerToResetCameraSettings != -1)
			{
				timerToResetCameraSettings -= Time.deltaTime;
				if(timerToResetCameraSettings <= 0)
				{
					ResetCamera();
					timerToResetCameraSettings = -1;
				}
			}
			if(_DelayTimeForCameraMove != -1)
			{
				_DelayTimeForCameraMove -= Time.deltaTime;
				if(_DelayTimeForCameraMove < 0)
				{
					TriggerCameraMove(_DelayedSideCameraMove);
					_DelayTimeForCameraMove = -1;
				}
			}
			if (runningtime < 1)
			{
			}
			else if (firstTimePlaceOnGround)
			{
				// Run does not reset this flag, so idleWeapon is replayed only once, one second
				// into the first run.
				firstTimePlaceOnGround = false;
				heroLazyAnim.Play("idleWeapon");
			}

			runningtime += TimeHandler.GetInstance().DeltaTime;

			if (Target)
			{
				GameObject target = Target;
				Target = target;
				TargetFOV = 60;
				_TimeToStartFollow += TimeHandler.GetInstance().DeltaTime;
				// The order of these calls matters. HandleCameraReset steers the rotation and
				// stores its yaw, HandleCameraCollision rebuilds the rotation from that yaw and
				// resets the distance, and RandomCameraPos then derives the goal point from that
				// rotation.
				HandleCameraReset();
				HandleCameraCollision();

				position = RandomCameraPos(_Random);
				float dist = Vector3.Distance(UnityEngine.Camera.main.transform.position, position);
				// Later checks override earlier ones, so the highest matching band wins. For
				// example, dist 2.0 passes the 1.5 and 1.9 checks and ends at speed 8, while dist
				// exactly 1.5 gives speed 3.
				if (dist < 0.1f)
				{
					_CameraSpeed = 0.5f;
				}
				if (dist >= 0.1f && dist < 0.3f)
				{
					_CameraSpeed = 1f;
				}
				if (dist >= 0.3f && dist < 0.5f)
				{
					_CameraSpeed = 1.3f;
				}
				if (dist >= 0.5f && dist <= 1.5f)
				{
					_CameraSpeed = 3;
				}
				if (dist > 1.5f)
				{
					_CameraSpeed = 6;
				}
				if (dist > 1.9f)
				{
					_CameraSpeed = 8;
				}
				if (dist > 2.5f)
				{
					_CameraSpeed = 10;
				}
				
				Distance = DistanceForTweaking;
				
				// For the first 0.2 seconds of fit time the speed is held at 1.8 whatever the
				// distance. Run does not clear _TimeToFit.
				if (_TimeToFit < 0.2f)
				{
					_CameraSpeed = 1.8f;
					_TimeToFit += TimeHandler.GetInstance().DeltaTime;
				}

				bool skip = false;
				if (_StartLerpingIntoSideAttack)
				{
					// Eases toward the side offset until it is within 0.2 units. From then on the
					// else branch decays it back to zero.
					_WhenAttackOffset = Vector3.Lerp(_WhenAttackOffset, _LerpDirection, Time.deltaTime * Seltalio.data.CombatManager.GetCombatData().GetFloat("CameraAttackSpeed"));
					if(Vector3.Distance(_WhenAttackOffset, _LerpDirection) < 0.2)
					{
						_StartLerpingIntoSideAttack = false;
					}
				}
				else
				{
					_WhenAttackOffset = Vector3.Lerp(_WhenAttackOffset, new Vector3(0, 0, 0), Time.deltaTime * Seltalio.data.CombatManager.GetCombatData().GetFloat("CameraAttackSpeed"));
				}



				if (dist > 0.01 && !skip)
				{

					// On the first frame only the yaw is reset and the camera does not move.
					// Moving starts after the look-at block below clears the flag.
					if (_FirstTimeRunning)
					{
						_x = 101;

					}
					else
					{
						float multiplier = 1;
						if (CameraMoveAway)
						{
						}
						UnityEngine.Camera.main.transform.position = Vector3.MoveTowards(UnityEngine.Camera.main.transform.position, position, TimeHandler.GetInstance().DeltaTime * _CameraSpeed * multiplier);
					}
				}
				GameObject sword = _SwordObject;
				if (sword != null)
				{

					Vector3 TargetedPosition = Target.transform.position + _WhenAttackOffset;
                    // Places the look point a quarter of the way from the enemy point toward the
                    // hero. For example, an enemy point of (0,1,0) and a hero at (4,1,0) give
                    // (1,1,0).
                    Vector3 Result = (TargetedPosition - _LookAtPosition) / 4f;
					Vector3 NewLookAtTarget = _LookAtPosition + Result;

					if (_FirstTimeRunning)
					{
						_LastFrameLookAt = _LookAtPosition + Result;
						_FirstTimeRunning = false;
					}


					float LookAtDist = Vector3.Distance(_LastFrameLookAt, NewLookAtTarget);
					// Large jumps are followed more slowly. A jump of 2 gives a weight of 1 - 2/8
					// = 0.75, and jumps of 8 or more give 0 or less, which Slerp clamps so the
					// previous point is held.
					if (LookAtDist > 1)
					{
						LookAtDist /= 8;
						LookAtDist = 1 - LookAtDist;
					}
					else
					{
						LookAtDist = 1f;
					}

					// During the first second the weight ramps up from 0 instead, e.g. 0.5 seconds
					// gives 0.35.
					if (runningtime < 1)
					{
						LookAtDist = (0.7f * runningtime / 1f);
					}

					NewLookAtTarget = Vector3.Slerp(_LastFrameLookAt, NewLookAtTarget, TimeHandler.GetInstance().DeltaTime * 5 * LookAtDist);
					if (NewLookAtTarget.y < _LookAtPosition.y - 0.5f)
					{
						NewLookAtTarget.y = _LookAtPosition.y - 0.5f;
					}
					DynamicTargetOffset = Vector3.Lerp(DynamicTargetOffset, TargetOffset, TimeHandler.GetInstance().DeltaTime);

					// CameraMoveAway is true only while the hero plays a take-hit clip and the
					// enemy is not playing BlockPushAway.
					if (_heroLazyAnim.IsPlaying("takeHitLeft") || _heroLazyAnim.IsPlaying("takeHitRight"))
					{

						if (!CombatAction.GetInstance().Enemy.GetComponent<Animation>().IsPlaying("BlockPushAway"))
						{
						    if(!CameraMoveAway)
						    {
						        CameraMoveAway = true;
						    }
						}
						else
						{
							CameraMoveAway = false;
						}
					}
					else
					{
						CameraMoveAway = false;
					}

						


				
					UnityEngine.Camera.main.transform.LookAt(NewLookAtTarget + DynamicTargetOffset);
					_LastFrameLookAt = NewLookAtTarget;
				}

			}
		}
	}

	public Vector3 GetLookAttPosition()
	{
		return _LastFrameLookAt + TargetOffset;
	}

	public void TriggerCameraMove(Vector3 aSide, float aDelayTime = -1)
	{
		// A zero or negative delay applies the move now and cancels any pending delayed move. A
		// positive delay replaces any pending move and its time.
		if (aDelayTime <= 0)
		{
			_StartLerpingIntoSideAttack = true;
			float cameraAttackSpeed = Seltalio.data.CombatManager.GetCombatData().GetFloat("CameraAttackSpeed");
			// Builds the push in the hero's own frame. With CameraAttackSpeed 2 and aSide (1,0),
			// the push is 0.9 units along the hero's right.
			_LerpDirection = aSide.x * Seltalio.data.Hero.ingameModel.transform.right * cameraAttackSpeed * 0.45f + aSide.y * Seltalio.data.Hero.ingameModel.transform.up * cameraAttackSpeed * 0.45f;
			_DelayTimeForCameraMove = -1;
		}
		else
		{
			_DelayTimeForCameraMove = aDelayTime;
			_DelayedSideCameraMove = aSide;
		}
	}


	private Vector3 CameraHandheldFeeling(Vector3 aOriginalPos)
	{
		_YOffset = Mathf.Sin(Time.time * SinOffset) * SinOffset2;
		_XOffset = Mathf.Sin(Time.time * SinOffsetX) * SinOffsetX2;

		HandheldOffset = new Vector3(_XOffset / _Speed, _YOffset / _Speed, 0);
		return aOriginalPos + HandheldOffset;
	}

	private void HandleCameraReset()
	{
		// Steers from _x and _y, or from the camera's current rotation on the first run, toward
		// facing from hero to enemy with the pitch forced to _DefaultY. Each frame moves DeltaTime
		// times 5.5 of the way.
		Quaternion rotation = Quaternion.Euler(_y, _x, 0);

		if (_FirstTimeRunning)
		{
			rotation = DorteVan.GameCamera.camera.transform.rotation;
		}


		GameObject player = Target;

		Quaternion playerRotation = Seltalio.data.Hero.ingameModel.transform.rotation;
		GameObject enemy = ((CombatController)GetComponent(typeof(CombatController))).Enemy;
		if (enemy == null)
		{
			return;
		}
		Vector3 toEnemy = enemy.transform.position - player.transform.position;

		playerRotation = Quaternion.LookRotation(toEnemy.normalized);
		playerRotation.eulerAngles = new Vector3(_DefaultY, playerRotation.eulerAngles.y, playerRotation.eulerAngles.z);


		try
		{
			DorteVan.GameCamera.camera.transform.rotation = Quaternion.Slerp(rotation, playerRotation, TimeHandler.GetInstance().DeltaTime * 5.5f);

            _x = DorteVan.GameCamera.camera.transform.rotation.eulerAngles.y;
		}
		catch
		{
			return;
		}
	}

	private void HandleCameraCollision()
    {
        Quaternion rotation = Quaternion.Euler(_y, _x, 0);
        Vector3 position = UnityEngine.Camera.main.transform.rotation * new Vector3(0.0f, 0.0f, -_CurrentDistance) + Target.transform.position + new Vector3(0, 1, 0) * CameraOffset.y + UnityEngine.Camera.main.transform.right * CameraOffset.x;
        // Replaces the rotation that HandleCameraReset just produced with pitch _y and the yaw it
        // stored.
        UnityEngine.Camera.main.transform.rotation = rotation;


        _CurrentDistance = OriginalDistance;


        _LastFramePos = Target.transform.position;
		
	}

	private Vector3 RandomCameraPos(int aRandom)
	{
        Vector3 position = new Vector3(0,0,0);
		if (LookAtTarget == null)
		{
			return UnityEngine.Camera.main.transform.position;
		}
        // The goal sits _CurrentDistance back along the camera's forward axis, CameraOffset.y up
        // and CameraOffset.x along the camera's right, measured from the hero. For example, that
        // is 1.7 back, 1.2771 up and 1.1777 right.
        position = UnityEngine.Camera.main.transform.rotation * new Vector3(0.0f, 0.0f, -_CurrentDistance) + Target.transform.position + new Vector3(0, 1, 0) * CameraOffset.y + UnityEngine.Camera.main.transform.right * CameraOffset.x;
		return position;
	}



	private static float ClampAngle(float angle, float min, float max)
	{
		if (angle < -360F)
			angle += 360F;
		if (angle > 360F)
			angle -= 360F;
		return Mathf.Clamp(angle, min, max);
	}

	Vector2 originalCameraOffsetTemp;
	Vector2 originalTargetOffsetTemp;
		
	float DistanceForTweakingTemp = 0;

	float timerToResetCameraSettings = -1;

	public void SetWrathCameraSettings()
	{

		if(originalCameraOffset.x != 2.3770f)
		{
			// Changes no offset. It only stops iTween tweens and arms the reset timer from the
			// wrathCameraResetTime combat value.
			iTween.Stop();

			timerToResetCameraSettings = Seltalio.data.CombatManager.GetCombatData().GetFloat("wrathCameraResetTime");
		}
	}

	public void SetHitRightCameraSettings()
	{
		if(originalCameraOffset.x != 1.7770f)
		{
			// Values are saved only when no reset is pending, so back-to-back hits keep the
			// pre-hit preset to restore. The x offset check skips reapplying when this preset is
			// already active.
			if(timerToResetCameraSettings == -1) originalCameraOffsetTemp = originalCameraOffset;
			originalCameraOffset = new Vector2(1.7770f, 0.5270f);
			if(timerToResetCameraSettings == -1) originalTargetOffsetTemp = TargetOffset;
			TargetOffset = new Vector2(0.16f, 0.45f);
			if(timerToResetCameraSettings == -1) DistanceForTweakingTemp = DistanceForTweaking;

			timerToResetCameraSettings = 0.7f;
		}
	}

	public void SetHitLeftCameraSettings()
	{
		if(originalCameraOffset.x != -0.0777f)
		{
			if(timerToResetCameraSettings == -1) originalCameraOffsetTemp = originalCameraOffset;
			originalCameraOffset = new Vector2(-0.0777f, 0.42770f);
			if(timerToResetCameraSettings == -1) originalTargetOffsetTemp = TargetOffset;
			TargetOffset = new Vector2(0.16f, 1.95f);
			if(timerToResetCameraSettings == -1) DistanceForTweakingTemp = DistanceForTweaking;
			timerToResetCameraSettings = 0.9f;
			// Widens from the saved distance rather than the current one, e.g. 2.08 becomes 2.6,
			// so repeated left hits do not compound.
			DistanceForTweaking = DistanceForTweakingTemp * 1.25f;
		}
	}

	public void ResetCamera()
	{
		// Restores the values saved by Run, or by the first hit setter of a pending chain.
		originalCameraOffset = originalCameraOffsetTemp;
		TargetOffset = originalTargetOffsetTemp;
		DistanceForTweaking = DistanceForTweakingTemp;
	}


}
