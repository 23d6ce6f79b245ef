namespace Seltalio.Common.Facebook
{
	/// <summary>
	/// A Graph API call on graphPath with parameters (an object sent as its JSON); result is the
	/// answer read as T, error the Graph error.
	/// </summary>
	public class FacebookGraphRequest<T> : FacebookAsyncRequest
	{
		public string graphPath;

		public object parameters;

		public T result { get; set; }

		public FacebookGraphError error { get; set; }
	}
}
