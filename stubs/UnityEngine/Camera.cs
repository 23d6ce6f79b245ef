// Stand-in for the Unity engine's Camera (UnityEngine): renders nothing, but its projection is real: the
// world/screen/viewport conversions and rays are computed from the transform and a perspective or orthographic
// projection over the screen (Screen.width/height) or the target texture. Camera.main is the first enabled camera
// tagged "MainCamera" on an active object. Render (and RenderWithShader, whose replacement shader draws nothing
// either) only clears the target to the background colour when clearFlags is SolidColor.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		private float[] m_LayerCullDistances = new float[32];
		private float m_Aspect = -1f;

		public Camera()
		{
			fieldOfView = 60f;
			nearClipPlane = 0.3f;
			farClipPlane = 1000f;
			orthographicSize = 5f;
			rect = new Rect(0f, 0f, 1f, 1f);
			cullingMask = -1;
			clearFlags = CameraClearFlags.Skybox;
			backgroundColor = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0f);
			useOcclusionCulling = true;
		}

		// The camera rendering right now (inside Render), else null.
		public static Camera current { get; private set; }

		public static Camera main
		{
			get
			{
				foreach (Camera c in FindObjectsOfType<Camera>())
				{
					if (c != null && c.enabled && c.gameObject.activeInHierarchy && c.CompareTag("MainCamera"))
					{
						return c;
					}
				}
				return null;
			}
		}

		public static Camera[] allCameras
		{
			get
			{
				List<Camera> list = new List<Camera>();
				foreach (Camera c in FindObjectsOfType<Camera>())
				{
					if (c != null && c.enabled && c.gameObject.activeInHierarchy)
					{
						list.Add(c);
					}
				}
				list.Sort((a, b) => a.depth.CompareTo(b.depth));
				return list.ToArray();
			}
		}

		public float fieldOfView { get; set; }

		public float nearClipPlane { get; set; }

		public float farClipPlane { get; set; }

		public bool orthographic { get; set; }

		public float orthographicSize { get; set; }

		public float depth { get; set; }

		public int cullingMask { get; set; }

		public CameraClearFlags clearFlags { get; set; }

		public Color backgroundColor { get; set; }

		public RenderTexture targetTexture { get; set; }

		public bool useOcclusionCulling { get; set; }

		public bool layerCullSpherical { get; set; }

		// The normalised viewport rectangle (0..1 of the target).
		public Rect rect { get; set; }

		// Per-layer cull distances; the getter gives a copy, as in the engine.
		public float[] layerCullDistances
		{
			get { return (float[])m_LayerCullDistances.Clone(); }
			set
			{
				if (value == null || value.Length != 32)
				{
					throw new ArgumentException("Array needs to contain exactly 32 floats for layerCullDistances.");
				}
				m_LayerCullDistances = (float[])value.Clone();
			}
		}

		// Width over height of the pixel rectangle unless set.
		public float aspect
		{
			get
			{
				if (m_Aspect > 0f)
				{
					return m_Aspect;
				}
				Rect r = pixelRect;
				return r.height > 0f ? r.width / r.height : 1f;
			}
			set { m_Aspect = value; }
		}

		public Rect pixelRect
		{
			get
			{
				float tw = TargetWidth;
				float th = TargetHeight;
				Rect r = rect;
				float x = Mathf.Clamp01(r.x) * tw;
				float y = Mathf.Clamp01(r.y) * th;
				float xMax = Mathf.Clamp01(r.x + r.width) * tw;
				float yMax = Mathf.Clamp01(r.y + r.height) * th;
				return new Rect(x, y, Math.Max(0f, xMax - x), Math.Max(0f, yMax - y));
			}
			set
			{
				float tw = TargetWidth;
				float th = TargetHeight;
				rect = new Rect(tw > 0f ? value.x / tw : 0f, th > 0f ? value.y / th : 0f, tw > 0f ? value.width / tw : 0f, th > 0f ? value.height / th : 0f);
			}
		}

		public int pixelWidth
		{
			get { return (int)pixelRect.width; }
		}

		public int pixelHeight
		{
			get { return (int)pixelRect.height; }
		}

		// From world space to camera space (the camera looks down its -Z, as in OpenGL).
		public Matrix4x4 worldToCameraMatrix
		{
			get { return Matrix4x4.Scale(new Vector3(1f, 1f, -1f)) * Matrix4x4.TRS(Position, Rotation, Vector3.one).inverse; }
		}

		public Matrix4x4 cameraToWorldMatrix
		{
			get { return worldToCameraMatrix.inverse; }
		}

		// x, y in 0..1 across the viewport, z the distance in front of the camera (world units).
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(Rotation) * (position - Position);
			float z = local.z;
			float halfH;
			float halfW;
			if (orthographic)
			{
				halfH = orthographicSize;
				halfW = halfH * aspect;
				return new Vector3(0.5f + 0.5f * local.x / halfW, 0.5f + 0.5f * local.y / halfH, z);
			}
			halfH = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			halfW = halfH * aspect;
			// Behind the camera the division flips the point, as the engine's projection does.
			float d = Math.Abs(z) < 1e-7f ? 1e-7f : z;
			return new Vector3(0.5f + 0.5f * local.x / (d * halfW), 0.5f + 0.5f * local.y / (d * halfH), z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float nx = position.x * 2f - 1f;
			float ny = position.y * 2f - 1f;
			float z = position.z;
			Vector3 local;
			if (orthographic)
			{
				float halfH = orthographicSize;
				local = new Vector3(nx * halfH * aspect, ny * halfH, z);
			}
			else
			{
				float halfH = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
				local = new Vector3(nx * z * halfH * aspect, ny * z * halfH, z);
			}
			return Position + Rotation * local;
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			return ViewportToScreenPoint(WorldToViewportPoint(position));
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(ScreenToViewportPoint(position));
		}

		public Vector3 ViewportToScreenPoint(Vector3 position)
		{
			Rect r = pixelRect;
			return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect r = pixelRect;
			return new Vector3(r.width > 0f ? (position.x - r.x) / r.width : 0f, r.height > 0f ? (position.y - r.y) / r.height : 0f, position.z);
		}

		// A ray from the near plane through the point (z is ignored).
		public Ray ViewportPointToRay(Vector3 position)
		{
			Vector3 near = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			if (orthographic)
			{
				return new Ray(near, Rotation * Vector3.forward);
			}
			Vector3 dir = near - Position;
			if (dir.sqrMagnitude < 1e-12f)
			{
				dir = Rotation * Vector3.forward;
			}
			return new Ray(near, dir.normalized);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return ViewportPointToRay(ScreenToViewportPoint(position));
		}

		public void Render()
		{
			Camera previous = current;
			current = this;
			try
			{
				if (targetTexture != null && clearFlags == CameraClearFlags.SolidColor)
				{
					targetTexture.m_Fill = backgroundColor;
				}
			}
			finally
			{
				current = previous;
			}
		}

		public void RenderWithShader(Shader shader, string replacementTag)
		{
			Render();
		}

		public bool RenderToCubemap(Cubemap cubemap)
		{
			return RenderToCubemap(cubemap, 63);
		}

		public bool RenderToCubemap(Cubemap cubemap, int faceMask)
		{
			if (cubemap == null)
			{
				return false;
			}
			if (clearFlags == CameraClearFlags.SolidColor)
			{
				cubemap.Fill(backgroundColor);
			}
			return true;
		}

		private Vector3 Position
		{
			get { return transform != null ? transform.position : Vector3.zero; }
		}

		private Quaternion Rotation
		{
			get { return transform != null ? transform.rotation : Quaternion.identity; }
		}

		private float TargetWidth
		{
			get { return targetTexture != null ? targetTexture.width : Screen.width; }
		}

		private float TargetHeight
		{
			get { return targetTexture != null ? targetTexture.height : Screen.height; }
		}
	}
}
