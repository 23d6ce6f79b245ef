using System;

namespace Seltalio.Common.Facebook
{
	public interface IFacebookAccessToken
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
