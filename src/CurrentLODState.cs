/// <summary>
/// Which version of a LOD entry is shown: the detailed one or the simplified one.
/// </summary>
public enum CurrentLODState
{
	High = 0,
	Low
}
