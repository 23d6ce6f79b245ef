/*
 * Extends TilePiece's prefab path, position and rotation with a door state for each side of the
 * tile.
 */
using Seltalio.data;
using System.Xml.Serialization;
using UnityEngine;

[System.Serializable]
public class DungeonTile : TilePiece {
  public DoorState northDoor;
  public DoorState westDoor;
  public DoorState southDoor;
  public DoorState eastDoor;

  public enum DoorState {
    NotSet,
    Open,
    Closed,
    Never,
    Missing
  }
}
