/*
 * Collects gameplay figures into per-event statistics objects and sends them to MixPanel, Flurry
 * and the game's statistics backend. A lazily created singleton loads the tracking settings once.
 * Init starts each enabled service, records the played-time baseline for session length and hooks
 * app pause, resume and quit. Each send method fills fields on a static Statistics event object,
 * reads that event's property dictionary from StatisticsStorage, logs it, then clears the stored
 * data so the next send starts empty. Session length is always the hero's played time minus the
 * shared static baseline, which resume resets.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Seltalio.Common.FlurryAnalytics;
using Seltalio.Common.Backend;
using Seltalio.Common.Utility;
using Seltalio.data;
using Seltalio.data.StatisticsDataPoints;
using UnityEngine;
using Statistics = Seltalio.data.StatisticsDataPoints.Statistics;
using MaterialType = Seltalio.data.MaterialReward.MaterialType;


public class StatisticsManager
{
    #region Members
    /// <summary>
    /// Loaded from Resources in the constructor and left null when the asset is not found. Its
    /// flags decide which services Init starts and which Flurry calls the app-state handlers make.
    /// </summary>
    private readonly StatisticsTrackingSettings _statisticsTrackingSettings;

    /// <summary>
    /// Hero played time at the start of the current session. It is static so every send method and
    /// the app-state handlers share one baseline, and it is set by Init and on each resume.
    /// </summary>
    private static float _startSessionTimeSeltalioStatistics;

    private static StatisticsManager _instance;

    /// <summary>
    /// Makes Init run only once, so services start once and the app-state handlers subscribe once;
    /// a second subscription would send each session event twice.
    /// </summary>
    private bool _hasBeeenInitiallized = false;

    #endregion

    #region Init

    private StatisticsManager()
    {
        // The path is relative to a Resources folder, and the explicit cast throws if the loaded
        // asset is not a StatisticsTrackingSettings.
        var resource = Resources.Load("Data/StatisticsTrackingSettings");
        if (resource!=null)
            _statisticsTrackingSettings = (StatisticsTrackingSettings)resource;
    }

    public static float startSessionTimeSeltalioStatistics
    {
        get { return _startSessionTimeSeltalioStatistics; }
    }

    public static StatisticsManager instance
    {
        get
        {
            // The first access creates the instance and loads the settings; later accesses reuse
            // it.
            if (_instance == null)
            {
                _instance = new StatisticsManager();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Reads the player ID and played time, so Hero.playerProfile must be available before this is
    /// called; calls after the first do nothing.
    /// </summary>
    public void Init()
    {
        if (!_hasBeeenInitiallized)
        {
            _hasBeeenInitiallized = true;

            StartMixPanel();
            StartFlurry();
            StartSeltalioStatistics();
            SurveyManager.instance.Initialize();
            // The baseline is taken after the services start. For example, a played time of 320
            // here and 500 at a later send gives a session length of 180.
            _startSessionTimeSeltalioStatistics = Hero.playerProfile.playedTime;

            ConnectToApplicationAppState();
        }
    }

    void StartMixPanel()
    {
        if (_statisticsTrackingSettings.isMixPanelEnabled)
        {
            MixPanel.Initialize("YOUR_MIXPANEL_TOKEN");
            MixPanel.Identify(Hero.playerProfile.statisticsPlayerId);

            // The people profile is only updated when MixPanel exposes it. SetOnce keeps the first
            // value written, so Platform and StartGameDate reflect the first run that sets them.
            if (MixPanel.people != null)
            {
                MixPanel.people.Identify(Hero.playerProfile.statisticsPlayerId);
                MixPanel.people.SetOnce("Platform", Application.platform.ToString());
                // en-GB formats the start date day first, as day/month/year followed by the time.
                var culture = new CultureInfo("en-GB");
                MixPanel.people.SetOnce("StartGameDate", DateTime.Now.ToString(culture));
                MixPanel.Flush();
            }
            MixPanel.Flush();
        }
    }

    void StartFlurry()
    {
        if (_statisticsTrackingSettings.isFlurryEnabled)
        {
            FlurryAnalytics.StartSession(Globals.FLURRY_API_KEY);
        }
    }

    void StartSeltalioStatistics()
    {
        if (_statisticsTrackingSettings.isSeltalioStatisticsEnabled)
        {
            Seltalio.Common.Backend.Statistics.Init(new Uri("http://stats.game-studio.example/"));
        }
    }

    #endregion

    #region Statistics methods

    /// <summary>
    /// Sends purchase details to Flurry and the backend; nothing is sent when productId matches no
    /// IAP in the shop.
    /// </summary>
    public void SendSlunkPurchaseEvent(string productId)
    {
        ShopItem shopItem = Shop.instance.FindIAP(productId);
        if (shopItem != null)
        {
            // The product title is sent translated through StringDB rather than as its
            // localization key.
            Statistics.InAppPurchaseEvent_Live.stat_ProductBought = Seltalio.data.strings.StringDB.Translate(shopItem.titleLocalizationKey);
            Statistics.InAppPurchaseEvent_Live.stat_CostOfProduct = shopItem.localizedCashPrice;
            Statistics.InAppPurchaseEvent_Live.stat_gameProgress = Hero.playerProfile.totalAmountOfMainQuestObjCompleted;
            Statistics.InAppPurchaseEvent_Live.stat_playerLevel = Hero.level;

            Statistics.InAppPurchaseEvent_Live.stat_CurrentSessionLength = Hero.playerProfile.playedTime - _startSessionTimeSeltalioStatistics;

            // Per-item last gear and shard levels are flattened to strings by
            // ConvertDictionaryToString before sending.
            Statistics.InAppPurchaseEvent_Live.stat_LastGearLevel = StatisticsUtility.ConvertDictionaryToString(StatisticsUtility.GetDataForStatLastGearLevel());

            Statistics.InAppPurchaseEvent_Live.stat_LastShardIndex = StatisticsUtility.ConvertDictionaryToString(StatisticsUtility.GetDataForStatLastShardLevel());

            Statistics.InAppPurchaseEvent_Live.stat_gameClock = Hero.playerProfile.playedTime;
            Statistics.InAppPurchaseEvent_Live.FacebookConnected = Cloud.isAuthenticated;

            // Properties are read back from StatisticsStorage under the same event name that is
            // used to log them.
            Dictionary<string, object> data = StatisticsStorage.instance.GetPropertiesForEvent(StatisticsEventRes.InAppPurchaseEvent_Live);
            FlurryAnalytics.LogEventWithParams(StatisticsEventRes.InAppPurchaseEvent_Live, data);
            Seltalio.Common.Backend.Statistics.LogEvent(StatisticsEventRes.InAppPurchaseEvent_Live, data);
            // Clearing after logging keeps values from this purchase out of the next one.
            StatisticsStorage.instance.ClearEventData(StatisticsEventRes.InAppPurchaseEvent_Live);
      }
    }

    /// <summary>
    /// Sends level, currency totals and session length to the backend only. It is called when the
    /// app pauses and, in the editor, on quit.
    /// </summary>
    void SendSplunkSessionEvent()
    {
        Statistics.SessionEvent_Live.stat_playerLevel = Hero.level;
        Statistics.SessionEvent_Live.BlackironAmount = Hero.inventory.blackIron;
        Statistics.SessionEvent_Live.TitaniteAmount = Hero.inventory.titanite;
        Statistics.SessionEvent_Live.DragonscaleAmount = Hero.inventory.dragonScales;
        Statistics.SessionEvent_Live.HardCurrencyAmount = Hero.inventory.hardCurrency;
        Statistics.SessionEvent_Live.stat_CurrentSessionLength = Hero.playerProfile.playedTime - _startSessionTimeSeltalioStatistics;

        Statistics.SessionEvent_Live.stat_LastGearLevel = StatisticsUtility.ConvertDictionaryToString(StatisticsUtility.GetDataForStatLastGearLevel());

        Statistics.SessionEvent_Live.stat_LastShardIndex = StatisticsUtility.ConvertDictionaryToString(StatisticsUtility.GetDataForStatLastShardLevel());

        DateTime startGameDate = Hero.playerProfile.dataStore.GetValue<DateTime>(DataKey.FirstStartGameDateTime);
        // Round-tripping through the "o" format with RoundtripKind keeps the stored DateTimeKind.
        // The invariant culture then writes month/day/year order regardless of device locale.
        DateTime time = DateTime.Parse(startGameDate.ToString("o"), null, DateTimeStyles.RoundtripKind);
        Statistics.SessionEvent_Live.firstStartGameDate = time.ToString(CultureInfo.InvariantCulture);

        Dictionary<string, object> data = StatisticsStorage.instance.GetPropertiesForEvent(StatisticsEventRes.SessionEvent_Live);
        Seltalio.Common.Backend.Statistics.LogEvent(StatisticsEventRes.SessionEvent_Live, data);
        StatisticsStorage.instance.ClearEventData(StatisticsEventRes.SessionEvent_Live);
    }

    /// <summary>
    /// Summarises battles, wins, parry rate, potions, materials gained and spent, missions and
    /// damage, and logs them to the backend. questObjectiveAbs supplies the objective's start game
    /// time.
    /// </summary>
    public void SendSplunkRelicQuestEvent(QuestObjectiveAbs questObjectiveAbs)
    {
        Statistics.RelicQuestEvent_Live.stat_BattlesFought = StatisticsUtility.ConvertDictionaryToString(StatisticsUtility.GetDataForStatBattlesFought());
        Statistics.RelicQuestEvent_Live.stat_Win = StatisticsUtility.ConvertDictionaryToString(StatisticsUtility.GetDataForStatBattlesWon());
        Statistics.RelicQuestEvent_Live.stat_isBoss = StatisticsUtility.GetDataForStatIsBoss();
        Statistics.RelicQuestEvent_Live.stat_isBossWon = StatisticsUtility.GetDataForStatBossBattlesWon();
        Statistics.RelicQuestEvent_Live.stat_LastGearLevel = StatisticsUtility.ConvertDictionaryToString(StatisticsUtility.GetDataForStatLastGearLevel());

        Statistics.RelicQuestEvent_Live.stat_LastShardIndex = StatisticsUtility.ConvertDictionaryToString(StatisticsUtility.GetDataForStatLastShardLevel());

        Statistics.RelicQuestEvent_Live.stat_TimeSpentInArea = StatisticsUtility.ConvertDictionaryToString(StatisticsUtility.GetDataForStatTimeSpentInArea());

        Statistics.RelicQuestEvent_Live.stat_gameProgress = Hero.playerProfile.totalAmountOfMainQuestObjCompleted;
        Statistics.RelicQuestEvent_Live.stat_gameClock_startOfObjective = questObjectiveAbs.startObjectiveGameTime;
        Statistics.RelicQuestEvent_Live.stat_gameClock_endOfObjective = Hero.playerProfile.playedTime;
        Statistics.RelicQuestEvent_Live.ParryRate = StatisticsUtility.ConvertDictionaryToString(StatisticsUtility.GetDataForStatParryRate());
        Statistics.RelicQuestEvent_Live.CountPotionsUsed = StatisticsUtility.GetDataForNumberOfPotionsUsed();

        Statistics.RelicQuestEvent_Live.BlackironGained = StatisticsUtility.GetDataForStatMaterialGained(MaterialType.BlackIron);
        Statistics.RelicQuestEvent_Live.TitaniteGained = StatisticsUtility.GetDataForStatMaterialGained(MaterialType.Titanite);
        Statistics.RelicQuestEvent_Live.DragonscaleGained = StatisticsUtility.GetDataForStatMaterialGained(MaterialType.DragonScale);
        Statistics.RelicQuestEvent_Live.HardCurrencyGained = StatisticsUtility.GetDataForStatGoldGained();
        Statistics.RelicQuestEvent_Live.XPGained = StatisticsUtility.GetDataForStatXpGained();

        Statistics.RelicQuestEvent_Live.stat_BlackIron_Spent = StatisticsUtility.GetDataForStatMaterialSpent(MaterialType.BlackIron);
        Statistics.RelicQuestEvent_Live.stat_Titanite_Spent = StatisticsUtility.GetDataForStatMaterialSpent(MaterialType.Titanite);
        Statistics.RelicQuestEvent_Live.stat_DragonScale_Spent = StatisticsUtility.GetDataForStatMaterialSpent(MaterialType.DragonScale);
        Statistics.RelicQuestEvent_Live.stat_HardCurrency_Spent = StatisticsUtility.GetDataForStatGoldSpent();

        Statistics.RelicQuestEvent_Live.MissionsCompleted = StatisticsUtility.ConvertDictionaryToString(StatisticsUtility.GetDataForStatMissionsCompleted());
        Statistics.RelicQuestEvent_Live.stat_sumDamageTaken = StatisticsUtility.GetDataForStatSumDamageTaken();

        Seltalio.Common.Backend.Statistics.LogEvent(StatisticsEventRes.RelicQuestEvent_Live, StatisticsStorage.instance.GetPropertiesForEvent(StatisticsEventRes.RelicQuestEvent_Live));

        // Runs after LogEvent. It drops the stored Battle, CurrencySink, EarnRate and Potions
        // events plus the zone-time and missions data, so the next relic-quest send covers only
        // what is tracked after this point.
        StatisticsStorage.instance.ClearStoredEvents(StatisticsEventRes.Battle, StatisticsEventRes.CurrencySink,
                                                                  StatisticsEventRes.EarnRate, StatisticsEventRes.Potions);
        StatisticsStorage.instance.ClearEventData(StatisticsEventRes.TimeSpentInZoneEvent);
        StatisticsStorage.instance.ClearEventData(StatisticsEventRes.MissionsCompleted);
        StatisticsStorage.instance.ClearEventData(StatisticsEventRes.RelicQuestEvent_Live);
    }

    /// <summary>
    /// Builds the MixPanel relic-quest event from guardian assembly progress, the quest's position
    /// and the objective's game-time and real-time start and end.
    /// </summary>
    public void FireRelicQuestEventMixPanel(QuestObjectiveAbs questObjectiveAbs, Quest quest)
    {
        Seltalio.data.GuardianData.Guardian guardian = Seltalio.data.GuardianData.datasource.GetGuardianBeingAssembled();
        // The skeleton and body-part fields are only set while a guardian is being assembled.
        if(guardian != null)
        {
            Statistics.RelicQuest.stat_currentSkeleton = Seltalio.data.GuardianData.datasource.guardians.IndexOf(guardian);
            // The body part in progress is one past the finished count, clamped to 0..7. Three
            // finished pieces give 4, and seven give 8, which clamps to 7.
            Statistics.RelicQuest.stat_currentBodyPart = Mathf.Clamp(guardian.skeletonPieces.Count + 1, 0, 7);
            Statistics.RelicQuest.stat_completeBodyParts = guardian.skeletonPieces.Count;
        }

        Statistics.RelicQuest.stat_completeSkeletons = Seltalio.data.GuardianData.datasource.GetTotalAmountOfCompleteSkeletons();

        // This is an exact type comparison, so a subclass of MainQuest or Mission matches neither
        // branch, and stat_currentQuest and stat_IsRelicQuest are not set here.
        if (quest.GetType() == typeof(MainQuest))
        {
            MainQuest mainQuest = (MainQuest) quest;
            // Chapter and quest number are shown one-based: chapter 0 with quest 2 becomes "1:3".
            Statistics.RelicQuest.stat_currentQuest = (mainQuest.chapter + 1) + ":" + (mainQuest.questNumber + 1);
            Statistics.RelicQuest.stat_IsRelicQuest = true;
        }
        else
            if (quest.GetType() == typeof(Mission))
            {
                // Mission progress is reported against the current main quest, and only when one
                // exists; stat_IsRelicQuest is cleared either way.
                if (Hero.questManager.mainQuest != null)
                    Statistics.RelicQuest.stat_currentQuest = QuestData.GetCurrentChapterQuestProgress();
                Statistics.RelicQuest.stat_IsRelicQuest = false;
            }

        Statistics.RelicQuest.stat_gameClock_startOfObjective = questObjectiveAbs.startObjectiveGameTime;
        Statistics.RelicQuest.stat_gameClock_endOfObjective = Hero.playerProfile.playedTime;

        Statistics.RelicQuest.stat_playerID = Hero.playerProfile.statisticsPlayerId;
        // de-DE writes the day first with dots, as day.month.year, for both real-time clock
        // values.
        CultureInfo culture = new CultureInfo("de-DE");
        Statistics.RelicQuest.stat_RealTimeClock_StartTime = questObjectiveAbs.startObjectiveDateTime.ToString(culture);
        Statistics.RelicQuest.stat_RealTimeClock_EndTime = DateTime.Now.ToString(culture);
        // Reads the first questEventArgs entry, so the objective must have at least one.
        Statistics.RelicQuest.stat_objectiveType = questObjectiveAbs.GetType().Name + " action:"+ questObjectiveAbs.questEventArgs[0].eventAction;

        // This goes to MixPanel only; the backend relic-quest event is sent separately by
        // SendSplunkRelicQuestEvent.
        MixPanel.Track(StatisticsEventRes.RelicQuest, StatisticsStorage.instance.GetPropertiesForEvent(StatisticsEventRes.RelicQuest));
        StatisticsStorage.instance.ClearEventData(StatisticsEventRes.RelicQuest);
    }
    #endregion

    #region Private methods

    /// <summary>
    /// Subscribes lambdas to ApplicationState and is called once from Init.
    /// </summary>
    private void ConnectToApplicationAppState()
    {
      ApplicationState.resumed += () => {
        // Resets the baseline so session length counts from the resume, not from launch.
        _startSessionTimeSeltalioStatistics = Hero.playerProfile.playedTime;
        if (_statisticsTrackingSettings.isFlurryEnabled)
        {
            FlurryAnalytics.StartSession(Globals.FLURRY_API_KEY);
        }
      };

      ApplicationState.paused += () => {
        // The session event is sent before the Flurry session ends and measures from the last
        // resume or from Init.
        SendSplunkSessionEvent();
        if (_statisticsTrackingSettings.isFlurryEnabled)
        {
            FlurryAnalytics.EndSession();
        }
      };

      ApplicationState.quit += () => {
        // On quit, a session event is sent only when running in the editor.
        if(Application.isEditor)
          SendSplunkSessionEvent();
      };
    }
    #endregion
}
