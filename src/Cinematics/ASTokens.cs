namespace Cinematics
{
	/// <summary>
	/// Commands of a cutscene action script ("cmd|arg;cmd|arg;"). Scripts store the number, so
	/// members are only appended: "5|intro;" jumps to the label intro.
	/// </summary>
	public enum ASTokens
	{
		PLAY,
		STOP,
		PAUSE,
		GOTO_FRAME,
		GOTO_FRAME_AND_PLAY,
		GOTO_LABEL,
		GOTO_LABEL_AND_PLAY,
		ENABLE_RENDERER,
		DISABLE_RENDERER,
		ENABLE_GAMEOBJECT,
		DISABLE_GAMEOBJECT,
		DESTROY_GAMEOBJECT,
		SEND_MESSAGE,
		FADE_TO_COLOR,
		FADE_FROM_COLOR,
		FADE_TO_FROM_COLOR,
		BLEND_TO_COLOR
	}
}
