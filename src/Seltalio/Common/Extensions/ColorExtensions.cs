using UnityEngine;

namespace Seltalio.Common.Extensions
{
	public static class ColorExtensions
	{
		/// <summary>
		/// The colour as six hex digits "RRGGBB" (no alpha), as NGUI colour tags "[RRGGBB]" take.
		/// </summary>
		public static string ToHexString(this Color color)
		{
			Color32 c = color;
			return c.r.ToString("X2") + c.g.ToString("X2") + c.b.ToString("X2");
		}
	}
}
