/*
 * Describes the playable area as an axis-aligned box built from the transform's position and
 * localScale. Initialize must run first to fill the eight corners, and NormalIsVisible then tests
 * a direction against them.
 */
using UnityEngine;

// Defines playable are at the dungeon and is managed by the dungeon generation process

public class PlayableAreaDefine : MonoBehaviour
{
    public bool drawGizmo = true;
    /// <summary>
    /// Until Initialize runs, every entry is the zero vector.
    /// </summary>
    Vector3[] corners = new Vector3[8];
	
	public void Initialize () 
    {
        corners = new Vector3[8];

        Vector3 pos = transform.position;
        // Half the scale makes the box extend scale/2 each way. Example: position (0,0,0) and
        // scale (4,2,6) give corners at (±2,±1,±3).
        Vector3 scale = transform.localScale * 0.5f;

        corners[0] = new Vector3(pos.x + scale.x, pos.y + scale.y, pos.z + scale.z);
        corners[1] = new Vector3(pos.x - scale.x, pos.y + scale.y, pos.z + scale.z);
        corners[2] = new Vector3(pos.x - scale.x, pos.y - scale.y, pos.z + scale.z);
        corners[3] = new Vector3(pos.x + scale.x, pos.y - scale.y, pos.z + scale.z);
        corners[4] = new Vector3(pos.x + scale.x, pos.y + scale.y, pos.z - scale.z);
        corners[5] = new Vector3(pos.x - scale.x, pos.y + scale.y, pos.z - scale.z);
        corners[6] = new Vector3(pos.x - scale.x, pos.y - scale.y, pos.z - scale.z);
        corners[7] = new Vector3(pos.x + scale.x, pos.y - scale.y, pos.z - scale.z);
	}

    /// <summary>
    /// Returns true as soon as any corner lies in front of origin along direction, meaning a
    /// positive dot product. Example: origin at zero, direction (1,0,0) and corner (2,1,3) give a
    /// dot of 2, so the result is true.
    /// </summary>
    public bool NormalIsVisible(Vector3 origin, Vector3 direction)
    {
        for (int i = 0; i < corners.Length; i++)
        {
            Vector3 srcDir = (corners[i] - origin);

            if (Vector3.Dot(direction, srcDir) > 0)
                return true;
        }

        return false;
    }
}
