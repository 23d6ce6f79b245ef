// Stand-in for the Unity engine's Material (UnityEngine): a shader and a bag of named properties (floats, colours,
// vectors, textures, matrices, texture offsets/scales) and keywords, held and returned. HasProperty is true once a
// property has a value. new Material(Material) copies everything.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		private PropertyBag m_Bag;
		// The material the bag belongs to: a copy made field by field (Instantiate) shares the bag at first,
		// and takes its own copy on first use.
		private Material m_BagOwner;
		private int m_RenderQueue = -1;
		// The renderer that made this material as its own instance (see Renderer.material).
		internal Renderer m_OwnerRenderer;

		public Material()
		{
		}

		public Material(Shader shader)
		{
			this.shader = shader;
		}

		public Material(Material source)
		{
			if (source != null)
			{
				shader = source.shader;
				name = source.name;
				m_RenderQueue = source.m_RenderQueue;
				CopyPropertiesFromMaterial(source);
			}
		}

		public Shader shader { get; set; }

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		public Vector2 mainTextureOffset
		{
			get { return GetTextureOffset("_MainTex"); }
			set { SetTextureOffset("_MainTex", value); }
		}

		// -1 (the default) means the shader's queue, read as Geometry (2000).
		public int renderQueue
		{
			get { return m_RenderQueue >= 0 ? m_RenderQueue : 2000; }
			set { m_RenderQueue = value; }
		}

		private PropertyBag Bag
		{
			get
			{
				if (m_Bag == null)
				{
					m_Bag = new PropertyBag();
					m_BagOwner = this;
				}
				else if (!ReferenceEquals(m_BagOwner, this))
				{
					m_Bag = m_Bag.Copy();
					m_BagOwner = this;
				}
				return m_Bag;
			}
		}

		public bool HasProperty(string propertyName)
		{
			// Here a property counts only once a value, offset or scale has been set on this
			// material; Unity's HasProperty instead asks whether the shader declares the property,
			// whether set or not.
			PropertyBag b = Bag;
			return propertyName != null && (b.values.ContainsKey(propertyName) || b.offsets.ContainsKey(propertyName) || b.scales.ContainsKey(propertyName));
		}

		public void SetFloat(string name, float value)
		{
			Bag.values[name] = value;
		}

		public float GetFloat(string name)
		{
			object v;
			if (Bag.values.TryGetValue(name, out v))
			{
				if (v is float)
				{
					return (float)v;
				}
				if (v is int)
				{
					return (int)v;
				}
			}
			return 0f;
		}

		public void SetInt(string name, int value)
		{
			SetFloat(name, value);
		}

		public void SetColor(string name, Color value)
		{
			Bag.values[name] = value;
		}

		public Color GetColor(string name)
		{
			object v;
			if (Bag.values.TryGetValue(name, out v))
			{
				if (v is Color)
				{
					return (Color)v;
				}
				if (v is Vector4)
				{
					return (Vector4)v;
				}
			}
			return new Color(0f, 0f, 0f, 0f);
		}

		public void SetVector(string name, Vector4 value)
		{
			Bag.values[name] = value;
		}

		public Vector4 GetVector(string name)
		{
			object v;
			if (Bag.values.TryGetValue(name, out v))
			{
				if (v is Vector4)
				{
					return (Vector4)v;
				}
				if (v is Color)
				{
					return (Color)v;
				}
			}
			return Vector4.zero;
		}

		public void SetTexture(string name, Texture value)
		{
			Bag.values[name] = value;
		}

		public Texture GetTexture(string name)
		{
			object v;
			return Bag.values.TryGetValue(name, out v) ? v as Texture : null;
		}

		public void SetMatrix(string name, Matrix4x4 value)
		{
			Bag.values[name] = value;
		}

		public Matrix4x4 GetMatrix(string name)
		{
			object v;
			return Bag.values.TryGetValue(name, out v) && v is Matrix4x4 ? (Matrix4x4)v : Matrix4x4.identity;
		}

		public void SetTextureOffset(string name, Vector2 offset)
		{
			Bag.offsets[name] = offset;
		}

		public Vector2 GetTextureOffset(string name)
		{
			Vector2 v;
			return Bag.offsets.TryGetValue(name, out v) ? v : Vector2.zero;
		}

		public void SetTextureScale(string name, Vector2 scale)
		{
			Bag.scales[name] = scale;
		}

		public Vector2 GetTextureScale(string name)
		{
			Vector2 v;
			return Bag.scales.TryGetValue(name, out v) ? v : Vector2.one;
		}

		public void EnableKeyword(string keyword)
		{
			Bag.keywords.Add(keyword);
		}

		public void DisableKeyword(string keyword)
		{
			Bag.keywords.Remove(keyword);
		}

		public bool IsKeywordEnabled(string keyword)
		{
			return Bag.keywords.Contains(keyword);
		}

		public bool SetPass(int pass)
		{
			return true;
		}

		public void CopyPropertiesFromMaterial(Material mat)
		{
			if (mat == null)
			{
				return;
			}
			m_Bag = mat.Bag.Copy();
			m_BagOwner = this;
		}

		private class PropertyBag
		{
			public Dictionary<string, object> values = new Dictionary<string, object>();
			public Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
			public Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();
			public HashSet<string> keywords = new HashSet<string>();

			public PropertyBag Copy()
			{
				PropertyBag b = new PropertyBag();
				b.values = new Dictionary<string, object>(values);
				b.offsets = new Dictionary<string, Vector2>(offsets);
				b.scales = new Dictionary<string, Vector2>(scales);
				b.keywords = new HashSet<string>(keywords);
				return b;
			}
		}
	}
}
