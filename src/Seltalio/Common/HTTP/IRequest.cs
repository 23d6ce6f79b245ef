using System;
using System.Collections;

namespace Seltalio.Common.HTTP
{
	/// <summary>
	/// A web request built by WebClient. The With* calls configure it and return it; sending it
	/// fills response and isSuccessful.
	/// </summary>
	public interface IRequest
	{
		/// <summary>
		/// True when a response with a 2xx status arrived.
		/// </summary>
		bool isSuccessful { get; }

		/// <summary>
		/// Null until a response arrived; stays null when the request failed before any response.
		/// </summary>
		WebClient.Response response { get; }

		IRequest WithTimeout(float seconds);

		IRequest WithContent(byte[] content, string contentType);

		/// <summary>
		/// Sends the request. Blocking waits for the answer (allowed on any thread); otherwise the
		/// call returns at once and the response arrives later.
		/// </summary>
		IRequest ThenMakeTheRequest(bool blocking);

		/// <summary>
		/// Sends the request; the result can be yielded in a coroutine to wait for the answer.
		/// </summary>
		IEnumerator SendAsync();

		/// <summary>
		/// Sends the request and calls onComplete on the main thread with the request and false
		/// (the answer did not come from a cache).
		/// </summary>
		void SendAsync(Action<IRequest, bool> onComplete);
	}
}
