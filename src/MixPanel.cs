using System.Collections.Generic;
using Mixpanel;
using UnityEngine;

/// <summary>
/// The game's MixPanel tracking. Nothing is tracked before Initialize; events are sent with a
/// copy of their properties (callers reuse and clear their dictionaries) and go out on Flush.
/// </summary>
public static class MixPanel
{
	/// <summary>
	/// The properties of the identified player.
	/// </summary>
	public class People
	{
		private readonly MixpanelClient _client;

		public People(MixpanelClient client)
		{
			_client = client;
		}

		public void Identify(string distinctId)
		{
			_client.PeopleIdentify(distinctId);
		}

		/// <summary>
		/// Kept only the first time it is set for the player.
		/// </summary>
		public void SetOnce(string property, object value)
		{
			_client.PeopleSetOnce(property, value);
		}
	}

	private static MixpanelClient _client;

	/// <summary>
	/// Null until Initialize.
	/// </summary>
	public static People people { get; private set; }

	public static void Initialize(string token)
	{
		if (_client != null)
		{
			return;
		}
		_client = new MixpanelClient(token);
		people = new People(_client);
	}

	public static void Identify(string distinctId)
	{
		if (_client != null)
		{
			_client.Identify(distinctId);
		}
	}

	public static void Track(string eventName, Dictionary<string, object> properties)
	{
		if (_client == null)
		{
			Debug.LogWarning("MixPanel event " + eventName + " dropped: MixPanel is not initialized");
			return;
		}
		_client.Track(eventName, properties != null ? new Dictionary<string, object>(properties) : null);
	}

	public static void Flush()
	{
		if (_client != null)
		{
			_client.Flush();
		}
	}
}
