/*
 * FacebookPlugin.GetStep treats a token as usable while its text is non-empty and expirationDate
 * is after UtcNow.
 */
using System;

namespace Seltalio.Common.Facebook
{
	public interface IFacebookAccessToken
	{
		string userID { get; }

		string tokenString { get; }

		DateTime expirationDate { get; }

		string[] permissions { get; }
	}
}
