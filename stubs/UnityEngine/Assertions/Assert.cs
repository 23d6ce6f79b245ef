// Stand-in for the Unity engine's Assert (UnityEngine.Assertions): src/ only opens the namespace; a
// failed check logs an error, as a player build does.
namespace UnityEngine.Assertions
{
	public static class Assert
	{
	}
}
