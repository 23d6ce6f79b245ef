using System;
using System.Collections.Generic;
using DorteVan;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Seltalio.data
{
	/// <summary>
	/// Builds a dungeon level from a saved layout: one object per tile, door tiles gathered under a
	/// "Doors" child.
	/// </summary>
	public static class DungeonFactory
	{
		private const string DOORS_NAME = "Doors";

		/// <summary>
		/// The level root; tiles is cleared and filled with the room tiles (not the doors). A tile
		/// path naming another theme's folder is loaded from the given theme's folder.
		/// </summary>
		public static GameObject ConstructLevel(DungeonStructure dungeonStructure, ref List<GameObject> tiles, DungeonData.DungeonTheme theme)
		{
			if (tiles == null)
			{
				tiles = new List<GameObject>();
			}
			tiles.Clear();

			GameObject root = new GameObject(dungeonStructure.dungeonName);
			GameObject doors = new GameObject(DOORS_NAME);
			doors.transform.parent = root.transform;

			foreach (DungeonTile tile in dungeonStructure.dungeonTiles)
			{
				GameObject tileGo = CreateTile(tile, theme);
				DungeonTileController controller = tileGo.GetComponent<DungeonTileController>();
				if (controller == null)
				{
					controller = tileGo.AddComponent<DungeonTileController>();
				}
				controller.northDoor = tile.northDoor;
				controller.westDoor = tile.westDoor;
				controller.southDoor = tile.southDoor;
				controller.eastDoor = tile.eastDoor;

				if (controller.isDoor)
				{
					tileGo.transform.parent = doors.transform;
				}
				else
				{
					tileGo.transform.parent = root.transform;
					tiles.Add(tileGo);
				}
			}

			return root;
		}

		private static GameObject CreateTile(DungeonTile tile, DungeonData.DungeonTheme theme)
		{
			return Object.Instantiate(Resources.Load<GameObject>(GetThemedPath(tile.tilePrefabPath, theme)), tile.tilePosition, Quaternion.Euler(tile.tileRotation));
		}

		/// <summary>
		/// "Tiles/Lava/Room" becomes "Tiles/Ruin/Room" for the Ruin theme.
		/// </summary>
		private static string GetThemedPath(string path, DungeonData.DungeonTheme theme)
		{
			string themeFolder = "/" + theme + "/";
			foreach (string name in Enum.GetNames(typeof(DungeonData.DungeonTheme)))
			{
				string folder = "/" + name + "/";
				if (folder != themeFolder && path.Contains(folder))
				{
					return path.Replace(folder, themeFolder);
				}
			}
			return path;
		}
	}
}
