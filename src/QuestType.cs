/// <summary>
/// The kind of quest a chapter builds.
/// </summary>
public enum QuestType
{
	NotSet,
	MainQuest,
	Tutorial,
	LevelCapQuest,
	GooglePlayAchievement
}
