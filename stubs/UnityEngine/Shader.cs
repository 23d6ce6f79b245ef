// Stand-in for the Unity engine's Shader (UnityEngine): a named shader (Find returns the same one for a name) and
// the global shader state: global properties, keywords and LOD, held and returned.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		private static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
		private static readonly Dictionary<string, object> s_Globals = new Dictionary<string, object>();
		private static readonly HashSet<string> s_Keywords = new HashSet<string>();

		public static int globalMaximumLOD { get; set; } = -1;

		public static Shader Find(string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				return null;
			}
			lock (s_Shaders)
			{
				Shader shader;
				// An unknown name gives a new Shader stored under that name in this stub, so Find
				// never returns null for a non-empty name; Unity returns null when no shader of
				// that name exists.
				if (!s_Shaders.TryGetValue(name, out shader) || shader == null)
				{
					shader = new Shader();
					shader.name = name;
					s_Shaders[name] = shader;
				}
				return shader;
			}
		}

		public static void SetGlobalFloat(string name, float value)
		{
			s_Globals[name] = value;
		}

		public static void SetGlobalColor(string name, Color value)
		{
			s_Globals[name] = value;
		}

		public static void SetGlobalVector(string name, Vector4 value)
		{
			s_Globals[name] = value;
		}

		public static void SetGlobalTexture(string name, Texture value)
		{
			s_Globals[name] = value;
		}

		public static void SetGlobalMatrix(string name, Matrix4x4 value)
		{
			s_Globals[name] = value;
		}

		public static float GetGlobalFloat(string name)
		{
			object v;
			return s_Globals.TryGetValue(name, out v) && v is float ? (float)v : 0f;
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
	}
}
