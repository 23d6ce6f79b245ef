using Seltalio.Common.Facebook;

namespace Seltalio.Common.Backend.Authentication.Implementation
{
	/// <summary>
	/// The platform account the backend sign-in is made with: for Facebook, the user id and token
	/// of the current Facebook session.
	/// </summary>
	internal static class PlatformCredentials
	{
		public static string PlatformName(SeltalioAuthPlatforms platform)
		{
			return platform.ToString().ToLowerInvariant();
		}

		/// <summary>
		/// False while the platform has no signed-in account.
		/// </summary>
		public static bool TryGet(SeltalioAuthPlatforms platform, out string userId, out string token)
		{
			userId = null;
			token = null;
			switch (platform)
			{
			case SeltalioAuthPlatforms.Facebook:
				if (FacebookPlugin.GetStep() != FacebookStep.CanUse)
				{
					return false;
				}
				IFacebookAccessToken accessToken = FacebookPlugin.instance.accessToken;
				userId = accessToken.userID;
				token = accessToken.tokenString;
				return !string.IsNullOrEmpty(userId) && !string.IsNullOrEmpty(token);
			default:
				return false;
			}
		}
	}
}
