/// <summary>
/// How a sound entry or a Speaker3D plays its clips.
/// </summary>
public enum PlayTypeEnum
{
	PLAY_ONCE,
	LOOP,
	LOOP_2D,
	PLAY_RANDOM,
	PLAY_PARTICLE_EFFECT
}
