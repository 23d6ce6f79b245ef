/*
 * Collects usage statistics for one session at a time, writes each snapshot to a JSON file named
 * by a sortable timestamp, and uploads the saved files to a backend endpoint on a thread-pool
 * worker. Init sets the base URI and data folder, then calls StartSession. StartSession prunes old
 * files, starts an upload, and either resumes the previous session or opens a new one. Application
 * pause saves, resume runs StartSession again, and quit saves after unhooking the handlers.
 * LogEvent and SetValue change only the in-memory session until Save writes it. The isSending flag
 * is shared by the caller, the worker and the coroutine: it blocks a second send, and clearing it
 * stops the worker between files.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using JetBrains.Annotations;
using Seltalio.Common;
using Seltalio.Common.Diagnostics;
using Seltalio.Common.HTTP;
using Seltalio.Common.Plugins.DeviceUtility;
using Seltalio.Common.Utility;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Seltalio.Common.Backend
{
	public static class Statistics
	{
		/// <summary>
		/// Measured in seconds, since StartSession compares it with TotalSeconds. The default of
		/// 600 lets a session that paused for under ten minutes continue under the same SessionId.
		/// </summary>
		public static int maximumSessionPause { get; set; }

		// Properties
		public static string dataFolder { get; private set; }
		/// <summary>
		/// Written from both the calling thread and the worker thread. Setting it to false is also
		/// how a caller or the blocking wait tells the worker to stop before its next file.
		/// </summary>
		public static bool isSending { get; private set; }
		/// <summary>
		/// Set by LogEvent and SetValue and cleared by Save. Nothing in this class reads it.
		/// </summary>
		public static bool isDirty { get; private set; }

		// Config
		private const string FOLDER = "statistics";
		private const string API_POST_STATISTICS = "api/v1/sessionstatistics";
		private const int MAX_UNSENT_FILES = 25;

		// Data
		private static readonly TimeSpan DATA_EXPIRE_TIME = TimeSpan.FromDays(28);
		private static Session _session = null;
		/// <summary>
		/// Bytes and file name of the latest Save, so Send can post that file from memory instead
		/// of reading it back from disk.
		/// </summary>
		private static byte[] _lastSavedData = null;
		private static string _lastSavedFilename = null;
		/// <summary>
		/// Numbers events within a session. It is reset only when a new session starts, so a
		/// resumed session keeps counting from where it stopped.
		/// </summary>
		private static int _eventId = 0;
		private static bool _isInitialized = false;
		private static bool _didAddApplicationStateHandlers = false;
		private static Uri _baseUri;

		static Statistics()
		{
			maximumSessionPause = 600;
		}

		class Event
		{
			[UsedImplicitly]
			public int EventId;
			[UsedImplicitly]
			public DateTime TimeStamp;
			[UsedImplicitly]
			public string EventType;
			[UsedImplicitly]
			public JObject EventValues;
		}

		class Session
		{
			[UsedImplicitly]
			public Guid SessionId;
			[UsedImplicitly]
			public DateTime StartDate;
			[UsedImplicitly]
			public DateTime? EndDate;
			[UsedImplicitly]
			public string DeviceId;
			[UsedImplicitly]
			public JObject SessionValues;
			[UsedImplicitly]
			public List<Event> SessionEvents;
		}

		/// <summary>
		/// Pairs a file path with the SessionId read from its contents, so the cleanup can delete
		/// all files of one session together.
		/// </summary>
		private struct SessionFileInfo
		{
			public string file;
			public Guid sessionId;
		}

		// Methods

		public static void Init([NotNull] Uri baseUri)
		{
			// A second call is ignored, even one with a different URI.
			if (!_isInitialized)
			{
				_baseUri = baseUri;

				var userDataPath = DeviceUtility.GetUserDataPath();
				// With no user data path, dataFolder stays null. Save, Send and the cleanup then
				// log an error and return without doing anything.
				if (string.IsNullOrEmpty(userDataPath))
					LogError("Init: Failed, no user datapath");
				else
					dataFolder = Path.Combine(userDataPath, FOLDER);

				_isInitialized = true;

				StartSession();
			}
		}

		private static void StartSession()
		{
			if (_baseUri == null)
				throw new InvalidOperationException("Statistics.StartSession: Statistics not initialized.");

			// Make sure data folder is created
			if (dataFolder != null && !Directory.Exists(dataFolder))
				Directory.CreateDirectory(dataFolder);

			// Cleanup runs before SendAsync because it refuses to run while isSending is set.
			CleanupOldUnsentFiles();
			SendAsync(null);

			{
				bool createNewSession = true;

				if (_session != null)
				{
					// A set EndDate means Save ran, as it does on pause. For example, resuming 300
					// s after that save with the default 600 keeps the old session; resuming after
					// 900 s starts a new one.
					if (_session.EndDate != null)
					{
						var lastEndDate = _session.EndDate.Value;
						_session.EndDate = null;

						if ((DateTime.UtcNow - lastEndDate).TotalSeconds < maximumSessionPause)
							createNewSession = false;
					}
					else
					{
						// No save happened since the last start, so the current session is kept as
						// it is.
						LogWarning("InitSession called again before session was saved. It does nothing, so don't.");
						createNewSession = false;
					}
				}

				if (_session == null)
					_session = new Session();
				// A resumed session keeps its id, start date and values. Its event list is already
				// null after Save, so only new events collect.
				if (createNewSession)
				{
					_session.SessionId = Guid.NewGuid();
					_session.DeviceId = DeviceUtility.GetDeviceIdentifier();
					_session.StartDate = DateTime.UtcNow;
					_eventId = 0;
				}
			}

			// The handlers are hooked once here and unhooked on quit, so repeated StartSession
			// calls from resume don't subscribe them twice.
			if (!_didAddApplicationStateHandlers)
			{
				ApplicationState.quit += OnApplicationQuit;
				ApplicationState.paused += OnApplicationPause;
				ApplicationState.resumed += OnApplicationResume;
				_didAddApplicationStateHandlers = true;
			}
		}

		private static void OnApplicationQuit()
		{
			ApplicationState.quit -= OnApplicationQuit;
			ApplicationState.paused -= OnApplicationPause;
			ApplicationState.resumed -= OnApplicationResume;
			_didAddApplicationStateHandlers = false;

			Save();
		}

		/// <summary>
		/// Resuming runs the whole StartSession path again: cleanup, a new upload, and the check
		/// for whether to resume or start a new session.
		/// </summary>
		private static void OnApplicationResume()
		{
			StartSession();
		}

		private static void OnApplicationPause()
		{
			Save();
		}

		public static string GetSessionJSON()
		{
			if (_session == null)
				throw new InvalidOperationException("Statistics.GetSessionJSON: Session not started.");
			return JsonConvert.SerializeObject(_session, Formatting.Indented, JsonUtil.JsonSettings.defaultSettings);
		}

		/// <summary>
		/// Does nothing before Init. After Init, an empty name throws. Parameters are converted
		/// with JObject.FromObject, so they must serialize as a JSON object.
		/// </summary>
		public static void LogEvent(string name, [CanBeNull] object parameters = null)
		{
			if (_isInitialized)
			{
				if (String.IsNullOrEmpty(name))
					throw new ArgumentException();
				if (_session == null)
					throw new InvalidOperationException("Statistics.LogEvent: Session not started.");
				_eventId++;

				var sessionEvent = new Event();
				sessionEvent.EventId = _eventId;
				sessionEvent.TimeStamp = DateTime.UtcNow;
				sessionEvent.EventType = name;
				sessionEvent.EventValues = parameters == null ? null : JObject.FromObject(parameters);

				if (_session.SessionEvents == null)
					_session.SessionEvents = new List<Event>();
				_session.SessionEvents.Add(sessionEvent);
				isDirty = true;
			}
		}

		/// <summary>
		/// Like LogEvent, this does nothing before Init. Setting the same name again overwrites the
		/// old value, and a null value is stored as an explicit JSON null.
		/// </summary>
		public static void SetValue([NotNull] string name, [CanBeNull] object value)
		{
			if (_isInitialized)
			{
				if (String.IsNullOrEmpty(name))
					throw new ArgumentException();
				if (_session == null)
					throw new InvalidOperationException("Statistics.SetValue: Session not started.");
				if (_session.SessionValues == null)
					_session.SessionValues = new JObject();

				var jsonValue = value == null ? JValue.CreateNull() : JToken.FromObject(value);

				_session.SessionValues[name] = jsonValue;
				isDirty = true;
			}
		}

		public static void Save()
		{
			if (_session == null)
				throw new InvalidOperationException("Statistics.Save: Session not started.");

			if (dataFolder == null)
			{
				LogError("Save: Failed, no data folder");
				return;
			}

			var saveTime = DateTime.UtcNow;
			// EndDate is stamped before serializing so the file carries it. StartSession later
			// uses it to measure the length of the pause.
			_session.EndDate = saveTime;
			var saveData = GetSessionJSON();
			var saveDataAsByteArray = Encoding.UTF8.GetBytes(saveData);
			// The file name encodes the save time. Send and the cleanup sort by name to process
			// files oldest first, and they skip any file whose name does not parse back to a time.
			var fileName = TimeUtility.ToSortableNumber(saveTime);
			var filePath = Path.Combine(dataFolder, fileName);
			FileUtil.Save(filePath, saveDataAsByteArray);
			_lastSavedData = saveDataAsByteArray;
			_lastSavedFilename = fileName;

			// Events already written are dropped, so each later file holds only newer events.
			// SessionValues are kept, so every file of the session carries them.
			_session.SessionEvents = null;
			isDirty = false;
		}

		/// <summary>
		/// Calling this will not cause thread synchronization issues.
		/// </summary>
		/// <param name="maximumSendTime">A maximumSendTime above 0 makes the call block until finished or until the time is up.</param>
		/// <param name="requestTimeWindow">This is the estimated time we'll prepare to use for a request (to make sure we have time to finish it after we started it)</param>
		public static void Send(float maximumSendTime, float requestTimeWindow)
		{
			if (dataFolder == null)
			{
				LogError("Send: Failed, no data folder");
				return;
			}

			// Only one send may run at a time. The check and the set are separate steps, not one
			// atomic operation.
			if (isSending)
			{
				LogError("Send: Send already in process");
				return;
			}
			isSending = true;

			var sendStartTime = DateTime.UtcNow;

			// Copied to locals so the worker uses the values as they were when the send started.
			var lastSavedData = _lastSavedData;
			var lastSavedFilename = _lastSavedFilename;

			var files = Directory.GetFiles(dataFolder);
			Array.Sort(files); // "sorted alphabetically", which becomes date sorted by how we set the filenames in Save()

			// Start worker thread

			var didStartSend = false;

			try
			{
				// QueueUserWorkItem returning false, or throwing, leaves didStartSend false, and
				// isSending is then reset below.
				didStartSend = ThreadPool.QueueUserWorkItem(_ =>
				{
					for (int i = 0; i < files.Length; i++) // For each file to send
					{
						var file = files[i];

						var fileName = Path.GetFileName(file);

						// Ignore files whose names aren't sortable timestamps
						DateTime timestamp; if (!TimeUtility.TryParseSortableNumber(fileName, out timestamp)) continue;

						// Time window stuffs
						if (maximumSendTime > 0)
						{
							var maximumRemainingSendTime = maximumSendTime - (DateTime.UtcNow - sendStartTime).TotalSeconds;
							// For example, with maximumSendTime 10 and requestTimeWindow 3, the
							// loop stops once 7.5 s have passed, because 2.5 s is left and that is
							// less than 3.
							if (maximumRemainingSendTime < requestTimeWindow)
								break;
						}
						// Checked before each file, so clearing isSending elsewhere stops the loop
						// only between requests, never during one.
						if (!isSending)
							break;

						// Read file
						var sendWasSuccessful = false;
						try
						{
							byte[] fileData = null;
							if (fileName == lastSavedFilename)
								fileData = lastSavedData;
							else
								fileData = FileUtil.Load(file);

							var response = SeltalioWebClient
								.CreatePost(new Uri(_baseUri, API_POST_STATISTICS))
								.WithContent(fileData, "application/json")
								.ThenMakeTheRequest(blocking: true);

							if (response.isSuccessful)
								sendWasSuccessful = true;
							
							else if (response.response != null)
							{
								var retryHeader = response.response.headers.Get("Retry-After");

								// When a Retry-After header is present, the switch is skipped: the
								// file is kept and isSending stays set, so the loop goes on to the
								// next file.
								if (string.IsNullOrEmpty(retryHeader))
								switch (response.response.status)
								{
									// Status codes that won't succeed on a retry; the statistics are thrown away
									case (int)HttpStatusCode.BadRequest: // 400
									// For these codes, marking the send successful makes the file
									// be deleted instead of sent again later.
									case (int)HttpStatusCode.Unauthorized: // 401
									case (int)HttpStatusCode.PaymentRequired: // 402
									case (int)HttpStatusCode.Forbidden: // 403
									case (int)HttpStatusCode.NotFound: // 404
									case (int)HttpStatusCode.MethodNotAllowed: // 405
									case (int)HttpStatusCode.NotAcceptable: // 406
									case (int)HttpStatusCode.ProxyAuthenticationRequired: // 407
									case (int)HttpStatusCode.Conflict: // 409
									case (int)HttpStatusCode.Gone: // 410
									case (int)HttpStatusCode.PreconditionFailed: // 412
									case (int)HttpStatusCode.RequestEntityTooLarge: // 413
									case (int)HttpStatusCode.RequestUriTooLong: // 414
									case (int)HttpStatusCode.UnsupportedMediaType: // 415
									case (int)HttpStatusCode.NotImplemented: // 501
									case (int)HttpStatusCode.HttpVersionNotSupported: // 505
										sendWasSuccessful = true;
										break;

									default:
										// Any other status keeps the file and ends the loop at the
										// next check. A failure with no response at all does the
										// same.
										isSending = false;
										break;
								}
							}
							else isSending = false;
						}
						catch (Exception)
						{
							// An exception while loading or posting counts as handled, so the file
							// is deleted rather than kept.
							sendWasSuccessful = true;
						}
						if (sendWasSuccessful) File.Delete(file);
					}
					// Runs after the loop ends in any way, which lets waiting callers and
					// SendCoroutine finish.
					isSending = false;
				});
			}
			catch (Exception e)
			{
				LogError("Send: Error starting worker thread: " + e);
			}
			if (!didStartSend)
				isSending = false;
			
			// (Blocking wait)
			if (maximumSendTime > 0)
				while (isSending)
				{
					// Polls every 5 ms. When time runs out it clears isSending, so the worker
					// stops after its current request, but this method returns without waiting for
					// it.
					Thread.Sleep(5);
					var elapsedTime = (DateTime.UtcNow - sendStartTime).TotalSeconds;
					var remainingTime = maximumSendTime - elapsedTime;
					if (remainingTime <= 0)
					{
						isSending = false;
						break;
					}
				}
		}

		public static Coroutine SendAsync(Action onComplete = null)
		{
			// Starts a non-blocking send, then waits on the coroutine until the worker has
			// finished.
			return CoroutineUtil.StartCoroutine(SendCoroutine(onComplete));
		}

		private static IEnumerator SendCoroutine(Action onComplete)
		{
			// If a send is already running, this coroutine only waits for it and does not start
			// its own.
			if (!isSending)
				Send(0, 0);

			// Yields once per frame until the worker clears the flag.
			while (isSending)
				yield return null;

			if (onComplete != null)
				onComplete();
		}

		/// <summary>
		/// Deletes files that can't be read as a Session and files older than DATA_EXPIRE_TIME. It
		/// then trims the remaining files to MAX_UNSENT_FILES by dropping whole sessions, oldest
		/// first.
		/// </summary>
		private static void CleanupOldUnsentFiles()
		{
			if (dataFolder == null)
			{
				LogError("CleanupUnsentFiles: Failed, no data folder");
				return;
			}

			if (isSending)
			{
				LogError("CleanupUnsentFiles: Cannot cleanup while sending");
				return;
			}

			var now = DateTime.UtcNow;
			var files = Directory.GetFiles(dataFolder);
			Array.Sort(files);

			var statFiles = new List<SessionFileInfo>();
			// Remembers only the most recent session found expired. A later, still-recent file of
			// that same session is deleted too, so a session is not sent in part.
			var lastSessionFoundInDateRange = Guid.Empty;

			for (int i = 0; i < files.Length; i++) // For each file to check
			{
				var file = files[i];

				var fileName = Path.GetFileName(file);

				// Ignore files whose names aren't sortable timestamps
				DateTime creationDate;
				if (!TimeUtility.TryParseSortableNumber(fileName, out creationDate)) continue;

				try
				{
					Guid sessionId;

					try // First check if the file is corrupt
					{
						var fileData = FileUtil.Load(file);
						var json = Encoding.UTF8.GetString(fileData, 0, fileData.Length);
						var session = JsonConvert.DeserializeObject<Session>(json);
						sessionId = session.SessionId;
					}
					catch (Exception)
					{
						File.Delete(file);
						continue; // Ignore if garbage
					}

					if (lastSessionFoundInDateRange == sessionId)
					{
						File.Delete(file);
						continue;
					}

					if (now - creationDate > DATA_EXPIRE_TIME)
					{
						File.Delete(file);

						if (lastSessionFoundInDateRange != sessionId)
							lastSessionFoundInDateRange = sessionId;
						continue;
					}

					statFiles.Add(new SessionFileInfo() { file = file, sessionId = sessionId });
				}
				catch (Exception e)
				{
					LogError("CleanupUnsentFiles: Error handling file: " + file + ", " + e);
				}
			}
			// For example, with 27 files left, where the oldest session has 3 files, all 3 are
			// deleted and 24 remain. Whole sessions are removed, so the count can fall well below
			// the limit.
			if (statFiles.Count > MAX_UNSENT_FILES)
			{
				while (statFiles.Count > MAX_UNSENT_FILES)
				{
					var sessionId = statFiles[0].sessionId;
					foreach (var fileInfo in statFiles)
						if (sessionId == fileInfo.sessionId)
							try
							{
								File.Delete(fileInfo.file);
							}
							catch (Exception e)
							{
								LogError("CleanupUnsentFiles: Error handling file: " + fileInfo.file + ", " + e);
							}
					var numberRemoved = statFiles.RemoveAll(fileInfo => fileInfo.sessionId == sessionId);
				}
			}
		}

		private static void LogError(string msg)
		{
			Debug.LogError("[Statistics] " + msg);
		}

		private static void LogWarning(string msg)
		{
			Debug.LogWarning("[Statistics] " + msg);
		}

		/// <summary>
		/// Calls are compiled out unless one of these symbols is defined. msg is used as a format
		/// string, with {0} for the old JSON and {1} for the new.
		/// </summary>
		[System.Diagnostics.Conditional("BACKEND_DEBUG_LOGS")]
		[System.Diagnostics.Conditional("STATISTICS_DEBUG_LOGS")]
		private static void LogIfDifferent(string msg, JToken oldObj, JToken newObj)
		{
			if (!JToken.DeepEquals(oldObj, newObj))
			{
				var oldJson = JsonConvert.SerializeObject(oldObj, Formatting.None, JsonUtil.JsonSettings.defaultSettings);
				var newJson = JsonConvert.SerializeObject(newObj, Formatting.None, JsonUtil.JsonSettings.defaultSettings);
				Debug.Log(String.Format("[Statistics] " + msg, oldJson, newJson));
			}
		}

		[System.Diagnostics.Conditional("STATISTICS_DEBUG_LOGS")]
		[System.Diagnostics.Conditional("BACKEND_DEBUG_LOGS")]
		private static void Log(string msg)
		{
			Debug.Log("[Statistics] " + msg);
		}
	}
}
