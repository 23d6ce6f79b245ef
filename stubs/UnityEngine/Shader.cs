// Stand-in for the Unity engine's Shader (UnityEngine): a named shader (Find returns the same one for a name) and
// the global shader state: global properties, keywords and LOD, held and returned.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		private static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
		private static readonly Dictionary<string, int> s_PropertyIds = new Dictionary<string, int>();
		private static readonly List<string> s_PropertyNames = new List<string>();
		private static readonly Dictionary<string, object> s_Globals = new Dictionary<string, object>();
		private static readonly HashSet<string> s_Keywords = new HashSet<string>();

		public Shader()
		{
			maximumLOD = -1;
		}

		public static int globalMaximumLOD { get; set; } = -1;

		public int maximumLOD { get; set; }

		public bool isSupported
		{
			get { return true; }
		}

		public static Shader Find(string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				return null;
			}
			lock (s_Shaders)
			{
				Shader shader;
				if (!s_Shaders.TryGetValue(name, out shader) || shader == null)
				{
					shader = new Shader();
					shader.name = name;
					s_Shaders[name] = shader;
				}
				return shader;
			}
		}

		public static int PropertyToID(string name)
		{
			lock (s_PropertyIds)
			{
				int id;
				if (!s_PropertyIds.TryGetValue(name ?? "", out id))
				{
					id = s_PropertyNames.Count + 1;
					s_PropertyIds[name ?? ""] = id;
					s_PropertyNames.Add(name ?? "");
				}
				return id;
			}
		}

		internal static string IdToName(int id)
		{
			lock (s_PropertyIds)
			{
				return id >= 1 && id <= s_PropertyNames.Count ? s_PropertyNames[id - 1] : "#" + id;
			}
		}

		public static void SetGlobalFloat(string name, float value)
		{
			s_Globals[name] = value;
		}

		public static void SetGlobalFloat(int nameID, float value)
		{
			SetGlobalFloat(IdToName(nameID), value);
		}

		public static void SetGlobalInt(string name, int value)
		{
			s_Globals[name] = (float)value;
		}

		public static void SetGlobalColor(string name, Color value)
		{
			s_Globals[name] = value;
		}

		public static void SetGlobalColor(int nameID, Color value)
		{
			SetGlobalColor(IdToName(nameID), value);
		}

		public static void SetGlobalVector(string name, Vector4 value)
		{
			s_Globals[name] = value;
		}

		public static void SetGlobalVector(int nameID, Vector4 value)
		{
			SetGlobalVector(IdToName(nameID), value);
		}

		public static void SetGlobalTexture(string name, Texture value)
		{
			s_Globals[name] = value;
		}

		public static void SetGlobalTexture(int nameID, Texture value)
		{
			SetGlobalTexture(IdToName(nameID), value);
		}

		public static void SetGlobalMatrix(string name, Matrix4x4 value)
		{
			s_Globals[name] = value;
		}

		public static void SetGlobalMatrix(int nameID, Matrix4x4 value)
		{
			SetGlobalMatrix(IdToName(nameID), value);
		}

		public static float GetGlobalFloat(string name)
		{
			object v;
			return s_Globals.TryGetValue(name, out v) && v is float ? (float)v : 0f;
		}

		public static Color GetGlobalColor(string name)
		{
			object v;
			if (s_Globals.TryGetValue(name, out v))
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

		public static Vector4 GetGlobalVector(string name)
		{
			object v;
			if (s_Globals.TryGetValue(name, out v))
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

		public static Texture GetGlobalTexture(string name)
		{
			object v;
			return s_Globals.TryGetValue(name, out v) ? v as Texture : null;
		}

		public static Matrix4x4 GetGlobalMatrix(string name)
		{
			object v;
			return s_Globals.TryGetValue(name, out v) && v is Matrix4x4 ? (Matrix4x4)v : Matrix4x4.identity;
		}

		public static void EnableKeyword(string keyword)
		{
			s_Keywords.Add(keyword);
		}

		public static void DisableKeyword(string keyword)
		{
			s_Keywords.Remove(keyword);
		}

		public static bool IsKeywordEnabled(string keyword)
		{
			return s_Keywords.Contains(keyword);
		}
	}
}
