using System.Collections.Generic;

namespace Seltalio.Common.Utility
{
	/// <summary>
	/// Holds objects for native callbacks that can only carry an int: CheckIn stores a package and
	/// returns its cookie, CheckOut returns the package once and forgets it.
	/// </summary>
	public static class Depository
	{
		private static readonly Dictionary<int, object> _packages = new Dictionary<int, object>();
		private static int _nextCookie = 1;

		public static int CheckIn(object package, object owner)
		{
			lock (_packages)
			{
				int cookie = _nextCookie++;
				_packages.Add(cookie, package);
				return cookie;
			}
		}

		/// <summary>
		/// Null for an unknown cookie or one already checked out.
		/// </summary>
		public static object CheckOut(int cookie)
		{
			lock (_packages)
			{
				object package;
				if (!_packages.TryGetValue(cookie, out package))
				{
					return null;
				}
				_packages.Remove(cookie);
				return package;
			}
		}
	}
}
