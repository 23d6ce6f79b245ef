/*
 * Builds GET or POST requests and sends each one once on a thread-pool task. Run resolves the
 * address, sends through the shared client under a per-request timeout, and stores a Response or
 * an error text before raising _done. Coroutines poll _done each frame. SendWithCache adds a disk
 * copy, read before sending and written after a success.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Seltalio.Common.Utility;
using UnityEngine;

namespace Seltalio.Common.HTTP
{
	/// <summary>
	/// Makes web requests with System.Net.Http. Every request goes to Config.webBaseAddress: the
	/// scheme, host and port of the URL given by the caller are replaced by that address and only
	/// the path and query are kept. With no base address set a request fails at once, without
	/// touching the network. Callbacks run on the main thread, from StaticUpdater's coroutines.
	/// </summary>
	public static class WebClient
	{
		public const float DEFAULT_TIMEOUT = 30f;

		private const string CACHE_FOLDER = "WebCache";

		/// <summary>
		/// The client's own timeout is off, so each request's CancellationTokenSource in Run alone
		/// decides when it gives up.
		/// </summary>
		private static readonly HttpClient _http = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };

		public class Response
		{
			internal Response(int status, byte[] bytes, NameValueCollection headers)
			{
				this.status = status;
				this.bytes = bytes;
				this.headers = headers;
			}

			public int status { get; private set; }

			public byte[] bytes { get; private set; }

			public NameValueCollection headers { get; private set; }

			/// <summary>
			/// The body as UTF-8 text.
			/// </summary>
			public override string ToString()
			{
				return bytes == null ? string.Empty : Encoding.UTF8.GetString(bytes);
			}
		}

		public static IRequest CreateGet(Uri uri)
		{
			return new Request(HttpMethod.Get, uri);
		}

		public static IRequest CreatePost(Uri uri)
		{
			return new Request(HttpMethod.Post, uri);
		}

		/// <summary>
		/// Sends the request and calls onComplete(request, isFromCache) on the main thread. With
		/// allowCache a successful answer is kept on disk, and when a later request for the same
		/// URL fails the kept answer is delivered instead with isFromCache true.
		/// </summary>
		public static void SendRequestAsync(IRequest request, Action<IRequest, bool> onComplete, bool allowCache, bool cacheFirst)
		{
			// Only requests from CreateGet or CreatePost may be passed here; any other IRequest
			// throws InvalidCastException.
			var typed = (Request)request;
			string cachePath = allowCache ? CachePathFor(typed.uri) : null;
			CoroutineUtil.StartCoroutine(SendWithCache(typed, onComplete, cachePath));
		}

		private static IEnumerator SendWithCache(Request request, Action<IRequest, bool> onComplete, string cachePath)
		{
			// The cached copy is read before sending. On failure this copy is delivered, and a
			// success overwrites it.
			Response cached = cachePath != null ? ReadCache(cachePath) : null;
			yield return request.SendAsync();

			bool fromCache = false;
			if (cachePath != null)
			{
				// Only 2xx answers are stored; a 500 falls back to the cached copy just as a
				// timeout does.
				if (request.isSuccessful)
				{
					WriteCache(cachePath, request.response);
				}
				else if (cached != null)
				{
					// SetResponse clears error and sets _done, so isSuccessful is true for the
					// cached 2xx answer.
					request.SetResponse(cached);
					fromCache = true;
				}
			}
			Complete(onComplete, request, fromCache);
		}

		private static void Complete(Action<IRequest, bool> onComplete, IRequest request, bool fromCache)
		{
			if (onComplete != null)
			{
				onComplete(request, fromCache);
			}
		}

		/// <summary>
		/// Null when no base address is set.
		/// </summary>
		internal static Uri Resolve(Uri requested)
		{
			string baseAddress = Config.webBaseAddress;
			if (string.IsNullOrEmpty(baseAddress))
			{
				return null;
			}
			// An absolute URI keeps only its path and query, e.g. /v1/items?id=3; a relative
			// "v1/items" becomes "/v1/items".
			string pathAndQuery = requested.IsAbsoluteUri ? requested.PathAndQuery : "/" + requested.OriginalString.TrimStart('/');
			// Trimming the base's trailing slash leaves exactly one slash before the path; an
			// invalid result throws UriFormatException, which Run catches.
			return new Uri(baseAddress.TrimEnd('/') + pathAndQuery);
		}

		#region cache

		private static string CachePathFor(Uri uri)
		{
			// The key is the SHA-1 of the URI as the caller gave it, before Resolve, written as 40
			// hex digits without dashes.
			using (var sha = SHA1.Create())
			{
				byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(uri.ToString()));
				return Path.Combine(Application.persistentDataPath, CACHE_FOLDER, BitConverter.ToString(hash).Replace("-", string.Empty));
			}
		}

		private static Response ReadCache(string path)
		{
			try
			{
				if (!File.Exists(path))
				{
					return null;
				}
				using (var reader = new BinaryReader(File.OpenRead(path)))
				{
					// This follows the layout WriteCache uses: status, body length, body. Headers
					// are not kept, so cached answers have none.
					int status = reader.ReadInt32();
					int length = reader.ReadInt32();
					byte[] bytes = reader.ReadBytes(length);
					return new Response(status, bytes, new NameValueCollection());
				}
			}
			catch (IOException)
			{
				// A missing file gives no fallback, and so does a truncated one, since
				// EndOfStreamException is an IOException.
				return null;
			}
		}

		private static void WriteCache(string path, Response response)
		{
			try
			{
				Directory.CreateDirectory(Path.GetDirectoryName(path));
				using (var writer = new BinaryWriter(File.Create(path)))
				{
					// A null body is stored with length 0 and reads back as an empty array.
					byte[] bytes = response.bytes ?? new byte[0];
					writer.Write(response.status);
					writer.Write(bytes.Length);
					writer.Write(bytes);
				}
			}
			catch (IOException e)
			{
				Debug.LogWarning("Cannot cache web response: " + e.Message);
			}
		}

		#endregion

		internal class Request : IRequest
		{
			private readonly HttpMethod _method;
			private readonly List<KeyValuePair<string, string>> _headers = new List<KeyValuePair<string, string>>();
			private float _timeout = DEFAULT_TIMEOUT;
			private byte[] _content;
			private string _contentType;
			private Task _task;
			/// <summary>
			/// Volatile because the task thread sets it and main-thread coroutines poll it. Run
			/// sets it last, so once it reads true, response and error are final.
			/// </summary>
			private volatile bool _done;

			public Request(HttpMethod method, Uri uri)
			{
				_method = method;
				this.uri = uri;
			}

			public Uri uri { get; private set; }

			public string error { get; private set; }

			public Response response { get; private set; }

			public bool isSuccessful
			{
				// Always false before _done; e.g. 204 counts as success, 304 does not.
				get { return _done && response != null && response.status >= 200 && response.status < 300; }
			}

			public IRequest WithTimeout(float seconds)
			{
				_timeout = seconds;
				return this;
			}

			public IRequest WithContent(byte[] content, string contentType)
			{
				_content = content;
				_contentType = contentType;
				return this;
			}

			internal Request WithHeader(string name, string value)
			{
				_headers.Add(new KeyValuePair<string, string>(name, value));
				return this;
			}

			public IRequest ThenMakeTheRequest(bool blocking)
			{
				Task task = Begin();
				if (blocking)
				{
					// Blocks until Run ends; failures that Run catches show up as error, not as
					// exceptions.
					task.GetAwaiter().GetResult();
				}
				return this;
			}

			public IEnumerator SendAsync()
			{
				// Begin starts the task only once, so this waits for an already running send
				// instead of sending again.
				Begin();
				while (!_done)
				{
					yield return null;
				}
				if (error != null)
				{
					Debug.LogWarning("Web request " + _method + " " + uri + " failed: " + error);
				}
			}

			public void SendAsync(Action<IRequest, bool> onComplete)
			{
				CoroutineUtil.StartCoroutine(Deliver(onComplete));
			}

			internal void SetResponse(Response cached)
			{
				response = cached;
				error = null;
				_done = true;
			}

			private IEnumerator Deliver(Action<IRequest, bool> onComplete)
			{
				yield return SendAsync();
				Complete(onComplete, this, false);
			}

			private Task Begin()
			{
				// The lock lets concurrent callers share one task, so a request is sent at most
				// once.
				lock (_headers)
				{
					if (_task == null)
					{
						_task = Task.Run(Run);
					}
					return _task;
				}
			}

			private async Task Run()
			{
				try
				{
					Uri target = Resolve(uri);
					if (target == null)
					{
						// The network is not touched here; finally still raises _done, so waiting
						// coroutines end.
						error = "No web base address is set (Config.webBaseAddress, environment variable " + Config.WEB_BASE_ADDRESS_VARIABLE + ")";
						return;
					}

					// A _timeout of 0 or less gets DEFAULT_TIMEOUT, so 0 means 30 s.
					using (var message = new HttpRequestMessage(_method, target))
					using (var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(_timeout > 0f ? _timeout : DEFAULT_TIMEOUT)))
					{
						foreach (KeyValuePair<string, string> header in _headers)
						{
							message.Headers.TryAddWithoutValidation(header.Key, header.Value);
						}
						if (_content != null)
						{
							message.Content = new ByteArrayContent(_content);
							if (!string.IsNullOrEmpty(_contentType))
							{
								message.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(_contentType);
							}
						}

						using (HttpResponseMessage answer = await _http.SendAsync(message, timeout.Token).ConfigureAwait(false))
						{
							byte[] body = await answer.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
							var headers = new NameValueCollection();
							foreach (var header in answer.Headers)
							{
								// Response and content headers merge into one collection; several
								// values of one header join with commas, e.g. "no-cache,no-store".
								headers.Add(header.Key, string.Join(",", header.Value));
							}
							foreach (var header in answer.Content.Headers)
							{
								headers.Add(header.Key, string.Join(",", header.Value));
							}
							response = new Response((int)answer.StatusCode, body, headers);
						}
					}
				}
				catch (OperationCanceledException)
				{
					// A TaskCanceledException from the token's expiry lands here, and response
					// stays null.
					error = "The request timed out after " + _timeout + " s";
				}
				catch (HttpRequestException e)
				{
					error = e.Message;
				}
				catch (InvalidOperationException e)
				{
					error = e.Message;
				}
				catch (UriFormatException e)
				{
					error = e.Message;
				}
				finally
				{
					// Runs on every exit, including the early return.
					_done = true;
				}
			}
		}
	}
}
