/*
 * Renders a top-down height texture of the scene inside this object's box and publishes it,
 * together with the box's mapping, as global shader values. RenderRegions draws the box from above
 * with a replacement shader in a grid of tiles. The plain map uses one tile at 8 bits per channel.
 * The precise map first fits the box's height to the zone's spawn points, then uses renderDetail
 * tiles per side at half precision. SetShaderParams runs after either render so shaders see the
 * new texture.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class SceneHeightmap : MonoBehaviour
{
	/// <summary>
	/// Values are the texture's width and height in pixels.
	/// </summary>
	public enum TexSize
	{
		x128 = 128,
		x256 = 256,
		x512 = 512,
		x1024 = 1024,
		x2048 = 2048
	}

	// Members
	public Shader shader;
	public LayerMask renderMask;
	public TexSize texSize = TexSize.x256;
	public List<Material> materialsExclude = new List<Material>();
	public Texture2D sceneHeightmap;
	public Texture2D sceneHeightmapPrecise;
	public int renderDetail = 32;
	public bool updateShadersContinuous = false;
	public bool saveSpawnPositions = false;
	public bool showRenderRegions = false;
	public float heightChange = 3f;
	public Color gizmoColor = Color.red;
	public Color BoundingColor = new Color(1f, 235f/255, 4f/255, 0.3f);
	/// <summary>
	/// Not serialized, so the reference does not survive a script reload.
	/// </summary>
	[System.NonSerialized] private GameObject heightTester = null;
	/// <summary>
	/// Scratch list filled and emptied within each RenderRegions call.
	/// </summary>
	private List<MeshRendererEnabledSettings> meshRendererEnabledSettings = new List<MeshRendererEnabledSettings>();


	// Methods


	//---------------------------------------------------------------------
	void Start()
	{
		SetShaderParams();
	}

	
	//---------------------------------------------------------------------
	// Links shader with heightmap
	[ContextMenu("SetShaderParams")]
	void SetShaderParams()
	{
		if ( sceneHeightmap != null ) 
		{
			// The box's minimum corner and scale define a map from unit space to world, and its
			// inverse takes a world point to 0..1 in each axis. With position (0,10,0) and scale
			// (100,20,100), the world point (0,10,0) maps to (0.5,0.5,0.5).
			Matrix4x4 heightMapToWorld = Matrix4x4.TRS( transform.position - transform.localScale * 0.5f, Quaternion.identity, transform.localScale );
			Matrix4x4 worldToScmap = heightMapToWorld.inverse;
			
			Shader.SetGlobalMatrix( "_SceneHeightmapInvMatrix", worldToScmap );
			Shader.SetGlobalTexture( "_SceneHeightmapTex", sceneHeightmap );
			Shader.SetGlobalFloat( "_SceneHeightmapAltitude", transform.localScale.y );
			// The world height of the box's bottom: 10 - 20 * 0.5 = 0 in the example above.
			Shader.SetGlobalFloat( "_SceneHeightmapY", transform.position.y - transform.localScale.y * 0.5f );
		}

		if ( sceneHeightmapPrecise != null ) 
		{
			// The same matrix, altitude and bottom are written as for the plain map, so with both
			// maps set both read the same box.
			Matrix4x4 heightMapToWorld = Matrix4x4.TRS( transform.position - transform.localScale * 0.5f, Quaternion.identity, transform.localScale );
			Matrix4x4 worldToScmap = heightMapToWorld.inverse;
			Shader.SetGlobalMatrix( "_SceneHeightmapInvMatrix", worldToScmap );
			Shader.SetGlobalTexture( "_SceneHeightmapPreciseTex", sceneHeightmapPrecise );
			Shader.SetGlobalFloat( "_SceneHeightmapAltitude", transform.localScale.y );
			Shader.SetGlobalFloat( "_SceneHeightmapY", transform.position.y - transform.localScale.y * 0.5f );
		}
	}

	//---------------------------------------------------------------------
	// Update
	void Update()
	{
		// When set, the box is republished every frame, so moving or scaling it updates shaders at
		// once.
		if ( updateShadersContinuous ) 
		{
			SetShaderParams();
		}
	}


	//---------------------------------------------------------------------
	[ContextMenu("RenderHeightMap")]
	void RenderHeightMap()
	{
		// One region covers the whole box, so the camera renders it in a single texSize view.
		sceneHeightmap = RenderRegions( 1, RenderTextureFormat.ARGB32, TextureFormat.ARGB32 );
		SetShaderParams();
	}

	[ContextMenu("Render Precise HeightMap")]
	void RenderPreciseHeightMap()
	{
		RenderPointBasedHeightMap();
		SetShaderParams();
	}


	//---------------------------------------------------------------------
	// Renders the box from above into a texSize square texture, in regions x regions parts: each part
	// gets an orthographic camera over its own area at the top of the box, looking down through the
	// box's height, which draws the renderMask layers with the height shader into the part's block of
	// pixels. Renderers using an excluded material are switched off meanwhile.
	private Texture2D RenderRegions( int regions, RenderTextureFormat targetFormat, TextureFormat format )
	{
		// block uses integer division: 256 pixels in 32 regions gives 8-pixel blocks. If regions
		// does not divide size, the last size % regions pixel rows and columns are left unwritten.
		int size = (int)texSize;
		int block = size / regions;
		Vector3 regionSize = new Vector3( transform.localScale.x / regions, transform.localScale.y, transform.localScale.z / regions );
		Vector3 corner = transform.position - transform.localScale * 0.5f;
		Texture2D heightmap = new Texture2D( size, size, format, false );

		meshRendererEnabledSettings.Clear();
		foreach ( MeshRenderer meshRenderer in FindObjectsOfType<MeshRenderer>() )
		{
			if ( materialsExclude.Contains( meshRenderer.sharedMaterial ) )
			{
				// The prior enabled state is kept, so renderers that were already off stay off
				// after restoring.
				meshRendererEnabledSettings.Add( new MeshRendererEnabledSettings( meshRenderer, meshRenderer.enabled ) );
				meshRenderer.enabled = false;
			}
		}

		GameObject cameraObject = new GameObject( "HeightmapCamera" );
		Camera heightCamera = cameraObject.AddComponent<Camera>();
		// Disabled so it renders only when RenderWithShader is called below.
		heightCamera.enabled = false;
		// Pitching 90 degrees points the camera straight down the negative y axis.
		heightCamera.transform.rotation = Quaternion.Euler( 90f, 0f, 0f );
		heightCamera.orthographic = true;
		// Half the region's z depth as orthographic size, plus the x/z aspect, makes one view
		// cover exactly one region: a 100 by 100 box in 4 regions gives size 12.5 and aspect 1.
		heightCamera.orthographicSize = regionSize.z * 0.5f;
		heightCamera.aspect = regionSize.x / regionSize.z;
		heightCamera.nearClipPlane = 0f;
		// Placed at the top of the box, the camera sees down to its bottom and nothing above or
		// below it.
		heightCamera.farClipPlane = regionSize.y;
		heightCamera.cullingMask = renderMask.value;
		heightCamera.clearFlags = CameraClearFlags.SolidColor;
		// Pixels with no geometry stay black.
		heightCamera.backgroundColor = Color.black;
		RenderTexture target = new RenderTexture( block, block, 24, targetFormat );
		heightCamera.targetTexture = target;

		for ( int x = 0; x < regions; x++ )
		{
			for ( int z = 0; z < regions; z++ )
			{
				// The camera sits over the centre of region (x, z): with 25-unit regions, x = 1 is
				// at the corner plus 37.5.
				heightCamera.transform.position = corner + new Vector3( regionSize.x * ( x + 0.5f ), regionSize.y, regionSize.z * ( z + 0.5f ) );
				// An empty replacement tag draws every visible object with the height shader.
				heightCamera.RenderWithShader( shader, string.Empty );
				// ReadPixels reads from the active render texture, so the target must be made
				// active first.
				RenderTexture.active = target;
				// Rows of the texture run along z, from the box's minimum corner.
				heightmap.ReadPixels( new Rect( 0, 0, block, block ), x * block, z * block );
			}
		}
		// Uploads all copied blocks to the GPU at once.
		heightmap.Apply();

		// The target is deactivated and detached before it is destroyed.
		RenderTexture.active = null;
		heightCamera.targetTexture = null;
		DestroyImmediate( cameraObject );
		DestroyImmediate( target );
		// Every renderer switched off above gets back its recorded state.
		foreach ( MeshRendererEnabledSettings settings in meshRendererEnabledSettings )
		{
			settings.meshRenderer.enabled = settings.enabled;
		}
		meshRendererEnabledSettings.Clear();
		return heightmap;
	}


	//---------------------------------------------------------------------
	private void CreateGameObjects( ref float lowest, ref float highest, string resourcePath, ref GameObject root )
	{
		// resourcePath is a Resources path, and the type of the loaded asset picks the spawn list. A
		// missing or unknown asset creates nothing. lowest and highest only widen, so callers must
		// seed them with extreme values, and root must be set when any points exist.
		Object spawnObj = Resources.Load( resourcePath );
		if ( spawnObj != null )
		{
			// Create Scoring spawnpoints.
			if ( spawnObj is CombatPointsData )
			{
				// Markers are spheres named by their index in the list and parented under root.
				CombatPointsData pointsData = (CombatPointsData)spawnObj;
				for ( int i = 0; i < pointsData.spawnPoints.Count; i++ )
				{
					GameObject marker = GameObject.CreatePrimitive( PrimitiveType.Sphere );
					marker.name = i.ToString();
					marker.transform.position = pointsData.spawnPoints[i].combatPointPosition;
					marker.transform.parent = root.transform;
					
					if ( marker.transform.position.y < lowest )
						lowest = marker.transform.position.y;
					if ( marker.transform.position.y > highest )
						highest = marker.transform.position.y;
				}
			}
			else if ( spawnObj is ChestSpawnData )
			{
				// This branch and the two below repeat the combat-point steps for their own spawn
				// list and position field.
				ChestSpawnData spawnData = (ChestSpawnData)Resources.Load( resourcePath );
				if ( spawnData != null )
				{
					for ( int i = 0; i < spawnData.spawnPoints.Count; i++ )
					{
						GameObject marker = GameObject.CreatePrimitive( PrimitiveType.Sphere );
						marker.name = i.ToString();
						marker.transform.position = spawnData.spawnPoints[i].spawnPosition;
						marker.transform.parent = root.transform;
						
						if ( marker.transform.position.y < lowest )
							lowest = marker.transform.position.y;
						if ( marker.transform.position.y > highest )
							highest = marker.transform.position.y;
					}
				}
			}
			else if ( spawnObj is DestructibleSpawnData )
			{
				DestructibleSpawnData spawnData = (DestructibleSpawnData)Resources.Load( resourcePath );
				if ( spawnData != null )
				{
					for ( int i = 0; i < spawnData.spawnPoints.Count; i++ )
					{
						GameObject marker = GameObject.CreatePrimitive( PrimitiveType.Sphere );
						marker.name = i.ToString();
						marker.transform.position = spawnData.spawnPoints[i].spawnPosition;
						marker.transform.parent = root.transform;
						
						if ( marker.transform.position.y < lowest )
							lowest = marker.transform.position.y;
						if ( marker.transform.position.y > highest )
							highest = marker.transform.position.y;
					}
				}
			}
			else if ( spawnObj is EnemySpawnData )
			{
				EnemySpawnData spawnData = (EnemySpawnData)Resources.Load( resourcePath );
				if ( spawnData != null )
				{
					for ( int i = 0; i < spawnData.spawnPoints.Count; i++ )
					{
						GameObject marker = GameObject.CreatePrimitive( PrimitiveType.Sphere );
						marker.name = i.ToString();
						marker.transform.position = spawnData.spawnPoints[i].spawnPosition;
						marker.transform.parent = root.transform;
						
						if ( marker.transform.position.y < lowest )
							lowest = marker.transform.position.y;
						if ( marker.transform.position.y > highest )
							highest = marker.transform.position.y;
					}
				}
			}
		}
	}

	#region Testing Heightmap


	//---------------------------------------------------------------------
	// Create a visual representation of the heightmap
	[ContextMenu("Test HeightMap")]
	void TestHeightMap()
	{
		// A previous tester is removed first, with Destroy in play mode and DestroyImmediate in
		// the editor.
		if ( heightTester != null )
		{
			if ( Application.isPlaying )
				Destroy( heightTester );
			else
				DestroyImmediate( heightTester );
		}
		
		heightTester = GameObject.CreatePrimitive( PrimitiveType.Plane );
		heightTester.transform.position = Vector3.zero;
		heightTester.transform.localScale = Vector3.one;
		
		MeshRenderer renderer = heightTester.GetComponent<MeshRenderer>();
		MeshFilter meshFilter = heightTester.GetComponent<MeshFilter>();
		
		Mesh mesh = new Mesh();
		mesh.name = "ScriptedMesh";
		List<Vector3> vertices = new List<Vector3>();
		List<Vector2> uv = new List<Vector2>();
		List<int> triangles = new List<int>();
		
		// 128 by 128 vertices, one at the centre of each 1/128 cell of the box's x-z extent, all
		// at y 0 and with zero uvs.
		int gridSize = 128;
		Vector3 addX = transform.localScale / gridSize;
		Vector3 add = transform.localScale / gridSize / 2;
		add.y = 0;
		addX.y = transform.localScale.y;
		
		Vector3 activeVector = transform.position;
		activeVector.y = 0;
		activeVector.x -= transform.localScale.x / 2;
		activeVector.z -= transform.localScale.z / 2;
		
		for( int i = 0; i < gridSize; i++ )
		{
			for( int j = 0; j < gridSize; j++ )
			{
				// i runs along x and j along z, so vertex (i,j) has index i*gridSize + j.
				vertices.Add( activeVector + add + new Vector3( addX.x * i, 0, addX.z * j ) );
				uv.Add( new Vector2( 0, 0 ) );
				
				// Each vertex after the first column closes up to two triangles with the column
				// before it, giving 2 x 127 x 127 = 32258 triangles in all.
				if ( i > 0 && j + 1 < gridSize )
				{
					triangles.Add( (i-1) * gridSize + j ); 
					triangles.Add( (i-1) * gridSize + (j + 1) );
					triangles.Add( i * gridSize + j );
				} 
				
				if ( i > 0 && j - 1 >= 0 )
				{
					triangles.Add( (i-1) * gridSize + j ); 
					triangles.Add( i * gridSize + j );
					triangles.Add( i * gridSize + (j - 1) );
				} 
			}
		}
		
		mesh.vertices = vertices.ToArray();
		mesh.uv = uv.ToArray();
		mesh.triangles = triangles.ToArray();
		mesh.RecalculateNormals();
		
		// Remove the collider.
		if ( Application.isPlaying )
			Destroy( heightTester.GetComponent<MeshCollider>() );
		else
			DestroyImmediate( heightTester.GetComponent<MeshCollider>() );
		
		meshFilter.sharedMesh = mesh;
		// Resources.Load with as yields null if the asset is missing or is not a Material.
		renderer.sharedMaterial = Resources.Load( "Art/Effects/FBX/Materials/HeightTest" ) as Material;
		heightTester.name = "HeightTester";
	}


	//---------------------------------------------------------------------
	// The precise map spans the heights where the zone's points lie: markers at the spawn points of
	// the scene's zone fit the box between the lowest and the highest one, heightChange beyond each,
	// and the box is rendered in renderDetail x renderDetail regions at half precision. The markers are
	// kept (hidden from the render) with saveSpawnPositions.
	private void RenderPointBasedHeightMap()
	{
		string zone = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
		// Seeded with extremes so any point widens them; they stay crossed (lowest > highest) if
		// no point was found.
		float lowest = float.MaxValue;
		float highest = float.MinValue;
		GameObject root = new GameObject( "SpawnPositions" );
		foreach ( string kind in new[] { "_enemySpawns", "_chestSpawns", "_destructibleSpawns" } )
		{
			CreateGameObjects( ref lowest, ref highest, "LevelSpawnData/" + zone + "/" + zone + kind, ref root );
		}
		// True only with at least one point. Points at y 2 and 10 with heightChange 3 centre the
		// box at 6 with height 14, spanning -1 to 13. With no points, the box keeps its size.
		if ( lowest <= highest )
		{
			Vector3 position = transform.position;
			Vector3 scale = transform.localScale;
			position.y = ( lowest + highest ) * 0.5f;
			scale.y = highest - lowest + heightChange * 2f;
			transform.position = position;
			transform.localScale = scale;
		}

		// Hidden before rendering so the marker spheres are not drawn into the map.
		root.SetActive( false );
		sceneHeightmapPrecise = RenderRegions( renderDetail, RenderTextureFormat.ARGBHalf, TextureFormat.RGBAHalf );
		if ( saveSpawnPositions )
		{
			root.SetActive( true );
		}
		else
		{
			// Without saveSpawnPositions, the root and its markers are destroyed at once.
			DestroyImmediate( root );
		}
	}
	#endregion


}
