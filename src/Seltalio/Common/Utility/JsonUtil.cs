using Newtonsoft.Json;

namespace Seltalio.Common.Utility
{
	public static class JsonUtil
	{
		public static class JsonSettings
		{
			/// <summary>
			/// Settings for the backend's JSON: nulls left out, enums as numbers, dates in ISO 8601
			/// UTC.
			/// </summary>
			public static readonly JsonSerializerSettings defaultSettings = new JsonSerializerSettings
			{
				NullValueHandling = NullValueHandling.Ignore,
				DateFormatHandling = DateFormatHandling.IsoDateFormat,
				DateTimeZoneHandling = DateTimeZoneHandling.Utc,
				ReferenceLoopHandling = ReferenceLoopHandling.Ignore
			};
		}
	}
}
