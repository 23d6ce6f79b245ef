/// <summary>
/// The last thing the LOD system did with a renderer: nothing yet, load its detailed version, or
/// unload it.
/// </summary>
public enum LODAction
{
	None = 0,
	Load,
	Unload
}
