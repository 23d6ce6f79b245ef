/*
 * Fetches the current UTC time from a remote endpoint and turns it into a daily-quest reply
 * holding a day sequence number, the next midnight as deadline, and the server time. Sync starts a
 * coroutine whose finished request goes to HandleServerResponse, which parses the time and hands
 * it to FireOutwardEvents to build the reply and raise serverReplied. The fast-forward state is
 * shared static data read on every reply.
 */
using System;
using System.Collections;
using Seltalio.Common.Extensions;
using Seltalio.Common.HTTP;
using Seltalio.Common.Timer;
using Seltalio.Common.Utility;
using Seltalio.data;

namespace Seltalio.Controllers
{
	public static class DailyQuestServer
	{
		const bool LOCAL_SERVER_ONLINE = true;
		const float SERVER_MIN_LATENCY = 1;
		const float SERVER_MAX_LATENCY = 5;
		const float DEADLINE_SECONDS = 86400;
		const float DEADLINE_MINUTES = 1440;

		public const string TIME_SERVER_URL = "https://cloudsave.example/api/v1/time/utcnow";
		
		public static event Action<bool, ServerReply> serverReplied;
		
		static event Action<IRequest> serverResponse;

		static float _fastForwardMinutesOffset = 0;

		static DateTime _serverDateTime;

		static readonly DateTime _dawnbringerEra = new DateTime(2016, 3, 1);

		static bool _fastForwarding;
		static int _fastForwardCount;

		/// <summary>
		/// Kept in the player profile's data store, so the deadline persists beyond this static
		/// class.
		/// </summary>
		static DateTime deadline
		{
			get { return Hero.playerProfile.dataStore.GetValue<DateTime>(DataKey.DailyQuestServerDeadline); }
			set { Hero.playerProfile.dataStore.SetValue(DataKey.DailyQuestServerDeadline, value); }
		}

		/// <summary>
		/// Counts whole days since the era: two days and three hours after it gives 3060 / 1440 =
		/// 2.125 minutes-per-day units, floored to 2.
		/// </summary>
		public static int CalculateSequenceNumber(DateTime date)
		{
			var timeSinceEra = date - _dawnbringerEra;
			return ((float)timeSinceEra.TotalMinutes / DEADLINE_MINUTES).FloorToInt();
		}

		public static void Sync()
		{
			SyncLiveServer();
		}

		static void SyncLiveServer()
		{
			// Plain assignment keeps a single handler, so repeated syncs never stack callbacks.
			serverResponse = HandleServerResponse;

			CoroutineUtil.StartCoroutine(Syncing());
		}

		static IEnumerator Syncing()
		{
			var req = WebClient.CreateGet(new Uri(TIME_SERVER_URL));
			yield return req.SendAsync();
			serverResponse.SafeInvoke(req);
		}

		static void HandleServerResponse(IRequest req)
		{
			var serverTime = DateTime.MinValue;
			if (req.isSuccessful)
			{
				var timestring = req.response.ToString();
				// A JSON string body arrives wrapped in quotes, which DateTime.Parse would not
				// accept.
				if (timestring.StartsWith("\"") && timestring.EndsWith("\""))
				{
					timestring = timestring.Substring(1, timestring.Length - 2);
				}

				serverTime = DateTime.Parse(timestring);
			}
			
			FireOutwardEvents(req.isSuccessful, serverTime);
		}

		static void SyncLocalServer()
		{
			var responseTimer = new Timer(UnityEngine.Random.Range(SERVER_MIN_LATENCY, SERVER_MAX_LATENCY));
			if (deadline < DateTime.UtcNow)
			{
				deadline = DateTime.UtcNow.AddSeconds(DEADLINE_SECONDS);
			}

			responseTimer.intervalElapsed += () =>
			{
				responseTimer.Stop();
				
				FireOutwardEvents(LOCAL_SERVER_ONLINE, DateTime.UtcNow);
			};

			responseTimer.Start();
		}

		static void FireOutwardEvents(bool successful, DateTime serverTime)
		{
			var reply = ServerReply.empty;

			if (_fastForwarding)
			{
				// Aims one minute before the midnight ending day _fastForwardCount: at 10:00 with
				// a count of 1 this is 23:59, 839 minutes ahead.
				var timeOfComingMidnight = serverTime.Date.AddDays(_fastForwardCount).AddMinutes(-1);
				var minutesUntilMidnight = (float) (timeOfComingMidnight - serverTime).TotalMinutes;
				// The offset only grows, so a later sync keeps at least the earlier jump.
				if (minutesUntilMidnight > _fastForwardMinutesOffset)
				{
					_fastForwardMinutesOffset = minutesUntilMidnight;
				}

				serverTime = serverTime.AddMinutes(_fastForwardMinutesOffset);
			}

			if (successful)
			{
				// The deadline is the start of the day after the shifted server time.
				deadline = serverTime.Date.AddDays(1);

				var sequenceNumber = CalculateSequenceNumber(serverTime);
				
				reply.deadline = deadline;
				reply.sequenceNumber = sequenceNumber;
				reply.serverTime = serverTime;
			}

			serverReplied.SafeInvoke(successful, reply);
		}
		
		public struct ServerReply
		{
			public int sequenceNumber;
			public DateTime serverTime;
			public DateTime deadline;

			public static ServerReply empty
			{
				// Listeners get this on a failed sync: day -1, which leaves the stored day untouched,
				// DateTime.MinValue as deadline, and the device clock as time.
				get { return new ServerReply {sequenceNumber = -1, serverTime = DateTime.UtcNow, deadline = DateTime.MinValue}; }
			}
		}

		#region Cheat support
		
		public static void FastForward()
		{
			_fastForwarding = true;
			_fastForwardCount++;
		}

		public static void ResetFastForward()
		{
			_fastForwarding = false;
			_fastForwardCount = 0;
			_fastForwardMinutesOffset = 0;
		}
		
		public static int FastFowardDayCount()
		{
			return _fastForwardCount;
		}
		
		#endregion
	}
}
