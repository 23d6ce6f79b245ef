namespace UnityUtilitiesWP8
{
	/// <summary>
	/// The Windows Phone build's name for the global ExtensionMethods helpers.
	/// </summary>
	public static class ExtensionMethods
	{
		public static void Destroy(UnityEngine.Object obj)
		{
			global::ExtensionMethods.Destroy(obj);
		}
	}
}
