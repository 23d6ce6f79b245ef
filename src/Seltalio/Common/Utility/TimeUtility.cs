using System;
using System.Globalization;

namespace Seltalio.Common.Utility
{
	public static class TimeUtility
	{
		private const string SORTABLE_FORMAT = "yyyyMMddHHmmssfffffff";

		public static TimeSpan GetCurrentTimeZoneUTCOffset(DateTime time)
		{
			return TimeZoneInfo.Local.GetUtcOffset(time);
		}

		/// <summary>
		/// The UTC time as fixed-width digits, so that sorting the texts sorts the times.
		/// </summary>
		public static string ToSortableNumber(DateTime time)
		{
			return time.ToUniversalTime().ToString(SORTABLE_FORMAT, CultureInfo.InvariantCulture);
		}

		public static bool TryParseSortableNumber(string text, out DateTime time)
		{
			return DateTime.TryParseExact(text, SORTABLE_FORMAT, CultureInfo.InvariantCulture,
			                              DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out time);
		}
	}
}
