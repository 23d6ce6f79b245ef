using System;
using UnityEngine;

namespace Seltalio.Common
{
	public static class Config
	{
		/// <summary>
		/// World size in units of one dungeon room tile and of a door opening. The dungeon map
		/// draws a tile DUNGEON_TILE_SIZE times its pixels-per-unit wide (10) and places it at its
		/// world position / 5 * DUNGEON_TILE_SIZE, so rooms laid side by side, one tile size
		/// apart, meet on the map only at 50 units.
		/// </summary>
		public static readonly Vector2 DUNGEON_TILE_SIZE = new Vector2(50f, 50f);
		public static readonly Vector2 DUNGEON_DOOR_SIZE = new Vector2(10f, 10f);

		public const string WEB_BASE_ADDRESS_VARIABLE = "SELTALIO_WEB_BASE_ADDRESS";

		private static string _webBaseAddress = Environment.GetEnvironmentVariable(WEB_BASE_ADDRESS_VARIABLE);

		/// <summary>
		/// The server every web request goes to (for example "http://127.0.0.1:8080/"). The host
		/// part of a URL written in the code is replaced by this address and only its path and
		/// query are kept. It starts from the environment variable SELTALIO_WEB_BASE_ADDRESS; when
		/// it is empty no request reaches the network and each one fails at once.
		/// </summary>
		public static string webBaseAddress
		{
			get { return _webBaseAddress; }
			set { _webBaseAddress = value; }
		}
	}
}
