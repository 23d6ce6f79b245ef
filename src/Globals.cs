/// <summary>
/// Build-wide constants. The analytics account key is left empty: the analytics service is a
/// stand-in that needs none.
/// </summary>
public static class Globals
{
	public const string FLURRY_API_KEY = "";
}
