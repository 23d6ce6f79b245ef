// Stand-in for the Unity engine's PlayerPrefs (UnityEngine): keys kept in memory, read from and saved
// to <persistentDataPath>/PlayerPrefs.json ({"key": 1, "other": 0.5, "name": "text"}).
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		private const string FileName = "PlayerPrefs.json";

		private static Dictionary<string, object> s_Values;

		private static Dictionary<string, object> Values
		{
			get
			{
				if (s_Values == null)
				{
					s_Values = new Dictionary<string, object>();
					Load();
				}
				return s_Values;
			}
		}

		private static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, FileName); }
		}

		private static void Load()
		{
			string path = FilePath;
			if (!File.Exists(path))
			{
				return;
			}
			try
			{
				JObject o = JObject.Parse(File.ReadAllText(path));
				foreach (KeyValuePair<string, JToken> p in o)
				{
					switch (p.Value.Type)
					{
						case JTokenType.Integer:
							s_Values[p.Key] = p.Value.Value<int>();
							break;
						case JTokenType.Float:
							s_Values[p.Key] = p.Value.Value<float>();
							break;
						case JTokenType.String:
							s_Values[p.Key] = p.Value.Value<string>();
							break;
					}
				}
			}
			catch (Exception e)
			{
				Debug.LogWarning("PlayerPrefs: could not read " + path + ": " + e.Message);
			}
		}

		public static void Save()
		{
			JObject o = new JObject();
			foreach (KeyValuePair<string, object> p in Values)
			{
				if (p.Value is float)
				{
					o[p.Key] = new JValue((double)(float)p.Value);
				}
				else
				{
					o[p.Key] = JToken.FromObject(p.Value);
				}
			}
			// Everything goes into one JSON text file, unlike Unity, which keeps PlayerPrefs in
			// the registry on Windows and in each platform's own preferences store elsewhere.
			File.WriteAllText(FilePath, o.ToString(Formatting.Indented));
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = value;
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Values[key] = value ?? "";
		}

		public static string GetString(string key, string defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}

		public static bool HasKey(string key)
		{
			return Values.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			Values.Remove(key);
		}
	}
}
