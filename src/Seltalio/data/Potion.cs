/*
 * Models one potion slot as a small state machine with costs, timing and events for the UI. Brew
 * starts a real-time timer and stores the end in UTC, so Brew(true) can later resume from the
 * seconds left. FinishBrew moves Brewing to Full whether the timer, Hurry or an already expired
 * resume calls it. Consume records statistics, empties the slot, fully heals the hero and saves
 * the profile. Events and the timer are not serialized, so after loading, subscribers must attach
 * again and a brew needs Brew(true) to get a timer.
 */
using Seltalio.Common.Extensions;
using Seltalio.Common.Timer;
using Seltalio.Controllers;
using Seltalio.data;
using Seltalio.data.StatisticsDataPoints;
using Seltalio.data.strings;
using System;
using UnityEngine;

namespace Seltalio.data
{
  [Serializable]
  public class Potion
  {
    [System.NonSerialized]
    private RealTimer _timer;
    /// <summary>
    /// End of the current brew in UTC, kept so that resuming can compute how much brewing time is
    /// left.
    /// </summary>
    private DateTime _brewEndUTC;

    [SerializeField]
    private PotionState _state;
    /// <summary>
    /// Duration to brew the current potion.
    /// </summary>
    private float _currentBrewDuration = float.MaxValue;

    [field: NonSerialized]
    public event Action<PotionState> onPotionStateChanged;
    [field: NonSerialized]
    public event Action onPotionBrewFinished;
    [field: NonSerialized]
    public event Action onPotionConsumed;

    public Potion(PotionState potionState = PotionState.Empty)
    {
      _state = potionState;
      _brewStartUtc = DateTime.MinValue;
    }

    public enum PotionState
    {
      Empty,
      Brewing,
      Full,
      Locked,
      Disabled,
      ExplodingLock
    }

    public PotionState state
    {
      get { return _state; }
      set { _state = value; }
    }

    private DateTime _brewStartUtc { get; set; }

    public bool CanConsume()
    {
      return _state == PotionState.Full;
    }

    /// <summary>
    /// Consume the potion
    /// </summary>
    public void Consume()
    {
        // Statistics fields are filled first, then sent and stored as one Potions event, after
        // which that event's data is cleared for the next consume.
        Seltalio.data.StatisticsDataPoints.Statistics.Potions.stat_InCombat = GameController.gameStateManager.currentState == GameState.Combat;
       
        Seltalio.data.StatisticsDataPoints.Statistics.Potions.stat_PlayerHealth = Hero.currentLife;
        Seltalio.data.StatisticsDataPoints.Statistics.Potions.stat_playerMaxHealth = Hero.maxLife;

      GuardianData.Guardian guardian = GuardianData.datasource.GetGuardianBeingAssembled();

      if (guardian != null)
      {
        Seltalio.data.StatisticsDataPoints.Statistics.Potions.stat_currentSkeleton = GuardianData.datasource.guardians.IndexOf(guardian);
        // The body part in progress is one past the finished pieces, clamped to 0..7: 3 finished
        // pieces gives 4, and 7 or more gives 7.
        Seltalio.data.StatisticsDataPoints.Statistics.Potions.stat_currentBodyPart = Mathf.Clamp(guardian.skeletonPieces.Count + 1, 0, 7);
        Seltalio.data.StatisticsDataPoints.Statistics.Potions.stat_completeBodyParts = guardian.skeletonPieces.Count;
      }


        Seltalio.data.StatisticsDataPoints.Statistics.Potions.stat_completeSkeletons = GuardianData.datasource.GetTotalAmountOfCompleteSkeletons();

      if (Hero.questManager.mainQuest != null)
      {
          Seltalio.data.StatisticsDataPoints.Statistics.Potions.stat_currentQuest = QuestData.GetCurrentChapterQuestProgress();
      }
      else
      {
        Seltalio.data.StatisticsDataPoints.Statistics.Potions.stat_currentQuest = "Tutorial";
      }

        Seltalio.data.StatisticsDataPoints.Statistics.Potions.stat_gameClock = Hero.playerProfile.playedTime;
        Seltalio.data.StatisticsDataPoints.Statistics.Potions.stat_playerID = Hero.playerProfile.statisticsPlayerId;

        var properties = StatisticsStorage.instance.GetPropertiesForEvent("Potions");
        MixPanel.Track("Potions", properties);
        StatisticsStorage.instance.StoreEvent("Potions", properties);

        StatisticsStorage.instance.ClearEventData("Potions");

      // State and events change before healing, so handlers see an empty potion while the hero's
      // life is still at its pre-consume value.
      _state     = PotionState.Empty;
      onPotionStateChanged.SafeInvoke(_state);
      onPotionConsumed.SafeInvoke();

      Hero.currentLife = Hero.maxLife;
      QuestManager.FireQuestEvent(new PotionQuestEventArgs(PotionQuestEventArgs.PotionQuestEventAction.Use));

      // Save potion state
      if (GameController.initialized)
      {
        Hero.playerProfile.MakeDirty();
        Hero.playerProfile.SaveIfDirty();
      }
    }


    /// <summary>
    /// Break the (optional) lock to unlock the potion.
    /// </summary>
    public void BreakLock()
    {
        // No state check is made, so any current state becomes ExplodingLock.
        _state = PotionState.ExplodingLock;
        onPotionStateChanged.SafeInvoke(_state);
    }

    /// <summary>
    /// Unlock the locked potion.
    /// </summary>
    public void UnlockPotion()
    {
      _state = PotionState.Full;
      onPotionStateChanged.SafeInvoke(_state);
    }

    /// <summary>
    /// Enable a disabled potion. The state will be loked after this call.
    /// </summary>
    public void EnablePotion()
    {
      _state = PotionState.Locked;
      onPotionStateChanged.SafeInvoke(_state);
    }

    private bool _canBrew
    {
      get
      {
        return _state == PotionState.Empty;
      }
    }


    /// <summary>
    /// Can the player afford to brew the potion? (check how much it costs and compare to the amount of titanite the player has)
    /// </summary>
    /// <returns></returns>
    public bool CanAffordBrew()
    {
      return Hero.inventory.titanite >= GetBrewCost();
    }


    /// <summary>
    /// Can the player afford to hurry the brew?
    /// </summary>
    /// <returns></returns>
    public bool CanAffordHurry()
    {
      return Hero.inventory.hardCurrency >= GetHurryCost();
    }

    /// <summary>
    /// Calculate the cost of brewing a potion.
    /// </summary>
    /// <returns>Cost in titanite to brew the potion.</returns>
    public int GetBrewCost()
    {
      // While the feature checked here is highlighted, both brewing and hurrying cost nothing;
      // FinishBrew marks the same feature as used.
      if (FeatureUnlockSystem.IsGameFeatureHighlighted("e384c990-b7b5-44da-b1c6-ee00bec8892a"))
      {
        return 0;
      }
      else
      {
        return PotionData.dataSource.CalculateBrewCost(Hero.level);
      }
    }

    public int GetHurryCost()
    {
      if (FeatureUnlockSystem.IsGameFeatureHighlighted("e384c990-b7b5-44da-b1c6-ee00bec8892a"))
      {
        return 0;
      }
      else
      {
        return PotionData.dataSource.speedUpCost;
      }
    }

    public bool CanAffordUnlock()
    {
      return Hero.inventory.hardCurrency >= GetUnlockCost();
    }

    public int GetUnlockCost()
    {
      // The price depends on how many potions are still locked: exactly one costs unlockCost3, any
      // other count costs unlockCost2.
      if(Hero.potionManager.GetNumberOfLockedPotions() == 1)
      {
        return PotionData.dataSource.unlockCost3;
      }
      else
      {
        return PotionData.dataSource.unlockCost2;
      }
    }
    
    /// <summary>
    /// Instantly finish brewing (i.e. paid option)
    /// </summary>
    public void Hurry()
    {
        // No currency is deducted here, and since FinishBrew acts only while Brewing, Hurry on an
        // idle potion just bumps the counter.
        StatisticsDataPoints.Statistics.RelicQuestEvent_Live.CountPotionsHurried++;
      FinishBrew();
    }

   
    /// <summary>
    /// Start brewing the potion.
    /// Pass in true to resume a brew that has been cancelled.
    /// </summary>
    public void Brew(bool resume = false)
    {
      if (resume)
      {
        // Resuming skips the Empty check and uses the seconds left to the stored end: an end 90 s
        // ahead gives a 90 s timer, and a past end gives zero or less, which finishes the brew
        // right away below.
        _currentBrewDuration = (float)(_brewEndUTC - DateTime.UtcNow).TotalSeconds;
      }
      else
      {
        if (!_canBrew)
        {
          Log.Error("Potion cannot be upgraded from " + _state);
          return;
        }

        _currentBrewDuration = PotionData.dataSource.brewDuration;
        _brewEndUTC = DateTime.UtcNow + TimeSpan.FromSeconds(_currentBrewDuration);
      }

      _timer = new RealTimer(_currentBrewDuration, false);
      _timer.intervalElapsed += FinishBrew;
      _timer.Start();

      _state = PotionState.Brewing;
      onPotionStateChanged.SafeInvoke(_state);

      // The state is set to Brewing before this check, otherwise FinishBrew would ignore the
      // immediate finish.
      if (_currentBrewDuration <= 0)
      {
        FinishBrew();
      }
    }

    /// <summary>
    /// Called when the brewing is finished. Moves the potion to the next state.
    /// </summary>
    private void FinishBrew()
    {
      // Calls in any other state change nothing, so a finished or idle potion stays as it is.
      if (_state == PotionState.Brewing)
      {
        _state = PotionState.Full;

        // The timer is stopped and released before the events fire, so a finished brew leaves no
        // timer running.
        _timer.Stop();
        _timer = null;
        _currentBrewDuration = float.MaxValue;
        onPotionBrewFinished.SafeInvoke();
        onPotionStateChanged.SafeInvoke(_state);
        
        if (FeatureUnlockSystem.IsGameFeatureHighlighted("e384c990-b7b5-44da-b1c6-ee00bec8892a"))
        {
          FeatureUnlockSystem.UseFeature("e384c990-b7b5-44da-b1c6-ee00bec8892a", true);
        }
        
        QuestManager.FireQuestEvent(new PotionQuestEventArgs(PotionQuestEventArgs.PotionQuestEventAction.Brew));
        GameEventManager.FireGameEvent(GameEventType.PotionBrewFinished);

        // Content tutorial code.
        FeatureUnlockSystem.UseFeature("e384c990-b7b5-44da-b1c6-ee00bec8892a", true);
      }
    }

    public TimeSpan GetRemainingBrewTime()
    {
      TimeSpan remainingTime = _brewEndUTC - DateTime.UtcNow;
      // Clamped to zero, so a past end time, or the default end when nothing has been brewed,
      // never shows as negative.
      if (remainingTime.TotalSeconds < 0)
      {
        remainingTime = TimeSpan.Zero;
      }

      return remainingTime;
    }
  }
}
