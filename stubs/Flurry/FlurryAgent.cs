// Stand-in for the Flurry analytics SDK (Flurry): one session at a time, opened with an API key;
// events logged while it is open are kept in memory with their parameters. Nothing is sent.
using System.Collections.Generic;

namespace Flurry
{
	public static class FlurryAgent
	{
		private sealed class LoggedEvent
		{
			public string apiKey;
			public string name;
			public Dictionary<string, string> parameters;
		}

		private static readonly List<LoggedEvent> s_Events = new List<LoggedEvent>();
		private static string s_SessionKey;

		public static bool sessionOpen
		{
			get { return s_SessionKey != null; }
		}

		public static void StartSession(string apiKey)
		{
			s_SessionKey = apiKey;
		}

		public static void EndSession()
		{
			s_SessionKey = null;
		}

		/// <summary>The parameters of each event logged under that name, oldest first.</summary>
		public static List<Dictionary<string, string>> Logged(string eventName)
		{
			return s_Events.FindAll(e => e.name == eventName).ConvertAll(e => e.parameters);
		}

		/// <summary>Ignored while no session is open.</summary>
		public static void LogEvent(string eventName, IDictionary<string, string> parameters)
		{
			if (s_SessionKey == null)
			{
				return;
			}
			s_Events.Add(new LoggedEvent
			{
				apiKey = s_SessionKey,
				name = eventName,
				parameters = parameters != null ? new Dictionary<string, string>(parameters) : new Dictionary<string, string>()
			});
		}
	}
}
