/*
 * Holds target values for ambient light, fog, depth of field, bloom and per-layer cull distances,
 * each group gated by its own edit flag, and pushes them into RenderSettingsGameProxy, the game
 * camera and its FrameBufferWrite component. Execute starts a coroutine that applies them through
 * ApplySettingsProgressive, and _state blocks a second run while one is active. The Reset* methods
 * work the other way, copying live values back into the fields, and GetFromRenderSettings runs
 * them all. Update publishes the fog distances to shaders every frame, in edit mode too.
 */
using Seltalio.data;
using DorteVan;
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MultiRangeCullingSettings
{
	/// <summary>
	/// Target cull distances for camera layers 14, 15, 16 and 17, in that order.
	/// </summary>
	public float Culling = 50f;
	public float CullingMedium = 70f;
	public float CullingSmallStuff = 40f;
	public float CullingParticles = 40f;
}

[ExecuteInEditMode]
public class RenderingSettings : MonoBehaviour
{
	private enum State
	{
		IDLE,
		TRANSITIONING
	}

	public float transitionTime = 2f;
	
	public bool ambientColorEdit;
	public Color ambientColor = Color.grey;

	public bool fogEdit;
	public float FogStart;
	public float FogEnd = 200f;
	public Color FogColor = Color.black;

	public bool dofEdit;
	public float dofDistance = 120f;
	public float dofPower = 1f;

	public bool bloomEdit;
	public Vector4 bloomLevels = Vector4.zero;
	public Color bloomColor = Color.white;

	public bool multiCullingRangeEdit;
	public MultiRangeCullingSettings multiRangeCullingSettings;
    
	private State _state;
	
	void Start()
	{
		// Runs only in the editor outside play mode, so the stored fog shows while the scene is
		// being edited.
		if (!Application.isPlaying && fogEdit)
		{
			RenderSettingsGameProxy.fogColor = FogColor;
			RenderSettingsGameProxy.fogStartDistance = FogStart;
			RenderSettingsGameProxy.fogEndDistance = FogEnd;
		}
	}
	
	void Update()
	{
		// Packs fog end and fog span into one global vector; start 0 and end 200 give (200, 200,
		// 0, 0).
		Shader.SetGlobalVector( "_FogParams", new Vector4( RenderSettingsGameProxy.fogEndDistance, RenderSettingsGameProxy.fogEndDistance - RenderSettingsGameProxy.fogStartDistance, 0, 0 ) );
	}
	
	public void Execute()
	{
		// Calls made while a transition is running start nothing.
		if(_state == State.IDLE)
		{
			_state = State.TRANSITIONING;
			StartCoroutine(SetRenderSettingsOverTime ());
		}
	}

	/// <summary>
	/// Unity calls Reset when the component is added or reset in the Inspector, so the stored
	/// values are applied at that point.
	/// </summary>
	public void Reset()
	{
		Execute();
	}

	IEnumerator SetRenderSettingsOverTime()
	{
		GameCamera.camera.backgroundColor = FogColor;
		RenderSettingsGameProxy.fog = true;

		// The loop body runs once: 0.9999 plus 1.0 is 1.9999, which ends the loop. The Lerp calls
		// clamp mu to 1, so every enabled target is applied in full on the first frame.
		float timeValue = 0.9999f;
		float timeAcc = 1.0f;

		do 
		{ 
			timeValue += timeAcc;
			ApplySettingsProgressive(timeValue);
			yield return 0; 

		} while(timeValue < 1f);
		_state = State.IDLE;
		yield return 1;
	}

	/// <summary>
	/// Each enabled value moves from its live value toward its target by fraction mu: 0 leaves it
	/// unchanged and 1 sets the target. The camera is read through GameCamera directly, with no
	/// prefab fallback.
	/// </summary>
	public void ApplySettingsProgressive(float mu)
	{
		if (ambientColorEdit)
		{
			RenderSettingsGameProxy.ambientLight = Color.Lerp(RenderSettingsGameProxy.ambientLight, ambientColor, mu);
		}
		
		if (fogEdit)
		{
			RenderSettingsGameProxy.fogColor = Color.Lerp(RenderSettingsGameProxy.fogColor, FogColor, mu);
			RenderSettingsGameProxy.fogStartDistance = Mathf.Lerp(RenderSettingsGameProxy.fogStartDistance, FogStart, mu);
			RenderSettingsGameProxy.fogEndDistance = Mathf.Lerp(RenderSettingsGameProxy.fogEndDistance, FogEnd, mu);
		}
		
		var gameCamGameObject = GameCamera.gameObject;
		FrameBufferWrite frameBufferWrite = gameCamGameObject.GetComponent<FrameBufferWrite>();
		if (dofEdit && frameBufferWrite != null)
		{
			frameBufferWrite.dofDistance = Mathf.Lerp(frameBufferWrite.dofDistance, dofDistance, mu);
			frameBufferWrite.dofPower = Mathf.Lerp(frameBufferWrite.dofPower, dofPower, mu);
		}

		if (bloomEdit && frameBufferWrite != null)
		{
			frameBufferWrite.bloomLevels = Vector4.Lerp(frameBufferWrite.bloomLevels, bloomLevels, mu);
			frameBufferWrite.bloomColor = Color.Lerp(frameBufferWrite.bloomColor, bloomColor, mu);
		}

		if (multiCullingRangeEdit)
		{
			// Slots 14 to 17 are edited, then the whole array is handed back to
			// GameCamera.instance and applied; without a settings object the current ranges are
			// reapplied unchanged.
			float[] ranges = GameCamera.camera.layerCullDistances;
			if (multiRangeCullingSettings != null)
			{
				ranges[14] = Mathf.Lerp(ranges[14], multiRangeCullingSettings.Culling, mu);
				ranges[15] = Mathf.Lerp(ranges[15], multiRangeCullingSettings.CullingMedium, mu);
				ranges[16] = Mathf.Lerp(ranges[16], multiRangeCullingSettings.CullingSmallStuff, mu);
				ranges[17] = Mathf.Lerp(ranges[17], multiRangeCullingSettings.CullingParticles, mu);
			}
			GameCamera.instance.ranges = ranges;
			GameCamera.instance.ApplyCameraSettings();
		}
	}
		
	public void ResetAmbient()
	{
		ambientColor = RenderSettingsGameProxy.ambientLight;
	}
	
	public void ResetFog()
	{
		FogColor = RenderSettingsGameProxy.fogColor;
		FogStart = RenderSettingsGameProxy.fogStartDistance;
		FogEnd = RenderSettingsGameProxy.fogEndDistance;
	}

	public void ResetDof()
	{
		// Falls back to the camera prefab when no camera instance exists, so the values can still
		// be read.
		var gameCamGameObject = GetGameCameraGameObject();
		FrameBufferWrite frameBufferWrite = gameCamGameObject.GetComponent<FrameBufferWrite>();
		if (frameBufferWrite != null)
		{
			dofDistance = frameBufferWrite.dofDistance;
			dofPower = frameBufferWrite.dofPower;
		}
	}

	public void ResetBloom()
	{
		var gameCamGameObject = GetGameCameraGameObject();
		FrameBufferWrite frameBufferWrite = gameCamGameObject.GetComponent<FrameBufferWrite>();
		if (frameBufferWrite != null)
		{
			bloomLevels = frameBufferWrite.bloomLevels;
			bloomColor = frameBufferWrite.bloomColor;
		}
	}

	public void ResetMultiRangeCulling()
	{
		var gameCamGameObject = GetGameCameraGameObject();
		FrameBufferWrite frameBufferWrite = gameCamGameObject.GetComponent<FrameBufferWrite>();
		if (frameBufferWrite != null)
		{
			// Reads the ranges from FrameBufferWrite.Ranges rather than from the camera.
			float[] ranges = frameBufferWrite.Ranges;
			if (multiRangeCullingSettings != null)
			{
				multiRangeCullingSettings.Culling = ranges[14];
				multiRangeCullingSettings.CullingMedium = ranges[15];
				multiRangeCullingSettings.CullingSmallStuff = ranges[16];
				multiRangeCullingSettings.CullingParticles = ranges[17];
			}
		}
	}

	public void GetFromRenderSettings()
	{
		ResetAmbient();
		ResetFog();
		ResetBloom();
		ResetDof();
		ResetMultiRangeCulling();
	}

	private GameObject GetGameCameraGameObject()
	{
		if (GameCamera._instance != null)
		{
			return GameCamera.gameObject;
		}
		return Resources.Load("DorteVan/Prefabs/Camera/GameCamera") as GameObject;
	}
}
