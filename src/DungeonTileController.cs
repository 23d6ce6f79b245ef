/*
 * Gives each non-door dungeon tile a 50-unit cube of bounds centred on its position at Start and
 * draws those bounds as an editor gizmo.
 */
using UnityEngine;
using Seltalio.Common.Extensions;
using UnityEngine.Assertions;

public class DungeonTileController : MonoBehaviour
{
    const float DUNGEON_TILE_DIMENSION = 50f;

    [SerializeField]
    public Texture2D tileTextureDrawn;
    [SerializeField]
    public bool isDoor;
    [SerializeField]
    public bool isClosed;

    [SerializeField]
    public DungeonTile.DoorState northDoor;
    [SerializeField]
    public DungeonTile.DoorState westDoor;
    [SerializeField]
    public DungeonTile.DoorState southDoor;
    [SerializeField]
    public DungeonTile.DoorState eastDoor;

    /// <summary>
    /// Zero-size box at the origin by default; Start replaces it only for non-door tiles, so door
    /// tiles keep their serialized value.
    /// </summary>
    [SerializeField]
    public Bounds tileBounds = new Bounds(Vector3.zero, Vector3.zero);

    void Start()
    {
        if (!isDoor)
        {
            tileBounds = new Bounds(transform.position, new Vector3(DUNGEON_TILE_DIMENSION, DUNGEON_TILE_DIMENSION, DUNGEON_TILE_DIMENSION));
        }
    }

    void OnDrawGizmos()
    {
        Gizmos.DrawWireCube(tileBounds.center, tileBounds.size);
    }
}
