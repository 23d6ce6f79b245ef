using UnityEngine;

namespace DorteVan
{
	/// <summary>
	/// The main game camera. Init makes the one instance from the GameCamera prefab and keeps it
	/// across scene loads; the statics reach it, its Camera and its GameObject from anywhere, and are
	/// null (IsNull true) until then.
	/// </summary>
	public class GameCamera : MonoBehaviour
	{
		private const string PREFAB_PATH = "DorteVan/Prefabs/Camera/GameCamera";
		private const string MAIN_CAMERA_TAG = "MainCamera";
		private const string UNTAGGED = "Untagged";

		public static GameCamera _instance;

		public bool ShowFps;

		/// <summary>
		/// Per-layer cull distances (32 layers, 0 meaning the far plane) that ApplyCameraSettings
		/// gives the camera. They start as the post effect's Ranges.
		/// </summary>
		public float[] ranges;

		private Camera _camera;
		private MouseOrbit _mouseOrbit;
		private FrameBufferWrite _postFx;

		private bool _cinematicSettingsApplied;
		private float _savedNearClipPlane;
		private float _savedFarClipPlane;
		private float _savedFieldOfView;
		private float[] _savedCullDistances;

		private Vector3 _shakeAmplitude;
		private float _shakeDuration;
		private float _shakeTimeLeft;
		private Vector3 _shakeOffset;
		private Vector3 _shakenPosition;

		public static GameCamera instance
		{
			get { return _instance; }
		}

		public static new GameObject gameObject
		{
			get { return _instance != null ? _instance.OwnGameObject : null; }
		}

		public static Camera camera
		{
			get { return _instance != null ? _instance._camera : null; }
		}

		/// <summary>
		/// The camera that taps on objects of the 3D scene are cast from, which is the game camera.
		/// </summary>
		public static Camera uicamera
		{
			get { return camera; }
		}

		public static Vector3 Position
		{
			get { return camera.transform.position; }
		}

		public static bool isGameObjectLoaded
		{
			get { return _instance != null; }
		}

		public static bool IsNull()
		{
			return _instance == null;
		}

		/// <summary>
		/// Makes the camera once; later calls keep the existing one.
		/// </summary>
		public static void Init()
		{
			if (_instance != null)
			{
				return;
			}
			GameObject prefab = Resources.Load<GameObject>(PREFAB_PATH);
			GameObject cameraObject = prefab != null ? Instantiate(prefab) : new GameObject("GameCamera");
			cameraObject.name = "GameCamera";
			if (cameraObject.GetComponent<GameCamera>() == null)
			{
				cameraObject.AddComponent<GameCamera>();
			}
		}

		/// <summary>
		/// Shakes the camera by up to the given amount on each axis, dying away linearly over
		/// duration seconds. A new shake replaces a running one.
		/// </summary>
		public static void ShakeCamera(float amplitudeX, float amplitudeY, float amplitudeZ, float duration)
		{
			if (_instance == null || duration <= 0f)
			{
				return;
			}
			_instance._shakeAmplitude = new Vector3(amplitudeX, amplitudeY, amplitudeZ);
			_instance._shakeDuration = duration;
			_instance._shakeTimeLeft = duration;
		}

		public FrameBufferWrite PostFx
		{
			get
			{
				if (_postFx == null)
				{
					_postFx = GetComponent<FrameBufferWrite>();
				}
				return _postFx;
			}
		}

		public float farClipPlane
		{
			get { return _camera.farClipPlane; }
		}

		public int renderScreenWidth
		{
			get { return Screen.width; }
		}

		public int renderScreenHeight
		{
			get { return Screen.height; }
		}

		public MouseOrbit GetMouseOrbit()
		{
			if (_mouseOrbit == null)
			{
				_mouseOrbit = GetComponent<MouseOrbit>();
			}
			return _mouseOrbit;
		}

		/// <summary>
		/// Gives the camera the per-layer cull distances, measured as spheres around it.
		/// </summary>
		public void ApplyCameraSettings()
		{
			if (ranges == null && PostFx != null && PostFx.Ranges != null)
			{
				ranges = (float[])PostFx.Ranges.Clone();
			}
			if (ranges != null && ranges.Length == 32)
			{
				_camera.layerCullDistances = ranges;
			}
			_camera.layerCullSpherical = true;
		}

		/// <summary>
		/// In-game cutscenes are framed by hand: while on, no layer is culled early, and the clip
		/// planes and field of view a cutscene changes are put back when it is switched off.
		/// </summary>
		public void ApplyCinematicCameraSettings(bool cinematic)
		{
			if (cinematic)
			{
				if (_cinematicSettingsApplied)
				{
					return;
				}
				_savedNearClipPlane = _camera.nearClipPlane;
				_savedFarClipPlane = _camera.farClipPlane;
				_savedFieldOfView = _camera.fieldOfView;
				_savedCullDistances = _camera.layerCullDistances;
				_camera.layerCullDistances = new float[32];
				_cinematicSettingsApplied = true;
			}
			else if (_cinematicSettingsApplied)
			{
				_camera.nearClipPlane = _savedNearClipPlane;
				_camera.farClipPlane = _savedFarClipPlane;
				_camera.fieldOfView = _savedFieldOfView;
				if (_savedCullDistances != null)
				{
					_camera.layerCullDistances = _savedCullDistances;
				}
				_cinematicSettingsApplied = false;
			}
		}

		private GameObject OwnGameObject
		{
			get { return base.gameObject; }
		}

		private void Awake()
		{
			if (_instance != null && _instance != this)
			{
				Destroy(base.gameObject);
				return;
			}
			_instance = this;
			_camera = GetComponent<Camera>();
			if (_camera == null)
			{
				_camera = base.gameObject.AddComponent<Camera>();
			}
			if (base.gameObject.tag == UNTAGGED)
			{
				base.gameObject.tag = MAIN_CAMERA_TAG;
			}
			// Fights shake and punch the camera by moving its parent, which HeroController finds as
			// the orbit camera's parent or by the name CameraParent; the parent goes across scene
			// loads with the camera.
			if (transform.parent == null)
			{
				transform.parent = new GameObject("CameraParent").transform;
			}
			DontDestroyOnLoad(transform.root.gameObject);
		}

		/// <summary>
		/// The shake offset is added after everything else has placed the camera this frame. When
		/// nothing moved the camera since the last frame, last frame's offset is taken off first so
		/// shakes never add up.
		/// </summary>
		private void LateUpdate()
		{
			if (_shakeOffset != Vector3.zero && transform.position == _shakenPosition)
			{
				transform.position -= _shakeOffset;
			}
			_shakeOffset = Vector3.zero;

			if (_shakeTimeLeft > 0f)
			{
				_shakeTimeLeft -= Time.deltaTime;
				float strength = Mathf.Clamp01(_shakeTimeLeft / _shakeDuration);
				_shakeOffset = new Vector3(
					Random.Range(-_shakeAmplitude.x, _shakeAmplitude.x),
					Random.Range(-_shakeAmplitude.y, _shakeAmplitude.y),
					Random.Range(-_shakeAmplitude.z, _shakeAmplitude.z)) * strength;
				transform.position += _shakeOffset;
				_shakenPosition = transform.position;
			}
		}

		private void OnDestroy()
		{
			if (_instance == this)
			{
				_instance = null;
			}
		}
	}
}
