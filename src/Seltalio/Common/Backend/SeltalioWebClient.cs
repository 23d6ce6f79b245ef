using System;
using Seltalio.Common.HTTP;

namespace Seltalio.Common.Backend
{
	/// <summary>
	/// Requests to the game's own backend: like WebClient's, plus the application id header and the
	/// backend's default timeout.
	/// </summary>
	public static class SeltalioWebClient
	{
		private const string APP_ID_HEADER = "X-Seltalio-AppId";

		public static float defaultRequestTimeout = WebClient.DEFAULT_TIMEOUT;

		private static string _appId;

		/// <summary>
		/// Sets the application id sent with every later request.
		/// </summary>
		public static void InitAutomatically(string appId)
		{
			_appId = appId;
		}

		public static IRequest CreateGet(Uri uri)
		{
			return Prepare(WebClient.CreateGet(uri));
		}

		public static IRequest CreatePost(Uri uri)
		{
			return Prepare(WebClient.CreatePost(uri));
		}

		private static IRequest Prepare(IRequest request)
		{
			if (!string.IsNullOrEmpty(_appId))
			{
				((WebClient.Request)request).WithHeader(APP_ID_HEADER, _appId);
			}
			return request.WithTimeout(defaultRequestTimeout);
		}
	}
}
