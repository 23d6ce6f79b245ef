namespace Cinematics
{
	/// <summary>
	/// What a cutscene track drives.
	/// </summary>
	public enum TargetType
	{
		GAMEOBJECT,
		SCENE_OBJECT,
		EFFECTS,
		DOPE_SHEET,
		SOUND
	}
}
