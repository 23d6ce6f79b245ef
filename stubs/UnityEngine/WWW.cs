// Stand-in for the Unity engine's WWW (UnityEngine): a real HTTP request (GET, or POST when data is given) run in
// the background through System.Net.Http. isDone turns true when it ends; error is null on success, else the HTTP
// status ("404 Not Found") or the failure message. `yield return www` waits until it is done.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		private static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

		private readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();
		private volatile bool m_Done;
		private byte[] m_Bytes = new byte[0];
		private string m_Error;

		public WWW(string url)
			: this(url, null, null)
		{
		}

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			HttpRequestMessage request;
			try
			{
				request = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, url);
			}
			catch (Exception e)
			{
				Finish(null, e.Message);
				return;
			}
			if (postData != null)
			{
				request.Content = new ByteArrayContent(postData);
				request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
			}
			if (headers != null)
			{
				foreach (KeyValuePair<string, string> h in headers)
				{
					if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value) && request.Content != null)
					{
						request.Content.Headers.Remove(h.Key);
						request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
					}
				}
			}
			Task.Run(() => Send(request));
		}

		public bool isDone
		{
			get { return m_Done; }
		}

		public string error
		{
			get { return m_Done ? m_Error : null; }
		}

		public string text
		{
			get { return m_Done ? Encoding.UTF8.GetString(m_Bytes) : ""; }
		}

		// The old name of text.
		public string data
		{
			get { return text; }
		}

		public override bool keepWaiting
		{
			get { return !m_Done; }
		}

		public void Dispose()
		{
			if (!m_Done)
			{
				m_Cancel.Cancel();
			}
		}

		private async Task Send(HttpRequestMessage request)
		{
			try
			{
				using (HttpResponseMessage response = await s_Client.SendAsync(request, m_Cancel.Token).ConfigureAwait(false))
				{
					byte[] body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					string err = response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase;
					Finish(body, err);
				}
			}
			catch (OperationCanceledException)
			{
				Finish(null, m_Cancel.IsCancellationRequested ? "Aborted" : "Request timeout");
			}
			catch (Exception e)
			{
				Finish(null, e.GetBaseException().Message);
			}
			finally
			{
				request.Dispose();
			}
		}

		private void Finish(byte[] body, string err)
		{
			m_Bytes = body ?? new byte[0];
			m_Error = err;
			m_Done = true;
		}
	}
}
