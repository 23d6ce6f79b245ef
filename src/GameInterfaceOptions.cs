/// <summary>
/// Game calls a cutscene key frame or frame event can make. Stored in cutscene data, so the order
/// must stay as it is.
/// </summary>
public enum GameInterfaceOptions
{
	NONE,
	DIALOGUE_BEGIN,
	DIALOGUE_ADVANCE,
	DIALOGUE_END,
	END_CUTSCENE,
	HERO_SWORD_HAND,
	HERO_SWORD_BACK
}
