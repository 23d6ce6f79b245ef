namespace Seltalio.Common.Localization
{
	/// <summary>
	/// A key of the localized text tables.
	/// </summary>
	public class TextKey
	{
		public readonly string key;

		public TextKey(string key)
		{
			this.key = key;
		}
	}
}
