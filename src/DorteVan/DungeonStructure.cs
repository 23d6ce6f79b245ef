using UnityEngine;
using System.Collections.Generic;
using Seltalio.data;
using System.Runtime.Serialization;
namespace DorteVan {
  [System.Serializable]
  public class DungeonStructure {
    public Seltalio.data.DungeonData.DungeonSize dungeonSize; // 1x1, 2x1, 2x2, 3x3 ...

    public string dungeonName = string.Empty;
    /// <summary>
    /// OptionalField lets data saved before id existed still deserialize, leaving id null.
    /// </summary>
    [OptionalField]
    public string id; // unique identifier
    public List<DungeonTile> dungeonTiles = new List<DungeonTile>(); // this is the the actual layout of the map

    public override string ToString()
    {
      return dungeonName;
    }
  }
}
