// Stand-in for the Unity engine's Resources (UnityEngine): loads assets from <base dir>/Resources/
// (src/Resources is copied there by the build).
// Loaded assets are cached per path; they are assets, not scene objects: no messages run on a loaded
// prefab and FindObjectOfType does not see it; Instantiate makes the scene copy.
//
// FILE FORMATS. A path is looked up without extension (case-insensitive where the exact case is not
// there; a trailing '/' is dropped). Where several files share the name, .json wins, then text files.
//
// 1. Text: <path>.txt .bytes .json .csv .tsv .xml asked as TextAsset (or untyped, for files other than
//    the JSON kinds below) -> TextAsset (text and bytes; a UTF-8 BOM is dropped from text).
//
// 2. ScriptableObject: <path>.json asked as a ScriptableObject type, or untyped with a "$type" key
//    naming the type (full or simple name, e.g. "$type": "SoundValues"):
//        { "$type": "SoundValues", "name": "soundValues", "volume": 0.5, "clips": ["Sounds/a", "Sounds/b"],
//          "kind": "Loud", "entries": [ { "id": 1, "label": "x" } ] }
//    Keys fill serialized fields: public fields and [SerializeField] private ones (old names of
//    [FormerlySerializedAs] too; exact case first, then any case); a key with no such field sets a
//    public settable property of that name. Values: numbers, strings, booleans; enums by name
//    ("A, B" for flags) or number; arrays for T[] and List<T>; objects for [Serializable] classes and
//    structs (a "$type" key picks a concrete subclass of an abstract element type); Vector2/3/4,
//    Quaternion, Color, Color32, Rect as arrays ([x,y,z], [r,g,b,a], [x,y,w,h]; a Quaternion given as
//    3 numbers is Euler angles) or as objects {"x":..}. A string for a field of a UnityEngine.Object
//    type is a Resources path loaded with the field's type; an object there (with "$type") makes an
//    inline ScriptableObject or asset. ISerializationCallbackReceiver.OnAfterDeserialize is called
//    after filling; the ScriptableObject then gets Awake and OnEnable.
//
// 3. Prefab: <path>.json asked as GameObject or a Component type, or untyped with a top-level
//    "components" or "children" key (or "$type": "GameObject"):
//        { "name": "Chest", "active": true, "tag": "Untagged", "layer": 0, "isStatic": false,
//          "position": [0,0,0], "rotation": [0,90,0], "scale": [1,1,1],
//          "components": [ { "type": "ChestController", "enabled": true, "fields": { "speed": 2,
//                             "lid": "./Lid", "lidRenderer": "./Lid", "icon": "ui/textures/chest" } },
//                          "BoxCollider" ],
//          "children": [ { "name": "Lid", "position": [0,1,0], "components": ["MeshRenderer"] } ] }
//    position/rotation (Euler degrees, or 4 numbers for a quaternion)/scale are local values. A
//    component is an object with "type" (full or simple class name), optional "enabled" and "fields"
//    (filled as in 2), or just the type name. In "fields", "." or a string starting with "./" is a path
//    inside the prefab from its root ("./Lid/Hinge"): the GameObject, Transform, or the component of
//    the field's type found there (added there if missing). Other strings for Object-typed fields are
//    Resources paths. Serialized fields of the game's own components (public or [SerializeField], not
//    [HideInInspector]) that the file leaves out (no key at all) and that are still null get a
//    blank placeholder, as missing art does: a GameObject, Transform or engine/library component
//    field (Renderer, Animation, UILabel, ...) gets a new child named after the field carrying that
//    component; a texture/material/mesh/clip/sound field gets a blank asset named after the field.
//    Fields of the game's own component types are left null (a script the prefab does not hold),
//    and so are UICamera, UIRoot and AudioListener fields (they register themselves globally).
//    Write "field": null to keep a field null.
//
// 4. No file:
//    - asked as GameObject or a Component type: a blank GameObject named after the path's last part,
//      carrying the component of that name where a Component type of that name exists in the loaded
//      assemblies (the game's first), and the asked component; its missing references get
//      placeholders as in 3. It logs the path: a warning where the placeholder carries the
//      game's own component (a view, character or data), a plain line for art.
//    - asked as a ScriptableObject type or as TextAsset: null (as the engine does).
//    - asked as another asset type (Texture, Texture2D, Material, Mesh, AudioClip, AnimationClip,
//      Shader, Font, ...): a blank instance named after the last part (a type with a "<Name>2D"
//      subclass gives that, Texture -> Texture2D; an abstract one its first concrete stand-in).
//    - untyped: by the last part of the path: a Component type of that name -> blank GameObject as
//      above; a ScriptableObject type of that name -> null. Else by the folders: one named "data",
//      ending in "data", or "text" -> null; containing "texture" -> blank Texture2D, "material" ->
//      blank Material, "sound"/"audio"/"music" -> blank AudioClip; anything else -> blank GameObject.
//      A file with a "$type" key decides any of these precisely.
//    Image files (.png .jpg .tga .psd ...) give a Texture2D (a PNG decoded by Texture2D.LoadImage,
//    others blank), sound files (.wav .ogg .mp3) a blank AudioClip, when asked untyped or as such.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine.Serialization;

namespace UnityEngine
{
	public static class Resources
	{
		private static readonly string[] TextExtensions = { ".txt", ".bytes", ".json", ".csv", ".tsv", ".xml" };
		private static readonly string[] ImageExtensions = { ".png", ".jpg", ".jpeg", ".tga", ".psd", ".gif", ".bmp", ".exr" };
		private static readonly string[] SoundExtensions = { ".wav", ".ogg", ".mp3", ".aif", ".aiff" };
		private static readonly HashSet<string> NoPlaceholderTypes = new HashSet<string> { "UICamera", "UIRoot", "AudioListener" };

		private static string s_RootPath;
		private static readonly Dictionary<string, List<Object>> s_Cache = new Dictionary<string, List<Object>>(StringComparer.OrdinalIgnoreCase);
		private static Dictionary<string, List<Type>> s_TypesByName;
		private static int s_IndexedAssemblies;
		private static readonly Dictionary<Type, Type> s_Concrete = new Dictionary<Type, Type>();

		internal static string RootPath
		{
			get { return s_RootPath ?? Path.Combine(AppContext.BaseDirectory, "Resources"); }
			set { s_RootPath = string.IsNullOrEmpty(value) ? null : Path.GetFullPath(value); }
		}

		// ---- public API ----

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (path == null)
			{
				return null;
			}
			Type type = systemTypeInstance ?? typeof(Object);
			string norm = Normalize(path);
			List<Object> cached;
			if (s_Cache.TryGetValue(norm, out cached))
			{
				foreach (Object o in cached)
				{
					if (!Object.IsNullOrDestroyed(o) && Matches(o, type))
					{
						return Result(o, type);
					}
				}
				foreach (Object o in cached)
				{
					if (!Object.IsNullOrDestroyed(o) && o is GameObject && WantsGameObject(type))
					{
						return Result(o, type);
					}
				}
			}
			Object loaded;
			try
			{
				loaded = LoadFresh(norm, type);
			}
			catch (Exception e)
			{
				Debug.LogError("Resources.Load(\"" + path + "\") failed: " + e.Message);
				Debug.LogException(e);
				return null;
			}
			if (loaded == null)
			{
				return null;
			}
			Remember(norm, loaded);
			return Result(loaded, type);
		}

		public static ResourceRequest LoadAsync(string path)
		{
			return LoadAsync(path, typeof(Object));
		}

		public static ResourceRequest LoadAsync(string path, Type type)
		{
			ResourceRequest r = new ResourceRequest();
			r.m_Asset = Load(path, type);
			r.m_Progress = 0.5f;
			EngineHost.AddRequest(r);
			return r;
		}

		// Assets are kept while the cache holds them; the operation is done at once.
		public static AsyncOperation UnloadUnusedAssets()
		{
			AsyncOperation op = new AsyncOperation();
			op.SetDone();
			return op;
		}

		public static void UnloadAsset(Object assetToUnload)
		{
			if (assetToUnload is GameObject || assetToUnload is Component)
			{
				Debug.LogError("UnloadAsset may only be used on individual assets and can not be used on GameObject's / Components or AssetBundles");
				return;
			}
			Forget(assetToUnload);
		}

		public static Object[] FindObjectsOfTypeAll(Type type)
		{
			List<Object> list = new List<Object>();
			HashSet<Object> seen = new HashSet<Object>(ReferenceEqualityComparer.Instance);
			foreach (Object o in EngineHost.FindSceneObjects(type, true))
			{
				if (seen.Add(o))
				{
					list.Add(o);
				}
			}
			foreach (List<Object> entries in s_Cache.Values)
			{
				foreach (Object o in entries)
				{
					if (Object.IsNullOrDestroyed(o))
					{
						continue;
					}
					GameObject go = o as GameObject;
					if (go != null)
					{
						CollectAsset(go, type, list, seen);
					}
					else if (type.IsInstanceOfType(o) && seen.Add(o))
					{
						list.Add(o);
					}
				}
			}
			return Object.ToTypedArray(list, type);
		}

		public static T[] FindObjectsOfTypeAll<T>() where T : Object
		{
			List<T> list = new List<T>();
			foreach (Object o in FindObjectsOfTypeAll(typeof(T)))
			{
				list.Add((T)o);
			}
			return list.ToArray();
		}

		private static void CollectAsset(GameObject go, Type type, List<Object> list, HashSet<Object> seen)
		{
			if (type.IsInstanceOfType(go) && seen.Add(go))
			{
				list.Add(go);
			}
			foreach (Component c in go.m_Components)
			{
				if (!c.m_Destroyed && type.IsInstanceOfType(c) && seen.Add(c))
				{
					list.Add(c);
				}
			}
			foreach (Transform child in go.transform.children)
			{
				CollectAsset(child.gameObject, type, list, seen);
			}
		}

		internal static void Forget(Object obj)
		{
			foreach (List<Object> entries in s_Cache.Values)
			{
				entries.Remove(obj);
			}
		}

		private static void Remember(string norm, Object o)
		{
			List<Object> list;
			if (!s_Cache.TryGetValue(norm, out list))
			{
				list = new List<Object>();
				s_Cache[norm] = list;
			}
			if (!list.Contains(o))
			{
				list.Add(o);
			}
		}

		private static bool Matches(Object o, Type type)
		{
			if (type.IsInstanceOfType(o))
			{
				return true;
			}
			GameObject go = o as GameObject;
			return go != null && IsComponentType(type) && go.GetComponent(type) != null;
		}

		private static Object Result(Object o, Type type)
		{
			GameObject go = o as GameObject;
			if (go != null && IsComponentType(type))
			{
				return go.GetComponent(type);
			}
			return type.IsInstanceOfType(o) ? o : null;
		}

		private static bool IsComponentType(Type t)
		{
			return typeof(Component).IsAssignableFrom(t) || (t.IsInterface && t != typeof(ISerializationCallbackReceiver));
		}

		private static bool WantsGameObject(Type t)
		{
			return t == typeof(GameObject) || IsComponentType(t);
		}

		// ---- files ----

		private static string Normalize(string path)
		{
			string p = path.Replace('\\', '/').Trim();
			while (p.Contains("//"))
			{
				p = p.Replace("//", "/");
			}
			return p.Trim('/');
		}

		private static string LastPart(string norm)
		{
			int i = norm.LastIndexOf('/');
			return i < 0 ? norm : norm.Substring(i + 1);
		}

		private static string FindDirectory(string norm)
		{
			string dir = RootPath;
			if (!Directory.Exists(dir))
			{
				return null;
			}
			if (norm.Length == 0)
			{
				return dir;
			}
			foreach (string part in norm.Split('/'))
			{
				dir = ChildDirectory(dir, part);
				if (dir == null)
				{
					return null;
				}
			}
			return dir;
		}

		private static string ChildDirectory(string dir, string part)
		{
			string exact = Path.Combine(dir, part);
			if (Directory.Exists(exact))
			{
				return exact;
			}
			foreach (string d in Directory.GetDirectories(dir))
			{
				if (string.Equals(Path.GetFileName(d), part, StringComparison.OrdinalIgnoreCase))
				{
					return d;
				}
			}
			return null;
		}

		private static string FindFile(string norm, out string extension)
		{
			extension = null;
			if (norm.Length == 0)
			{
				return null;
			}
			int slash = norm.LastIndexOf('/');
			string dir = slash < 0 ? FindDirectory("") : FindDirectory(norm.Substring(0, slash));
			if (dir == null)
			{
				return null;
			}
			string name = slash < 0 ? norm : norm.Substring(slash + 1);
			string best = null;
			int bestRank = int.MaxValue;
			foreach (string f in Directory.GetFiles(dir))
			{
				string ext = Path.GetExtension(f).ToLowerInvariant();
				if (ext == ".meta")
				{
					continue;
				}
				string baseName = Path.GetFileNameWithoutExtension(f);
				int rank;
				if (baseName == name)
				{
					rank = 0;
				}
				else if (string.Equals(baseName, name, StringComparison.OrdinalIgnoreCase))
				{
					rank = 10;
				}
				else
				{
					continue;
				}
				rank += ext == ".json" ? 0 : Array.IndexOf(TextExtensions, ext) >= 0 ? 1 : 2;
				if (rank < bestRank)
				{
					bestRank = rank;
					best = f;
				}
			}
			if (best != null)
			{
				extension = Path.GetExtension(best).ToLowerInvariant();
			}
			return best;
		}

		// ---- loading ----

		private static Object LoadFresh(string norm, Type type)
		{
			string ext;
			if (FindFile(norm, out ext) != null)
			{
				Object existing = LoadExisting(norm, type);
				if (existing != null || ext == ".json" || Array.IndexOf(TextExtensions, ext) >= 0 && type == typeof(TextAsset))
				{
					return existing;
				}
			}
			return Missing(norm, type);
		}

		// What a file at the path gives, or null when there is no file or it is not of that type.
		private static Object LoadExisting(string norm, Type type)
		{
			string ext;
			string file = FindFile(norm, out ext);
			if (file == null)
			{
				return null;
			}
			string name = LastPart(norm);
			bool isText = Array.IndexOf(TextExtensions, ext) >= 0;
			if (type == typeof(TextAsset))
			{
				return new TextAsset(File.ReadAllBytes(file), name);
			}
			if (ext == ".json")
			{
				JToken root;
				try
				{
					root = JToken.Parse(File.ReadAllText(file));
				}
				catch (JsonException e)
				{
					if (type == typeof(Object))
					{
						return new TextAsset(File.ReadAllBytes(file), name);
					}
					Debug.LogError("Resources: " + file + " is not valid JSON: " + e.Message);
					return null;
				}
				JObject obj = root as JObject;
				if (obj == null)
				{
					return type == typeof(Object) ? new TextAsset(File.ReadAllBytes(file), name) : null;
				}
				Type declared = null;
				string typeName = (string)obj["$type"];
				if (typeName != null)
				{
					declared = ResolveType(typeName);
					if (declared == null)
					{
						Debug.LogError("Resources: " + file + " names an unknown type " + typeName);
						return null;
					}
				}
				bool prefab = declared == typeof(GameObject) || (declared == null && (obj["components"] != null || obj["children"] != null));
				if (prefab || (declared == null && WantsGameObject(type)))
				{
					if (!WantsGameObject(type) && type != typeof(Object))
					{
						return null;
					}
					return BuildPrefab(obj, norm);
				}
				if (declared == null)
				{
					if (type == typeof(Object))
					{
						return new TextAsset(File.ReadAllBytes(file), name);
					}
					declared = type;
				}
				if (!type.IsAssignableFrom(declared) || declared.IsAbstract || !typeof(Object).IsAssignableFrom(declared)
					|| typeof(Component).IsAssignableFrom(declared) || declared == typeof(TextAsset))
				{
					return null;
				}
				return LoadAssetFromJson(obj, declared, name, norm);
			}
			if (isText)
			{
				return type == typeof(Object) ? new TextAsset(File.ReadAllBytes(file), name) : null;
			}
			Type art = null;
			if (Array.IndexOf(ImageExtensions, ext) >= 0)
			{
				art = EngineType("Texture2D");
			}
			else if (Array.IndexOf(SoundExtensions, ext) >= 0)
			{
				art = EngineType("AudioClip");
			}
			if (type == typeof(Object))
			{
				return art != null ? ArtFromFile(art, file, name) : new TextAsset(File.ReadAllBytes(file), name);
			}
			if (IsPlainAssetType(type))
			{
				if (art != null && type.IsAssignableFrom(art))
				{
					return ArtFromFile(art, file, name);
				}
				return CreateBlank(type, name) as Object;
			}
			return null;
		}

		// An image file gives a Texture2D with its pixels where the stand-in can decode it
		// (Texture2D.LoadImage); other art files give blank assets.
		private static Object ArtFromFile(Type art, string file, string name)
		{
			Object asset = CreateBlank(art, name) as Object;
			MethodInfo loadImage = art.GetMethod("LoadImage", new[] { typeof(byte[]) });
			if (asset != null && loadImage != null && loadImage.ReturnType == typeof(bool))
			{
				try
				{
					if (!(bool)loadImage.Invoke(asset, new object[] { File.ReadAllBytes(file) }))
					{
						Debug.LogWarning("Resources: " + file + " could not be decoded; the texture stays blank.");
					}
				}
				catch (TargetInvocationException e)
				{
					Debug.LogWarning("Resources: " + file + " could not be decoded: " + (e.InnerException ?? e).Message);
				}
				asset.name = name;
			}
			return asset;
		}

		private static Object LoadAssetFromJson(JObject obj, Type type, string name, string norm)
		{
			Object asset;
			if (typeof(ScriptableObject).IsAssignableFrom(type))
			{
				asset = (ScriptableObject)Activator.CreateInstance(type, true);
				Object.SerializedFields.ApplyDefaults(asset);
			}
			else
			{
				asset = CreateBlank(type, name) as Object;
				if (asset == null)
				{
					return null;
				}
			}
			asset.name = name;
			Remember(norm, asset);
			Filler.Fill(asset, obj, null);
			if (asset is ScriptableObject)
			{
				EngineHost.SendMessageTo(asset, "Awake");
				EngineHost.SendMessageTo(asset, "OnEnable");
			}
			return asset;
		}

		internal static ScriptableObject InlineAsset(JObject obj, Type fieldType)
		{
			Type t = fieldType;
			string typeName = (string)obj["$type"];
			if (typeName != null)
			{
				Type declared = ResolveType(typeName);
				if (declared != null && fieldType.IsAssignableFrom(declared))
				{
					t = declared;
				}
			}
			if (!typeof(ScriptableObject).IsAssignableFrom(t) || t.IsAbstract)
			{
				return null;
			}
			ScriptableObject so = (ScriptableObject)Activator.CreateInstance(t, true);
			Object.SerializedFields.ApplyDefaults(so);
			so.name = (string)obj["name"] ?? t.Name;
			Filler.Fill(so, obj, null);
			EngineHost.SendMessageTo(so, "Awake");
			EngineHost.SendMessageTo(so, "OnEnable");
			return so;
		}

		private static bool IsPlainAssetType(Type t)
		{
			return typeof(Object).IsAssignableFrom(t) && t != typeof(Object) && !typeof(Component).IsAssignableFrom(t)
				&& t != typeof(GameObject) && !typeof(ScriptableObject).IsAssignableFrom(t) && t != typeof(TextAsset);
		}

		private static Object Missing(string norm, Type type)
		{
			string name = LastPart(norm);
			if (type == typeof(TextAsset) || typeof(ScriptableObject).IsAssignableFrom(type))
			{
				return null;
			}
			if (WantsGameObject(type))
			{
				return BlankPrefab(norm, IsComponentType(type) && !type.IsInterface ? type : null);
			}
			if (type != typeof(Object))
			{
				Type concrete = ConcreteOf(type);
				return concrete != null ? CreateBlank(concrete, name) as Object : null;
			}
			Type named = FindTypeByName(name, typeof(Object));
			if (named != null && typeof(Component).IsAssignableFrom(named))
			{
				return BlankPrefab(norm, null);
			}
			if (named != null && typeof(ScriptableObject).IsAssignableFrom(named))
			{
				return null;
			}
			string[] parts = norm.Split('/');
			for (int i = 0; i < parts.Length - 1; i++)
			{
				string folder = parts[i].ToLowerInvariant();
				if (folder == "text" || folder.EndsWith("data"))
				{
					return null;
				}
				if (folder.Contains("texture"))
				{
					return CreateBlank(EngineType("Texture2D"), name) as Object;
				}
				if (folder.Contains("material"))
				{
					return CreateBlank(EngineType("Material"), name) as Object;
				}
				if (folder.Contains("sound") || folder.Contains("audio") || folder.Contains("music"))
				{
					return CreateBlank(EngineType("AudioClip"), name) as Object;
				}
			}
			return BlankPrefab(norm, null);
		}

		// Logs the path it stands in for: a warning where the placeholder carries the game's own
		// component (a view, character or data that should ship as a file), a plain line for art.
		private static GameObject BlankPrefab(string norm, Type asked)
		{
			string name = LastPart(norm);
			bool old = EngineHost.s_CreatingAsset;
			EngineHost.s_CreatingAsset = true;
			try
			{
				GameObject go = GameObject.CreateDetached(name);
				Type named = FindTypeByName(name, typeof(Component));
				List<Component> added = new List<Component>();
				foreach (Type t in new[] { named, asked })
				{
					if (t != null && !t.IsAbstract && t != typeof(Transform) && go.GetComponent(t) == null)
					{
						Component c = go.AddComponent(t);
						if (c != null)
						{
							added.Add(c);
						}
					}
				}
				foreach (Component c in added)
				{
					AddPlaceholders(c, null);
				}
				string message = "Resources: no prefab at \"" + norm + "\"; a blank placeholder stands in";
				if (added.Exists(c => !Object.Cloner.IsStandIn(c.GetType())))
				{
					Debug.LogWarning(message);
				}
				else
				{
					Debug.Log(message);
				}
				return go;
			}
			finally
			{
				EngineHost.s_CreatingAsset = old;
			}
		}

		// ---- prefabs ----

		private sealed class PendingFields
		{
			public Component component;
			public JObject fields;
		}

		private static GameObject BuildPrefab(JObject obj, string norm)
		{
			bool old = EngineHost.s_CreatingAsset;
			EngineHost.s_CreatingAsset = true;
			try
			{
				List<PendingFields> pending = new List<PendingFields>();
				GameObject root = BuildNode(obj, null, LastPart(norm), pending, norm);
				Remember(norm, root);
				foreach (PendingFields p in pending)
				{
					Filler.Fill(p.component, p.fields, root);
				}
				foreach (PendingFields p in pending)
				{
					AddPlaceholders(p.component, p.fields);
				}
				return root;
			}
			finally
			{
				EngineHost.s_CreatingAsset = old;
			}
		}

		private static GameObject BuildNode(JObject o, Transform parent, string defaultName, List<PendingFields> pending, string norm)
		{
			GameObject go = GameObject.CreateDetached((string)o["name"] ?? defaultName);
			if (parent != null)
			{
				go.transform.SetParentRaw(parent);
			}
			JToken tok;
			if ((tok = o["active"]) != null && tok.Type == JTokenType.Boolean)
			{
				go.m_ActiveSelf = (bool)tok;
			}
			if ((tok = o["tag"]) != null && tok.Type == JTokenType.String)
			{
				go.tag = (string)tok;
			}
			if ((tok = o["layer"]) != null && tok.Type == JTokenType.Integer)
			{
				go.layer = (int)tok;
			}
			if ((tok = o["isStatic"]) != null && tok.Type == JTokenType.Boolean)
			{
				go.isStatic = (bool)tok;
			}
			Transform t = go.transform;
			if ((tok = o["position"]) != null)
			{
				t.m_LocalPosition = (Vector3)Filler.Convert(tok, typeof(Vector3), null);
			}
			if ((tok = o["rotation"]) != null)
			{
				t.m_LocalRotation = (Quaternion)Filler.Convert(tok, typeof(Quaternion), null);
			}
			if ((tok = o["scale"]) != null)
			{
				t.m_LocalScale = (Vector3)Filler.Convert(tok, typeof(Vector3), null);
			}
			JArray comps = o["components"] as JArray;
			if (comps != null)
			{
				foreach (JToken ct in comps)
				{
					JObject co = ct as JObject;
					string typeName = co != null ? (string)co["type"] : ct.Type == JTokenType.String ? (string)ct : null;
					Type type = typeName != null ? ResolveType(typeName) : null;
					if (type == null || !typeof(Component).IsAssignableFrom(type))
					{
						Debug.LogWarning("Resources: prefab " + norm + " names an unknown component type " + typeName);
						continue;
					}
					Component c;
					if (type == typeof(Transform))
					{
						c = t;
					}
					else
					{
						c = go.GetComponent(type);
						if (c == null || c.GetType() != type || ClaimedAlready(pending, c))
						{
							c = go.AddComponent(type);
						}
					}
					if (c == null)
					{
						continue;
					}
					Behaviour b = c as Behaviour;
					if (co != null && b != null && (tok = co["enabled"]) != null && tok.Type == JTokenType.Boolean)
					{
						b.m_Enabled = (bool)tok;
					}
					PendingFields pf = new PendingFields();
					pf.component = c;
					pf.fields = co != null ? co["fields"] as JObject ?? new JObject() : new JObject();
					pending.Add(pf);
				}
			}
			JArray children = o["children"] as JArray;
			if (children != null)
			{
				foreach (JToken ch in children)
				{
					JObject cho = ch as JObject;
					if (cho != null)
					{
						BuildNode(cho, t, "GameObject", pending, norm);
					}
				}
			}
			return go;
		}

		private static bool ClaimedAlready(List<PendingFields> pending, Component c)
		{
			foreach (PendingFields p in pending)
			{
				if (ReferenceEquals(p.component, c))
				{
					return true;
				}
			}
			return false;
		}

		internal static Object ResolveInPrefab(GameObject root, string path, Type fieldType)
		{
			string rel = path == "." || path == "./" ? "" : path.Substring(2);
			Transform t = rel.Length == 0 ? root.transform : root.transform.Find(rel);
			if (t == null)
			{
				Debug.LogWarning("Resources: prefab " + root.name + " has no child at " + path);
				return null;
			}
			if (fieldType == typeof(GameObject) || fieldType == typeof(Object))
			{
				return t.gameObject;
			}
			if (fieldType == typeof(Transform))
			{
				return t;
			}
			if (typeof(Component).IsAssignableFrom(fieldType) || fieldType.IsInterface)
			{
				Component c = t.gameObject.GetComponent(fieldType);
				if (c == null && !fieldType.IsInterface)
				{
					Type concrete = ConcreteOf(fieldType);
					if (concrete != null)
					{
						c = t.gameObject.AddComponent(concrete);
					}
				}
				return c;
			}
			return null;
		}

		// Blank stand-ins for serialized references a prefab leaves out (see the format notes).
		private static void AddPlaceholders(Component c, JObject given)
		{
			for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				if (Object.Cloner.IsStandIn(t))
				{
					continue;
				}
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!Object.SerializedFields.IsSerialized(f) || f.IsDefined(typeof(HideInInspector), true))
					{
						continue;
					}
					if (given != null && Filler.FindKey(given, f) != null)
					{
						continue;
					}
					Type ft = f.FieldType;
					object current = f.GetValue(c);
					if (current != null && !(current is Object && (Object)current == null))
					{
						continue;
					}
					Object value = Placeholder(c, f.Name, ft);
					if (value != null)
					{
						f.SetValue(c, value);
					}
				}
			}
		}

		private static Object Placeholder(Component owner, string fieldName, Type ft)
		{
			bool componentField = typeof(Component).IsAssignableFrom(ft);
			if (ft == typeof(GameObject) || ft == typeof(Transform) || componentField)
			{
				Type concrete = null;
				if (componentField && ft != typeof(Transform))
				{
					if (!Object.Cloner.IsStandIn(ft) || NoPlaceholderTypes.Contains(ft.Name))
					{
						return null;
					}
					concrete = ConcreteOf(ft);
					if (concrete == null || NoPlaceholderTypes.Contains(concrete.Name))
					{
						return null;
					}
				}
				GameObject child = GameObject.CreateDetached(fieldName);
				child.transform.SetParentRaw(owner.transform);
				if (ft == typeof(GameObject))
				{
					return child;
				}
				if (ft == typeof(Transform))
				{
					return child.transform;
				}
				return child.AddComponent(concrete);
			}
			if (IsPlainAssetType(ft) && Object.Cloner.IsStandIn(ft))
			{
				Type concrete = ConcreteOf(ft);
				return concrete != null ? CreateBlank(concrete, fieldName) as Object : null;
			}
			return null;
		}

		// ---- types ----

		internal static Type EngineType(string name)
		{
			return typeof(Object).Assembly.GetType("UnityEngine." + name);
		}

		internal static Type ResolveType(string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				return null;
			}
			foreach (Assembly a in LoadedAssemblies())
			{
				Type t = a.GetType(name, false);
				if (t != null)
				{
					return t;
				}
			}
			return FindTypeByName(name, typeof(object));
		}

		// A type of that simple name deriving from baseType: the game's (global namespace first)
		// before the stand-ins'.
		private static Type FindTypeByName(string name, Type baseType)
		{
			IndexTypes();
			List<Type> list;
			if (!s_TypesByName.TryGetValue(name, out list))
			{
				return null;
			}
			Type best = null;
			int bestRank = int.MaxValue;
			foreach (Type t in list)
			{
				if (!baseType.IsAssignableFrom(t))
				{
					continue;
				}
				int rank = (Object.Cloner.IsStandIn(t) ? 2 : 0) + (t.Namespace == null ? 0 : 1);
				if (rank < bestRank)
				{
					bestRank = rank;
					best = t;
				}
			}
			return best;
		}

		// The engine's own load context first, so a host that loads a second copy of the game sees
		// that copy's types; then any other assembly of a name not seen yet.
		private static Assembly[] LoadedAssemblies()
		{
			var names = new HashSet<string>();
			var result = new List<Assembly>();
			foreach (Assembly a in AssemblyLoadContext.GetLoadContext(typeof(Object).Assembly).Assemblies.Concat(AppDomain.CurrentDomain.GetAssemblies()))
			{
				if (names.Add(a.GetName().Name))
				{
					result.Add(a);
				}
			}
			return result.ToArray();
		}

		private static void IndexTypes()
		{
			Assembly[] all = LoadedAssemblies();
			if (s_TypesByName != null && s_IndexedAssemblies == all.Length)
			{
				return;
			}
			s_IndexedAssemblies = all.Length;
			s_TypesByName = new Dictionary<string, List<Type>>();
			foreach (Assembly a in all)
			{
				string an = a.GetName().Name;
				if (an.StartsWith("System") || an.StartsWith("Microsoft") || an == "mscorlib" || an == "netstandard" || an.StartsWith("xunit") || an.StartsWith("Newtonsoft"))
				{
					continue;
				}
				Type[] types;
				try
				{
					types = a.GetTypes();
				}
				catch (ReflectionTypeLoadException e)
				{
					types = e.Types;
				}
				foreach (Type t in types)
				{
					if (t == null || t.IsGenericTypeDefinition)
					{
						continue;
					}
					List<Type> list;
					if (!s_TypesByName.TryGetValue(t.Name, out list))
					{
						list = new List<Type>();
						s_TypesByName[t.Name] = list;
					}
					list.Add(t);
				}
			}
		}

		// The type itself when concrete, else its first concrete stand-in (Texture -> Texture2D).
		internal static Type ConcreteOf(Type t)
		{
			Type found;
			if (s_Concrete.TryGetValue(t, out found))
			{
				return found;
			}
			Type preferred = t.Assembly.GetType(t.FullName + "2D", false);
			if (preferred != null && !preferred.IsAbstract && t.IsAssignableFrom(preferred))
			{
				found = preferred;
			}
			else if (!t.IsAbstract && !t.IsInterface)
			{
				found = t;
			}
			else
			{
				foreach (Type c in t.Assembly.GetTypes())
				{
					if (!c.IsAbstract && !c.IsInterface && t.IsAssignableFrom(c) && !c.IsGenericTypeDefinition)
					{
						found = c;
						break;
					}
				}
			}
			s_Concrete[t] = found;
			return found;
		}

		// A blank instance of an asset type named after its path (see ConcreteOf for the type).
		internal static object CreateBlank(Type type, string name)
		{
			Type t = type != null ? ConcreteOf(type) : null;
			return t != null ? CreateExact(t, name, 0) : null;
		}

		// Made with the simplest constructor that works: ints 1, strings the name, engine objects
		// blank ones, other values default; null references if that fails; else without a constructor.
		internal static object CreateExact(Type t, string name, int depth)
		{
			object o = null;
			List<ConstructorInfo> ctors = new List<ConstructorInfo>(t.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic));
			ctors.Sort((a, b) => a.GetParameters().Length.CompareTo(b.GetParameters().Length));
			for (int attempt = 0; attempt < 2 && o == null; attempt++)
			{
				foreach (ConstructorInfo ci in ctors)
				{
					ParameterInfo[] ps = ci.GetParameters();
					object[] args = new object[ps.Length];
					for (int i = 0; i < ps.Length; i++)
					{
						Type pt = ps[i].ParameterType;
						if (pt == typeof(string))
						{
							args[i] = name;
						}
						else if (pt.IsPrimitive && pt != typeof(bool) && pt != typeof(char) && pt != typeof(IntPtr) && pt != typeof(UIntPtr))
						{
							args[i] = System.Convert.ChangeType(1, pt);
						}
						else if (pt.IsValueType)
						{
							args[i] = Activator.CreateInstance(pt);
						}
						else if (attempt == 0 && depth < 2 && typeof(Object).IsAssignableFrom(pt) && IsPlainAssetType(pt))
						{
							Type pc = ConcreteOf(pt);
							args[i] = pc != null ? CreateExact(pc, name, depth + 1) : null;
						}
					}
					try
					{
						o = ci.Invoke(args);
						break;
					}
					catch (Exception)
					{
						o = null;
					}
				}
			}
			if (o == null)
			{
				o = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
			}
			Object uo = o as Object;
			if (uo != null)
			{
				uo.EnsureId();
				uo.name = name;
			}
			return o;
		}

		// ---- JSON to fields ----

		internal static class Filler
		{
			// prefabRoot: the prefab being built, for "./" paths; null elsewhere.
			public static void Fill(object target, JObject data, GameObject prefabRoot)
			{
				HashSet<string> used = new HashSet<string>(StringComparer.Ordinal);
				Type top = target.GetType();
				for (Type t = top; t != null && t != typeof(object) && t != typeof(ValueType) && !Object.Cloner.IsEngineBase(t); t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (!Object.SerializedFields.IsSerialized(f))
						{
							continue;
						}
						JProperty p = FindKey(data, f);
						if (p == null || used.Contains(p.Name))
						{
							continue;
						}
						used.Add(p.Name);
						try
						{
							f.SetValue(target, Convert(p.Value, f.FieldType, prefabRoot));
						}
						catch (Exception e)
						{
							Debug.LogWarning("Resources: field " + top.Name + "." + f.Name + " could not take " + Shorten(p.Value) + ": " + e.Message);
						}
					}
				}
				foreach (JProperty p in data.Properties())
				{
					if (used.Contains(p.Name) || p.Name.StartsWith("$"))
					{
						continue;
					}
					PropertyInfo pi = top.GetProperty(p.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase);
					if (pi != null && pi.CanWrite && pi.GetIndexParameters().Length == 0)
					{
						try
						{
							pi.SetValue(target, Convert(p.Value, pi.PropertyType, prefabRoot));
						}
						catch (Exception e)
						{
							Exception inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
							Debug.LogWarning("Resources: property " + top.Name + "." + pi.Name + " could not take " + Shorten(p.Value) + ": " + inner.Message);
						}
						continue;
					}
					FieldInfo pf = top.GetField(p.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase);
					if (pf != null && !pf.IsInitOnly)
					{
						try
						{
							pf.SetValue(target, Convert(p.Value, pf.FieldType, prefabRoot));
						}
						catch (Exception e)
						{
							Debug.LogWarning("Resources: field " + top.Name + "." + pf.Name + " could not take " + Shorten(p.Value) + ": " + e.Message);
						}
						continue;
					}
					if (p.Name != "name" && p.Name != "type")
					{
						Debug.LogWarning("Resources: " + top.Name + " has no serialized field or property \"" + p.Name + "\"");
					}
				}
				ISerializationCallbackReceiver receiver = target as ISerializationCallbackReceiver;
				if (receiver != null)
				{
					receiver.OnAfterDeserialize();
				}
			}

			private static string Shorten(JToken t)
			{
				string s = t.ToString(Formatting.None);
				return s.Length > 60 ? s.Substring(0, 60) + "..." : s;
			}

			public static JProperty FindKey(JObject data, FieldInfo f)
			{
				JProperty p = data.Property(f.Name, StringComparison.Ordinal);
				if (p != null)
				{
					return p;
				}
				foreach (FormerlySerializedAsAttribute a in f.GetCustomAttributes(typeof(FormerlySerializedAsAttribute), false))
				{
					p = data.Property(a.oldName, StringComparison.Ordinal);
					if (p != null)
					{
						return p;
					}
				}
				return data.Property(f.Name, StringComparison.OrdinalIgnoreCase);
			}

			public static object Convert(JToken tok, Type t, GameObject prefabRoot)
			{
				if (tok == null || tok.Type == JTokenType.Null || tok.Type == JTokenType.Undefined)
				{
					return t.IsValueType ? Activator.CreateInstance(t) : null;
				}
				if (typeof(Object).IsAssignableFrom(t))
				{
					return ConvertObjectRef(tok, t, prefabRoot);
				}
				if (t == typeof(string))
				{
					return tok.Type == JTokenType.String ? (string)tok : tok.ToString(Formatting.None);
				}
				if (t.IsEnum)
				{
					if (tok.Type == JTokenType.String)
					{
						return Enum.Parse(t, ((string)tok).Replace("|", ","), true);
					}
					return Enum.ToObject(t, tok.ToObject<long>());
				}
				if (t.IsPrimitive || t == typeof(decimal))
				{
					return tok.ToObject(t);
				}
				if (Nullable.GetUnderlyingType(t) != null)
				{
					return Convert(tok, Nullable.GetUnderlyingType(t), prefabRoot);
				}
				if (t.IsArray && t.GetArrayRank() == 1)
				{
					JArray arr = AsArray(tok);
					Type et = t.GetElementType();
					Array result = Array.CreateInstance(et, arr.Count);
					for (int i = 0; i < arr.Count; i++)
					{
						result.SetValue(Convert(arr[i], et, prefabRoot), i);
					}
					return result;
				}
				if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				{
					JArray arr = AsArray(tok);
					Type et = t.GetGenericArguments()[0];
					System.Collections.IList list = (System.Collections.IList)Activator.CreateInstance(t);
					foreach (JToken e in arr)
					{
						list.Add(Convert(e, et, prefabRoot));
					}
					return list;
				}
				if (Object.Cloner.IsStandIn(t) && t.IsValueType)
				{
					return ConvertEngineStruct(tok, t, prefabRoot);
				}
				JObject obj = tok as JObject;
				if (obj != null && (t.IsClass || t.IsValueType) && t.Namespace != "System" && !typeof(Delegate).IsAssignableFrom(t)
					&& !(t.IsGenericType && t.Namespace != null && t.Namespace.StartsWith("System")))
				{
					Type concrete = t;
					string typeName = (string)obj["$type"];
					if (typeName != null)
					{
						Type declared = ResolveType(typeName);
						if (declared != null && t.IsAssignableFrom(declared))
						{
							concrete = declared;
						}
					}
					if (concrete.IsAbstract || concrete.IsInterface)
					{
						Debug.LogWarning("Resources: no concrete type for a " + t.Name + " value (add \"$type\")");
						return null;
					}
					object instance = Object.SerializedFields.NewInstance(concrete);
					if (instance == null)
					{
						return null;
					}
					Object.SerializedFields.ApplyDefaults(instance);
					Fill(instance, obj, prefabRoot);
					return instance;
				}
				return tok.ToObject(t);
			}

			private static JArray AsArray(JToken tok)
			{
				JArray arr = tok as JArray;
				if (arr != null)
				{
					return arr;
				}
				arr = new JArray();
				arr.Add(tok);
				return arr;
			}

			private static object ConvertObjectRef(JToken tok, Type t, GameObject prefabRoot)
			{
				if (tok.Type == JTokenType.String)
				{
					string s = (string)tok;
					if (prefabRoot != null && (s == "." || s.StartsWith("./")))
					{
						return ResolveInPrefab(prefabRoot, s, t);
					}
					if (s.Length == 0)
					{
						return null;
					}
					return Load(s, t);
				}
				JObject obj = tok as JObject;
				if (obj != null)
				{
					if (typeof(ScriptableObject).IsAssignableFrom(t) || t == typeof(Object) && obj["$type"] != null)
					{
						return InlineAsset(obj, t == typeof(Object) ? typeof(ScriptableObject) : t);
					}
					if (IsPlainAssetType(t))
					{
						Type concrete = ConcreteOf(t);
						Object asset = concrete != null ? CreateBlank(concrete, (string)obj["name"] ?? concrete.Name) as Object : null;
						if (asset != null)
						{
							Fill(asset, obj, prefabRoot);
						}
						return asset;
					}
				}
				return null;
			}

			// Vector2/3/4, Quaternion, Color, Color32, Rect and other engine structs: from an array
			// (through the constructor taking that many numbers; 3 numbers for a Quaternion are Euler
			// angles) or from an object of members.
			private static object ConvertEngineStruct(JToken tok, Type t, GameObject prefabRoot)
			{
				JArray arr = tok as JArray;
				if (arr != null)
				{
					if (t == typeof(Quaternion) && arr.Count == 3)
					{
						return Quaternion.Euler((float)arr[0], (float)arr[1], (float)arr[2]);
					}
					foreach (ConstructorInfo ci in t.GetConstructors())
					{
						ParameterInfo[] ps = ci.GetParameters();
						if (ps.Length != arr.Count)
						{
							continue;
						}
						bool numeric = true;
						foreach (ParameterInfo p in ps)
						{
							numeric &= p.ParameterType.IsPrimitive;
						}
						if (!numeric)
						{
							continue;
						}
						object[] args = new object[ps.Length];
						for (int i = 0; i < ps.Length; i++)
						{
							args[i] = arr[i].ToObject(ps[i].ParameterType);
						}
						return ci.Invoke(args);
					}
					throw new FormatException("no " + t.Name + " takes " + arr.Count + " numbers");
				}
				JObject obj = tok as JObject;
				if (obj != null)
				{
					object boxed = Activator.CreateInstance(t);
					foreach (JProperty p in obj.Properties())
					{
						FieldInfo f = t.GetField(p.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase);
						if (f != null)
						{
							f.SetValue(boxed, Convert(p.Value, f.FieldType, prefabRoot));
							continue;
						}
						PropertyInfo pi = t.GetProperty(p.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase);
						if (pi != null && pi.CanWrite)
						{
							pi.SetValue(boxed, Convert(p.Value, pi.PropertyType, prefabRoot));
						}
					}
					return boxed;
				}
				return tok.ToObject(t);
			}
		}
	}
}
