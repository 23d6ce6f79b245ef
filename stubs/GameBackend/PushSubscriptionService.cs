// Stand-in for the game's push subscription server: a device subscribes to topics; "personal"
// needs a signed-in session, any other topic is open. Subscriptions are kept in memory for the
// run; nothing is sent and no push ever arrives from it.
using System.Collections.Generic;

namespace GameBackend
{
	public static class PushSubscriptionService
	{
		public const string PERSONAL_TOPIC = "personal";

		private static readonly Dictionary<string, HashSet<string>> s_TopicsByDevice = new Dictionary<string, HashSet<string>>();

		/// <summary>Replaces the device's topics; returns those it is now subscribed to.</summary>
		public static string[] Subscribe(string deviceToken, string[] topics, string sessionToken)
		{
			var accepted = new HashSet<string>();
			if (string.IsNullOrEmpty(deviceToken))
			{
				return new string[0];
			}
			foreach (string topic in topics ?? new string[0])
			{
				if (topic == PERSONAL_TOPIC && AuthService.ResolveSession(sessionToken) == null)
				{
					continue;
				}
				accepted.Add(topic);
			}
			s_TopicsByDevice[deviceToken] = accepted;
			var result = new string[accepted.Count];
			accepted.CopyTo(result);
			return result;
		}
	}
}
