/// <summary>
/// Which system an editor scene has switched on; no value is named by the game code.
/// </summary>
public enum SystemTypeActive
{
}
