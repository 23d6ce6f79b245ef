/*
 * Moves a bone from its starting pose to a target transform: it slides along a path toward the
 * target while spiralling around a spinning pivot, and it can also emit trail mesh strips.
 * StartAssemble builds two helper transforms. A path parent slides toward the target, and a helix
 * parent under it spins; StartAssemble also records the bone's offset from that pivot.
 * LateUpdateSample must be called once per frame after StartAssemble, and it reads timing, curves
 * and trail settings from the shared BonesAssemble object. ResetBone restores the start pose and
 * destroys the helpers, so StartAssemble must run again before sampling resumes.
 */
using UnityEngine;

public class BoneObject : MonoBehaviour
{

	/// <summary>
	/// End of the path and final pose. It is re-read every sample, so a moving target is followed.
	/// </summary>
	public Transform boneTarget;
	public BonesAssemble bonesAssembleSystem;
	public int sorting;

	public Transform trailsNode;

	private bool assembling;
	public bool assembleFinished;

	private Transform helixParent;
	private Transform pathParent;

	private float localTimeStart = -1;

	private float helixSpeed;
	private float pathTime;
	private float acceleration;


	private float localCurrentHelixSpeed;
	private float localCurrentPathTime;

	public float trailsMultiplier = 1;


	private AnimationCurve pathCurve;
	private AnimationCurve helixRadiusCurve;

	private Vector3 currentPathDirection;
	private Vector3 currentPathOrigin;

	private float startDistance;

	public Vector3 startPosition;
	public Vector3 startPositionWorld;

	public Quaternion startRotation;


	public int helixMeshPathResolution;
	/// <summary>
	/// Per-segment buffers, sized 4 only when simulating or runtimeTrailMesh is set. They hold four
	/// new vertices for the first segment and two for each later one.
	/// </summary>
	public Vector3[] vertices;
	public Vector3[] normals;
	public Color[] colors;
	public Vector2[] uvs;

	/// <summary>
	/// Number of trail segments emitted so far. It is compared against the rounded path progress
	/// times helixMeshPathResolution.
	/// </summary>
	public int currentNumSegments;
	public int currentGloballyStoredSegments;

	private Vector3 firstTrailPosition;

	private int currentVertexCount;
	private int currentTriangleCount;

	public int globalCurrentVertexIndex;

	/// <summary>
	/// Set whenever a segment is written. Only ResetBone clears it in this class.
	/// </summary>
	public bool newMeshDataAvailable;

	/// <summary>
	/// Share of fullEffectTime that had elapsed when this bone started. It is added to every trail
	/// vertex alpha.
	/// </summary>
	private float pathTimeOffset;

	public void StartAssemble(BonesAssemble bonesAssembleSystem, Transform newParent, float localTimeStart)
	{
		GameObject helixParentObject = new GameObject("AnimationParent: " + gameObject.name);
		helixParent = helixParentObject.transform;

		GameObject pathParentObject = new GameObject("PathParent: " + gameObject.name);
		pathParent = pathParentObject.transform;
		// The path starts at newParent's origin with its orientation.
		pathParent.parent = newParent;
		pathParent.localPosition = Vector3.zero;
		pathParent.localRotation = Quaternion.identity;

		helixParent.parent = pathParent;
		helixParent.localPosition = Vector3.zero;
		helixParent.localRotation = Quaternion.identity;
		currentPathOrigin = pathParent.position;


		this.bonesAssembleSystem = bonesAssembleSystem;

		if (trailsNode == null)
		{
			trailsNode = transform;
		}

		if (bonesAssembleSystem.simulating || bonesAssembleSystem.runtimeTrailMesh)
		{
			vertices = new Vector3[4];
			normals = new Vector3[4];
			colors = new Color[4];
			uvs = new Vector2[4];
		}

		// Stored in newParent's local space, the same space pathParent.parent uses later for
		// currentPosition.
		firstTrailPosition = newParent.transform.InverseTransformPoint(trailsNode.position);
        
		startPositionWorld = transform.position;
		// The offset is in helix-local space, so spinning helixParent carries this point around
		// the pivot.
		startPosition = helixParent.InverseTransformPoint(transform.position);
		startDistance = Vector3.Distance(transform.position, helixParent.position);

		startRotation = transform.rotation;

		this.localTimeStart = localTimeStart;

		// Example: assembleStartTime 2, localTimeStart 3 and fullEffectTime 10 give 0.1.
		pathTimeOffset = (localTimeStart - bonesAssembleSystem.assembleStartTime) / bonesAssembleSystem.fullEffectTime;

		assembling = true;
	}

	public void ResetBone()
	{
		transform.position = startPositionWorld;
		transform.rotation = startRotation;

        // helixParent and pathParent are dereferenced here, so StartAssemble must have run first.
        DestroyImmediate(helixParent.gameObject);
		DestroyImmediate(pathParent.gameObject);

        vertices = null;
        normals = null;
        colors = null;
        uvs = null;

		globalCurrentVertexIndex = 0;
		currentVertexCount = 0;
		currentTriangleCount = 0;
		currentGloballyStoredSegments = 0;

        localTimeStart = -1;
		assembleFinished = false;

		assembling = false;

		bonesAssembleSystem = null;

		currentNumSegments = 0;

		newMeshDataAvailable = false;

		localCurrentPathTime = 0;
		localCurrentHelixSpeed = 0;
	}

	public void LateUpdateSample()
	{
		// This snap only happens on the call after the one that finishes the path, because
		// assembleFinished is set later in the method.
		if (assembleFinished)
		{
			transform.position = boneTarget.position;
			transform.rotation = boneTarget.rotation;
			assembling = false;
		}


		if (assembling)
		{
			// Spin speed ramps up linearly and is capped at helixSpeed. For example, acceleration
			// 2 and deltaTime 0.5 add 1 per call.
			localCurrentHelixSpeed += bonesAssembleSystem.acceleration * bonesAssembleSystem.deltaTime;
			
			if (bonesAssembleSystem.helixSpeed < localCurrentHelixSpeed)
			{
				localCurrentHelixSpeed = bonesAssembleSystem.helixSpeed;
			}

			localCurrentPathTime += bonesAssembleSystem.deltaTime;

			// The final step still runs with the clamped time, so normalized progress ends at
			// exactly 1.
			if (bonesAssembleSystem.pathTime < localCurrentPathTime)
			{
				localCurrentPathTime = bonesAssembleSystem.pathTime;
				assembling = false;
				assembleFinished = true;
			}

			float pathTime = localCurrentPathTime / bonesAssembleSystem.pathTime;

			float pathPosition = bonesAssembleSystem.pathCurve.Evaluate(pathTime);
			float helixRadius = bonesAssembleSystem.helixRadiusCurve.Evaluate(pathTime);

			const float fullRotationDegrees = 360;

			// Speed is in turns per second. For example, 0.5 turns per second over 0.1 s gives 18
			// degrees.
			float rotationDelta = fullRotationDegrees * (localCurrentHelixSpeed * bonesAssembleSystem.deltaTime);
			float circleDeltaRotationDelta = rotationDelta * 2;

			helixParent.Rotate(Vector3.up, rotationDelta, Space.Self);

			// The origin is moved to pathParent after every step, so pathPosition is a fraction of
			// the remaining distance. At pathPosition 0.5, each call halves the gap.
			currentPathDirection = (boneTarget.position - currentPathOrigin);


			pathParent.position = currentPathOrigin + currentPathDirection * pathPosition;

            Vector3 bonePositionInHelixSpace = helixParent.TransformPoint(startPosition); // position without additional circle

            // helix
			transform.position = helixParent.position + ((bonePositionInHelixSpace - helixParent.position) * helixRadius);

			transform.Rotate(Vector3.up, circleDeltaRotationDelta * helixRadius, Space.World);
			// The blend weight is pathPosition to the fifth power, so 0.5 gives about 0.03. The
			// bone keeps its spin until near the end and then locks to the target rotation.
			transform.rotation = Quaternion.Slerp(transform.rotation, boneTarget.rotation, pathPosition * pathPosition * pathPosition * pathPosition * pathPosition);
			currentPathOrigin = pathParent.position;
            

            if (bonesAssembleSystem.simulating || bonesAssembleSystem.runtimeTrailMesh)
            {

                // Example: resolution 10 and pathTime 0.26 round to 3, so a segment is emitted
                // while fewer than 3 exist. That gives at most one segment per call.
                if (Mathf.Round(pathTime * bonesAssembleSystem.helixMeshPathResolution) >= currentNumSegments)
                {
                    currentNumSegments += 1;

                    // The strip is widened along pathParent.up, with half the thickness on each
                    // side of the trail point.
                    Vector3 rightDirection = pathParent.up;
                    Vector3 currentPosition = pathParent.parent.transform.InverseTransformPoint(trailsNode.position);
                    

                    // Alpha grows with progress, is scaled by pathTimeRangeFactor and is shifted
                    // by this bone's start offset.
                    float transparency = pathTime * (bonesAssembleSystem.pathTimeRangeFactor) + pathTimeOffset;

                    // The first segment writes both the start edge and the current edge. Its +2
                    // plus the shared +2 below adds four vertices.
                    if (currentNumSegments == 1)
                    {
                        vertices[0] = firstTrailPosition - rightDirection * bonesAssembleSystem.trailThickness * 0.5f * trailsMultiplier;
                        vertices[1] = firstTrailPosition + rightDirection * bonesAssembleSystem.trailThickness * 0.5f * trailsMultiplier;

                        vertices[2] = currentPosition - rightDirection * bonesAssembleSystem.trailThickness * 0.5f * trailsMultiplier;
                        vertices[3] = currentPosition + rightDirection * bonesAssembleSystem.trailThickness * 0.5f * trailsMultiplier;

                        colors[0] = new Color(1.0f, bonesAssembleSystem.pathOverallTransparency.Evaluate(pathTime), 1.0f, transparency);
                        colors[1] = new Color(1.0f, bonesAssembleSystem.pathOverallTransparency.Evaluate(pathTime), 1.0f, transparency);
                        colors[2] = new Color(1.0f, bonesAssembleSystem.pathOverallTransparency.Evaluate(pathTime), 1.0f, transparency);
                        colors[3] = new Color(1.0f, bonesAssembleSystem.pathOverallTransparency.Evaluate(pathTime), 1.0f, transparency);


                        // U advances by one per segment, so the texture repeats along the strip.
                        uvs[0] = new Vector2(0 + currentNumSegments, 0.0f);
                        uvs[1] = new Vector2(0 + currentNumSegments, 1.0f);

                        uvs[2] = new Vector2(1 + currentNumSegments, 0);
                        uvs[3] = new Vector2(1 + currentNumSegments, 1.0f);

                        bonesAssembleSystem.newlyAddedVertices += 2;
                    }
                    else
                    {
                        // Later segments add only the new edge. The six triangle indices form a
                        // quad with the previous edge.
                        vertices[0] = currentPosition - rightDirection * bonesAssembleSystem.trailThickness * 0.5f * trailsMultiplier;
                        vertices[1] = currentPosition + rightDirection * bonesAssembleSystem.trailThickness * 0.5f * trailsMultiplier;

                        colors[0] = new Color(1.0f, bonesAssembleSystem.pathOverallTransparency.Evaluate(pathTime), 1.0f, transparency);
                        colors[1] = new Color(1.0f, bonesAssembleSystem.pathOverallTransparency.Evaluate(pathTime), 1.0f, transparency);

                        uvs[0] = new Vector2(1 + currentNumSegments, 0);
                        uvs[1] = new Vector2(1 + currentNumSegments, 1.0f);
                    }
                    
                    bonesAssembleSystem.newlyAddedVertices += 2;
                    bonesAssembleSystem.newlyAddedTriangles += 6;

                    currentVertexCount = 0;
                    currentTriangleCount = 0;

                    newMeshDataAvailable = true;
                }
            }
		}

	}
}
