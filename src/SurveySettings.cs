/// <summary>
/// Serializable survey state: current interval counters paired with target constants (900 for the
/// float battle counter, 3 for dying and potion), per-survey trigger flags, and the delivered
/// relic's name.
/// </summary>
[System.Serializable]
public class SurveySettings
{
	public bool wasNameSurveyCompleted;

	public float currentBattleSurveyInterval;
	public const int BATTLE_SURVEY_TARGET_INTERVAL = 900;

	public int currentDyingSurveyInterval;
	public const int DYING_SURVEY_TARGET_INTERVAL = 3;

	public int currentPotionSurveyInterval;
	public const int POTION_SURVEY_TARGET_INTERVAL = 3;

	public float currentRelicQuestServeyInterval;
	
	public bool canTriggerBattleSurvey;
	public bool canTriggerDyingSurvey;
	public bool canTriggerPotionSurvey;
	public bool canTriggerRelicQuestSurvey;

	public bool hasBattleSurveyIntervalElapsed;

	public string deliveredRelicName = string.Empty;
}
