/*
 * Probes the ground ahead of a character with physics casts and turns the hits into movement data.
 * That data is three ground points with their normals and colliders, half-unit height steps with
 * offsets, whether the segments between the points are clear, and a smoothed horizontal push away
 * from nearby colliders. UpdateOnce runs the four steps in order, each reading what the one before
 * wrote, so the public arrays hold fresh values only after a call. Awake sizes every array and
 * must run before any other member is used.
 */
using UnityEngine;
using System.Collections;

public class PlayerColliderMarch : MonoBehaviour
{
    public bool drawGizmos;
    private int _cullingMask = -1;

	private const string PARKOUR_ENABLED_STRING = "ParkourEnabled";
	private int _parkourTagTouches = 0;
	
	#region Properties
	
    public Vector3[] collisionPoints { get; private set; }

	public Collider[] collisionObjects { get; private set; }

	public float[] pointNormals { get; set; }

	public int visibility { get; private set; }

	public float[] visibilityCosTerm { get; set; }

	public float[] visibilityCosRight { get; set; }

	public Vector3[] visibilityPoint { get; set; }

	public Vector3 bumperForce { get; private set; }

	private int[] _verticalGridPoints { get; set; }

	private float[] _verticalGridPointOffsets { get; set; }
	
	// Parkour tag touches counter must be called only after CollisionPointDetection() in UpdateOnce
	public bool TouchingParkourTags {
		get {
			// True when at least two of the three probes hit a collider tagged ParkourEnabled.
			return _parkourTagTouches > 1;
		}
	}
	
	#endregion
	
    #region Constants
	/// <summary>
	/// Index 0 sets the height the first ray starts from (half the value); indices 1 and 2 set the
	/// start height (half the value) and the cast length of the forward probes.
	/// </summary>
	private static float[] CLIMB_HEIGHTS = new float[]
    {
        1.6666f, 3.3333f, 5
    };

	private static float RADIUS = 0.2f;

    private static float COLLISION_Y_OFFSET = 0.75f;

    private static float[] COLLISION_OFFSETS_MIN = new float[]
    {
        0.04f, 0.5f, 2.1f
    };
    
	private static float[] COLLISION_OFFSETS_MAX = new float[]
    {
        0.12f, 0.9f, 3.1f
    };
    #endregion

    #region Properties

    private int cullingMask
    {
        get
        {            
            // Filled on first read with a fixed layer mask that every cast in this class uses.
            if (_cullingMask == -1)
            {
				_cullingMask = 67223809;
            }

            return _cullingMask;
        }
    }

    #endregion

    void Awake()
    {
        pointNormals = new float[3];
        collisionPoints = new Vector3[3];
        collisionObjects = new Collider[3];

        _verticalGridPoints = new int[3];
        _verticalGridPointOffsets = new float[3];

        visibilityCosTerm = new float[2];
        visibilityCosRight = new float[2];
        visibilityPoint = new Vector3[2];
    }

    public int GetColumnPoint(int column)
    {
        return _verticalGridPoints[column];
    }

    public int GetColumnsDifference(int column1, int column2)
    {
        int vert1 = _verticalGridPoints[column1];
        int vert2 = _verticalGridPoints[column2];

        return vert2 - vert1;
    }

	private Vector3 vec3Temp = Vector3.up;
    /// <summary>
    /// Returns a vector with x and z at zero and y set to the column's offset; Vector3 is a struct,
    /// so callers get a copy.
    /// </summary>
    public Vector3 GetColumnPointOffsetVec3(int column)
    {
		vec3Temp[1] = _verticalGridPointOffsets[column];
        return vec3Temp;
    }


    public bool VisibilityFlags(int i)
    {
        // Both values become 32-bit arrays, and the method returns true as soon as any bit
        // position holds the same value in both, zeros included. For visibility 2 and i 2, bit 0
        // is zero in both, so it returns true at once.
        System.Collections.BitArray myBitArray1 = new System.Collections.BitArray(new []{visibility});
        System.Collections.BitArray myBitArray2 = new System.Collections.BitArray(new []{i});
        for (int n = 0; n < myBitArray1.Length; n++)
        {
            if (myBitArray1[n] == myBitArray2[n])
                return true;
        }

        return false;
    }

    public void UpdateOnce(Vector3 position, Vector3 direction, float marchingMul)
    {
        CollisionPointDetection(position, direction, marchingMul);
        VerticalDiffArray(position);
        CalculateVisibility(direction);
        CalculateBumperCollider(position);
    }

    public void UpdateOnce(Transform t, float marchingMul)
    {
        UpdateOnce(t.position, t.forward, marchingMul);
    }

    public void UpdateOnce(Transform t, Vector3 direction, float marchingMul)
    {
        Vector3 localDirection = t.localToWorldMatrix.MultiplyVector(direction);
        UpdateOnce(t.position, localDirection, marchingMul);
    }

    public bool CanRun()
    {
        // Visibility above 2 means the second segment is clear (value 4 or 6). The check then
        // passes when the first segment lies within 60 degrees of vertical, since |cos| must
        // exceed 0.5.
        if ((visibility > 2) && (collisionPoints.Length >= 2))
        {
            float cos = Mathf.Abs(Vector3.Dot((collisionPoints[0] - collisionPoints[1]).normalized, Vector3.up));
            return cos > 0.5f;
        }

        return false;
    }

    private void CollisionPointDetection(Vector3 position, Vector3 direction, float marchingMul)
    {
        Vector3 up = Vector3.up;
        Vector3 down = -Vector3.up;

        Vector3 nextPos;
        Vector3 bottomPos;
		
		// TAG_UPDATE_START
		_parkourTagTouches = 0;
		// TAG_UPDATE_END
		
        RaycastHit ch;
        
        collisionPoints[0] = position;
        collisionObjects[0] = null;
		
        pointNormals[0] = 1;

        // The first point is the position itself. A 1.5-unit ray from 0.8333 above it supplies
        // only the ground normal and the tag, and a miss leaves the normal's y at 1.
        if (Physics.Raycast(collisionPoints[0] + up * CLIMB_HEIGHTS[0] * 0.5f, down, out ch, 1.5f, cullingMask))
        {
            pointNormals[0] = ch.normal.y;
			
			// TAG_UPDATE_START
			if (ch.transform.gameObject.CompareTag(PARKOUR_ENABLED_STRING)) {
				_parkourTagTouches++;
			}
			// TAG_UPDATE_END
        }

        for (int i = 1; i < 3; i++)
        {
            nextPos = position + up * CLIMB_HEIGHTS[i] * 0.5f;
            // For probe 2, the cast starts 2.5 units up and 2.1 to 3.1 units ahead, and sweeps a
            // 0.2-radius sphere down 5 units.
            nextPos = nextPos + direction * Mathf.Lerp(COLLISION_OFFSETS_MIN[i], COLLISION_OFFSETS_MAX[i], marchingMul);
            bottomPos = nextPos - up * CLIMB_HEIGHTS[i];

            if (Physics.SphereCast(nextPos, RADIUS, down, out ch, CLIMB_HEIGHTS[i], cullingMask))
            {
                collisionPoints[i] = ch.point;
				collisionObjects[i] = ch.collider;
                pointNormals[i] = ch.normal.y;
				
				// TAG_UPDATE_START
				if (ch.transform.gameObject.CompareTag(PARKOUR_ENABLED_STRING)) {
					_parkourTagTouches++;
				}
				// TAG_UPDATE_END
            }
            else
            {
				collisionObjects[i] = null;
                // A miss puts the point at the bottom of the sweep, with a flat normal.
                collisionPoints[i] = bottomPos;
                pointNormals[i] = 1;
            }
        }
    }

    private void VerticalDiffArray(Vector3 position)
    {
        for (int i = 0; i < _verticalGridPoints.Length; i++)
        {
            // Heights become half-unit steps after a 0.25 bias, truncated toward zero. A point 0.6
            // above gives 1.7, step 1 and offset (0.7 - 0.5) * 0.5 = 0.1. A point 1.0 below gives
            // -1.5, step -1 and, because % keeps the sign, offset -0.5.
            float temp_diffInUnits = collisionPoints[i].y + 0.25f - position.y;
            float temp_diffInUnits2 = temp_diffInUnits * 2f;
            _verticalGridPoints[i] = (int)temp_diffInUnits2;
            _verticalGridPointOffsets[i] = ((temp_diffInUnits2 % 1) - 0.5f) * 0.5f;
        }
    }

    private void CalculateVisibility(Vector3 forward)
    {
        int i;
        Vector3 right = Vector3.Cross(forward, Vector3.up);
        bool[] _visibility = new bool[2];
        Vector3 yOffset = Vector3.up * COLLISION_Y_OFFSET;

        for (i = 0; i < collisionPoints.Length - 1; i++)
        {
            // Each segment runs between neighbouring points raised by COLLISION_Y_OFFSET. A hit
            // records its point and how directly the blocking face opposes forward and the side
            // direction.
            Vector3 diff = collisionPoints[i + 1] - collisionPoints[i];
            float magnitude = diff.magnitude;
            diff = diff.normalized;

            Vector3 start = collisionPoints[i] + yOffset;
            Vector3 end = start + diff * magnitude;
            RaycastHit ch;
            if (Physics.Linecast(start, end, out ch, cullingMask))
            {
                visibilityCosTerm[i] = Vector3.Dot(forward, -ch.normal);
                visibilityCosRight[i] = Vector3.Dot(right, -ch.normal);

                visibilityPoint[i] = ch.point;
                _visibility[i] = false;
            }
            else
            {
                visibilityPoint[i] = Vector3.zero;
                _visibility[i] = true;
            }
        }

        visibility = 0;
        for (i = 0; i < _visibility.Length; i++)
        {
            if (_visibility[i])
            {
                // A clear segment 0 adds 2 and a clear segment 1 adds 4, so visibility is 0, 2, 4
                // or 6.
                visibility += (2 << (i & 31));
            }
        }
    }

    private void CalculateBumperCollider(Vector3 position)
    {
        Vector3 outputForce = Vector3.zero;
        position += Vector3.up * 1.5f; // offset the position up so you don't trigger stuff which should

        Collider[] colliders = Physics.OverlapSphere(position, 3f, cullingMask);

        if (colliders.Length > 0)
        {
            for (int i = 0; i < colliders.Length; i++)
            {
                Vector3 closestPoint = colliders[i].ClosestPointOnBounds(position);
                Vector3 forceDirection = (closestPoint - position).normalized;
                // The weight is (1 - |cos to up|) squared: a collider straight to the side pushes
                // with 1, one straight below with 0, and one at 45 degrees with about 0.086. Only
                // the horizontal part is kept. A closest point at the sphere centre normalizes to
                // zero and adds nothing.
                float forceMultiplier = Vector3.Dot(Vector3.up, forceDirection);

                if (forceMultiplier < 0)
                    forceMultiplier = -forceMultiplier;

                forceMultiplier = 1 - forceMultiplier;
                forceMultiplier = forceMultiplier * forceMultiplier;
                forceDirection.y = 0;
                outputForce += forceMultiplier * forceDirection;
            }
        }

        bumperForce = Vector3.Lerp(bumperForce, outputForce, TimeHandler.GetInstance().DeltaTime * 3);
    }
}
