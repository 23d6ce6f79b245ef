/*
 * Drives scene fog, foreground fog, sky colour and some camera layer cull distances from colour
 * maps laid over this object's XZ footprint. Init copies each assigned texture's pixels once,
 * running from Start or from the first SetFogFromPosition call. Every Update samples a point ahead
 * of the game camera. SetFogFromPosition turns that point into map coordinates and reads a pixel
 * per map or takes the static colours. It then eases RenderSettingsGameProxy fog values, the
 * _ForegroundFog global and the sky material toward them. The last instance to Awake is kept in
 * the static instance.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class FogTexture2D : MonoBehaviour 
{	
    public static FogTexture2D instance;

	public Texture2D fogTexture;		    //unique fog per path
	public Texture2D fogTextureFG;		    //unique fog per path
	public Texture2D skyTexture;		    //sky
	public Texture2D charTintTexture;	    //character color altering

	public float minFogDist = 10;		    //minimum fog distance
	public float maxFogDist = 100;		    //maximum fog distance

	public float lookUnitsForward = 10;		//mobile how many units forward

	/// <summary>
	/// Values at or below Mathf.Epsilon fall back to a rate of 1 per second.
	/// </summary>
	public float interpolateOverSeconds = 2f;	//interpolate fog over X seconds 

	public Color staticBGColor = Color.white;	//use static color instead of sampling
	public Color staticFGColor = Color.white;	//use static color instead of sampling
    public bool useStaticColors = false;        //use static color instead of sampling

    public bool showColorTapIndicator = false;  //show "color tap indicator" in runner

	public MeshRenderer skyRenderer;				//sky material

	public bool useForegroundFog = false;		//use second fog channel for foregrounds


	public Camera backgroundColorCamera;		//camera that simulates fog's background-color
	public bool useMultiplier;
    public bool useStaticLight;
	public float lightProbesMultiplier = 1f;
	/// <summary>
	/// Scales maxFogDist in the eased fog end distance and, with useMultiplier, the cull distances
	/// of layers 15 to 17.
	/// </summary>
	public float multiplier = 1f;
	private Material skyMaterial;

	/// <summary>
	/// Row-major pixel copies, read as index y * width + x.
	/// </summary>
	private Color[] textureColors;
	private Color[] textureColorsFG;			//foreground pixels
	private Color[] skyColors;					//pixels for sky texture
	private Color[] charTintColors;				//pixels for character tint texture

	private Color currentColor;
	private Color currentColorFG;
	private Color currentSkyColor;
	private Color fogColorFG;

	/// <summary>
	/// Copy of the camera's layerCullDistances, edited and then assigned back, since edits to the
	/// array alone don't reach the camera.
	/// </summary>
	private float[] ranges;
	private float[] baseRanges;					//cull distances before the multiplier is applied

	/// <summary>
	/// Lets SetFogFromPosition run Init itself when it is called before Start.
	/// </summary>
	bool _hasInit = false;

    void Awake()
    {
        instance = this;
    }

	void Start()
	{
		Init();
	}

	void Init()
	{
		_hasInit = true;

		currentColor = Color.black;
		currentColorFG = Color.black;
		currentSkyColor = Color.white;

		if(fogTexture != null)
		{
			textureColors = fogTexture.GetPixels();
			// Fog start is set only here; later frames change only the end distance.
			RenderSettingsGameProxy.fogStartDistance = minFogDist;
			RenderSettingsGameProxy.fogEndDistance = maxFogDist;
		}

		if(fogTextureFG != null)
		{
			textureColorsFG = fogTextureFG.GetPixels();
		}

		if(skyTexture != null)
		{
			skyColors = skyTexture.GetPixels();
		}

		if(skyRenderer != null)
		{
			skyMaterial = skyRenderer.material;
		}

		if(charTintTexture != null)
		{
			charTintColors = charTintTexture.GetPixels();
		}
	}

    #region Monobehaviour Callbacks
	void Update()
    {
		// E.g. a camera at (0,5,0) facing +z with lookUnitsForward 10 samples (0,5,10); only x and
		// z are used for the lookup.
		Vector3 cameraPos = DorteVan.GameCamera.Position + DorteVan.GameCamera.camera.transform.forward * lookUnitsForward;
		SetFogFromPosition(cameraPos, PlayerStatus.GetInstance().Status==StatusEnum.Cinematic,true);
		
		Shader.SetGlobalFloat("_LightProbeMultiplier", lightProbesMultiplier);
	}
    #endregion 

	public void SetFogFromPosition(Vector3 position, bool isCinematicStatus,bool interpolateOverTime)
	{
		if(!_hasInit)
		{
			Init();
		}

		if(fogTexture != null)
		{
			if(useStaticColors)
			{
				// Only rgb is copied, so currentColor.a keeps its last value and still drives the
				// fog end distance.
				currentColor.r = staticBGColor.r;
				currentColor.g = staticBGColor.g;
				currentColor.b = staticBGColor.b;
			}
			else
			{
				SamplePixelAt(position, ref currentColor, textureColors, fogTexture);
			}
		}
		else
		{
			if(useStaticColors)
			{
				currentColor.r = staticBGColor.r;
				currentColor.g = staticBGColor.g;
				currentColor.b = staticBGColor.b;
			}
		}

		if(fogTextureFG != null)
		{
			if(useStaticColors)
			{
				// Unlike the background, the whole static colour is used here, alpha included.
				currentColorFG = staticFGColor;
			}
			else
			{
				SamplePixelAt(position, ref currentColorFG, textureColorsFG, fogTextureFG);
			}
		}
		else
		{
			if(useStaticColors)
			{
				currentColorFG = staticFGColor;
			}
		}

		if(skyTexture != null)
		{
			SamplePixelAt(position, ref currentSkyColor, skyColors, skyTexture);
		}

		Color targetFogColor;
		Color targetSkyColor;
		float targetFogEndDistance;	

		// Placeholders: each one is overwritten under the same conditions that later apply it.
		targetFogColor = Color.grey;
		targetSkyColor = Color.grey;
		targetFogEndDistance = 100;

		float maxOpacityDistance = maxFogDist;
		float minOpacityDistance = minFogDist;

		if (interpolateOverTime)   
		{
			float seconds = 1;
			if(interpolateOverSeconds > Mathf.Epsilon)
			{
				seconds = 1f / interpolateOverSeconds;
			}
			
			// E.g. interpolateOverSeconds 2 and a 0.02 s frame give 0.02 * 0.5 * 2.3 = 0.023 of
			// the gap closed this frame.
			float lerpT = Time.deltaTime * seconds * 2.3f;
			
			if(fogTexture != null || useStaticColors)
			{
				targetFogColor = Color.Lerp(RenderSettingsGameProxy.fogColor, currentColor, lerpT);
				// The target span runs from maxFogDist*multiplier - minFogDist at alpha 0 down to
				// minFogDist at alpha 1. E.g. 10, 100, multiplier 1 and alpha 0.5 give span 50, so
				// the end eases toward start + 50.
				targetFogEndDistance = RenderSettingsGameProxy.fogStartDistance + Mathf.Lerp(RenderSettingsGameProxy.fogEndDistance - RenderSettingsGameProxy.fogStartDistance, 
				                                                                            Mathf.Lerp(maxOpacityDistance*multiplier-minOpacityDistance, 
				                                                                                       minOpacityDistance, currentColor.a), lerpT);
			}
			if(fogTextureFG != null || useStaticColors)
			{
				// fogColorFG starts as default (0,0,0,0) and is changed only here and in the
				// non-eased branch.
				fogColorFG = Color.Lerp(fogColorFG, currentColorFG, lerpT);
			}
			if(skyTexture != null && skyTexture != null && skyMaterial != null)
			{
				// Eases from the material's current _Color, so the material itself holds the sky
				// state between frames.
				targetSkyColor = Color.Lerp(skyMaterial.GetColor("_Color"), currentSkyColor, lerpT);
			}
		}
		else
		{
			if(fogTexture != null || useStaticColors)
			{
				targetFogColor = currentColor;
				// Same mapping without the multiplier, applied at once.
				targetFogEndDistance = RenderSettingsGameProxy.fogStartDistance + Mathf.Lerp(maxOpacityDistance-minOpacityDistance, minOpacityDistance, currentColor.a);
			}
			
			if(fogTextureFG != null || useStaticColors)
			{
				fogColorFG = currentColorFG;
			}
			if(skyTexture != null)
			{
				targetSkyColor = currentSkyColor;
			}
		}
		
		if(fogTexture != null || useStaticColors)
		{	
			RenderSettingsGameProxy.fogColor = targetFogColor;
			
			if(backgroundColorCamera != null)
			{
				backgroundColorCamera.backgroundColor = targetFogColor;
			}
		}
		if(fogTextureFG != null || useStaticColors)
        {
			// Without foreground fog, the global takes the background fog colour.
			if(useForegroundFog)
			{
				Shader.SetGlobalColor("_ForegroundFog", fogColorFG);
			}
			else
			{
				Shader.SetGlobalColor("_ForegroundFog", targetFogColor);
			}
		}
		
		if(skyTexture != null && skyMaterial != null)
		{
			skyMaterial.SetColor("_Color", targetSkyColor);
		}
		
		// Cinematic frames leave the fog end and cull distances untouched.
		if(!isCinematicStatus && fogTexture!=null)
        {
			if(useMultiplier)
			{
				RenderSettingsGameProxy.fogEndDistance = targetFogEndDistance;
			
				// Fetched once; later frames reuse and edit the cached array.
				if(ranges==null || ranges.Length==0)
				{
					ranges = DorteVan.GameCamera.camera.layerCullDistances;
				}
				// Layer 14 culls 10 units past the fog end, e.g. an end of 60 gives 70.
				ranges[14] = RenderSettingsGameProxy.fogEndDistance+10;
				// These scale the original distances, kept once before any multiplier is applied.
				if(baseRanges==null)
				{
					baseRanges = (float[])ranges.Clone();
				}
				// E.g. a base of 200 with multiplier 1.5 gives 300 every frame rather than
				// compounding.
				ranges[15] = baseRanges[15] * multiplier;
				ranges[16] = baseRanges[16] * multiplier;
				ranges[17] = baseRanges[17] * multiplier;
				
				DorteVan.GameCamera.camera.layerCullDistances = ranges;
			}
			else
			{
				RenderSettingsGameProxy.fogEndDistance = targetFogEndDistance;
				if(ranges==null || ranges.Length==0)
				{
					ranges = DorteVan.GameCamera.camera.layerCullDistances;
				}
				// Assigns back only when the distance has changed.
				if(ranges[14] != RenderSettingsGameProxy.fogEndDistance+10)
				{
					ranges[14] = RenderSettingsGameProxy.fogEndDistance+10;
					DorteVan.GameCamera.camera.layerCullDistances = ranges;	
				}
			}
        }
    }
	
    private void SamplePixelAt(Vector3 position, ref Color fogColor, Color[] colors, Texture2D texture)
    {
		if(texture == null)
		{
			return;
		}
		
        Vector2 textureXYCoords = TexturesSpaceCoordinates(position);

        // E.g. u 0.5 on a 256-wide texture gives pixel 128; the cast truncates.
        int pixelPosX = (int)(textureXYCoords.x * texture.width);
        int pixelPosY = (int)(textureXYCoords.y * texture.height);
		
        int index = pixelPosY * texture.width + pixelPosX;
        // An index outside the array leaves the colour as it was.
        if (index < colors.Length && index >= 0)
        { 
			fogColor = colors[index];
		}
    }
	
    private void SampleSkyPixelAt(Vector3 position, ref Color skyColor)
    {
		if(skyTexture == null)
		{
			return;
		}
		
        Vector2 textureXYCoords = TexturesSpaceCoordinates(position);
        int pixelPosX = (int)(textureXYCoords.x * skyTexture.width);
        int pixelPosY = (int)(textureXYCoords.y * skyTexture.height);
		
        int index = pixelPosY * skyTexture.width + pixelPosX;
        if (index < skyColors.Length && index >= 0)
        { 
			skyColor = skyColors[index];
		}
    }

	/// <summary>
	/// Returns true only when a pixel was read; otherwise tintColor is left unchanged.
	/// </summary>
	public bool SampleCharTintPixelAt(Vector3 position, ref Color tintColor)
    {
		if(charTintTexture == null)
		{
			return false;
		}
		
        Vector2 textureXYCoords = TexturesSpaceCoordinates(position);
        int pixelPosX = (int)(textureXYCoords.x * charTintTexture.width);
        int pixelPosY = (int)(textureXYCoords.y * charTintTexture.height);
		
        int index = pixelPosY * charTintTexture.width + pixelPosX;
        if (index < charTintColors.Length && index >= 0)
        { 
			tintColor = charTintColors[index];
			return true;
		}

		return false;
    }
	
    /// <summary>
    /// Maps world XZ to 0..1 across a box centred on this transform with localScale as its size,
    /// ignoring rotation. E.g. centre x 0, scale 100 and world x 25 give (25 + 50) / 100 = 0.75.
    /// </summary>
    private Vector2 TexturesSpaceCoordinates(Vector3 position)
    {
        Vector2 result = new Vector2((position.x - (transform.position.x - transform.localScale.x * 0.5f)) / (transform.localScale.x),
                                     (position.z - (transform.position.z - transform.localScale.z * 0.5f)) / (transform.localScale.z));
        return result;
    }

    /// <summary>
    /// Like the mapping above but eased with HermiteLerp and clamped to 0..1, so the x 25 case
    /// gives 0.84375.
    /// </summary>
    private Vector3 WorldToTextureSpace(Vector3 position)
    {
        float x = HermiteLerp(transform.position.x - transform.localScale.x * 0.5f, transform.position.x + transform.localScale.x * 0.5f, position.x);
        float z = HermiteLerp(transform.position.z - transform.localScale.z * 0.5f, transform.position.z + transform.localScale.z * 0.5f, position.z);

        return new Vector3(x, 0, z);
    }

    /// <summary>
    /// Smooth step interpolation x.
    /// </summary>
    /// <param name='edge0'>
    /// Start value.
    /// </param>
    /// <param name='edge1'>
    /// End value.
    /// </param>
    /// <param name='x'>
    /// Value to interpolate between the edges.
    /// </param>
    public static float HermiteLerp(float edge0, float edge1, float x)
    {
        // E.g. edges -50 and 50 with x 25 give t 0.75, then 0.5625 * 1.5 = 0.84375.
        float t = Mathf.Clamp((x - edge0) / (edge1 - edge0), 0, 1);
        return t * t * (3 - 2 * t);
    } 
}
