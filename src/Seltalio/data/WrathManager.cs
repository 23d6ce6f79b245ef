using System;
using Seltalio.Common.Extensions;
using Seltalio.Common.Timer;
using UnityEngine;

namespace Seltalio.data
{
	/// <summary>
	/// The hero's wrath meter. Points are earned by landing swipes, taking hits and parrying; a full
	/// meter can be started as wrath, which lasts WrathData.wrathDuration seconds and is followed by
	/// a cooldown in which nothing is earned. Points are kept in the profile between fights.
	/// </summary>
	public class WrathManager
	{
		public enum WrathState
		{
			Charging,
			Active,
			Cooldown
		}

		/// <summary>
		/// Each hit landed during wrath raises the stage, up to WrathStage4; the shard bonus grows
		/// with it.
		/// </summary>
		public enum WrathStage
		{
			WrathStage0,
			WrathStage1,
			WrathStage2,
			WrathStage3,
			WrathStage4
		}

		public static event Action onWrathStart;
		public static event Action onWrathEnd;

		public event Action<WrathStage> onWrathStageChange;
		public event Action onWrathChargedUp;

		private int _points;
		private WrathStage _stage;
		private bool _firstHitLanded;
		private int _consecutiveSwipes;
		private float _lastSwipeTime = float.MinValue;

		private Timer _durationTimer;
		private Timer _cooldownTimer;
		private float _activeRemaining;
		private float _activeResumedAt;
		private bool _paused;

		public WrathManager()
		{
			state = WrathState.Charging;
		}

		public WrathState state { get; private set; }

		public bool wrathActive
		{
			get { return state == WrathState.Active; }
		}

		/// <summary>
		/// 1 when wrath has just started, falling to 0 when it ends; 0 outside wrath.
		/// </summary>
		public float normalizedRemainingDuration
		{
			get
			{
				if (!wrathActive || data.wrathDuration <= 0f)
				{
					return 0f;
				}
				return Mathf.Clamp01(remainingDuration / data.wrathDuration);
			}
		}

		public float GetCurrentWrathNormalized()
		{
			return data.maxWrathPoints > 0 ? Mathf.Clamp01((float)_points / data.maxWrathPoints) : 0f;
		}

		/// <summary>
		/// A new fight: the swipe chain restarts and the meter is read from the profile (or filled
		/// when the data says to precharge, or while wrath is unlocked but never tried, as the
		/// fight's prompt asks for the wrath button at once).
		/// </summary>
		public void InitCombat()
		{
			_firstHitLanded = false;
			_consecutiveSwipes = 0;
			_lastSwipeTime = float.MinValue;

			if (wrathActive)
			{
				return;
			}

			if (data.prechargeWrath || (FeatureUnlockSystem.IsGameFeatureUnlocked(FeatureUnlockSystem.Features.Wrath) && !FeatureUnlockSystem.IsGameFeatureUsed(FeatureUnlockSystem.Features.Wrath)))
			{
				SetPoints(data.maxWrathPoints);
			}
			else if (Hero.playerProfile != null)
			{
				SetPoints(Hero.playerProfile.dataStore.GetValue<int>(DataKey.HeroWrathPoints));
			}
		}

		/// <summary>
		/// Starts wrath when the meter is full and no wrath or cooldown is running.
		/// </summary>
		public bool TryStartWrath()
		{
			if (state != WrathState.Charging || _points < data.maxWrathPoints)
			{
				return false;
			}

			SetPoints(0);
			state = WrathState.Active;
			_stage = WrathStage.WrathStage0;
			_paused = false;
			StartDurationTimer(data.wrathDuration);

			onWrathStart.SafeInvoke();
			onWrathStageChange.SafeInvoke(_stage);
			return true;
		}

		public void EnemyIsHit(CombatManager.Hit hit)
		{
			if (wrathActive)
			{
				if (_stage < WrathStage.WrathStage4)
				{
					_stage++;
				}
				onWrathStageChange.SafeInvoke(_stage);
				return;
			}

			float now = Time.time;
			_consecutiveSwipes = now - _lastSwipeTime <= data.timeOutForConsecutiveSwipes ? _consecutiveSwipes + 1 : 1;
			_lastSwipeTime = now;

			if (!_firstHitLanded)
			{
				_firstHitLanded = true;
				AddPoints(data.wrathForFirstHit);
			}
			else if (data.wrathForConsecutiveSwipe != null && data.wrathForConsecutiveSwipe.Length > 0)
			{
				int step = Mathf.Min(_consecutiveSwipes, data.wrathForConsecutiveSwipe.Length) - 1;
				AddPoints(data.wrathForConsecutiveSwipe[step]);
			}
		}

		public void PlayerIsHit(CombatManager.Hit hit)
		{
			AddPoints(hit.type == CombatManager.Hit.Type.Big ? data.wrathForPlayerBigHit : data.wrathForPlayerSmallHit);
		}

		public void Parry(bool perfect)
		{
			AddPoints(perfect ? data.wrathForPerfectParry : data.wrathForPartialParry);
		}

		/// <summary>
		/// Holds the wrath clock while the fight is paused; the remaining time is kept.
		/// </summary>
		public void PauseWrathTimer(bool pause)
		{
			if (!wrathActive || pause == _paused)
			{
				return;
			}

			_paused = pause;
			if (pause)
			{
				_activeRemaining = remainingDuration;
				StopTimer(ref _durationTimer);
			}
			else
			{
				StartDurationTimer(_activeRemaining);
			}
		}

		/// <summary>
		/// Empties the meter and ends any wrath or cooldown, as after the hero's death.
		/// </summary>
		public void ClearWrath()
		{
			if (wrathActive)
			{
				EndWrath();
			}
			StopTimer(ref _cooldownTimer);
			state = WrathState.Charging;
			SetPoints(0);
		}

		public void ManualChargeUp()
		{
			AddPoints(data.maxWrathPoints);
		}

		public void Debug_SetCurrentWrath(int value)
		{
			SetPoints(0);
			AddPoints(value);
		}

		private static WrathData data
		{
			get { return WrathData.dataSource; }
		}

		private float remainingDuration
		{
			get { return _paused ? _activeRemaining : _activeRemaining - (Time.time - _activeResumedAt); }
		}

		/// <summary>
		/// Points are only earned while charging; onWrathChargedUp fires when the meter becomes full.
		/// </summary>
		private void AddPoints(int amount)
		{
			if (state != WrathState.Charging || amount <= 0)
			{
				return;
			}

			bool wasFull = _points >= data.maxWrathPoints;
			SetPoints(_points + amount);
			if (!wasFull && _points >= data.maxWrathPoints)
			{
				onWrathChargedUp.SafeInvoke();
			}
		}

		private void SetPoints(int points)
		{
			_points = Mathf.Clamp(points, 0, data.maxWrathPoints);
			if (Hero.playerProfile != null)
			{
				Hero.playerProfile.dataStore.SetValue(DataKey.HeroWrathPoints, _points);
			}
		}

		private void StartDurationTimer(float seconds)
		{
			_activeRemaining = seconds;
			_activeResumedAt = Time.time;
			StopTimer(ref _durationTimer);
			_durationTimer = new Timer(Mathf.Max(seconds, 0f));
			_durationTimer.SetName("Wrath duration");
			_durationTimer.intervalElapsed += EndWrath;
			_durationTimer.Start();
		}

		private void EndWrath()
		{
			StopTimer(ref _durationTimer);
			_paused = false;
			_stage = WrathStage.WrathStage0;
			state = WrathState.Cooldown;

			StopTimer(ref _cooldownTimer);
			_cooldownTimer = new Timer(data.wrathCooldown);
			_cooldownTimer.SetName("Wrath cooldown");
			_cooldownTimer.intervalElapsed += EndCooldown;
			_cooldownTimer.Start();

			onWrathEnd.SafeInvoke();
		}

		private void EndCooldown()
		{
			StopTimer(ref _cooldownTimer);
			if (state == WrathState.Cooldown)
			{
				state = WrathState.Charging;
			}
		}

		private static void StopTimer(ref Timer timer)
		{
			if (timer != null)
			{
				timer.Stop();
				timer = null;
			}
		}
	}
}
