/*
 * Keeps the camera rendering into an offscreen frame buffer while the device settings enable image
 * effects, and drives the post effects from that buffer. OnPreRender allocates the frame buffer
 * and a one-eighth-size blur buffer, points the camera at the first and publishes both as global
 * shader textures. OnPostRender picks the composition keyword, runs flare culling and the blur
 * into the blur buffer, and sets depth-of-field and bloom globals. When effects are off, both
 * buffers are freed and a fixed texture is bound as _ScreenTex once.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FrameBufferWrite : MonoBehaviour
{
	public enum EXEC_MODE
	{
		NORMAL = 0,
		DEBUG_DOF = 1,
		DEBUG_BLOOM = 2,
	};

	public FrameBufferRender frameBufferRender;

	public EXEC_MODE viewMode;

	public enum SCREEN_RES
	{
		_1024 = 0,
		_1920 = 1,
		FULL_SCREEN = 2,
		HALF_SCREEN = 3,
	}

	public SCREEN_RES screenResType;

	public BlurPostFx blurPostFx;
	public FlareCulling flareCulling;

	public Material compMaterial;

	public RenderTexture frameBuffer;
	public RenderTexture buffer0;

	public Texture2D nullImageeffectsTexture;
	public bool hasBackgroundCamera;
	private Camera _camera;

	private bool _nullImageeffectsTextureSet;

	public Vector4 bloomLevels	= new Vector4(1,0,1,1);
	public Color bloomColor		= Color.white;

	public float dofDistance	= 200.0f;
	public float dofPower		= 1.0f;

	public float[] Ranges = new float[32];
	public float depthFarClip = 80.0f;

	/// <summary>
	/// Both this and NoPostFx read the current device settings on every call, so a change to them
	/// takes effect on the next frame.
	/// </summary>
	public static bool UsePostFx()
	{
		return MobileDeviceManager.CurrentSettings.useImageEffects;
	}

	public static bool NoPostFx()
	{
		return !UsePostFx();
	}

	void Awake()
	{
		hasBackgroundCamera = false;
	}

	void OnDestroy()
	{
		if ( frameBuffer != null )
		{
			frameBuffer.DiscardContents();
			frameBuffer.Destroy();
		}

		if ( buffer0 != null )
		{
			buffer0.DiscardContents();
			buffer0.Destroy();
		}
	}

	void OnPreRender()
	{
		Shader.SetGlobalFloat( "_DepthFarClip", depthFarClip ); 
		
		if ( _camera == null )
		{
			_camera = GetComponent<Camera>();
		}
		
		// Only clear the depth if using a paralax background.
		if ( hasBackgroundCamera )
		{
			// A background camera draws first, so clearing only depth keeps its pixels under this
			// camera's image.
			_camera.clearFlags = CameraClearFlags.Depth;
		}
		else
		{
			_camera.clearFlags = CameraClearFlags.SolidColor;
		}
		
		// Only update the framebuffers when they are needed.
		if ( UsePostFx() )
		{
			AssertFrameBuffer();
			SetCameraTargetAndGlobals();

			AssertBlurBuffer();

			// Reset so that the fixed texture is bound again on the first frame after effects turn
			// off.
			_nullImageeffectsTextureSet = false;
		}

		// Swap back in the nullImageeffectsTexture.
		else
		{
			// Unused rendertargets should be released to avoid using memory and stress the system.
			if ( frameBuffer != null )
			{
				frameBuffer.Release();
				frameBuffer.Destroy();
			}

			if ( buffer0 != null )
			{
				buffer0.Release();
				buffer0.Destroy();
			}

			if ( !_nullImageeffectsTextureSet )
			{
				_nullImageeffectsTextureSet = true;
				Shader.SetGlobalTexture( "_ScreenTex", nullImageeffectsTexture );
			}
		}
	}

	// The frame buffer is created, cleared, rendered and consumed 
	// without ever leaving the GPU. This will give us ~GPU cache 
	// coherent bandwidth to the buffer.
	void OnPostRender()
	{
		// COMP_NORMAL is disabled even when effects are off. All three keywords are cleared before
		// one is enabled, so at most one is set while effects are on.
		Shader.DisableKeyword( "COMP_NORMAL" );
		
		if ( UsePostFx() )
		{
			Shader.DisableKeyword( "COMP_DEBUG_DOF" );
			Shader.DisableKeyword( "COMP_DEBUG_BLOOM" );
			
			switch ( viewMode )
			{
				case EXEC_MODE.NORMAL:
					Shader.EnableKeyword( "COMP_NORMAL" );
					break;
				
				case EXEC_MODE.DEBUG_DOF:
					Shader.EnableKeyword( "COMP_DEBUG_DOF" );
					break;
				
				case EXEC_MODE.DEBUG_BLOOM:
					Shader.EnableKeyword( "COMP_DEBUG_BLOOM" );
					break;
			}

			if ( flareCulling != null )
			{
				flareCulling.OnRenderPostFx( frameBuffer, null );
			}
			
			// The shader gets the reciprocal: a distance of 200 is sent as 0.005.
			Shader.SetGlobalFloat("_DofDistance", 1.0f/dofDistance);
			Shader.SetGlobalFloat("_DofPower", dofPower);
			
			Shader.SetGlobalVector("_BloomLevels", bloomLevels);
			// The bloom colour is scaled by the fourth level, including alpha: white with w 0.5
			// becomes (0.5, 0.5, 0.5, 0.5).
			Shader.SetGlobalColor("_BloomColor", bloomColor * bloomLevels.w);
			
			if ( blurPostFx != null )
			{
				blurPostFx.OnRenderPostFx( frameBuffer, buffer0 );
			}
		}
	}

	public int[] GetResolution()
	{
		int resolutionX = Screen.width;
		int resolutionY = Screen.height;
		float width = 1024;
		// Only the width is chosen here; the height follows the screen's aspect. On a 1600x900
		// screen, _1024 gives 800 wide, ratio 0.5 and 450 high, and HALF_SCREEN gives the same.
		switch (screenResType)
		{
		    case SCREEN_RES._1024:
		        width = 800;
				break;
		
			case SCREEN_RES._1920:
		        width = 1920;
				break;
			
			case SCREEN_RES.FULL_SCREEN:
				width = Screen.width;
				break;
			
			case SCREEN_RES.HALF_SCREEN:
				width = Screen.width / 2.0f;
				break;
		}
		
		float ratio = width / Screen.width;
		resolutionY = Mathf.FloorToInt( Screen.height * ratio );
		resolutionX = System.Convert.ToInt32( width );

		return new int[2] {resolutionX, resolutionY};
	}

	// Allocs the rendertexture if the buffer is null.
	private void AssertFrameBuffer()
	{
		if ( frameBuffer == null )
		{
			int[] res = GetResolution();
			
			// Allocated once at the resolution of that moment; a later screen or setting change
			// does not resize it while it is kept.
			frameBuffer = new RenderTexture( res[0], res[1], 24 );
			frameBuffer.name = "Gameview framebuffer";
			frameBuffer.hideFlags = HideFlags.DontSave;
			frameBuffer.Create();
		}
	}
	
	private void SetCameraTargetAndGlobals()
	{
		if ( _camera.targetTexture == null )
		{
			_camera.targetTexture = frameBuffer;
		}

		// Set all shader uniforms for tonemapping.
		Shader.SetGlobalTexture( "_ScreenTex", frameBuffer );
	}

	// Allocs the buffer if null
	private void AssertBlurBuffer()
	{
		if ( buffer0 == null )
		{
			int[] res = GetResolution();
			
			// One eighth of the frame resolution in each axis with no depth: 800x450 gives 100x56
			// after integer division.
			buffer0 = new RenderTexture( res[0] / 8, res[1] / 8, 0 );
			buffer0.name = "Gameview swap-buffer";
			buffer0.hideFlags = HideFlags.DontSave;
			buffer0.Create();
		}

		Shader.SetGlobalTexture( "_BlurTex", buffer0 );
	}
}
