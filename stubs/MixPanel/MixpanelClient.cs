// Stand-in for the MixPanel analytics SDK (Mixpanel): a client for one project token that queues
// tracked events and people properties and, on Flush, moves them to its sent list. All of it is
// kept in memory; nothing is sent anywhere.
using System.Collections.Generic;

namespace Mixpanel
{
	public class MixpanelClient
	{
		private sealed class TrackedEvent
		{
			public string name;
			public string distinctId;
			public Dictionary<string, object> properties;
		}

		private readonly string _token;
		private readonly List<TrackedEvent> _queued = new List<TrackedEvent>();
		private readonly List<TrackedEvent> _sent = new List<TrackedEvent>();
		private readonly Dictionary<string, Dictionary<string, object>> _people = new Dictionary<string, Dictionary<string, object>>();
		private string _distinctId;
		private string _peopleId;

		public MixpanelClient(string token)
		{
			_token = token;
		}

		public void Identify(string distinctId)
		{
			_distinctId = distinctId;
		}

		public void Track(string eventName, IDictionary<string, object> properties)
		{
			var copy = properties != null ? new Dictionary<string, object>(properties) : new Dictionary<string, object>();
			copy["token"] = _token;
			_queued.Add(new TrackedEvent { name = eventName, distinctId = _distinctId, properties = copy });
		}

		public void PeopleIdentify(string distinctId)
		{
			_peopleId = distinctId;
		}

		/// <summary>Sets a property of the identified person unless it already has one.</summary>
		public void PeopleSetOnce(string property, object value)
		{
			string id = _peopleId ?? _distinctId ?? string.Empty;
			Dictionary<string, object> person;
			if (!_people.TryGetValue(id, out person))
			{
				person = new Dictionary<string, object>();
				_people[id] = person;
			}
			if (!person.ContainsKey(property))
			{
				person[property] = value;
			}
		}

		public void Flush()
		{
			_sent.AddRange(_queued);
			_queued.Clear();
		}
	}
}
