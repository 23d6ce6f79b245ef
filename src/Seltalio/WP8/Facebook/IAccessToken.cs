using System;

namespace Seltalio.WP8.Facebook
{
	/// <summary>
	/// A session token of the Windows Phone Facebook plug-in.
	/// </summary>
	public interface IAccessToken
	{
		string appID { get; }

		string userID { get; }

		string tokenString { get; }

		DateTime expirationDate { get; }

		DateTime refreshDate { get; }

		string[] permissions { get; }

		string[] declinedPermissions { get; }
	}
}
