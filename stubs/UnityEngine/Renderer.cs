// Stand-in for the Unity engine's Renderer (UnityEngine): draws nothing, holds what is set. Reading .material or
// .materials gives this renderer its own copies of its shared materials (named "<name> (Instance)"), as the engine
// does; .sharedMaterial(s) are the assets as they are. bounds are the mesh bounds in world space.
namespace UnityEngine
{
	public class Renderer : Component
	{
		private Material[] m_Materials = new Material[0];
		private bool m_Enabled = true;
		private MaterialPropertyBlock m_PropertyBlock = new MaterialPropertyBlock();

		public Renderer()
		{
			lightmapIndex = -1;
			lightmapScaleOffset = new Vector4(1f, 1f, 0f, 0f);
			useLightProbes = false;
		}

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		// Not really tested for visibility: an enabled renderer on an active object counts as seen.
		public bool isVisible
		{
			get { return m_Enabled && gameObject != null && gameObject.activeInHierarchy; }
		}

		// Per-renderer material values over the shared materials'.
		public void GetPropertyBlock(MaterialPropertyBlock properties)
		{
			properties.CopyFrom(m_PropertyBlock);
		}

		public void SetPropertyBlock(MaterialPropertyBlock properties)
		{
			m_PropertyBlock = new MaterialPropertyBlock();
			m_PropertyBlock.CopyFrom(properties);
		}

		public Material sharedMaterial
		{
			get { return Mats.Length > 0 ? Mats[0] : null; }
			set
			{
				if (Mats.Length == 0)
				{
					m_Materials = new Material[1];
				}
				m_Materials[0] = value;
			}
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])Mats.Clone(); }
			set { m_Materials = value != null ? (Material[])value.Clone() : new Material[0]; }
		}

		public Material material
		{
			get
			{
				if (Mats.Length == 0)
				{
					return null;
				}
				MakeInstance(0);
				return m_Materials[0];
			}
			set
			{
				sharedMaterial = value;
				Own(value);
			}
		}

		public Material[] materials
		{
			get
			{
				for (int i = 0; i < Mats.Length; i++)
				{
					MakeInstance(i);
				}
				return (Material[])m_Materials.Clone();
			}
			set
			{
				sharedMaterials = value;
				if (value != null)
				{
					foreach (Material m in value)
					{
						Own(m);
					}
				}
			}
		}

		public Bounds bounds
		{
			get
			{
				Mesh mesh = RenderedMesh;
				Transform t = transform;
				if (mesh == null)
				{
					return new Bounds(t != null ? t.position : Vector3.zero, Vector3.zero);
				}
				return WorldBounds(t, mesh.bounds);
			}
		}

		public int lightmapIndex { get; set; }

		public Vector4 lightmapScaleOffset { get; set; }

		public bool useLightProbes { get; set; }

		public Transform probeAnchor { get; set; }

		public Rendering.ReflectionProbeUsage reflectionProbeUsage { get; set; }

		// Set by StaticBatchingUtility.Combine.
		public bool isPartOfStaticBatch { get; internal set; }

		// The mesh whose bounds this renderer covers: the MeshFilter's, or the skinned mesh.
		internal virtual Mesh RenderedMesh
		{
			get
			{
				MeshFilter filter = gameObject != null ? gameObject.GetComponent<MeshFilter>() : null;
				return filter != null ? filter.sharedMesh : null;
			}
		}

		// The world-space box around a local-space box seen through a transform (its eight corners).
		internal static Bounds WorldBounds(Transform t, Bounds local)
		{
			if (t == null)
			{
				return local;
			}
			Vector3 c = local.center;
			Vector3 e = local.extents;
			Bounds result = new Bounds(t.TransformPoint(c), Vector3.zero);
			for (int i = 0; i < 8; i++)
			{
				Vector3 corner = new Vector3(
					c.x + ((i & 1) != 0 ? e.x : -e.x),
					c.y + ((i & 2) != 0 ? e.y : -e.y),
					c.z + ((i & 4) != 0 ? e.z : -e.z));
				result.Encapsulate(t.TransformPoint(corner));
			}
			return result;
		}

		private Material[] Mats
		{
			get
			{
				if (m_Materials == null)
				{
					m_Materials = new Material[0];
				}
				return m_Materials;
			}
		}

		// A material this renderer made, or was given through .material/.materials, is not copied again.
		private void Own(Material m)
		{
			if (!ReferenceEquals(m, null))
			{
				m.m_OwnerRenderer = this;
			}
		}

		private void MakeInstance(int index)
		{
			Material shared = m_Materials[index];
			if (shared == null)
			{
				return;
			}
			if (ReferenceEquals(shared.m_OwnerRenderer, this))
			{
				return;
			}
			Material copy = new Material(shared);
			copy.name = shared.name + " (Instance)";
			copy.m_OwnerRenderer = this;
			m_Materials[index] = copy;
		}
	}
}
