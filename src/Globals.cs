/// <summary>
/// Build-wide constants. The analytics account key is a placeholder: the analytics service is a
/// stand-in that only needs a key to open its session.
/// </summary>
public static class Globals
{
	public const string FLURRY_API_KEY = "YOUR_FLURRY_API_KEY";
}
