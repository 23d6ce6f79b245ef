// Stand-in for the Unity engine's Assert (UnityEngine.Assertions): src/ only opens the namespace; a
// failed check logs an error, as a player build does.
namespace UnityEngine.Assertions
{
	public static class Assert
	{
		public static void IsTrue(bool condition, string message = null)
		{
			if (!condition)
			{
				Debug.LogError("Assertion failed. Value was False" + (string.IsNullOrEmpty(message) ? "" : " " + message));
			}
		}

		public static void IsNotNull(object value, string message = null)
		{
			Object uo = value as Object;
			if (value == null || (!ReferenceEquals(uo, null) && uo == null))
			{
				Debug.LogError("Assertion failed. Value was Null" + (string.IsNullOrEmpty(message) ? "" : " " + message));
			}
		}
	}
}
