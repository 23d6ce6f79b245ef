namespace Cinematics
{
	/// <summary>
	/// What a cutscene sound key frame does with its sound.
	/// </summary>
	public enum SoundAction
	{
		PLAY_NEW = 0,
		PLAY_NEW_LOOP,
		ADJUST_PLAYING,
		STOP_SOUND,
		STOP_SOUND_FADE_OUT,
		STOP_ALL
	}
}
