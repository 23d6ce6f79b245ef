/*
 * Drives a staged assembly effect: bones are sorted by their sorting value and started one after
 * another at delay intervals, while each frame one clock advances the dissolve heights of the bone
 * and ghost materials, the dust and ghost particle positions and the trail shader timing. The
 * per-frame work is exposed as UpdateSimulate and LateUpdateSimulate with explicit times, which
 * Update and LateUpdate feed from Unity's clock. When simulating is set, the animation is scrubbed
 * to the supplied time and shared materials are used. Bones hand over new trail geometry that
 * Trails appends to one growing mesh. Once the dissolve passes its limit or dustStop elapses,
 * assembling stops and the assembleEnded callbacks fire after endingDelay.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class BonesAssemble : MonoBehaviour
{
	/// <summary>
	/// Seconds between successive bone starts; also scales fullEffectTime as pathTime + bone count
	/// × delay.
	/// </summary>
	public float delay = 0.5f;

	public float helixSpeed = 0.2f;
	public float acceleration = 0.2f;
	
	
	public float pathTime = 2;
	
	public float dissolveHeight = 4;
	/// <summary>
	/// Seconds after assembly start at which the dissolve clock timeLocal reaches zero.
	/// </summary>
	public float dissolveStart = 2;
	public float dissolveDuration = 2;
	/// <summary>
	/// Upper bound on timeLocal; reaching it ends assembling even if the height limit has not been
	/// hit.
	/// </summary>
	public float dustStop = 4;
	public int helixMeshPathResolution = 100;

    public float trailThickness = 0.08f;
    public delegate void AssembleEnded();
    /// <summary>
    /// Multicast callback fired when the ending countdown expires; StartAssemble(AssembleEnded)
    /// adds with +=, so repeated calls accumulate handlers.
    /// </summary>
    public AssembleEnded assembleEnded;
    
	public float ghostTime = 1.5f;
	public float endingDelay = 1;

	public List<BoneObject> boneObjects;

	public Material ghostMaterial;
	public Material bonesMaterial;
    public Material bonesTrailMaterial;
	public Material bonesGhostMaterial;


	public Transform dustParticles;
	public Transform ghostParticles;

	public Transform dustStart;
	public Transform dustEnd;

	public AnimationCurve pathCurve;
	public AnimationCurve helixRadiusCurve;

    public AnimationCurve pathOverallTransparency;

	private float startDissolveTime;

    /// <summary>
    /// Index of the next bone to start; AssembleNext advances it and ResetSystem rewinds it to
    /// zero.
    /// </summary>
    private int currentBoneObject = 0;
    
    private bool assembling;
    
	public bool assembleFinished;

	private ParticleSystem dustParticlesSystem;
	private ParticleSystem ghostParticlesSystem;

    public MeshFilter trailMeshFilter;

    public SkinnedMeshRenderer ghostMeshRenderer;
    public MeshRenderer trailMeshRenderer;
    public SkinnedMeshRenderer bonesMeshRenderer;

    public Animation animationComponent;
    public AnimationState animationState;

    private Mesh trailMesh;

    /// <summary>
    /// Pending counts that size the next Trails rebuild; Trails subtracts what it consumes, 4 or 2
    /// vertices and 6 triangle indices per bone segment.
    /// </summary>
    public int newlyAddedVertices;
    public int newlyAddedTriangles;

    public float fullEffectTime;

    public float assembleStartTime;

    public float pathTimeRangeFactor;

    public float deltaTime;

    /// <summary>
    /// When true, StartSimulate builds a fresh mesh and uses shared materials, Assemble starts all
    /// bones at once with staggered times, and UpdateSimulate scrubs the animation to the supplied
    /// time.
    /// </summary>
    public bool simulating;

    public bool runtimeTrailMesh;

    public bool ending;




    public void StartAssemble()
    {
        StartSimulate(Time.time);
    }

	public void StartAssemble(AssembleEnded assembleEnded)
	{
		this.assembleEnded += assembleEnded;
        StartSimulate(Time.time);
	}

	/// <summary>
	/// Only the non-simulating path takes per-renderer material copies through material/materials,
	/// so only then are they destroyed here.
	/// </summary>
	void OnDestroy()
	{
        if (!simulating)
        {
            Destroy(ghostMeshRenderer.material);
            if (bonesMeshRenderer.materials.Length > 1)
            {
                Destroy(bonesMeshRenderer.materials[1]);
            }
            Destroy(bonesMeshRenderer.materials[0]);
            Destroy(trailMeshRenderer.material);
        }
	}


	void LateUpdate()
	{

		if (assembling)
		{
            LateUpdateSimulate(Time.deltaTime);
		}



	}

    public void AssembleEnding()
    {

    }

	void Update()
	{
		UpdateSimulate(Time.time, Time.deltaTime);
	}

    public void ResetSystem()
    {
        simulating = false;
        assembling = false;
        assembleFinished = false;

        // Sampling frame zero and then stopping leaves the pose at the animation's start.
        animationState.time = 0;
        animationState.enabled = true;
        animationComponent.Play();
        animationComponent.Sample();
        animationComponent.Stop();

        for (int i = 0; i < boneObjects.Count; i++)
        {
            boneObjects[i].ResetBone();
        }

        currentBoneObject = 0;
		
		newlyAddedVertices = 0;
		newlyAddedTriangles = 0;



		bonesMaterial.SetFloat("_DissolveHeight", 0);
		bonesTrailMaterial.SetFloat("_TrailEffectTime", 0);
		bonesTrailMaterial.SetFloat("_TrailEffectDuration", 0);

    }

	/// <summary>
	/// Must run before the update methods do anything, since it resolves components, picks
	/// materials, sorts the bones and calls Assemble, which sets assembling.
	/// </summary>
	public void StartSimulate(float time)
	{
        if (trailMeshFilter == null)
        {
            trailMeshFilter = this.gameObject.AddComponent<MeshFilter>();
        }
        animationComponent = this.gameObject.GetComponent<Animation>();


		// The loop leaves animationState holding the last state enumerated.
		foreach (AnimationState state in animationComponent)
		{
			animationState = state;
		}
        trailMeshRenderer = this.gameObject.GetComponent<MeshRenderer>();
        if (simulating)
        {
            trailMesh = new Mesh();
            trailMeshFilter.sharedMesh = trailMesh;
            bonesTrailMaterial = trailMeshRenderer.sharedMaterial;
        }
        else
        {
            if (runtimeTrailMesh)
            {
                trailMesh = new Mesh();
                trailMeshFilter.sharedMesh = trailMesh;
            }

            // These accessors return per-renderer copies, so the shader values set later stay on
            // this object; OnDestroy frees them.
            ghostMaterial = ghostMeshRenderer.material;
            bonesMaterial = bonesMeshRenderer.materials[0];
            bonesGhostMaterial = bonesMeshRenderer.materials[1];
            bonesTrailMaterial = trailMeshRenderer.material;
        }
        


		// Start order follows the sorting values, because AssembleNext walks the list by index.
		boneObjects.Sort(delegate(BoneObject c1, BoneObject c2) { return c1.sorting.CompareTo(c2.sorting); });

	
		dustParticlesSystem = dustParticles.gameObject.GetComponent<ParticleSystem>();
		ghostParticlesSystem = ghostParticles.gameObject.GetComponent<ParticleSystem>();


		ghostMeshRenderer.enabled = true;

		Assemble(time);

        
	}

    public void LateUpdateSimulate(float deltaTime)
    {
        this.deltaTime = deltaTime;
        // Starts true and is cleared by any unfinished bone, so an empty list reports finished.
        assembleFinished = true;

        for (int i = 0; i < boneObjects.Count; i++)
        {
            boneObjects[i].LateUpdateSample();

            if (!boneObjects[i].assembleFinished)
            {
                assembleFinished = false;
            }
        }
    }

	public void UpdateSimulate(float time, float deltaTime)
	{

        if (ending)
        {
            // The callback fires on the frame endingDelay drops to 0 or below, after which ending
            // is cleared.
            endingDelay -= deltaTime;
            if (endingDelay <= 0)
            {
                if (assembleEnded != null)
                {
                    assembleEnded.Invoke();
                }
                ending = false;
            }
        }
		if (assembling)
		{ 
			if (simulating)
			{
				animationState.time = time;
				animationState.enabled = true;
				animationComponent.Play();
                animationComponent.Sample();
            }



			// Negative until dissolveStart has passed. Example with the defaults: 3 s after
			// assembly start, timeLocal = 3 − 2 = 1 and height = 1 / 2 × 4 = 2.
			float timeLocal = time - startDissolveTime;
			// update shader globals


			float height = (timeLocal / dissolveDuration) * dissolveHeight;


			
			// Vector3.Lerp clamps t to 0..1, so both emitters rest at their starting points before
			// the dissolve and at their ends after dissolveDuration; they travel in opposite
			// directions.
			dustParticles.position = Vector3.Lerp(dustStart.position, dustEnd.position, (timeLocal / dissolveDuration));
			ghostParticles.position = Vector3.Lerp(dustEnd.position, dustStart.position, (timeLocal / dissolveDuration));


			bonesMaterial.SetFloat("_DissolveHeight", height);
			
			bonesTrailMaterial.SetFloat("_TrailEffectTime", time - assembleStartTime);
			bonesTrailMaterial.SetFloat("_TrailEffectDuration", fullEffectTime);


			// Same as timeLocal < 0. The ghost height falls linearly from dissolveHeight and
			// reaches 0 at ghostTime: at 0.75 s, 4 − 0.5 × 4 = 2; it keeps falling below 0 if
			// dissolveStart exceeds ghostTime.
			if (startDissolveTime > time)
			{
				ghostMaterial.SetFloat("_DissolveHeight", dissolveHeight - ((time - assembleStartTime) / ghostTime) * dissolveHeight);
				bonesGhostMaterial.SetFloat("_DissolveHeight", dissolveHeight - ((time - assembleStartTime) / ghostTime) * dissolveHeight);
				
			}
			else
            {
				
                // During the dissolve the ghost runs 1.3 times ahead of the bones.
                ghostMaterial.SetFloat("_DissolveHeight", height * 1.3f);
				bonesGhostMaterial.SetFloat("_DissolveHeight", height * 1.3f);
				
				if (ghostParticlesSystem.isStopped)
					ghostParticlesSystem.Play();
			}
			
			// height is at least 0 exactly when timeLocal is, so the dust starts with the
			// dissolve.
			if (height >= 0 && dustParticlesSystem.isStopped)
				dustParticlesSystem.Play();

			// With the defaults, height passes 5 at timeLocal 2.5, before dustStop (4) applies.
			if (height > dissolveHeight + 1 || dustStop <= timeLocal)
			{
				dustParticlesSystem.Stop();
                ending = true;

                // stop this and all bone timers
                assembling = false;
                
			}

			
           

            
			// Runs on the frame assembling is cleared as well, so geometry handed over that frame
			// is still appended.
			if (simulating || runtimeTrailMesh)
			{
                Trails();
			}
            
            
			// With the defaults, height × 1.4 exceeds 4 once height passes about 2.86, at
			// timeLocal of about 1.43.
			if (height * 1.4f > dissolveHeight || dustStop <= timeLocal)
			{
				ghostParticlesSystem.Stop();
			}


		}
	}

    /// <summary>
    /// Rebuilds the trail mesh each call by copying the existing arrays into larger ones and
    /// appending, for every bone flagged with new data, either a first quad or one more vertex pair
    /// joined to that bone's previous pair.
    /// </summary>
    void Trails()
    {

        
        Vector3[] trailMeshVertices = trailMesh.vertices;
        Vector3[] trailMeshNormals = null;
        int[] trailMeshTriangles = null;
        Color[] trailMeshColors = null;
        Vector2[] trailMeshUVs = null;
        // A mesh with no vertices gets empty arrays for all channels, so the copies below are
        // skipped and writing starts at index 0.
        if (trailMeshVertices.Length == 0)
        {
            
            trailMeshTriangles = new int[0];
            trailMeshColors = new Color[0];
            trailMeshUVs = new Vector2[0];
            trailMeshNormals = new Vector3[0];

        }
        else
        {
            trailMeshTriangles = trailMesh.triangles;
            trailMeshColors = trailMesh.colors;
            trailMeshUVs = trailMesh.uv;
            trailMeshNormals = trailMesh.normals;
        }

        // The arrays grow by the pending counts; any slots the loop below does not fill stay at
        // default zero values.
        Vector3[] newVertices = new Vector3[trailMeshVertices.Length + newlyAddedVertices];
        Vector3[] newNormals = new Vector3[newVertices.Length];
        int[] newTriangles = new int[trailMeshTriangles.Length + newlyAddedTriangles];
        Color[] newColors = new Color[newVertices.Length];
        Vector2[] newUVs = new Vector2[newVertices.Length];


        if (trailMeshVertices.Length > 0)
        {
            Array.Copy(trailMeshVertices, newVertices, trailMeshVertices.Length);
            Array.Copy(trailMeshNormals, newNormals, trailMeshVertices.Length);
            Array.Copy(trailMeshTriangles, newTriangles, trailMeshTriangles.Length);
            Array.Copy(trailMeshColors, newColors, trailMeshColors.Length);
            Array.Copy(trailMeshUVs, newUVs, trailMeshUVs.Length);
        }
        int globalCurrentVertexIndex = trailMeshVertices.Length;
        int globalCurrentTriangleIndex = trailMeshTriangles.Length;
        for (int i = 0; i < boneObjects.Count; i++)
        {
            if (boneObjects[i].newMeshDataAvailable)
            {
                // Four vertices mark a bone's first segment; afterwards the bone's arrays are
                // replaced with two-element ones, so later segments take the pair branch.
                if (boneObjects[i].vertices.Length == 4)
                {
                    newVertices[globalCurrentVertexIndex] = boneObjects[i].vertices[0];
                    newVertices[globalCurrentVertexIndex + 1] = boneObjects[i].vertices[1];

                    newVertices[globalCurrentVertexIndex + 2] = boneObjects[i].vertices[2];
                    newVertices[globalCurrentVertexIndex + 3] = boneObjects[i].vertices[3];

                    // One face normal from the cross product of the quad's two edges from vertex 0
                    // is shared by all four vertices.
                    newNormals[globalCurrentVertexIndex] = Vector3.Cross(newVertices[globalCurrentVertexIndex + 1] - newVertices[globalCurrentVertexIndex], newVertices[globalCurrentVertexIndex + 2] - newVertices[globalCurrentVertexIndex]);
                    newNormals[globalCurrentVertexIndex + 1] = newNormals[globalCurrentVertexIndex];
                    newNormals[globalCurrentVertexIndex + 2] = newNormals[globalCurrentVertexIndex];
                    newNormals[globalCurrentVertexIndex + 3] = newNormals[globalCurrentVertexIndex];

                    newColors[globalCurrentVertexIndex] = boneObjects[i].colors[0];
                    newColors[globalCurrentVertexIndex + 1] = boneObjects[i].colors[1];

                    newColors[globalCurrentVertexIndex + 2] = boneObjects[i].colors[2];
                    newColors[globalCurrentVertexIndex + 3] = boneObjects[i].colors[3];

                    newUVs[globalCurrentVertexIndex] = boneObjects[i].uvs[0];
                    newUVs[globalCurrentVertexIndex + 1] = boneObjects[i].uvs[1];

                    newUVs[globalCurrentVertexIndex + 2] = boneObjects[i].uvs[2];
                    newUVs[globalCurrentVertexIndex + 3] = boneObjects[i].uvs[3];

                    globalCurrentVertexIndex += 4;
					newlyAddedVertices -= 4;

                    // The bone stores where its strip ends in the shared arrays, because other
                    // bones' vertices are interleaved between its segments.
                    boneObjects[i].globalCurrentVertexIndex = globalCurrentVertexIndex;

                    boneObjects[i].vertices = new Vector3[2];
                    boneObjects[i].colors = new Color[2];
                    boneObjects[i].uvs = new Vector2[2];

                }
                else
                {
                    newVertices[globalCurrentVertexIndex] = boneObjects[i].vertices[0];
                    newVertices[globalCurrentVertexIndex + 1] = boneObjects[i].vertices[1];


                    // The new pair's normal uses the bone's previous last vertex, then the
                    // previous pair's normals are averaged with it to smooth the joint.
                    newNormals[globalCurrentVertexIndex] = Vector3.Cross(newVertices[boneObjects[i].globalCurrentVertexIndex - 1] - newVertices[globalCurrentVertexIndex + 1], newVertices[globalCurrentVertexIndex] - newVertices[globalCurrentVertexIndex + 1]);
                    newNormals[globalCurrentVertexIndex + 1] = newNormals[globalCurrentVertexIndex];

                    newNormals[boneObjects[i].globalCurrentVertexIndex - 2] = (newNormals[boneObjects[i].globalCurrentVertexIndex - 3] + newNormals[globalCurrentVertexIndex]) * 0.5f;
                    newNormals[boneObjects[i].globalCurrentVertexIndex - 1] = (newNormals[boneObjects[i].globalCurrentVertexIndex - 3] + newNormals[globalCurrentVertexIndex]) * 0.5f;

                    newColors[globalCurrentVertexIndex] = boneObjects[i].colors[0];
                    // New vertices carry their green value in blue with green zeroed; the previous
                    // pair then copies blue back into green.
                    newColors[globalCurrentVertexIndex].b = newColors[globalCurrentVertexIndex].g;
                    newColors[globalCurrentVertexIndex].g = 0;

                    newColors[globalCurrentVertexIndex + 1] = boneObjects[i].colors[1];
                    newColors[globalCurrentVertexIndex + 1].b = newColors[globalCurrentVertexIndex + 1].g;
                    newColors[globalCurrentVertexIndex + 1].g = 0;

                    newColors[boneObjects[i].globalCurrentVertexIndex - 2].g = newColors[boneObjects[i].globalCurrentVertexIndex - 2].b;
                    newColors[boneObjects[i].globalCurrentVertexIndex - 1].g = newColors[boneObjects[i].globalCurrentVertexIndex - 1].b;
                    
                    newUVs[globalCurrentVertexIndex] = boneObjects[i].uvs[0];
                    newUVs[globalCurrentVertexIndex + 1] = boneObjects[i].uvs[1];


                    globalCurrentVertexIndex += 2;
					
					newlyAddedVertices -= 2;
                }


                // Joins the bone's stored end pair to the newest pair. Example: bone end 8, write
                // index 12 → pair at 12 and 13, triangles (6, 7, 12) and (12, 7, 13).
                newTriangles[globalCurrentTriangleIndex] = boneObjects[i].globalCurrentVertexIndex - 2;
                newTriangles[globalCurrentTriangleIndex + 1] = boneObjects[i].globalCurrentVertexIndex - 1;
                newTriangles[globalCurrentTriangleIndex + 2] = globalCurrentVertexIndex - 2;

                newTriangles[globalCurrentTriangleIndex + 3] = globalCurrentVertexIndex - 2;
                newTriangles[globalCurrentTriangleIndex + 4] = boneObjects[i].globalCurrentVertexIndex - 1;
                newTriangles[globalCurrentTriangleIndex + 5] = globalCurrentVertexIndex - 1;

                globalCurrentTriangleIndex += 6;
				newlyAddedTriangles -= 6;

                
                boneObjects[i].newMeshDataAvailable = false;

                boneObjects[i].globalCurrentVertexIndex = globalCurrentVertexIndex;

            }



        }

        // Vertices are assigned before triangles so the new indices are checked against the
        // enlarged vertex count.
        trailMesh.vertices = newVertices;
        trailMesh.triangles = newTriangles;
        trailMesh.colors = newColors;
        trailMesh.uv = newUVs;
        trailMesh.normals = newNormals;

    }

	public void Assemble(float time)
	{
		// Example: pathTime 2, 10 bones, delay 0.5 → fullEffectTime 7 and pathTimeRangeFactor 2 /
		// 7 ≈ 0.29.
		fullEffectTime = pathTime + (boneObjects.Count * delay);
		assembleStartTime = time;
		pathTimeRangeFactor = pathTime / fullEffectTime;

		if (simulating)
		{
			for (int i = 0; i < boneObjects.Count; i++)
			{
				AssembleNext(time + i * delay);
			}
		}
		else
		{
			for (int i = 0; i < boneObjects.Count; i++)
			{
				// Schedules one name-based delayed call per bone on Unity's clock; each call
				// starts the next bone in list order.
				Invoke("AssembleNext", i * delay);
			}
			animationComponent.Play();
		}

        assembling = true;

		// All dissolve timing in UpdateSimulate is measured from this point.
		startDissolveTime = time + dissolveStart;

        bonesMaterial.SetVector("_CurrentPos", transform.position);
	}

    void OnGUI()
    {
    }

    /// <summary>
    /// Each call starts the bone at currentBoneObject and moves on; there must be one call per
    /// bone, as Assemble makes.
    /// </summary>
    public void AssembleNext(float time)
    {
        boneObjects[currentBoneObject].StartAssemble(this, transform, time);
        currentBoneObject += 1;
    }
    public void AssembleNext()
    {
        boneObjects[currentBoneObject].StartAssemble(this, transform, Time.time);
        currentBoneObject += 1;
    }
}
