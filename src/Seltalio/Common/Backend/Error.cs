namespace Seltalio.Common.Backend
{
	/// <summary>
	/// Why a backend call failed: a category (for example "Network" or "Server"), a numeric code
	/// within it (an HTTP status for server answers) and a readable message.
	/// </summary>
	public class Error
	{
		public Error(string category, int code, string message)
		{
			this.category = category;
			this.code = code;
			this.message = message;
		}

		public string category { get; private set; }

		public int code { get; private set; }

		public string message { get; private set; }
	}
}
