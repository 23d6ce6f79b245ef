// Stand-in for the Unity engine's SystemLanguage (UnityEngine): the device language Application reports.
namespace UnityEngine
{
	public enum SystemLanguage
	{
		English = 10,
		Unknown = 42,
	}
}
