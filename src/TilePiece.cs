using Seltalio.data;
using System.Xml.Serialization;
using UnityEngine;


[System.Serializable]
public class TilePiece {
  public string tilePrefabPath = string.Empty; // path to tile prefab
  public Vector3 tilePosition = Vector3.zero; // world position;
  public Vector3 tileRotation = Vector3.zero; // world rotation; // now zero
}
