namespace Seltalio.Common.Facebook
{
	/// <summary>
	/// The error object of a Graph API answer; the field names are its JSON keys.
	/// </summary>
	public class FacebookGraphError
	{
		public int code;
		public int error_subcode;
		public string error_user_msg;
	}
}
