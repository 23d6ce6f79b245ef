using System;
using System.IO;

namespace Seltalio.WP8.Facebook
{
	/// <summary>
	/// The Windows Phone Facebook plug-in. Graph calls and uploads answer with
	/// {"result":...,"error":...} JSON.
	/// </summary>
	public interface IPlugin
	{
		bool isLoggingIn { get; }

		IAccessToken accessToken { get; }

		IProfile profile { get; }

		event Action<bool, IAccessToken, IAccessToken> accessTokenChanged;

		event Action<IProfile, IProfile> profileChanged;

		/// <summary>
		/// Calls back with the session's token (null when none) and whether the player canceled.
		/// </summary>
		void LogIn(string permissions, int loginBehaviour, Action<IAccessToken, bool> onComplete);

		void GraphRequest(string graphPath, object parameters, Action<string> onComplete);

		void UploadPhotoRequest(string graphPath, Stream image, string contentType, string filename, string caption, Action<string> onComplete);

		void LogOut();
	}
}
