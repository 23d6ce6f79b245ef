/*
 * Animates a shard's XP display in three phases that Update runs frame by frame. First the base
 * bar fills to the shard's own XP. Then the increase bar runs toward a preview of extra XP,
 * possibly across level-ups. Last, an evolve pass moves the base bar onto the final result.
 * Callers set the shard with SetMasterShard, change the preview with SetIncreaseXP, and finish
 * with Evolve or Clear. All phases share the final level and XP from SetFinalValues, plus start
 * and target XP values that Reset and SetIncreaseXP keep in step. Events report each phase's start
 * and end, level changes and resets.
 */
using System;
using UnityEngine;
using DG.Tweening;

using Seltalio;
using Seltalio.data.strings;
using Seltalio.Common.Extensions;

namespace Seltalio.UI
{
	public class ShardXpProgressModule : UIModule
	{
		/// <summary>
		/// Each phase timer gains deltaTime times this every frame and is clamped to 1, so each
		/// phase lasts about one second.
		/// </summary>
		private const float SPEED_MULTIPLIER = 1.0f;

		[SerializeField] private UIProgressBar _baseProgressBar;
		[SerializeField] private UIProgressBar _increaseProgressBar;
		[SerializeField] private UILabel _progressLabel;
		[SerializeField] private UISprite _shadowSprite;
	
		/// <summary>
		/// Built from the shard passed to SetMasterShard; while null, SetFinalValues and the shard
		/// branches of SetIncreaseXP do nothing.
		/// </summary>
		private data.Shard _masterShard;
		
		private AnimationPhase _phase;
		
		/// <summary>
		/// Level and XP within that level reached by the shard's combined XP plus _totalIncreaseXP,
		/// capped at the max level with XP 0.
		/// </summary>
		private int _finalLevel;
		private int _finalXP;
		/// <summary>
		/// Level the current increase animation starts from.
		/// </summary>
		private int _lastFinalLevel;
		
		private int _animatedLevel;

		/// <summary>
		/// Target and start of the increase animation; while their difference is about zero,
		/// AnimateIncrease returns at once.
		/// </summary>
		private int _totalIncreaseXP;
		private int _lastTotalIncreaseXP;

		/// <summary>
		/// XP value the increase bar currently shows; SetIncreaseXP reads it back so a new preview
		/// starts from where the running animation stands.
		/// </summary>
		private float _currentIncreaseXP;
		
		private float _baseProgress;
		private float _increaseProgress;
		private float _increaseProgressNextLevel;
		private float _evolveProgress;
		/// <summary>
		/// Makes AnimateIncrease set its timers straight to 1 instead of advancing them by frame
		/// time.
		/// </summary>
		private bool _immediateIncrease;

		private Action _evolveFinishAction;
		
		public event Action onReset;
		public event Action<int> onLevelChange;
		public event Action<bool> onAnimateShard;
		public event Action<bool> onAnimateIncrease;
		public event Action<bool> onAnimateEvolve;
		
		private enum AnimationPhase
		{
			None,
			Master,
			Increase,
			Evolve,
		}
		
		public void SetDepth(int depth)
		{
			GetComponent<UIPanel>().depth = depth;
		}
		
		/// <summary>
		/// Clears the preview XP and restarts at the Master phase. Reset runs after SetFinalValues,
		/// so the start level and start XP match the new values and no increase is pending. With
		/// immediate, the timer is set to 1, so one AnimateMaster call finishes the fill and leaves
		/// the phase.
		/// </summary>
		public void SetMasterShard(data.Shard master, bool immediate=false)
		{
			_masterShard = new data.Shard(master);
			_totalIncreaseXP = 0;
			_phase = AnimationPhase.Master;
			
			SetFinalValues();
			_animatedLevel = _finalLevel;
			
			Reset ();
			
			onAnimateShard.SafeInvoke(true);
			
			if (immediate)
			{
				_baseProgress = 1.0f;
				AnimateMaster();
			}
		}
		
		public void ShowShadow(bool enable)
		{
			_shadowSprite.enabled = enable;
		}
		
		public void SetIncreaseXP(int increaseXP, bool immediate=false)
		{
			if (_masterShard != null && _masterShard.IsMaxLevel())
			{
				_baseProgressBar.value = 1.0f;
				
				_increaseProgressBar.value = 0.0f;
				_increaseProgress = 1.0f;
			}

			int xpLevel;
			int startLevel = _lastFinalLevel;
			
			if (_masterShard != null)
			{
				// During the Master phase, or while an increase is still moving, the new animation
				// starts from the rounded on-screen XP; otherwise it starts from the previous
				// target. The start level for that XP is capped at the max level.
				_lastTotalIncreaseXP = (_phase == AnimationPhase.Master || (_phase == AnimationPhase.Increase && !Mathf.Approximately(_totalIncreaseXP - _lastTotalIncreaseXP, 0.0f))) ? Mathf.RoundToInt(_currentIncreaseXP) : _totalIncreaseXP;
				startLevel = Mathf.Min(data.ShardData.GetLevelForCombinedXp(_masterShard.combinedXp + _lastTotalIncreaseXP, out xpLevel), data.Shard.MaxLevel());
			}
			
			_totalIncreaseXP = increaseXP;
			_increaseProgress = 0;
			SetFinalValues();
			// SetFinalValues stored the old final level here; it is replaced with the start level
			// worked out above.
			_lastFinalLevel = startLevel;

			bool wasUpdated = !Mathf.Approximately(_totalIncreaseXP - _lastTotalIncreaseXP, 0.0f);
			
			if (_masterShard != null)
			{
				if (_phase == AnimationPhase.None)
				{
					_phase = AnimationPhase.Increase;
				}
				
				switch (_phase)
				{
					case AnimationPhase.None:
					case AnimationPhase.Increase:
						if (!immediate)
						{
							onAnimateIncrease.SafeInvoke(wasUpdated);
						}
						break;
				}
			}
			
			// The first call completes stage one; if the level changed, stage two is still below 1
			// and the second call completes it.
			if (immediate)
			{
				onAnimateIncrease.SafeInvoke(wasUpdated);
				
				_immediateIncrease = true;
				AnimateIncrease();
				if (_increaseProgressNextLevel < 1.0f)
				{
					AnimateIncrease();
				}
				_immediateIncrease = false;
			}
		}
		
		public void Evolve(Action finishAction = null)
		{
			if (_masterShard != null)
			{
				_phase = AnimationPhase.Evolve;
				_evolveProgress = 0.0f;
				_evolveFinishAction = finishAction;
				
				_currentIncreaseXP = _totalIncreaseXP;
				_animatedLevel = _finalLevel;
				
				onAnimateEvolve.SafeInvoke(true);
				onLevelChange.SafeInvoke(_finalLevel);
			}
		}
		
		public void Clear()
		{
			Reset();
			
			_phase = AnimationPhase.None;
			_masterShard = null;
			_totalIncreaseXP = 0;
			_animatedLevel = 0;
			
			_finalXP = 0;
			_finalLevel = 0;
			
			_progressLabel.text = string.Empty;
		}

		/// <summary>
		/// Setting the start XP to the current target makes the increase difference zero, so
		/// nothing animates until SetIncreaseXP changes the target. Bars are emptied and any
		/// pending evolve callback is dropped.
		/// </summary>
		private void Reset()
		{
			_baseProgress = 0;
			_increaseProgress = 0;
			_increaseProgressNextLevel = 0;
			_evolveProgress = 0;
			
			_lastTotalIncreaseXP = _totalIncreaseXP;
			_currentIncreaseXP = 0.0f;
			
			_lastFinalLevel = _finalLevel;
			
			_baseProgressBar.value = 0;
			_increaseProgressBar.value = 0;
			
			_evolveFinishAction = null;

			onReset.SafeInvoke();
		}
		
		private void SetFinalValues()
		{
			if (_masterShard != null)
			{
				_lastFinalLevel = _finalLevel;
				
				int xpLevel;
				_finalLevel = data.ShardData.GetLevelForCombinedXp(_masterShard.combinedXp + _totalIncreaseXP, out xpLevel);

				if (_finalLevel >= data.Shard.MaxLevel())
				{
					_finalLevel = data.Shard.MaxLevel();
					xpLevel = 0;
				}
				
				_finalXP = xpLevel;
			}
		}
		
		private void Update()
		{
			switch (_phase)
			{
				case AnimationPhase.Master:
					AnimateMaster();
					break;
				case AnimationPhase.Increase:
					AnimateIncrease();
					break;
				case AnimationPhase.Evolve:
					AnimateEvolve();
					break;
			}
		}
		
		/// <summary>
		/// Eases the base bar from 0 to currentXp / totalXp; for example, 30 of 120 XP ends at 0.25
		/// after about a second. A max-level shard shows a full bar. When the fill ends, a preview
		/// set in the meantime starts the Increase phase at once.
		/// </summary>
		private void AnimateMaster()
		{
			_baseProgress = Mathf.Clamp01(_baseProgress + Time.deltaTime*SPEED_MULTIPLIER);
			
			float smooth = !_masterShard.IsMaxLevel() ? Mathf.SmoothStep(0.0f, _masterShard.currentXp/((float)_masterShard.totalXp), _baseProgress) : 1.0f;
			
			_baseProgressBar.value = smooth;
			_increaseProgressBar.value = 0;
			
			StringDB.SetText(_progressLabel, Strings.Level, _finalLevel);
			
			if (_baseProgress >= 1.0f)
			{
				onAnimateShard.SafeInvoke(false);
				
				_phase = AnimationPhase.None;
				
				if (!Mathf.Approximately(_totalIncreaseXP - _lastTotalIncreaseXP, 0.0f))
				{
					_phase = AnimationPhase.Increase;
					onAnimateIncrease.SafeInvoke(true);
				}
			}
		}
		
		/// <summary>
		/// Works in two stages: stage one on the start level and, only after a level change, stage
		/// two on the final level. The phase ends when stage two's timer reaches 1.
		/// </summary>
		private void AnimateIncrease()
		{
			if (Mathf.Approximately(_totalIncreaseXP - _lastTotalIncreaseXP, 0.0f))
			{
				return;
			}
			
			if (_increaseProgress < 1.0f) //While filling up, from 0 to 1
			{
				_increaseProgressNextLevel = 0.0f;
				
				int levelXP;
				
				// Stage one's target is the start level's total when the level rises, 0 when it
				// falls, and _finalXP when it stays. Example: same level, _finalXP 40, level total
				// 100, so the bar ends at 0.4.
				if (_finalLevel > _lastFinalLevel)
				{
					levelXP = data.ShardData.GetTotalXpForLevel(_lastFinalLevel);
				}
				else if (_finalLevel < _lastFinalLevel)
				{
					levelXP = 0;
				}
				else
				{
					levelXP = _finalXP;
				}
				
				_increaseProgress = _immediateIncrease ? 1.0f : Mathf.Clamp01(_increaseProgress + Time.deltaTime*SPEED_MULTIPLIER);
				
				_currentIncreaseXP = Mathf.SmoothStep(_lastTotalIncreaseXP, levelXP, _increaseProgress);
				_increaseProgressBar.value = _currentIncreaseXP / data.ShardData.GetTotalXpForLevel(_lastFinalLevel);
				
				if (_increaseProgress >= 1.0f) //Full! Level was updated in the meantime.
				{
					// When stage one ends, a changed level is announced and the label pops; an
					// unchanged level marks stage two as done.
					_animatedLevel = _finalLevel;

					if (_animatedLevel != _lastFinalLevel)
					{
						onLevelChange.SafeInvoke(_animatedLevel);
						
						_progressLabel.transform.DOPunchScale(new Vector3(1.5f, 1.5f, 1.5f), 0.3f, 2); //Default in level animation
						
						StringDB.SetText(_progressLabel, Strings.Level, _animatedLevel);
					}
					else
					{
						_increaseProgressNextLevel = 1.0f;
					}
				}
			}
			else if (_increaseProgressNextLevel < 1.0f) //While filling up, actually from 0 to _finalXP, but "filling instantly" using _lastTotalIncreaseXP as offset
			{
				// Stage two starts at 0 when the level rose, or at the final level's total when it
				// fell, and eases to _finalXP as a fraction of the final level's total.
				int nextLevelXP = (_finalLevel > _lastFinalLevel) ? 0 : data.ShardData.GetTotalXpForLevel(_finalLevel);

				_increaseProgressNextLevel = _immediateIncrease ? 1.0f : Mathf.Clamp01(_increaseProgressNextLevel + Time.deltaTime*SPEED_MULTIPLIER);
				
				_currentIncreaseXP = Mathf.SmoothStep(nextLevelXP, _finalXP, _increaseProgressNextLevel);
				_increaseProgressBar.value = _currentIncreaseXP / data.ShardData.GetTotalXpForLevel(_finalLevel);
			}
			
			// The base bar keeps the shard's own fraction while the shown level equals the shard's
			// level, and drops to 0 once they differ, unless the final level is the max.
			float baseBarValue = _masterShard.currentXp / ((float)_masterShard.totalXp);
			
			if (_finalLevel < data.Shard.MaxLevel())
			{
				baseBarValue *= (_animatedLevel != _masterShard.level) ? 0 : 1;
			}
			
			_baseProgressBar.value = baseBarValue;

			if (_animatedLevel >= data.Shard.MaxLevel())
			{
				_increaseProgressBar.value = 1.0f;
			}
				
			if (_increaseProgressNextLevel >= 1.0f) //Full!
			{
				_phase = AnimationPhase.None;
				onAnimateIncrease.SafeInvoke(false);
			}
		}
		
		/// <summary>
		/// At max level the base bar eases to full. Otherwise it moves from the shard's fraction
		/// (or 0 if the level changed) to _finalXP over the final level's total, with the increase
		/// bar held at that target.
		/// </summary>
		private void AnimateEvolve()
		{
			_evolveProgress = Mathf.Clamp01(_evolveProgress + Time.deltaTime*SPEED_MULTIPLIER);
		
			int finalLevelXP = data.ShardData.GetTotalXpForLevel(_finalLevel);
			
			StringDB.SetText(_progressLabel, Strings.Level, _finalLevel);
			
			if (_animatedLevel >= data.Shard.MaxLevel())
			{
				_increaseProgressBar.value = 1.0f;
				
				float fromLevelXP = _masterShard.currentXp / ((float)finalLevelXP);
				float toLevelXP = 1.0f;
				
				_baseProgressBar.value = Mathf.SmoothStep(fromLevelXP, toLevelXP, _evolveProgress);
				
				if (_evolveProgress >= 1.0f)
				{
					FinishEvolving();
				}
				
				return;
			}
			
			_increaseProgressBar.value = _finalXP / ((float)finalLevelXP);
			
			float fromFinalXP = (_masterShard.level != _finalLevel) ? 0.0f : _masterShard.currentXp / ((float)finalLevelXP);
			float toFinalXP = _finalXP / ((float)finalLevelXP);
			
			_baseProgressBar.value = Mathf.SmoothStep(fromFinalXP, toFinalXP, _evolveProgress);
			
			if (_evolveProgress >= 1.0f)
			{
				FinishEvolving();
			}
		}
		
		private void FinishEvolving()
		{
			_increaseProgressBar.value = 0;
					
			_phase = AnimationPhase.None;
			onAnimateEvolve.SafeInvoke(false);

			// Cleared after it runs, so a later FinishEvolving does not call it again.
			_evolveFinishAction.SafeInvoke();
			_evolveFinishAction = null;
		}
	}
}
