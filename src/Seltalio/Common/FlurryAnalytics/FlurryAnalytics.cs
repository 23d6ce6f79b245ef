using System;
using System.Collections.Generic;
using System.Globalization;
using Flurry;
using UnityEngine;

namespace Seltalio.Common.FlurryAnalytics
{
	/// <summary>
	/// The game's Flurry tracking. A session needs an API key (an empty key opens none), and events
	/// go out only while a session is open. Flurry takes text parameters only and at most
	/// MAX_PARAMETERS of them, so values are written as invariant text and the rest are left out.
	/// </summary>
	public static class FlurryAnalytics
	{
		private const int MAX_PARAMETERS = 10;

		public static void StartSession(string apiKey)
		{
			if (string.IsNullOrEmpty(apiKey))
			{
				Debug.LogWarning("Flurry session not started: no API key");
				return;
			}
			FlurryAgent.StartSession(apiKey);
		}

		public static void EndSession()
		{
			FlurryAgent.EndSession();
		}

		public static void LogEventWithParams(string eventName, Dictionary<string, object> parameters)
		{
			if (!FlurryAgent.sessionOpen)
			{
				return;
			}
			var textParameters = new Dictionary<string, string>();
			if (parameters != null)
			{
				foreach (KeyValuePair<string, object> parameter in parameters)
				{
					if (textParameters.Count == MAX_PARAMETERS)
					{
						Debug.LogWarning("Flurry event " + eventName + " has more than " + MAX_PARAMETERS + " parameters; the rest are left out");
						break;
					}
					textParameters[parameter.Key] = ToText(parameter.Value);
				}
			}
			FlurryAgent.LogEvent(eventName, textParameters);
		}

		private static string ToText(object value)
		{
			if (value == null)
			{
				return string.Empty;
			}
			IFormattable formattable = value as IFormattable;
			return formattable != null ? formattable.ToString(null, CultureInfo.InvariantCulture) : value.ToString();
		}
	}
}
