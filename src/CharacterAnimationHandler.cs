/*
 * Picks the hero's movement clips each LateUpdate from the speed in PlayerStatus and plays them
 * through the LazyAnimationList on the same GameObject. LateUpdate does no work during combatEnd,
 * pause, combat or cinematics. Otherwise it calls UpdateAnimations and then measures how long the
 * transform has stood still. That idleTime decides when GetRandomIdleAnimation supplies a random
 * idle. Start must run first to set _Transform.
 */
using UnityEngine;

using Seltalio.data;
using Seltalio.Common.Extensions;
using System.Collections.Generic;

public class CharacterAnimationHandler : MonoBehaviour
{
	#region Fields
	private Vector3 _PositionLastFrame;
	private Transform _Transform;
	/// <summary>
	/// Seconds without movement; reset to 0 when the position changes and to 1 or 2 after a random
	/// idle plays.
	/// </summary>
	private float idleTime = 0;

	public float AnimatinoSpeed = 1.0f;
	public float RunnignSpeed = 1.0f;

    public AnimationCurve runAnimationSpeed;
	private float _setSpeedValue = 0.0f;
	private float _CurrentSpeedLastFrame = -1f;
	private float _runAnimationSpeed;
	private LazyAnimationList _lzAnim;
    private List<string> IdleAnimations = new List<string>();
	#endregion

	private LazyAnimationList lzAnim { get { if ( _lzAnim == null ) { _lzAnim = gameObject.GetComponent<LazyAnimationList>(); } return _lzAnim; } }

	void Start()
	{
		_Transform = transform;
	}

	void LateUpdate()
	{
		// Disable during animations we dont want to be interacted with.
		if (lzAnim.IsPlaying("combatEnd"))
			return;

		if (TimeHandler.GetInstance().isPause)
		{
			lzAnim.enabled = false;
			return;
		}
		else
		{
			lzAnim.enabled = true;
		}

		if (PlayerStatus.GetInstance().Status == StatusEnum.Combat || PlayerStatus.GetInstance().Status == StatusEnum.Cinematic)
		{
			// Combat and cinematics zero both the smoothed speed and the shared PlayerStatus speed
			// and stop idle tracking, so easing restarts from 0 afterwards.
			_setSpeedValue = 0.0f;
			_CurrentSpeedLastFrame = 0;
			PlayerStatus.GetInstance().CurrentDeltaSpeed = 0;
			return;
		}
		UpdateAnimations();
		// Compared after UpdateAnimations, so during that call _PositionLastFrame still holds last
		// frame's position.
		if (_PositionLastFrame == _Transform.position)
			idleTime += TimeHandler.GetInstance().DeltaTime;
		else
			idleTime = 0;
		_PositionLastFrame = _Transform.position;
	}

	public void RunStart ()
	{
		if (lzAnim.IsPlaying("combatEnd") || lzAnim.IsPlaying("openChest"))
			return;
		lzAnim.Play( "runStart" );
	}



	private void UpdateAnimations()
	{
		if (lzAnim.IsPlaying("openChest"))
		{
			_setSpeedValue = 0.0f;
            return;
		}

		int newSpeedValue = PlayerStatus.GetInstance().CurrentDeltaSpeed > 0.5 ? 1 : 0;
       
		// Eases toward the target at factor deltaTime*10: with 0.02 s frames it reads 0.2, 0.36,
		// 0.49, 0.59, so rounding flips to 1 on the fourth frame; a target of 0 skips the easing
		// and snaps straight to 0 below.
		_setSpeedValue = Mathf.Lerp(_setSpeedValue, newSpeedValue, Time.deltaTime * 10);

		if (newSpeedValue <= 0)
		{
            _setSpeedValue = 0.0f;
        }

		int roundedSetSpeedValue = Mathf.RoundToInt(_setSpeedValue);
       
		float runanimationValuePercentage = PlayerStatus.GetInstance().CurrentDeltaSpeed / PlayerStatus.GetInstance().MaxRunningSpeed;
      
		_runAnimationSpeed = Mathf.Lerp(_runAnimationSpeed, runanimationValuePercentage, Time.deltaTime * 5);
        
		_CurrentSpeedLastFrame = roundedSetSpeedValue;

		if (lzAnim.IsPlaying("runStart"))
			return;

		if (_CurrentSpeedLastFrame < roundedSetSpeedValue && !lzAnim.IsPlaying("run"))
		{
            if (!lzAnim.IsPlaying("runStart"))
            {
                lzAnim.CrossFade("runStart");
            }
		}
		else if (_CurrentSpeedLastFrame > roundedSetSpeedValue || lzAnim.IsPlaying("runEnd"))
		{
			if (!lzAnim.IsPlaying("runEnd"))
				lzAnim.CrossFadeQueued("idle");
		}
		
		else if (roundedSetSpeedValue == 1)
		{
			BaseAction.PlayAnim(gameObject, BaseAction.ActionType.AngelRun);
		}
		else if (roundedSetSpeedValue == 0 || _PositionLastFrame == _Transform.position)
		{
			if (!lzAnim.IsPlaying("HitUrn") && !lzAnim.IsPlaying("openChest") && !lzAnim.IsPlaying("releaseSoul"))
			{
				// Random.Range on ints excludes the max, so idleTime restarts at 1 or 2 and the
				// next random idle comes after 13 to 14 more still seconds.
				if (idleTime > 15)
				{
                    string animationName = GetRandomIdleAnimation();
					lzAnim.CrossFade(animationName, 0.3F);
                    idleTime = Random.Range(1, 3);
                }
				else if (!lzAnim.isPlaying  || Seltalio.data.Hero.ingameModel.GetComponent<LiMov2>().RunningToObject == null && idleTime < 0.1f )
				{
					// Reached when nothing is playing, or when no RunningToObject is set and
					// idleTime is under 0.1, because && binds tighter than || in the condition
					// above.
					lzAnim.CrossFade("idle", 0.2F);
				}
			}
		}
	}
    public string GetRandomIdleAnimation()
    {
        // Draws without replacement: an empty bag is refilled with both names, so the two draws
        // after each refill return each name once.
        if (IdleAnimations.Count <= 0)
        {
            IdleAnimations.Add("idle01");
            IdleAnimations.Add("idle02");

            IdleAnimations.Shuffle();
        }
        int index = Random.Range(0, IdleAnimations.Count);
        string type = IdleAnimations[index];

        IdleAnimations.RemoveAt(index);

        return type;
    }
}
