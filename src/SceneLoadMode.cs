/// <summary>
/// How SceneLoader reaches the next scene: directly (additively where the scene data allows it),
/// or through the empty scene first so the previous scene is fully unloaded.
/// </summary>
public enum SceneLoadMode
{
	NORMAL,
	LOAD_EMPTY_FIRST
}
