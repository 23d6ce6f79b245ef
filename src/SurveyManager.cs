/*
 * Decides when survey popups may appear, keeping its flags and counters in the player profile's
 * survey settings. Initialize subscribes handlers to combat wins, combat losses, a per-frame
 * update and each potion's consumption; these handlers only arm surveys. ShowSurvey shows the
 * matching popup for an id and disarms it. Each Initialize call adds another set of handlers, so
 * it should run once. This class never arms the relic quest flag; ShowSurvey only reads and clears
 * it.
 */
using Seltalio.Common.Utility;
using Seltalio.data;

public class SurveyManager
{
    public enum SurveyId
    {
        ExplorePotion,
        LoseCombat,
        WinCombat,
        ReliQuest
    }

    public string currentBattleId = string.Empty;
	
	private SurveyManager(){}
	
	public SurveySettings surveySettings
    {
        get { return Seltalio.data.Hero.playerProfile.surveySettings; }
    }
	
	/// <summary>
	/// Created lazily on first access; the private constructor keeps this the only instance.
	/// </summary>
	public static SurveyManager instance
	{
		get { return _instance ?? (_instance = new SurveyManager()); }
	}
	private static SurveyManager _instance;
    
    public void Initialize()
    {
        // A win arms the battle survey only when the main quest number is above 1 and the update
        // handler has marked the interval elapsed. Clearing that flag restarts the timer.
        CombatManager.onWinCombat += delegate
        {
            if (Hero.questManager.mainQuest != null && Hero.questManager.mainQuest.questNumber > 1)
            {
                if (surveySettings.hasBattleSurveyIntervalElapsed)
                {
                    surveySettings.canTriggerBattleSurvey = true;
                    surveySettings.hasBattleSurveyIntervalElapsed = false;
                }
            }
        };
        CombatManager.onLoseCombat += delegate
        {
            // Losses move a counter through 0, 1, 2 while the survey is unarmed. A loss at 0 arms
            // it and makes the counter 1, and losses while armed are ignored. After the survey
            // shows, losses move the counter 1→2→0, and the next loss at 0 arms it again.
            if (!surveySettings.canTriggerDyingSurvey)
            {
                if (surveySettings.currentDyingSurveyInterval == 0)
                {
                    surveySettings.canTriggerDyingSurvey = true;

                }
                surveySettings.currentDyingSurveyInterval++;
                if (surveySettings.currentDyingSurveyInterval >= 3f)
                {
                    surveySettings.currentDyingSurveyInterval = 0;
                }
            }
        };
        StaticUpdater.instance.onUpdate += delegate(float delta)
        {
            if (!surveySettings.hasBattleSurveyIntervalElapsed)
            {
                surveySettings.currentBattleSurveyInterval += delta;
                // Adds delta until the total reaches 900 (15 * 60), then marks the interval
                // elapsed and restarts at 0, discarding any overshoot.
                if (surveySettings.currentBattleSurveyInterval >= 15 * 60f)
                {
                    surveySettings.hasBattleSurveyIntervalElapsed = true;
                    surveySettings.currentBattleSurveyInterval = 0;
                }
            }
        };

        // Only potions already in the manager when Initialize runs get a handler.
        foreach (var potion in Hero.potionManager.potions)
        {
            potion.onPotionConsumed += delegate
            {
                if (!surveySettings.canTriggerPotionSurvey)
                {
                    // Same three-step cycle as losses. The survey (ExplorePotion) is only armed if
                    // the potion is drunk while exploring, from the potion menu, not in a fight, but
                    // the counter advances regardless.
                    if (surveySettings.currentPotionSurveyInterval == 0 && GameController.gameStateManager.currentState == GameState.Explore)
                    {
                        surveySettings.canTriggerPotionSurvey = true;
                    }
                    surveySettings.currentPotionSurveyInterval++;
                    if (surveySettings.currentPotionSurveyInterval >= 3f)
                    {
                        surveySettings.currentPotionSurveyInterval = 0;
                    }
                }
            };
        }
    }

    /// <summary>
    /// Shows the survey of that id when Initialize's handlers have armed it, and disarms it, so
    /// each arming shows one survey.
    /// </summary>
    public void ShowSurvey(SurveyManager.SurveyId surveyId)
    {
        switch (surveyId)
        {
            case SurveyId.ExplorePotion:
                if (surveySettings.canTriggerPotionSurvey)
                {
                    // The flag is cleared before the popup is created, so a second call for the
                    // same id shows nothing until it is armed again.
                    surveySettings.canTriggerPotionSurvey = false;
                    UIController.instance.CreatePopup<PotionSurvey>();
                }
                break;
            case SurveyId.LoseCombat:
                if (surveySettings.canTriggerDyingSurvey)
                {
                    surveySettings.canTriggerDyingSurvey = false;
                    UIController.instance.CreatePopup<DyingSurvey>();
                }
                break;
            case SurveyId.WinCombat:
                if (surveySettings.canTriggerBattleSurvey)
                {
                    surveySettings.canTriggerBattleSurvey = false;
                    UIController.instance.CreatePopup<BattleSurvey>();
                }
                break;
            case SurveyId.ReliQuest:
                if (surveySettings.canTriggerRelicQuestSurvey)
                {
                    surveySettings.canTriggerRelicQuestSurvey = false;
                    UIController.instance.CreatePopup<RelicQuestSurvey>();
                }
                break;
        }
    }
}
