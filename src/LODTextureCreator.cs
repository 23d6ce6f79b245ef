/*
 * Bakes textures for a low-detail mesh by capturing a high-detail source from in front of each of
 * the low-detail mesh's triangles and copying the captured colors into that triangle's UV area.
 * DoLODCreation does all the work in one synchronous call. It hides everything but the sources
 * from a temporary orthographic camera by moving the rest to the LODCreator layer. It then runs
 * one pass per requested map (diffuse, then normal, then height), rendering once per target
 * triangle and mapping each texel through an affine UV-to-capture transform. Layers, lights,
 * ambient light, fog, shaders, material copies, the input arrays and the map flags are saved first
 * and written back before it returns.
 */
using UnityEngine;
using System.Collections;

[ExecuteInEditMode]
public class LODTextureCreator : MonoBehaviour {
	
	public bool calculateOnlyOnMaster = true;
	/// <summary>
	/// These are the map requests for DoLODCreation. The pass loop clears each one after its map is
	/// stored, which is how the loop ends, and all three are restored from the was* fields at the
	/// end of a run.
	/// </summary>
	public bool calculateDiffuseMap = true;
	public bool calculateNormalMap;
	public bool calculateHeightMap;
	
	/// <summary>
	/// This names the output folder Application.dataPath/LOD/t_&lt;name&gt;. When it is empty at
	/// the first baked target, that target's name is written here and kept for later runs.
	/// </summary>
	public string textureName = string.Empty;
	
	/// <summary>
	/// These are the high-detail sources. The first entry is read before any check, so the array
	/// must not be empty. With includeTextureFromChildren it is replaced by the flattened hierarchy
	/// during a run and set back to the roots afterwards.
	/// </summary>
	public GameObject[] objectsToGetTextureFrom;
	
	/// <summary>
	/// These are the low-detail targets whose triangles receive baked texels. When the array is
	/// empty, a run uses this component's own game object.
	/// </summary>
	public GameObject[] objectsToRenderTextureTo = new GameObject[0];
	
	/// <summary>
	/// When set, each source root is flattened into itself plus its descendants for the run.
	/// </summary>
	public bool includeTextureFromChildren = true;
	/// <summary>
	/// When set, each target root is expanded into its descendants that have a mesh and an enabled
	/// renderer.
	/// </summary>
	public bool includeTextureToChildren = true;
	/// <summary>
	/// When false, every scene object other than the sources is moved to the LODCreator layer,
	/// which the capture camera leaves out. When true, those objects keep their layers and stay
	/// visible to the capture camera.
	/// </summary>
	public bool receiveShadowsFromSurroundings;
	/// <summary>
	/// When set, the y component of each face direction is dropped, so the capture camera looks
	/// horizontally at each triangle.
	/// </summary>
	public bool alignToHorizon;
	/// <summary>
	/// When set, alpha is derived by comparing a black-background render with a white-background
	/// render, and the transparent default shader is chosen.
	/// </summary>
	public bool createTransparentResult;
	public bool objectUsesPrimarilyTransparentShaders;
	
	/// <summary>
	/// These source descendants are skipped when the source hierarchy is flattened.
	/// </summary>
	public GameObject[] excludeTheseHighrezObjects;
	/// <summary>
	/// These target descendants are still hidden from the camera but are not baked.
	/// </summary>
	public GameObject[] excludeTheseLodObjects;
	
	/// <summary>
	/// This is the size of each baked map in texels. It is also the scale that turns UVs into texel
	/// indices.
	/// </summary>
	public int finalTextureWidth = 1024;
	public int finalTextureHeight = 1024;
	public int maxTextureSize = 512;
	/// <summary>
	/// Samples within this many texel widths of a triangle's UV edges are also written, so the
	/// padding is measured in units of 1/finalTextureWidth.
	/// </summary>
	public int pixelPaddingAroundTriangles = 2;
	/// <summary>
	/// This is the far clip distance, measured from the camera, which sits raysOffset in front of
	/// the triangle. For example, raysOffset 2 and rayLength 4 capture source surfaces from 2 units
	/// in front of the triangle to 2 units behind it.
	/// </summary>
	public float rayLength = 4;
	/// <summary>
	/// This is how far the capture camera is pushed out along the triangle's face direction from
	/// the triangle's centroid.
	/// </summary>
	public float raysOffset = 2;
	/// <summary>
	/// This is the number of supersamples per axis, so each texel is sampled this value squared
	/// times; 3 gives 9 samples.
	/// </summary>
	public int renderSamplesPerTargetPixel = 3;
	/// <summary>
	/// This multiplies the 512-pixel side length of the two capture render textures.
	/// </summary>
	public int renderTextureSizeFactor = 1;
	/// <summary>
	/// When false, every Light found at the start is switched off and ambient light is set to white
	/// for the run. Both are restored at the end.
	/// </summary>
	public bool burnLight = true;
	public bool sharpenResults = true;
	
	/// <summary>
	/// These hold the results of the last run. Each one is a clone of the pass texture taken at the
	/// end of its pass.
	/// </summary>
	public Texture2D calculatedDiffuseMap;
	public Texture2D calculatedNormalMap;
	public Texture2D calculatedHeightMap;
	/// <summary>
	/// When set, the baked diffuse alpha at texel (x, y) is replaced by this texture's alpha at the
	/// same pixel coordinates. The texture therefore has to match the baked map's layout and be
	/// readable for GetPixel.
	/// </summary>
	public Texture2D overrideGeneratedAlphaTexture;
	/// <summary>
	/// If this is null at the start of a run, it is looked up with Shader.Find. The transparent
	/// shader is used when createTransparentResult is set. Shader.Find gives null when no shader of
	/// that name is available.
	/// </summary>
	public Shader shaderOnFinalLodResult;
	/// <summary>
	/// These pair a shader property name with a baked map. Start, Update and DoLODCreation each
	/// fill the list with three defaults (diffuse, normal, height) whenever it is empty.
	/// </summary>
	public System.Collections.Generic.List<MaterialProperties> materialProperties = new System.Collections.Generic.List<MaterialProperties>();
	
	/// <summary>
	/// This is replaced by a new empty list at the start of each run.
	/// </summary>
	public System.Collections.Generic.List<Material> materialsCreated;

	/// <summary>
	/// These are the requested shader swaps on source material slots. Each swap is applied to a
	/// fresh copy of the material and undone at the end of the run.
	/// </summary>
	public System.Collections.Generic.List<ShaderChanges> shaderChanges;
	
	/// <summary>
	/// These are the target meshes gathered by the last run when includeTextureToChildren is set.
	/// </summary>
	private System.Collections.Generic.List<GameObject> allObjects;
	
	/// <summary>
	/// These are copies of the three map requests, taken at the start of a run and written back at
	/// the end, because the pass loop clears the originals.
	/// </summary>
	private bool wasCalculateDiffuseMap = true;
	private bool wasCalculateNormalMap;
	private bool wasCalculateHeightMap;
	
	/// <summary>
	/// This records each slot swapped by shaderChanges together with its original material, so the
	/// reset can destroy the copy and put the original back.
	/// </summary>
	private System.Collections.Generic.List<ShaderChangesDone> shaderChangesDone;
	
	/// <summary>
	/// This returns the gathered target meshes as a new array when there are any. Otherwise it
	/// returns the configured targets array itself, including when no run has happened yet.
	/// </summary>
	public GameObject[] allLodObjects()
	{
		if (allObjects != null && allObjects.Count > 0)
		{
			return allObjects.ToArray();
		}
		else
		{
			return objectsToRenderTextureTo;
		}
	}
	
	/// <summary>
	/// This seeds materialProperties with three default mappings, but only when the list is empty,
	/// so entries set in the inspector are kept.
	/// </summary>
	public void Start()
	{
		if (materialProperties.Count == 0)
		{
			MaterialProperties mP = new MaterialProperties();
			mP.shaderPropertyName = "_MainTex";
			mP.calculatedTexture = TextureNames.Diffuse;
			
			materialProperties.Add(mP);
			
			MaterialProperties mP2 = new MaterialProperties();
			mP2.shaderPropertyName = "_BumpMap";
			mP2.calculatedTexture = TextureNames.Normal;
			
			materialProperties.Add(mP2);
			
			MaterialProperties mP3 = new MaterialProperties();
			mP3.shaderPropertyName = "_Height";
			mP3.calculatedTexture = TextureNames.Height;
			
			materialProperties.Add(mP3);
		}
	}
	
	/// <summary>
	/// This repeats the seeding every frame, so a list emptied in the inspector is refilled right
	/// away. Here the normal entry uses the property name _Bump.
	/// </summary>
	public void Update()
	{
		if (materialProperties.Count == 0)
		{
			MaterialProperties mP = new MaterialProperties();
			mP.shaderPropertyName = "_MainTex";
			mP.calculatedTexture = TextureNames.Diffuse;
			
			materialProperties.Add(mP);
			
			MaterialProperties mP2 = new MaterialProperties();
			mP2.shaderPropertyName = "_Bump";
			mP2.calculatedTexture = TextureNames.Normal;
			
			materialProperties.Add(mP2);
			
			MaterialProperties mP3 = new MaterialProperties();
			mP3.shaderPropertyName = "_Height";
			mP3.calculatedTexture = TextureNames.Height;
			
			materialProperties.Add(mP3);
		}
	}
	
	/// <summary>
	/// This yields a single 0.1-second wait when it is run as a coroutine.
	/// </summary>
	System.Collections.IEnumerator WaitForRender()
    {
        yield return new WaitForSeconds(0.1f);
    }
	
	/// <summary>
	/// This runs the whole bake synchronously and returns the asynchronous unloading of unused
	/// assets. Setup saves scene state and narrows what the capture camera sees. The pass loop
	/// fills cTexture once per map and clones it into calculatedDiffuseMap, calculatedNormalMap or
	/// calculatedHeightMap. The reset region then undoes the scene changes. Precondition:
	/// objectsToGetTextureFrom has at least one entry.
	/// </summary>
	public AsyncOperation DoLODCreation()
	{
	    // A TransformReparent on the first source replaces the whole source list with that
	    // component's children.
	    TransformReparent transRep = objectsToGetTextureFrom[0].GetComponent<TransformReparent>();
    
        if (transRep != null)
        {
            objectsToGetTextureFrom = new GameObject[transRep.children.Length];              
            for(int i = 0; i < transRep.children.Length; i++)
            {
                objectsToGetTextureFrom[i] = transRep.children[i].gameObject;
            }
        }
        
        // These defaults are the same as in Update, with _Bump for the normal entry.
        if (materialProperties.Count == 0)
		{
			MaterialProperties mP = new MaterialProperties();
			mP.shaderPropertyName = "_MainTex";
			mP.calculatedTexture = TextureNames.Diffuse;
			
			materialProperties.Add(mP);
			
			MaterialProperties mP2 = new MaterialProperties();
			mP2.shaderPropertyName = "_Bump";
			mP2.calculatedTexture = TextureNames.Normal;
			
			materialProperties.Add(mP2);
			
			MaterialProperties mP3 = new MaterialProperties();
			mP3.shaderPropertyName = "_Height";
			mP3.calculatedTexture = TextureNames.Height;
			
			materialProperties.Add(mP3);
		}
		if (shaderOnFinalLodResult == null)
		{
		    if (createTransparentResult)
		    {
		        shaderOnFinalLodResult = Shader.Find("FinalSet/Mobile Transparent Unlit");
		    }
		    else
		    {
		        shaderOnFinalLodResult = Shader.Find("Release/LOD/Unlit");
		    }
		}
		materialsCreated = new System.Collections.Generic.List<Material>();
		
		// Null exclusion arrays become empty so the foreach loops below can run over them.
		if (excludeTheseLodObjects == null)
		{
			excludeTheseLodObjects = new GameObject[0];
		}
		if (excludeTheseHighrezObjects == null)
		{
			excludeTheseHighrezObjects = new GameObject[0];
		}
		
		if (shaderChanges == null)
		{
		    shaderChanges = new System.Collections.Generic.List<ShaderChanges>();
		}
		
		// This is a fresh record for each run. The reset walks it to put the original materials
		// back.
		shaderChangesDone = new System.Collections.Generic.List<ShaderChangesDone>();
		
		// The requests are saved here because the pass loop clears each one as its map is
		// finished.
		wasCalculateDiffuseMap = calculateDiffuseMap;
		wasCalculateNormalMap = calculateNormalMap;
		wasCalculateHeightMap = calculateHeightMap;
		
		// With no targets configured, the component's own object becomes the only target.
		if (objectsToRenderTextureTo.Length == 0)
		{
			objectsToRenderTextureTo = new GameObject[1];
			objectsToRenderTextureTo[0] = this.gameObject;
		}
		
		allObjects = new System.Collections.Generic.List<GameObject>();
	
		// This is the pass texture. It is filled with transparent black here, cloned into a result
		// at the end of each pass, and then replaced by a new texture.
		Texture2D cTexture = new Texture2D(finalTextureWidth, finalTextureHeight, TextureFormat.ARGB32, false);
		
		Color[] tempColors = new Color[finalTextureWidth * finalTextureHeight];
		
		for (int i = 0; i < tempColors.Length; i++)
		{
			tempColors[i] = new Color(0, 0, 0, 0);
		}
		// SetPixels only changes the texture's CPU copy. Apply runs once each target has been
		// baked.
		cTexture.SetPixels(tempColors);
		
		string path = string.Empty;
		// These are the base values of the per-object settings. The target loop overwrites the
		// public fields from LODTextureCreatorProperties overrides and falls back to these values.
		float tempRayLength = rayLength;
		float tempRaysOffset = raysOffset;
		int tempRenderSamplesPerTargetPixel = renderSamplesPerTargetPixel;
		
		// The lights found here are the ones switched off and later restored. wereLightsOn is
		// indexed in step with this array.
		Light[] lights = (Light[])FindObjectsOfType(typeof(Light));
		bool[] wereLightsOn = new bool[lights.Length];
		// Ambient light and fog are saved for the reset and written back only when burnLight is
		// false.
		Color ambientLight = RenderSettingsGameProxy.ambientLight;
		bool fog = RenderSettingsGameProxy.fog;
		
		if (!burnLight)
		{
			
			for (int i = 0; i < wereLightsOn.Length; i++)
			{
				wereLightsOn[i] = lights[i].enabled;
				lights[i].enabled = false;
			}
			
			RenderSettingsGameProxy.ambientLight = Color.white;
		}
		
		// temp keeps the source roots as they were given, so the flattened list can be swapped
		// back at the end.
		System.Collections.Generic.List<GameObject> temp = new System.Collections.Generic.List<GameObject>();
		
		// GetComponentsInChildren includes the root's own Transform, so each root is in the
		// flattened list too unless it is excluded; inactive descendants are left out. For
		// example, root A with children B and C, where C is excluded, becomes [A, B].
		if (includeTextureFromChildren)
		{
		    System.Collections.Generic.List<GameObject> tempNewList = new System.Collections.Generic.List<GameObject>();
			foreach (GameObject obj in objectsToGetTextureFrom)
			{
				temp.Add(obj);
				foreach (Transform trans in obj.GetComponentsInChildren(typeof(Transform)))
				{
				    bool exclude = false;
				    foreach (GameObject go in excludeTheseHighrezObjects)
				    {
				        if (trans.gameObject == go)
				        {
				            exclude = true;
				        }
				    }
				    // An excluded object is skipped, and the walk goes on over the root's other descendants.
				    if (exclude) { continue; }
					
					tempNewList.Add(trans.gameObject);
				}
			}
			
			objectsToGetTextureFrom = tempNewList.ToArray();
		}
		
		// For each listed material slot of a matching source, the material is replaced by a fresh
		// instance that carries the replacement shader, so the shared original is not edited. The
		// original is recorded in shaderChangesDone.
		if (shaderChanges.Count > 0)
		{
		    for (int gettext = 0; gettext < objectsToGetTextureFrom.Length; gettext++)
		    {
		        // This if guards the whole foreach that follows, so objects without a MeshRenderer
		        // are skipped.
		        if (objectsToGetTextureFrom[gettext].GetComponent<MeshRenderer>())
		        foreach (ShaderChanges sc in shaderChanges)
		        {
		            if (sc.objectToReplaceShaderOn == objectsToGetTextureFrom[gettext])
		            {
		                for (int subMeshIndex = 0; subMeshIndex < sc.materialIndex.Length; subMeshIndex++)
		                {
	                        // The array is read fresh for each slot, so a swap made earlier on the
	                        // same renderer is kept in the array that is written back.
	                        Material[] sharedMaterials = objectsToGetTextureFrom[gettext].GetComponent<MeshRenderer>().sharedMaterials;
	                        
	                        ShaderChangesDone sCD = new ShaderChangesDone();
	                        
	                        sCD.changedObject = objectsToGetTextureFrom[gettext];
	                        sCD.materialIndex = sc.materialIndex[subMeshIndex];
	                        sCD.originalMaterial = sharedMaterials[sc.materialIndex[subMeshIndex]];
	                        
	                        shaderChangesDone.Add(sCD);
	                        
	                        Material replaceShader = Instantiate(sharedMaterials[sc.materialIndex[subMeshIndex]]);
	                        replaceShader.shader = sc.replaceWith;
		                    sharedMaterials[sc.materialIndex[subMeshIndex]] = replaceShader;
		                    objectsToGetTextureFrom[gettext].GetComponent<MeshRenderer>().sharedMaterials = sharedMaterials;
		                }
		            }
		        }
		    }
		}
		
		// layers[i] holds the starting layer of oldObjects[i]. The two lists must stay
		// index-aligned for the restores that follow.
		System.Collections.Generic.List<int> layers = new System.Collections.Generic.List<int>();
		
		// FindObjectsOfType lists only active objects. Only the listed objects are moved here and
		// restored at the end.
		GameObject[] oldObjects = (GameObject[])FindObjectsOfType(typeof(GameObject));
		
		for (int i = 0; i < oldObjects.Length; i++)
		{
		    bool canTouch = true;
		    layers.Add(oldObjects[i].layer);
		    // Objects that are in the flattened source list keep their layer. Everything else
		    // moves to LODCreator unless receiveShadowsFromSurroundings is set.
		    foreach (GameObject goTo in objectsToGetTextureFrom)
		    {
		        if (oldObjects[i] == goTo)
		        {
		            canTouch = false;
		        }
		    }
		    if (canTouch && !receiveShadowsFromSurroundings) {
			    oldObjects[i].layer = LayerMask.NameToLayer("LODCreator");
			}
		}
		
		System.Collections.Generic.List<GameObject> tempNewList2 = new System.Collections.Generic.List<GameObject>();
        // Every descendant of a target root, excluded or not, is moved to LODCreator, so the
        // low-detail mesh is culled from its own captures. Only non-excluded descendants with a
        // mesh and an enabled renderer are kept as targets.
        if (includeTextureToChildren)
        {
		    foreach (GameObject obj in objectsToRenderTextureTo)
		    {
		        tempNewList2.Add(obj);
		        foreach (Transform trans in obj.GetComponentsInChildren(typeof(Transform)))
				{
				    trans.gameObject.layer = LayerMask.NameToLayer("LODCreator");
				    
				    bool exclude = false;
				    foreach (GameObject go in excludeTheseLodObjects)
				    {
				        if (trans.gameObject == go)
				        {
				            exclude = true;
				        }
				    }
				    
				    if (!exclude && trans.gameObject.GetComponent<MeshFilter>() && trans.gameObject.GetComponent<MeshFilter>().sharedMesh != null && trans.gameObject.GetComponent<MeshRenderer>() && trans.gameObject.GetComponent<MeshRenderer>().enabled)
		            {
		                allObjects.Add(trans.gameObject);
		            }
				}
		    }
		
		    // The flattened target list replaces the public array for the run, while tempNewList2
		    // holds the roots for the reset.
		    objectsToRenderTextureTo = allObjects.ToArray();
		}
		
		// One camera and one helper pivot are reused for every triangle of every pass and
		// destroyed in the reset.
		GameObject camObj = new GameObject();
        Camera theCam = camObj.AddComponent<Camera>();
        GameObject goForBlending = new GameObject();

        // These are the pass flags. calculateOne marks that a pass was chosen in this iteration.
        // calculateTwo, calculateThree and calculateFour mark a diffuse, normal or height pass.
        // heightPrepared records that the height map has had its first iteration.
        bool calculateOne = false; bool calculateTwo = false; bool calculateThree = false;
        bool calculateFour = false; bool heightPrepared = false;
        
        // This records, for each source renderer, the shader of every material slot (null for an
        // empty slot), and the reset writes them back by slot index. It is taken after the
        // shaderChanges swaps, so a swapped slot records the replacement shader on its copy.
        System.Collections.Generic.List<SavedShaderData> savedShaders = new System.Collections.Generic.List<SavedShaderData>();
        
        for (int mts = 0; mts < objectsToGetTextureFrom.Length; mts++)
        {
            if (objectsToGetTextureFrom[mts].GetComponent<MeshRenderer>() && objectsToGetTextureFrom[mts].GetComponent<MeshRenderer>().sharedMaterials.Length > 0)
            {
                SavedShaderData savedData = new SavedShaderData();
                System.Collections.Generic.List<Shader> objectShaders = new System.Collections.Generic.List<Shader>();
                savedData.shadedObject = objectsToGetTextureFrom[mts];
                Material[] currentMatsM = objectsToGetTextureFrom[mts].GetComponent<MeshRenderer>().sharedMaterials;
                for (int s = 0; s < objectsToGetTextureFrom[mts].GetComponent<MeshRenderer>().sharedMaterials.Length; s++)
                {
                    objectShaders.Add(currentMatsM[s] != null ? currentMatsM[s].shader : null);
                }
                objectsToGetTextureFrom[mts].GetComponent<MeshRenderer>().sharedMaterials = currentMatsM;
                savedData.objectShaders = objectShaders.ToArray();
                savedShaders.Add(savedData);
            }
        }
        
        // This is the capture resolution: 512 times renderTextureSizeFactor, so a factor of 2
        // gives two 1024 by 1024 render textures with a 16-bit depth buffer.
        int it = 512 * renderTextureSizeFactor;
        RenderTexture rt; RenderTexture rtTwo; if (heightPrepared || calculateFour) { 
            rt  = new RenderTexture(it, it, 16, RenderTextureFormat.ARGB32); rtTwo  = new RenderTexture(it, it, 16, RenderTextureFormat.ARGB32);
        } else { 
            rt = new RenderTexture(it, it, 16, RenderTextureFormat.ARGB32); rtTwo = new RenderTexture(it, it, 16, RenderTextureFormat.ARGB32);
        }

        // Each iteration runs one pass, chosen in the order diffuse, normal, height. The chosen
        // request is cleared after its result is stored, so the loop breaks once all three are
        // false. For example, with diffuse and normal requested, iteration one bakes diffuse,
        // iteration two bakes normal and iteration three breaks.
        while (true)
        {
            calculateOne = false;

            if (calculateDiffuseMap && !calculateOne) { 
                calculateOne = true; calculateTwo = true;
            }
            if (calculateNormalMap && !calculateOne)
            { 
                calculateOne = true; calculateThree = true;

                for (int mts = 0; mts < objectsToGetTextureFrom.Length; mts++)
                {
                    if (objectsToGetTextureFrom[mts].GetComponent<MeshRenderer>() && objectsToGetTextureFrom[mts].GetComponent<MeshRenderer>().sharedMaterials.Length > 0)
                    {
                        Material[] currentMatsM = objectsToGetTextureFrom[mts].GetComponent<MeshRenderer>().sharedMaterials;
                        objectsToGetTextureFrom[mts].GetComponent<MeshRenderer>().sharedMaterials = currentMatsM;
                    }
                }
            }
            // The first height iteration only sets heightPrepared. That iteration renders every
            // triangle but writes no texel and stores no map. calculateHeightMap stays true, so
            // the next iteration sets calculateFour and bakes the height map.
            if (calculateHeightMap && !calculateOne)
            {
                calculateOne = true;
                
                if (heightPrepared)
                {
                    calculateFour = true;
                }
                else
                {
                    heightPrepared = true;
                    
                    for (int mts = 0; mts < objectsToGetTextureFrom.Length; mts++)
                    {
                        if (objectsToGetTextureFrom[mts].GetComponent<MeshRenderer>() && objectsToGetTextureFrom[mts].GetComponent<MeshRenderer>().sharedMaterials.Length > 0)
                        {
                            Material[] currentMatsM = objectsToGetTextureFrom[mts].GetComponent<MeshRenderer>().sharedMaterials;
                            objectsToGetTextureFrom[mts].GetComponent<MeshRenderer>().sharedMaterials = currentMatsM;
                        }
                    }
                }
            }
            
            if (!calculateOne)
            {
                break;
            }
            
            // A normal pass starts from the flat tangent-space normal color (0.5, 0.5, 1), which
            // every texel not covered by a triangle keeps.
            if (calculateThree)
            {
                for (int jr = 0; jr < finalTextureHeight; jr++)
                {
                    for (int ir = 0; ir < finalTextureWidth; ir++)
                    {
                        cTexture.SetPixel(ir, jr, new Color(0.5f, 0.5f, 1.0f, 1.0f));
                    }
                }
            }
                    
                    for (int objetim = 0; objetim < objectsToRenderTextureTo.Length; objetim++)
                    {
                        // path is fixed at the first target. If textureName is empty, it takes
                        // that target's name, which is also stored back into the public field. For
                        // example, an empty textureName and a first target named Rock give path
                        // Rock and textureName Rock. A textureName that is already set is always
                        // used as path.
                        if (path == string.Empty && textureName == string.Empty) { path = objectsToRenderTextureTo[objetim].name; textureName = objectsToRenderTextureTo[objetim].name; } else if (textureName != string.Empty) { path = textureName; }
                        
                        // Only targets with a mesh are baked. excludeLayerChange collects the
                        // objects hidden just for this target so they can be put back after it.
                        if (objectsToRenderTextureTo[objetim].GetComponent<MeshFilter>() && objectsToRenderTextureTo[objetim].GetComponent<MeshFilter>().sharedMesh)
                        {
                            System.Collections.Generic.List<GameObject> excludeLayerChange = new System.Collections.Generic.List<GameObject>();
                            
                            
                            // Each of the three settings takes its override value when its use
                            // flag is set and the run's base value otherwise, so one target's
                            // override does not carry over to the next target.
                            if (objectsToRenderTextureTo[objetim].GetComponent<LODTextureCreatorProperties>())
                            {
                                LODTextureCreatorProperties tempP = objectsToRenderTextureTo[objetim].GetComponent<LODTextureCreatorProperties>();
                                
                                if (tempP.rayLength.use)
                                {
                                    rayLength = tempP.rayLength.value;
                                }
                                else
                                {
                                    rayLength = tempRayLength;
                                }
                                if (tempP.raysOffset.use)
                                {
                                    raysOffset = tempP.raysOffset.value;
                                }
                                else
                                {
                                    raysOffset = tempRaysOffset;
                                }
                                if (tempP.renderSamplesPerTargetPixel.use)
                                {
                                    renderSamplesPerTargetPixel = tempP.renderSamplesPerTargetPixel.value;
                                }
                                else
                                {
                                    renderSamplesPerTargetPixel = tempRenderSamplesPerTargetPixel;
                                }
                                if (objectsToRenderTextureTo[objetim].GetComponent<LODTextureCreatorProperties>())
                                {
                                    LODTextureCreatorProperties prop = objectsToRenderTextureTo[objetim].GetComponent<LODTextureCreatorProperties>();
                                    
                                    // Objects listed as excluded for this target, with all their
                                    // descendants when excludeChildren is set, are hidden for this
                                    // target only. Objects already on LODCreator are not recorded,
                                    // so the per-target restore leaves them alone.
                                    if (prop.excludedObjects.objectList.Length > 0)
                                    {
                                        foreach (GameObject currGo in prop.excludedObjects.objectList)
                                        {
                                            if (prop.excludedObjects.excludeChildren)
                                            {
                                                foreach (Transform currGoChild in currGo.GetComponentsInChildren<Transform>())
                                                {
                                                    if (currGoChild.gameObject.layer != LayerMask.NameToLayer("LODCreator"))
                                                    { 
                                                        currGoChild.gameObject.layer = LayerMask.NameToLayer("LODCreator");
                                                        excludeLayerChange.Add(currGoChild.gameObject);
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                if (currGo.layer != LayerMask.NameToLayer("LODCreator"))
                                                { 
                                                    currGo.layer = LayerMask.NameToLayer("LODCreator");
                                                    excludeLayerChange.Add(currGo);
                                                }
                                            }
                                        }
                                    }
                                }

                            }
                            else
                            {
                                rayLength = tempRayLength;
                                raysOffset = tempRaysOffset;
                                renderSamplesPerTargetPixel = tempRenderSamplesPerTargetPixel;
                            }
                            
                            // This makes sure the output folder exists; Application.dataPath is
                            // the project's Assets folder in the editor.
                            if (!System.IO.Directory.Exists(Application.dataPath + "/LOD/t_" + path))
					        {
					            System.IO.Directory.CreateDirectory(Application.dataPath + "/LOD/t_" + path);  //if doesnt exist it creates a new folder , you need IO System
					        }

					        Mesh mesh = objectsToRenderTextureTo[objetim].GetComponent<MeshFilter>().sharedMesh;
					        
					            // The renderer's material count is used as the number of submeshes
					            // whose triangles are read.
					            int subMeshCount = objectsToRenderTextureTo[objetim].GetComponent<MeshRenderer>().sharedMaterials.Length;
					            
					            // The index triples of all submeshes are concatenated, so triangle
					            // k uses entries 3k to 3k+2 whichever submesh it came from.
					            System.Collections.Generic.List<int> recalculatedTriangles = new System.Collections.Generic.List<int>();
					            
					            var currentVertices = mesh.vertices;
					            
					            var currentTangents = mesh.tangents;
					            var currentNormals = mesh.normals;
					            var currentUvs = mesh.uv;
					            // The triangles of every submesh are read.
					            for (int sm = 0; sm < subMeshCount; sm++)
					            {
					            var currentTriangles = mesh.GetTriangles(sm);// Per submesh
					            
					            for (int t = 0; t < currentTriangles.Length; t++) 
					            {
					                recalculatedTriangles.Add(currentTriangles[t]);
					            }
					            }
					            
					            // Each step handles one triangle, looking up its local vertices
					            // and UVs through the concatenated index list.
					            for (int t = 0; t < recalculatedTriangles.ToArray().Length; t = t + 3)
                                {
                                    Vector3[] threePointTriangle = new Vector3[3];
                                    Vector3[] currentTrianglePoints = new Vector3[3];
                                    Vector2[] currentUVTriangle = new Vector2[3];
                                    
                                    threePointTriangle[0] = currentVertices[recalculatedTriangles.ToArray()[t]];
                                    threePointTriangle[1] = currentVertices[recalculatedTriangles.ToArray()[t + 1]];
                                    threePointTriangle[2] = currentVertices[recalculatedTriangles.ToArray()[t + 2]];
                                    
                                    currentUVTriangle[0] = currentUvs[recalculatedTriangles.ToArray()[t]];
                                    currentUVTriangle[1] = currentUvs[recalculatedTriangles.ToArray()[t + 1]];
                                    currentUVTriangle[2] = currentUvs[recalculatedTriangles.ToArray()[t + 2]];
                                    
                                    // currentRect serves as a UV bounding box: x and y hold the
                                    // minimum U and V, and width and height hold the maximum U and
                                    // V rather than extents. Starting at 1 and 0 lets any in-range
                                    // UV replace them. For example, UVs (0.2, 0.3), (0.5, 0.1) and
                                    // (0.4, 0.6) give x 0.2, y 0.1, width 0.5 and height 0.6.
                                    Rect currentRect = new Rect(1,1,0,0);
                                    for (int u = 0; u < currentUVTriangle.Length; u++)
                                    {
                                        if (currentUVTriangle[u].x < currentRect.x)
                                        {
                                            currentRect.x = currentUVTriangle[u].x;
                                        }
                                        if (currentUVTriangle[u].y < currentRect.y)
                                        {
                                            currentRect.y = currentUVTriangle[u].y;
                                        }
                                        if (currentUVTriangle[u].x > currentRect.width)
                                        {
                                            currentRect.width = currentUVTriangle[u].x;
                                        }
                                        if (currentUVTriangle[u].y > currentRect.height)
                                        {
                                            currentRect.height = currentUVTriangle[u].y;
                                        }
                                    }
                                    
                                    // A UV outside 0..1 breaks out of the triangle loop. The rest
                                    // of this target's triangles are skipped, while the texels
                                    // already written for it stay.
                                    if (currentRect.x < 0 || currentRect.y < 0 || currentRect.width > 1 || currentRect.height > 1)
                                    {
                                        Debug.Log("Found triangle with UVs out of 0-1 frame. Found in object: " + objectsToRenderTextureTo[objetim].name + ". Cancelling this Object!");
                                        break;
                                    }
                                    
                                    // A UV triangle whose area is exactly zero is skipped on its
                                    // own, and later triangles still run. This keeps exactly
                                    // singular input away from the inversion in MatrixCoefficients
                                    // and the edge projection in ShortestDistanceToTriangle.
                                    bool cancelCurrentTriangle = false;
                                    
                                    if (TriangleArea(currentUVTriangle) == 0)
                                    {
                                        Debug.Log("Found triangle with area = 0. Found in object: " + objectsToRenderTextureTo[objetim].name + ". Cancelling this Object!");
                                        for (int achtung = 0; achtung < 3; achtung++) { Debug.Log("UV " + achtung + ": " + currentUVTriangle[achtung]); }
                                        cancelCurrentTriangle = true;
                                    }
                                    
                                    if (!cancelCurrentTriangle) {
                                        // one1 is the triangle's world-space centroid, and
                                        // currentVectors run from it to each vertex.
                                        Vector3 one1 = (objectsToRenderTextureTo[objetim].transform.TransformPoint(currentVertices[recalculatedTriangles.ToArray()[t]]) + objectsToRenderTextureTo[objetim].transform.TransformPoint(currentVertices[recalculatedTriangles.ToArray()[t + 1]]) + objectsToRenderTextureTo[objetim].transform.TransformPoint(currentVertices[recalculatedTriangles.ToArray()[t + 2]])) / 3.0f;
                                                                                
                                        Vector3[] currentVectors = new Vector3[3];
                                                                                
                                        currentVectors[0] = objectsToRenderTextureTo[objetim].transform.TransformPoint(currentVertices[recalculatedTriangles.ToArray()[t + 1]]) - one1;
                                        currentVectors[1] = objectsToRenderTextureTo[objetim].transform.TransformPoint(currentVertices[recalculatedTriangles.ToArray()[t + 2]]) - one1;
                                        currentVectors[2] = objectsToRenderTextureTo[objetim].transform.TransformPoint(currentVertices[recalculatedTriangles.ToArray()[t]]) - one1;
                                                                                
                                        // This equals one third of cross(v1 − v0, v2 − v0), so it
                                        // points along the face normal given by the winding order
                                        // without being normalized.
                                        Vector3 polygonVector = Vector3.Cross(currentVectors[0], currentVectors[1]);
                                        
                                        if (alignToHorizon)
                                        {
                                            polygonVector = new Vector3(polygonVector.x, 0, polygonVector.z);
                                        }
                                                                                
                                        // The largest centroid-to-vertex distance becomes the
                                        // orthographic half-size. With aspect 1, the view square
                                        // then spans that distance each way from the centroid, so
                                        // it contains the whole triangle.
                                        float vectorWithBigestMagnitude = 0;
                                        vectorWithBigestMagnitude = currentVectors[0].magnitude;
                                        for (int o = 1; o < currentVectors.Length; o++)
                                        {
                                            if (currentVectors[o].magnitude > vectorWithBigestMagnitude)
                                            {
                                                vectorWithBigestMagnitude = currentVectors[o].magnitude;
                                            }
                                        }
                                                                                
                                        Vector3 originPoint = one1;
                                                        
                                        // The pivot is placed at the centroid facing along the
                                        // face direction, then pushed raysOffset out along it. The
                                        // camera, a child at the pivot's origin, looks back at the
                                        // centroid, so it views the triangle from raysOffset away:
                                        // head on, or horizontally with alignToHorizon.
                                        goForBlending.transform.parent = objectsToRenderTextureTo[objetim].transform;
                                        goForBlending.transform.localRotation = Quaternion.identity;
                                        goForBlending.transform.position = originPoint;
                                        goForBlending.transform.LookAt(originPoint + polygonVector);
                                        goForBlending.transform.position += Vector3.Normalize(polygonVector) * raysOffset;
                                        
                                        // These are the texel loop bounds: x and y are the first
                                        // column and row, and width and height are exclusive end
                                        // values, one texel wider than the UV box on each side.
                                        // For example, with 1024 texels, a minimum U of 0.2 gives
                                        // round(204.8) − 1 = 204, and a maximum U of 0.5 gives 512
                                        // + 1 = 513, so columns 204 to 512 are visited.
                                        Rect currentPixels = new Rect((float)System.Math.Round(finalTextureWidth * currentRect.x) - 1, (float)System.Math.Round(finalTextureHeight * currentRect.y) - 1, (float)System.Math.Round(finalTextureWidth * currentRect.width) + 1, (float)System.Math.Round(finalTextureHeight * currentRect.height) + 1);
                                        
                                        // The readback textures are created for each triangle and
                                        // destroyed after it.
                                        Texture2D capturedImage = new Texture2D(it, it, TextureFormat.ARGB32, false);
                                        Texture2D capturedImageTwo = new Texture2D(it, it, TextureFormat.ARGB32, false);
                                        
                                        theCam.useOcclusionCulling = false;
                                        
                                        theCam.orthographic = true;
                                        theCam.aspect = 1;
                                        camObj.transform.parent = goForBlending.transform;
                                        camObj.transform.localPosition = Vector3.zero;
                                        camObj.transform.LookAt(originPoint);
                                        theCam.orthographicSize = vectorWithBigestMagnitude;
                                        
                                        // The culling mask leaves out the LODCreator and
                                        // LODCreatorNoRender layers. LayerMask.NameToLayer gives
                                        // −1 for a layer name that is not defined.
                                        theCam.cullingMask = ~(1 << LayerMask.NameToLayer("LODCreator") | 1 << LayerMask.NameToLayer("LODCreatorNoRender"));
                                        
                                        // _CameraForward is set as a global shader vector to the
                                        // camera's view direction before each capture, for any
                                        // shader that reads it.
                                        Shader.SetGlobalVector("_CameraForward", camObj.transform.forward);
                                        
                                        // The first render clears to black, or to the flat normal
                                        // color in a normal pass, into rt. The second clears to
                                        // white into rtTwo. Covered pixels get the same color in
                                        // both renders, while background pixels differ, and the
                                        // transparency test below relies on this.
                                        if (calculateThree)
                                        {
                                            theCam.backgroundColor = new Color(0.5f, 0.5f, 1.0f, 1.0f);
                                        }
                                        else
                                        {
                                            theCam.backgroundColor = Color.black;
                                        }
                                        theCam.clearFlags = CameraClearFlags.SolidColor;
                                        
                                        theCam.farClipPlane = rayLength;
                                        theCam.nearClipPlane = 0.001f;
                                        
                                        
                                        
                                        theCam.targetTexture = rt;
                                        theCam.Render();
                                        
                                        theCam.backgroundColor = Color.white;
                                        theCam.targetTexture = rtTwo;
                                        theCam.Render();
                                        
                                        // These are the vertex positions in camera pixel
                                        // coordinates, measured while rtTwo is the target, so they
                                        // fall within it by it. They pair with the UVs to build
                                        // the UV-to-capture mapping.
                                        currentTrianglePoints[0] = theCam.WorldToScreenPoint(objectsToRenderTextureTo[objetim].transform.TransformPoint(currentVertices[recalculatedTriangles.ToArray()[t]]));
                                        currentTrianglePoints[1] = theCam.WorldToScreenPoint(objectsToRenderTextureTo[objetim].transform.TransformPoint(currentVertices[recalculatedTriangles.ToArray()[t + 1]]));
                                        currentTrianglePoints[2] = theCam.WorldToScreenPoint(objectsToRenderTextureTo[objetim].transform.TransformPoint(currentVertices[recalculatedTriangles.ToArray()[t + 2]]));
                                        
                                        
                                        // ReadPixels copies from the active render texture, so
                                        // RenderTexture.active is switched between the two reads.
                                        RenderTexture.active = rt;
                                        capturedImage.ReadPixels(new Rect(0,0, it, it), 0, 0);
                                        RenderTexture.active = rtTwo;
                                        capturedImageTwo.ReadPixels(new Rect(0,0, it, it), 0, 0);
                                        
                                        Vector2[] triangleOne = new Vector2[3];
                                        for (int i = 0; i < threePointTriangle.Length; i++)
                                        {
                                            triangleOne[i].x = currentTrianglePoints[i].x;
                                            triangleOne[i].y = currentTrianglePoints[i].y;
                                        }
                                        
                                        
                                        
                                        // mcoeffs maps a UV point to its pixel in the captures.
                                        // The step sizes split one texel into
                                        // renderSamplesPerTargetPixel parts per axis; with 1024
                                        // texels and 3 samples, a step is 1/3072.
                                        MatrixLibrary.Matrix[] mcoeffs = MatrixCoefficients(currentUVTriangle, triangleOne);
                                        float stepWidth = 1.0f / finalTextureWidth / renderSamplesPerTargetPixel;
                                        float stepHeight = 1.0f / finalTextureHeight / renderSamplesPerTargetPixel;
                                        
                                        
                                        // Each texel is supersampled on a grid that starts at its
                                        // lower-left UV corner. Sample (lerpTwo, lerpOne) sits at
                                        // (ir/W + lerpTwo·stepWidth, jr/H + lerpOne·stepHeight).
                                        // For example, with W 1024 and 3 samples, column 204
                                        // samples U at 204/1024, then +1/3072 and +2/3072.
                                        for (int jr = (int)currentPixels.y; jr < currentPixels.height; jr++)
                                        {
                                            for (int ir = (int)currentPixels.x; ir < currentPixels.width; ir++)
                                            {
                                                Color fraction = Color.black;
                                                int fractionIndex = 0;
                                                
                                                bool pixelChanged = false;
                                                for (int lerpOne = 0; lerpOne < renderSamplesPerTargetPixel; lerpOne++) {
                                                for (int lerpTwo = 0; lerpTwo < renderSamplesPerTargetPixel; lerpTwo++)
                                                {
                                                
                                                Vector2 currentPixel;
                                                    currentPixel = new Vector2((1.0f / finalTextureWidth) * ir + stepWidth * lerpTwo, (1.0f / finalTextureHeight) * jr + stepHeight * lerpOne);
                                                
                                                // A sample counts if it lies strictly inside the UV
                                                // triangle or within pixelPaddingAroundTriangles
                                                // texel widths of its edges; the width is used for
                                                // both axes. With 1024 texels and padding 2, the
                                                // limit is about 0.00195 in UV. A point exactly on
                                                // an edge fails the strict inside test but passes
                                                // the distance test whenever the padding is above
                                                // zero.
                                                if ((pointInsideTriangle(currentUVTriangle, currentPixel) || ShortestDistanceToTriangle(currentPixel, currentUVTriangle) < 1.0f / finalTextureWidth * pixelPaddingAroundTriangles) )
                                                {
                                                    // The sample's capture position is rounded to the
                                                    // nearest whole pixel and read from both captures.
                                                    Vector2 transformedCurrentPixel = TransformCoord(mcoeffs, currentPixel);
                                                    Color calculatedColor = capturedImage.GetPixel((int)System.Math.Round(transformedCurrentPixel.x), (int)System.Math.Round(transformedCurrentPixel.y));
                                                    Color calculatedColorTwo = capturedImageTwo.GetPixel((int)System.Math.Round(transformedCurrentPixel.x), (int)System.Math.Round(transformedCurrentPixel.y));
                                                    
                                                    // In transparent mode, a sample whose rounded red
                                                    // channel differs between the black and white
                                                    // renders saw background, so its alpha is zeroed.
                                                    // Otherwise it saw geometry and pixelChanged is set.
                                                    // For example, background gives red 0 and 1, while a
                                                    // surface with red 0.7 rounds to 1 in both renders.
                                                    if (createTransparentResult)
                                                    {
                                                        if ((int)System.Math.Round(calculatedColor.r) != (int)System.Math.Round(calculatedColorTwo.r))
                                                        {
                                                            calculatedColor.a = 0;
                                                        }
                                                        else
                                                        {
                                                            pixelChanged = true;
                                                        }
                                                    }
                                                    
                                                    // fraction sums the sample colors and fractionIndex
                                                    // counts them. The first sample replaces the black
                                                    // starting value.
                                                    if (fractionIndex == 0)
                                                    {
                                                        fraction = calculatedColor;
                                                    }
                                                    else
                                                    {
                                                        fraction += calculatedColor;
                                                    }
                                                    fractionIndex += 1;
                                                }
                                            }
                                            }
                                            // Texels with no qualifying sample are left untouched.
                                            if (fractionIndex > 0)
                                            {
                                                // The diffuse texel is the average sample color. In
                                                // transparent mode, any covered sample forces alpha
                                                // to 1. Otherwise alpha is the average of the sample
                                                // alphas, which is 0 for samples that saw
                                                // background.
                                                if (calculateTwo)
                                                {
                                                    Color calculatedColor = (fraction / fractionIndex);
                                                    if (pixelChanged)
                                                    {
                                                        calculatedColor.a = 1;
                                                    }
                                                    
                                                    if (overrideGeneratedAlphaTexture != null)
                                                    {
                                                        Color currentColor = overrideGeneratedAlphaTexture.GetPixel(ir, jr);
                                                        calculatedColor.a = currentColor.a;

                                                    }
													
                                                    cTexture.SetPixel(ir, jr, calculatedColor);
                                                }
                                                // For a normal pass, this rebuilds the texel's
                                                // position on the triangle and interpolates the
                                                // vertex normals and tangents there. It builds a
                                                // basis from them and re-expresses the averaged
                                                // captured color, read as a normal, in that basis.
                                                if (calculateThree)
                                                {
                                                    // This coordinate uses 1/(W−1) spacing, so it
                                                    // differs slightly from the sampling grid above. For
                                                    // example, with 1024 texels, texel 512 gives 0.5005
                                                    // here against 0.5 above.
                                                    Vector2 newCurrentpixel = new Vector2((1.0f / (finalTextureWidth - 1)) * ir, (1.0f / (finalTextureHeight - 1)) * jr);
                                                    
                                                    Vector3[] coordinateTriangleMesh = new Vector3[3];
                                                    coordinateTriangleMesh[0] = objectsToRenderTextureTo[objetim].transform.localToWorldMatrix.MultiplyPoint(currentVertices[recalculatedTriangles.ToArray()[t]]);
                                                    coordinateTriangleMesh[1] = objectsToRenderTextureTo[objetim].transform.localToWorldMatrix.MultiplyPoint(currentVertices[recalculatedTriangles.ToArray()[t + 1]]);
                                                    coordinateTriangleMesh[2] = objectsToRenderTextureTo[objetim].transform.localToWorldMatrix.MultiplyPoint(currentVertices[recalculatedTriangles.ToArray()[t + 2]]);
                                                    
                                                    // crudeNormals holds the world-space vertex normals
                                                    // and renderedNormals the world-space vertex
                                                    // tangents with w dropped, each normalized.
                                                    Vector3[] crudeNormals = new Vector3[3];
                                                    
                                                    crudeNormals[0] = objectsToRenderTextureTo[objetim].transform.TransformDirection(currentNormals[recalculatedTriangles.ToArray()[t]]);
                                                    crudeNormals[1] = objectsToRenderTextureTo[objetim].transform.TransformDirection(currentNormals[recalculatedTriangles.ToArray()[t + 1]]);
                                                    crudeNormals[2] = objectsToRenderTextureTo[objetim].transform.TransformDirection(currentNormals[recalculatedTriangles.ToArray()[t + 2]]);
                                                    
                                                    crudeNormals[0].Normalize();
                                                    crudeNormals[1].Normalize();
                                                    crudeNormals[2].Normalize();
                                                    
                                                    Vector3[] renderedNormals = new Vector3[3];
                                                    renderedNormals[0] = objectsToRenderTextureTo[objetim].transform.TransformDirection(new Vector3(currentTangents[recalculatedTriangles.ToArray()[t]].x, 
                                                    currentTangents[recalculatedTriangles.ToArray()[t]].y, 
                                                    currentTangents[recalculatedTriangles.ToArray()[t]].z));
                                                    renderedNormals[1] = objectsToRenderTextureTo[objetim].transform.TransformDirection(new Vector3(currentTangents[recalculatedTriangles.ToArray()[t + 1]].x, 
                                                    currentTangents[recalculatedTriangles.ToArray()[t + 1]].y, 
                                                    currentTangents[recalculatedTriangles.ToArray()[t + 1]].z));
                                                    renderedNormals[2] = objectsToRenderTextureTo[objetim].transform.TransformDirection(new Vector3(currentTangents[recalculatedTriangles.ToArray()[t + 2]].x, 
                                                    currentTangents[recalculatedTriangles.ToArray()[t + 2]].y, 
                                                    currentTangents[recalculatedTriangles.ToArray()[t + 2]].z));

                                                    renderedNormals[0].Normalize();
                                                    renderedNormals[1].Normalize();
                                                    renderedNormals[2].Normalize();
                                                    
                                                    // This is the world face normal, which
                                                    // InterpolatedVector uses to build its edge plane.
                                                    Vector3 triangleNormal = Vector3.Cross(coordinateTriangleMesh[1] - coordinateTriangleMesh[0], coordinateTriangleMesh[2] - coordinateTriangleMesh[0]);
                                                    triangleNormal.Normalize();
                                                    
                                                    // The texel's capture pixel is turned back into a
                                                    // world point at depth raysOffset, which is the
                                                    // camera's distance to the centroid. When the camera
                                                    // looks along the face normal, this point lies on
                                                    // the triangle's plane.
                                                    Vector2 coordsOnCurrentTriangle = TransformCoord(mcoeffs, newCurrentpixel);
                                                    Vector3 triangleHitPoint = theCam.ScreenToWorldPoint(new Vector3(coordsOnCurrentTriangle.x, coordsOnCurrentTriangle.y, raysOffset));
                                                    
                                                    // finalTangent is interpolated from the vertex
                                                    // normals and finalBitangent from the vertex
                                                    // tangents. Their normalized cross product is
                                                    // finalNormal.
                                                    Vector3 finalTangent = InterpolatedVector(coordinateTriangleMesh, triangleHitPoint, crudeNormals, triangleNormal);
                                                    Vector3 finalBitangent = InterpolatedVector(coordinateTriangleMesh, triangleHitPoint, renderedNormals, triangleNormal);
                                                    
                                                    finalTangent.Normalize();
                                                    finalBitangent.Normalize();
                                                    
                                                    Vector3 finalNormal = Vector3.Cross(finalTangent, finalBitangent);
                                                    finalNormal.Normalize();
                                                    
                                                    // det is the reciprocal of the scalar triple product
                                                    // finalTangent · (finalBitangent × finalNormal).
                                                    // Because finalNormal is the normalized cross
                                                    // product of the other two unit vectors, that
                                                    // product equals the sine of the angle between them,
                                                    // so it is 1 when they are perpendicular.
                                                    float det = 1.0f / (finalBitangent.x * finalNormal.y * finalTangent.z - finalBitangent.z * finalNormal.y * finalTangent.x + (finalNormal.x * finalTangent.y * finalBitangent.z - finalNormal.z * finalTangent.y * finalBitangent.x) + (finalTangent.x * finalBitangent.y * finalNormal.z - finalTangent.z * finalBitangent.y * finalNormal.x));
                                                    
                                                    // The matrix is filled column by column with the
                                                    // cross products N×T, T×B and B×N under the sign
                                                    // pattern shown, then scaled by det, in the form of
                                                    // an adjugate divided by a determinant.
                                                    MatrixLibrary.Matrix toTangentSpace = new MatrixLibrary.Matrix(3, 3);
                                                    Vector3 cross1 = Vector3.Cross(finalNormal, finalTangent);
                                                    Vector3 cross2 = Vector3.Cross(finalTangent, finalBitangent);
                                                    Vector3 cross3 = Vector3.Cross(finalBitangent, finalNormal);
                                                    
                                                    toTangentSpace[0, 0] = cross1.x;
                                                    toTangentSpace[1, 0] = -cross1.y;
                                                    toTangentSpace[2, 0] = cross1.z;
                                                    
                                                    toTangentSpace[0, 1] = -cross2.x;
                                                    toTangentSpace[1, 1] = cross2.y;
                                                    toTangentSpace[2, 1] = -cross2.z;
                                                    
                                                    toTangentSpace[0, 2] = cross3.x;
                                                    toTangentSpace[1, 2] = -cross3.y;
                                                    toTangentSpace[2, 2] = cross3.z;
                                                    
                                                    toTangentSpace = det * toTangentSpace;
                                                    
                                                    
                                                    // The averaged capture color is read as a vector:
                                                    // each channel c maps to 2c − 1, with green first
                                                    // flipped to 1 − g. For example, the color (0.5,
                                                    // 0.5, 1) gives (0, 0, 1).
                                                    Color tempDifferentiateMe = (fraction / fractionIndex);
                                                    Vector3 anEx = new Vector3(tempDifferentiateMe.r * 2 - 1, (1 - (fraction / fractionIndex).g) * 2 - 1, ((fraction / fractionIndex).b) * 2 - 1);
                                                    anEx.Normalize();
                                                    
                                                    MatrixLibrary.Matrix normalTangentSpace = new MatrixLibrary.Matrix(1, 3);
                                                    normalTangentSpace[0, 0] = anEx.x;
                                                    normalTangentSpace[0, 1] = anEx.y;
                                                    normalTangentSpace[0, 2] = anEx.z;
                                                    
                                                    
                                                    MatrixLibrary.Matrix transformedToTangent = new MatrixLibrary.Matrix(1, 3);
                                                    // The vector is multiplied as a 1×3 row by the 3×3
                                                    // matrix, then re-encoded from −1..1 into 0..1 with
                                                    // alpha 1.
                                                    transformedToTangent = normalTangentSpace * toTangentSpace;
                                                    
                                                    Vector3 transformedNormal = new Vector3((float)transformedToTangent[0, 0], (float)transformedToTangent[0, 1], (float)transformedToTangent[0, 2]);
                                                    transformedNormal.Normalize();
                                                    
                                                    Color finalColor = new Color(transformedNormal.x * 0.5f + 0.5f, transformedNormal.y * 0.5f + 0.5f, transformedNormal.z * 0.5f + 0.5f, 1f);
                                                    
                                                    // fraction here is the sum of the sample colors, not
                                                    // their average, so the test passes once the summed
                                                    // alpha exceeds 0.5; nine samples with alpha 0.1
                                                    // each sum to 0.9 and pass. Texels that fail get the
                                                    // flat normal.
                                                    if (fraction.a > 0.5f) { 
                                                        cTexture.SetPixel(ir, jr, finalColor);
                                                    }
                                                    else
                                                    {
                                                        cTexture.SetPixel(ir, jr, new Color(0.5f, 0.5f, 1.0f, 1.0f));
                                                    }
                                                }
                                                // The height texel is the plain average of the
                                                // sample colors, alpha included.
                                                if (calculateFour)
                                                {
                                                    cTexture.SetPixel(ir, jr, fraction / fractionIndex);
                                                }
                                            }
                                        }
                                        }
                                        DestroyImmediate(capturedImage);
                                        DestroyImmediate(capturedImageTwo);
                                    }
                                }
                            
                            // This uploads the texel writes for this target. The pass texture is
                            // shared, so later targets add to the same image.
                            cTexture.Apply();

                            // Objects hidden only for this target go back to the layer saved for
                            // them, found by matching them in oldObjects. This searches every
                            // listed scene object for each one.
                            for (int num = 0; num < excludeLayerChange.Count; num++)
                            {
                                for (int h = 0; h < oldObjects.Length; h++)
                                {
                                    if (excludeLayerChange[num] == oldObjects[h])
                                    {
                                        excludeLayerChange[num].layer = layers[h];
                                    }
                                }
                            }
                        }
                    }

                    // The render texture is unbound from the active slot and from the camera
                    // before the pass result is stored.
                    RenderTexture.active = null;
                    theCam.targetTexture = null;
                    
                    // The finished pass is cloned into its result field. Its request and pass flag
                    // are cleared so the next iteration picks the next map, and the pass texture
                    // is replaced by a new one.
                    if (calculateTwo)
                    {
                        calculateDiffuseMap = false; calculateTwo = false;
                        calculatedDiffuseMap = Instantiate(cTexture);
                        
                        if (sharpenResults)
                        {
                            calculatedDiffuseMap = Instantiate(cTexture);
                        }
                    }
                    else if (calculateThree)
                    {
                        calculateNormalMap = false;
                        calculateThree = false;
                        calculatedNormalMap = Instantiate(cTexture);
                    }
                    else if (calculateFour)
                    {
                        calculateHeightMap = false; calculateFour = false;
                        calculatedHeightMap = Instantiate(cTexture);
                    }
                    
                    DestroyImmediate(cTexture);
                    
                    // Unlike the first pass texture, this replacement is not filled with
                    // transparent black.
                    cTexture = new Texture2D(finalTextureWidth, finalTextureHeight, TextureFormat.ARGB32, false);
        }
        
        // The render textures and the last pass texture are destroyed before scene state is
        // restored.
        DestroyImmediate(rt);
        DestroyImmediate(rtTwo);
        DestroyImmediate(cTexture);
        
        #region Reset Stuff
        
        // Each source slot's recorded shader is written back by slot index onto whatever material
        // is in that slot now. For slots swapped by shaderChanges, this writes onto the copy,
        // which is destroyed further down.
        for (int mts = 0; mts < objectsToGetTextureFrom.Length; mts++)
        {
            if (objectsToGetTextureFrom[mts].GetComponent<MeshRenderer>() && objectsToGetTextureFrom[mts].GetComponent<MeshRenderer>().sharedMaterials.Length > 0)
            {
                Material[] currentMatsM = objectsToGetTextureFrom[mts].GetComponent<MeshRenderer>().sharedMaterials;
                for (int sd = 0; sd < savedShaders.Count; sd++)
                {
                    if (savedShaders[sd].shadedObject == objectsToGetTextureFrom[mts])
                    {
                        for (int s = 0; s < objectsToGetTextureFrom[mts].GetComponent<MeshRenderer>().sharedMaterials.Length; s++)
                        {
                            if (currentMatsM[s] != null)
                            {
                                currentMatsM[s].shader = savedShaders[sd].objectShaders[s];
                            }
                        }
                    }
                }
            }
        }
        DestroyImmediate(camObj);
        DestroyImmediate(goForBlending);
        
        // Every listed object returns to its starting layer. This undoes the LODCreator moves made
        // for the sources, the targets and the per-target exclusions.
        for (int i = 0; i < oldObjects.Length; i++)
		{
			oldObjects[i].layer = layers[i];
		}
        
        // Each swapped slot's material copy is destroyed and the recorded original is put back
        // into the same slot.
        if (shaderChanges.Count > 0)
		{
		    foreach (ShaderChangesDone sC in shaderChangesDone.ToArray())
		    {
                Material[] sharedMaterials = sC.changedObject.GetComponent<MeshRenderer>().sharedMaterials;
                
                DestroyImmediate(sharedMaterials[sC.materialIndex]);
                sharedMaterials[sC.materialIndex] = sC.originalMaterial;
                sC.changedObject.GetComponent<MeshRenderer>().sharedMaterials = sharedMaterials;
		    }
		    shaderChangesDone.Clear();
		}
		
		// Lights and ambient light are restored only on the path that changed them, and fog is
		// written back with its saved value.
		if (!burnLight) {
			for (int i = 0; i < wereLightsOn.Length; i++)
			{
				lights[i].enabled = wereLightsOn[i];
			}
			
			RenderSettingsGameProxy.ambientLight = ambientLight;
			RenderSettingsGameProxy.fog = fog;
		}
		
		// The map requests return to what they were before the pass loop cleared them.
		calculateDiffuseMap = wasCalculateDiffuseMap;
		calculateNormalMap = wasCalculateNormalMap;
		calculateHeightMap = wasCalculateHeightMap;
		
		// The public arrays go back to the roots the run started from. A TransformReparent
		// substitution made at the start is not undone.
		if (includeTextureToChildren)
		{
		    objectsToRenderTextureTo = tempNewList2.ToArray();
		}
		if (includeTextureFromChildren)
		{
		    objectsToGetTextureFrom = temp.ToArray();
		}
		
	    // This starts unloading assets that nothing references any more and hands the operation to
	    // the caller, which can wait for it to finish.
	    return Resources.UnloadUnusedAssets();
	    
	    #endregion
	}
	
	/// <summary>
	/// This returns the distance from a point to the nearest point on the triangle's three edges,
	/// which is zero only on an edge, so the caller pairs it with pointInsideTriangle. For each
	/// edge i→j, r is the point's projected position along the edge as a fraction, clamped to the
	/// nearer end outside 0..1. For example, with triangle (0,0), (1,0), (0,1) and point (0.5,
	/// −0.1), the first edge gives r = 0.5, closest point (0.5, 0) and distance 0.1, which is the
	/// minimum.
	/// </summary>
	private float ShortestDistanceToTriangle(Vector2 currentPoint, Vector2[] currentUvTriangle)
	{
	    float shortestDistance = 0;
	    for (int i = 0; i < currentUvTriangle.Length; i++)
        {
            int j = i + 1; if (j >= currentUvTriangle.Length) { j = 0; }
        
            float l = currentPoint.x - currentUvTriangle[i].x;
            float m = currentPoint.y - currentUvTriangle[i].y;
            
            float n = currentUvTriangle[j].x - currentUvTriangle[i].x;
            float o = currentUvTriangle[j].y - currentUvTriangle[i].y;
            
            float p = l * n + m * o;
            float q = n * n + o * o;
            
            // q is zero only for a zero-length edge, which cannot reach here because the caller
            // skips zero-area UV triangles first.
            float r = p / q;
            
            float s;
            float t;
            
            if (r < 0)
            {
                s = currentUvTriangle[i].x;
                t = currentUvTriangle[i].y;
            }
            else if (r > 1)
            {
                s = currentUvTriangle[j].x;
                t = currentUvTriangle[j].y;
            }
            else
            {
                s = currentUvTriangle[i].x + r * n;
                t = currentUvTriangle[i].y + r * o;
            }
            
            if (i == 0)
            {
                shortestDistance = (float)System.Math.Sqrt((currentPoint.x - s) * (currentPoint.x - s) + (currentPoint.y - t) * (currentPoint.y - t));
            }
            else
            {
                float tempDist = (float)System.Math.Sqrt((currentPoint.x - s) * (currentPoint.x - s) + (currentPoint.y - t) * (currentPoint.y - t));
                if (tempDist < shortestDistance)
                {
                    shortestDistance = tempDist;
                }
            }
        }
        
        return shortestDistance;
	}
	
	/// <summary>
	/// This is a barycentric test. u weights the edge toward vertex 2 and v the edge toward vertex
	/// 1, and the point is inside when both are positive and their sum is below 1. The strict
	/// comparisons reject points exactly on an edge or vertex. For example, triangle (0,0), (1,0),
	/// (0,1) and point (0.25, 0.25) give u = v = 0.25 and a sum of 0.5, so the point is inside.
	/// </summary>
	private bool pointInsideTriangle(Vector2[] threePoints, Vector2 pointToCheck)
	{
	    Vector2 v0 = threePoints[2] - threePoints[0];
        Vector2 v1 = threePoints[1] - threePoints[0];
        Vector2 v2 = pointToCheck - threePoints[0];

        float dot00 = Vector2.Dot(v0,v0);
        float dot01 = Vector2.Dot(v0,v1);
        float dot02 = Vector2.Dot(v0,v2);
        float dot11 = Vector2.Dot(v1,v1);
        float dot12 = Vector2.Dot(v1,v2);

        float invMag = 1.0f / (dot00 * dot11 - dot01 * dot01);
        float u = (dot11 * dot02 - dot01 * dot12) * invMag;
        float v = (dot00 * dot12 - dot01 * dot02) * invMag;

        return (u > 0 && v > 0 && (u + v < 1));
	}
	
	MatrixLibrary.Matrix InvertMatrix(MatrixLibrary.Matrix thisMatrix)
	{
	    return MatrixLibrary.Matrix.Inverse(thisMatrix);
	}
	
	/// <summary>
	/// This applies the affine map from MatrixCoefficients: x' = a00·x + a01·y + a02, and y'
	/// likewise from the second row, turning a UV point into capture pixel coordinates.
	/// </summary>
	private Vector2 TransformCoord(MatrixLibrary.Matrix[] inMatrixCoefficients, Vector2 inCoords)
    {
    	Vector2 tcVec = new Vector2();
    	MatrixLibrary.Matrix a = inMatrixCoefficients[0];
    	MatrixLibrary.Matrix b = inMatrixCoefficients[1];

    	tcVec.x = (float)a[0, 0] * inCoords.x + (float)a[0, 1] * inCoords.y + (float)a[0, 2];
    	tcVec.y = (float)b[0, 0] * inCoords.x + (float)b[0, 1] * inCoords.y + (float)b[0, 2];

    	return tcVec;
    }

    /// <summary>
    /// This solves for the affine map that takes each point of coordsOne to the matching point of
    /// coordsTwo. model has one column (x, y, 1) per source point, so the row r with r·model equal
    /// to the three target x values is r = targetX·model⁻¹, and likewise for y. For example, UVs
    /// (0,0), (1,0), (0,1) mapped onto pixels (10,20), (110,20), (10,220) give an x row of (100, 0,
    /// 10) and a y row of (0, 200, 20). model is singular when the source triangle has zero area.
    /// </summary>
    private MatrixLibrary.Matrix[] MatrixCoefficients(Vector2[] coordsOne, Vector2[] coordsTwo)
    {
    	MatrixLibrary.Matrix[] returnedMatrices = new MatrixLibrary.Matrix[2];
    	MatrixLibrary.Matrix resultFirst = new MatrixLibrary.Matrix(1,3);
    	MatrixLibrary.Matrix resultSecond = new MatrixLibrary.Matrix(1,3);
    	MatrixLibrary.Matrix model = new MatrixLibrary.Matrix(3,3);
    	MatrixLibrary.Matrix points = new MatrixLibrary.Matrix(1,3);
    	MatrixLibrary.Matrix points2 = new MatrixLibrary.Matrix(1,3);

    	model[0, 0] = coordsOne[0].x;
    	model[0, 1] = coordsOne[1].x;
    	model[0, 2] = coordsOne[2].x;

    	model[1, 0] = coordsOne[0].y;
    	model[1, 1] = coordsOne[1].y;
    	model[1, 2] = coordsOne[2].y;

    	model[2, 0] = 1.0;
    	model[2, 1] = 1.0;
    	model[2, 2] = 1.0;

    	points[0, 0] = coordsTwo[0].x;
    	points[0, 1] = coordsTwo[1].x;
    	points[0, 2] = coordsTwo[2].x;

    	points2[0, 0] = coordsTwo[0].y;
    	points2[0, 1] = coordsTwo[1].y;
    	points2[0, 2] = coordsTwo[2].y;

    	resultFirst = points * MatrixLibrary.Matrix.Inverse(model);
    	resultSecond = points2 * MatrixLibrary.Matrix.Inverse(model);

    	returnedMatrices[0] = resultFirst;
    	returnedMatrices[1] = resultSecond;

    	return returnedMatrices;
    }
	
	/// <summary>
	/// This interpolates three per-vertex vectors at a point in the triangle's plane in two linear
	/// steps. The vertex farthest from the point is found; when no vertex is strictly farther than
	/// both others, index 2 is used. The other two vertices are taken in index order, not ranked by
	/// distance. A line from the far vertex through the point is cut with the plane that holds the
	/// opposite edge and the face normal, giving a point on that edge's line.
	/// </summary>
	private Vector3 InterpolatedVector(Vector3[] triangle, Vector3 currentPoint, Vector3[] vectorsToInterpolate, Vector3 polygonNormal)
	{
	    float a = Vector3.Distance(triangle[0], currentPoint);
	    float b = Vector3.Distance(triangle[1], currentPoint);
	    float c = Vector3.Distance(triangle[2], currentPoint);
	    
	    int greatestDistance;
	    int middleDistance;
	    int smallestDistance;
	    
	    if (a > b && a > c)
	    {
	        greatestDistance = 0;
	        middleDistance = 1;
	        smallestDistance = 2;
	    }
	    else if (b > a && b > c)
	    {
	        greatestDistance = 1;
	        middleDistance = 0;
	        smallestDistance = 2;
	    } 
	    else
	    {
	        greatestDistance = 2;
	        middleDistance = 0;
	        smallestDistance = 1;
	    }
	    
	    Vector3 mostDistantPoint = triangle[greatestDistance];
	    
	    Vector3 secondDistantPoint = triangle[middleDistance];
	    Vector3 thirdDistantPoint = triangle[smallestDistance];
	    
	    Vector3 mostDistantPointVector = vectorsToInterpolate[greatestDistance];
	    Vector3 secondDistantPointVector = vectorsToInterpolate[middleDistance];
	    Vector3 thirdDistantPointVector = vectorsToInterpolate[smallestDistance];
	    
	    // Start
	    Vector3 calculatePointOnPlane = thirdDistantPoint;
	    
	    // Start Vector
	    Vector3 calculatedPlaneVector = Vector3.Cross(thirdDistantPoint - secondDistantPoint, polygonNormal);
	    calculatedPlaneVector.Normalize();
	    
	    Vector3 vectorToReplaceMostDistanceOne = mostDistantPoint;
	    Vector3 vectorToReplaceMostDistanceTwo = currentPoint - mostDistantPoint;
	    
	    Vector3 finalMostDistantPoint = PlaneIntersection(calculatePointOnPlane, calculatedPlaneVector, vectorToReplaceMostDistanceOne, vectorToReplaceMostDistanceTwo);
	    
	    // The two edge vectors are blended by the cut point's distance from the second vertex over
	    // the edge length. For example, a cut point halfway along the edge gives their average.
	    float one = Vector3.Distance(secondDistantPoint, finalMostDistantPoint);
	    float two = Vector3.Distance(secondDistantPoint, thirdDistantPoint);
	    
	    // take towards thirdDistantPoint Vector
        Vector3 whereToInterpolate = secondDistantPointVector + (thirdDistantPointVector - secondDistantPointVector) * (one / two);
	    
	    // The edge value is then blended toward the far vertex's vector by the point's distance
	    // from the cut point over the far vertex's distance from it. The weight is 0 at the cut
	    // point and 1 at the far vertex. The result is not normalized, so the caller normalizes
	    // it.
	    float aOne = Vector3.Distance(finalMostDistantPoint, currentPoint);
	    float aTwo = Vector3.Distance(finalMostDistantPoint, mostDistantPoint);
	    
	    // take towards one from the other thirdDistantPoint Vector

	    Vector3 theNormal = whereToInterpolate + (mostDistantPointVector - whereToInterpolate) * (aOne / aTwo);
	    
	    return theNormal;
	}
	
	/// <summary>
	/// This intersects the unbounded line rayOrigin + a·rayVector with the plane through
	/// planeOrigin with normal planeVector, using a = −n·(rayOrigin − planeOrigin) / (n·rayVector).
	/// For example, the plane y = 0 with origin (0, 2, 0) and direction (0, −1, 0) gives a = 2 and
	/// the hit (0, 0, 0).
	/// </summary>
	private Vector3 PlaneIntersection(Vector3 planeOrigin, Vector3 planeVector, Vector3 rayOrigin, Vector3 rayVector)
	{
	    float one = Vector3.Dot(planeVector, rayVector);
	    float t = -Vector3.Dot(planeVector, rayOrigin - planeOrigin);
	    float a = t / one;
	    return rayOrigin + a * rayVector;
	}
	
	/// <summary>
	/// This is the shoelace formula: half the absolute cross product of two edges. For example,
	/// (0,0), (1,0), (0,1) gives 0 + 1 + 0 = 1, halved to 0.5. The caller compares the result with
	/// exactly 0, so only exactly collinear or coincident UVs are caught.
	/// </summary>
	private float TriangleArea(Vector2[] triangle)
	{
	    float a = triangle[0].x * (triangle[1].y - triangle[2].y);
	    float b = triangle[1].x * (triangle[2].y - triangle[0].y);
	    float c = triangle[2].x * (triangle[0].y - triangle[1].y);
	    float area = System.Math.Abs((a + b + c) / 2.0f);
	    return area;
	}
}
