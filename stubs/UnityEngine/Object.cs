// Stand-in for the Unity engine's base Object (UnityEngine): names, instance ids, Destroy at the end of
// the frame, Instantiate as a clone, DontDestroyOnLoad, FindObjectOfType(s), and Unity's == null for
// destroyed objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		private static int s_NextInstanceId;

		private int m_InstanceId;
		private string m_Name = "";
		internal bool m_Destroyed;

		public HideFlags hideFlags;

		public Object()
		{
			EnsureId();
		}

		internal void EnsureId()
		{
			if (m_InstanceId == 0)
			{
				m_InstanceId = System.Threading.Interlocked.Increment(ref s_NextInstanceId);
			}
		}

		public string name
		{
			get { return GetName(); }
			set { SetName(value); }
		}

		internal virtual string GetName()
		{
			return m_Name ?? "";
		}

		internal virtual void SetName(string value)
		{
			m_Name = value;
		}

		public int GetInstanceID()
		{
			EnsureId();
			return m_InstanceId;
		}

		public override int GetHashCode()
		{
			return GetInstanceID();
		}

		public override bool Equals(object other)
		{
			Object o = other as Object;
			if (o == null && other != null && !(other is Object))
			{
				return false;
			}
			return CompareBaseObjects(this, o);
		}

		public override string ToString()
		{
			if (m_Destroyed)
			{
				return "null";
			}
			return name + " (" + GetType().FullName + ")";
		}

		internal static bool IsNullOrDestroyed(Object o)
		{
			return ReferenceEquals(o, null) || o.m_Destroyed;
		}

		// A destroyed object equals null; two live or destroyed objects are equal only when they are one.
		private static bool CompareBaseObjects(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null);
			bool bNull = ReferenceEquals(b, null);
			if (aNull && bNull)
			{
				return true;
			}
			if (bNull)
			{
				return a.m_Destroyed;
			}
			if (aNull)
			{
				return b.m_Destroyed;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator ==(Object x, Object y)
		{
			return CompareBaseObjects(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !CompareBaseObjects(x, y);
		}

		public static implicit operator bool(Object exists)
		{
			return !IsNullOrDestroyed(exists);
		}

		// ---- destruction ----

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			if (IsNullOrDestroyed(obj))
			{
				return;
			}
			EngineHost.QueueDestroy(obj, t);
		}

		public static void DestroyImmediate(Object obj)
		{
			DestroyImmediate(obj, false);
		}

		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
		{
			if (IsNullOrDestroyed(obj))
			{
				return;
			}
			// allowDestroyingAssets is ignored, so any object is destroyed at once. Unity refuses
			// to destroy an asset through DestroyImmediate unless that argument is true.
			EngineHost.DestroyNow(obj);
		}

		// Called by the host when the object goes away (after OnDisable/OnDestroy where they apply).
		internal virtual void MarkDestroyed()
		{
			m_Destroyed = true;
		}

		public static void DontDestroyOnLoad(Object target)
		{
			if (IsNullOrDestroyed(target))
			{
				return;
			}
			GameObject go = target as GameObject;
			if (go == null && target is Component)
			{
				go = ((Component)target).gameObject;
			}
			if (go == null)
			{
				return;
			}
			if (go.transform.parent != null)
			{
				Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
				return;
			}
			SceneManagement.SceneManager.MoveToDontDestroyOnLoad(go);
		}

		// ---- finding ----

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in EngineHost.FindSceneObjects(type, false))
			{
				return o;
			}
			return null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> list = new List<T>();
			foreach (Object o in EngineHost.FindSceneObjects(typeof(T), false))
			{
				list.Add((T)o);
			}
			return list.ToArray();
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> list = new List<Object>(EngineHost.FindSceneObjects(type, false));
			return ToTypedArray(list, type);
		}

		internal static Object[] ToTypedArray(List<Object> list, Type type)
		{
			Type elem = type != null && typeof(Object).IsAssignableFrom(type) ? type : typeof(Object);
			Array arr = Array.CreateInstance(elem, list.Count);
			for (int i = 0; i < list.Count; i++)
			{
				arr.SetValue(list[i], i);
			}
			return (Object[])arr;
		}

		// ---- instantiation ----

		public static Object Instantiate(Object original)
		{
			return Cloner.Clone(original, null, false, null, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Clone(original, null, true, position, rotation);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Cloner.Clone(original, null, false, null, null);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Cloner.Clone(original, null, true, position, rotation);
		}

		// Copies objects the way the engine does: a GameObject with its whole hierarchy and the field
		// values of its components; references into the copied hierarchy are pointed at the copies.
		internal static class Cloner
		{
			public static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
			{
				if (IsNullOrDestroyed(original))
				{
					throw new ArgumentException("The Object you want to instantiate is null.");
				}
				GameObject go = original as GameObject;
				Component comp = original as Component;
				if (comp != null)
				{
					go = comp.gameObject;
				}
				if (go == null)
				{
					Object copy = CloneAsset(original);
					return copy;
				}
				Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
				GameObject clone = CloneHierarchy(go, map);
				clone.name = go.name + "(Clone)";
				Transform ct = clone.transform;
				if (position.HasValue)
				{
					if (parent != null)
					{
						ct.SetParentRaw(parent);
					}
					ct.position = position.Value;
					ct.rotation = rotation.Value;
				}
				else if (parent == null && go.transform.parent != null)
				{
					ct.position = go.transform.position;
					ct.rotation = go.transform.rotation;
				}
				else if (parent != null)
				{
					Vector3 wp = go.transform.position;
					Quaternion wr = go.transform.rotation;
					Vector3 ws = go.transform.lossyScale;
					ct.SetParentRaw(parent);
					if (worldSpace)
					{
						ct.position = wp;
						ct.rotation = wr;
						ct.SetWorldScale(ws);
					}
				}
				CopyFields(map);
				SceneManagement.SceneManager.PlaceInScene(clone, parent != null ? parent.gameObject.sceneRecord : null);
				if (comp != null)
				{
					Object mapped;
					return map.TryGetValue(comp, out mapped) ? mapped : null;
				}
				return clone;
			}

			private static GameObject CloneHierarchy(GameObject src, Dictionary<Object, Object> map)
			{
				GameObject dst = GameObject.CreateDetached(src.name);
				map[src] = dst;
				dst.m_ActiveSelf = src.m_ActiveSelf;
				dst.m_Tag = src.m_Tag;
				dst.m_Layer = src.m_Layer;
				dst.isStatic = src.isStatic;
				dst.hideFlags = src.hideFlags;
				Transform st = src.transform;
				Transform dt = dst.transform;
				map[st] = dt;
				dt.CopyLocalFrom(st);
				foreach (Component c in src.m_Components)
				{
					if (c is Transform || IsNullOrDestroyed(c))
					{
						continue;
					}
					Component nc = dst.AddComponentRaw(c.GetType());
					map[c] = nc;
					Behaviour sb = c as Behaviour;
					if (sb != null)
					{
						((Behaviour)nc).m_Enabled = sb.m_Enabled;
					}
				}
				for (int i = 0; i < st.childCount; i++)
				{
					GameObject child = CloneHierarchy(st.GetChild(i).gameObject, map);
					child.transform.SetParentRaw(dt);
				}
				return dst;
			}

			private static void CopyFields(Dictionary<Object, Object> map)
			{
				List<KeyValuePair<Object, Object>> pairs = new List<KeyValuePair<Object, Object>>(map);
				foreach (KeyValuePair<Object, Object> p in pairs)
				{
					if (p.Key is Component && !(p.Key is Transform))
					{
						CopyObjectFields(p.Key, p.Value, map, 0);
					}
				}
			}

			private static Object CloneAsset(Object original)
			{
				Object copy = (Object)Resources.CreateExact(original.GetType(), original.name, 0);
				CopyObjectFields(original, copy, new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance), 0);
				copy.name = original.name + "(Clone)";
				ScriptableObject so = copy as ScriptableObject;
				if (so != null)
				{
					SerializedFields.ApplyDefaults(so);
					EngineHost.SendMessageTo(so, "Awake");
					EngineHost.SendMessageTo(so, "OnEnable");
				}
				return copy;
			}

			// Fields declared by these types are the engine's own bookkeeping and are set up by the clone.
			internal static bool IsEngineBase(Type t)
			{
				return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
					|| t == typeof(ScriptableObject) || t == typeof(GameObject) || t == typeof(Transform);
			}

			internal static bool IsStandIn(Type t)
			{
				return t.Assembly == typeof(Object).Assembly;
			}

			internal static void CopyObjectFields(object src, object dst, Dictionary<Object, Object> map, int depth)
			{
				for (Type t = src.GetType(); t != null && t != typeof(object) && !IsEngineBase(t); t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (f.IsInitOnly && !IsStandIn(t))
						{
							continue;
						}
						bool serialized = IsStandIn(t) ? StandInCopies(f) : SerializedFields.IsSerialized(f);
						if (!serialized)
						{
							continue;
						}
						object v = f.GetValue(src);
						f.SetValue(dst, CopyValue(v, map, depth + 1));
					}
				}
			}

			// The stand-ins keep their state in plain fields: all are copied but [NonSerialized] ones
			// and delegates (event handlers belong to the original).
			private static bool StandInCopies(FieldInfo f)
			{
				return !f.IsDefined(typeof(NonSerializedAttribute), false) && !typeof(Delegate).IsAssignableFrom(f.FieldType);
			}

			internal static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
			{
				if (v == null)
				{
					return null;
				}
				Object uo = v as Object;
				if (!ReferenceEquals(uo, null))
				{
					Object mapped;
					return map.TryGetValue(uo, out mapped) ? mapped : v;
				}
				Type t = v.GetType();
				if (t.IsPrimitive || t.IsEnum || v is string || v is Delegate || depth > 10)
				{
					return v;
				}
				Array arr = v as Array;
				if (arr != null)
				{
					if (arr.Rank != 1)
					{
						return arr.Clone();
					}
					Array na = Array.CreateInstance(t.GetElementType(), arr.Length);
					for (int i = 0; i < arr.Length; i++)
					{
						na.SetValue(CopyValue(arr.GetValue(i), map, depth + 1), i);
					}
					return na;
				}
				if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				{
					IList src = (IList)v;
					IList nl = (IList)Activator.CreateInstance(t, src.Count);
					foreach (object e in src)
					{
						nl.Add(CopyValue(e, map, depth + 1));
					}
					return nl;
				}
				if (t.IsValueType)
				{
					if (IsStandIn(t) || t.Namespace != null && t.Namespace.StartsWith("System"))
					{
						return v;
					}
					if (!SerializedFields.IsMarkedSerializable(t))
					{
						return v;
					}
					object boxed = v;
					CopyPlainFields(v, boxed, map, depth);
					return boxed;
				}
				if (v is IDictionary && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
				{
					IDictionary src = (IDictionary)v;
					IDictionary nd = (IDictionary)Activator.CreateInstance(t);
					foreach (DictionaryEntry e in src)
					{
						nd[CopyValue(e.Key, map, depth + 1)] = CopyValue(e.Value, map, depth + 1);
					}
					return nd;
				}
				if (SerializedFields.IsCopyableClass(t))
				{
					object n = SerializedFields.NewInstance(t);
					if (n == null)
					{
						return v;
					}
					CopyPlainFields(v, n, map, depth);
					return n;
				}
				return v;
			}

			private static void CopyPlainFields(object src, object dst, Dictionary<Object, Object> map, int depth)
			{
				for (Type t = src.GetType(); t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (IsStandIn(t) ? !StandInCopies(f) : !SerializedFields.IsSerialized(f))
						{
							continue;
						}
						f.SetValue(dst, CopyValue(f.GetValue(src), map, depth + 1));
					}
				}
			}
		}

		// Which fields the engine serializes: public or [SerializeField], not static, const or
		// [NonSerialized], of a type it can store.
		internal static class SerializedFields
		{
			private static readonly Dictionary<FieldInfo, bool> s_Cache = new Dictionary<FieldInfo, bool>();

			public static bool IsSerialized(FieldInfo f)
			{
				lock (s_Cache)
				{
					bool r;
					if (!s_Cache.TryGetValue(f, out r))
					{
						r = Compute(f);
						s_Cache[f] = r;
					}
					return r;
				}
			}

			private static bool Compute(FieldInfo f)
			{
				if (f.IsStatic || f.IsLiteral || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false))
				{
					return false;
				}
				// Backing fields of auto-properties are left out here even when marked with
				// [field: SerializeField], which Unity does serialize.
				if (f.IsDefined(typeof(CompilerGeneratedAttribute), false))
				{
					return false;
				}
				if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true))
				{
					return false;
				}
				return IsStorableType(f.FieldType, 0);
			}

			public static bool IsStorableType(Type t, int depth)
			{
				if (depth > 3)
				{
					return false;
				}
				if (t.IsPrimitive || t.IsEnum || t == typeof(string))
				{
					return true;
				}
				if (typeof(Object).IsAssignableFrom(t))
				{
					return true;
				}
				if (typeof(Delegate).IsAssignableFrom(t) || t.IsPointer || t == typeof(object))
				{
					return false;
				}
				if (t.IsArray)
				{
					return t.GetArrayRank() == 1 && IsStorableType(t.GetElementType(), depth + 1);
				}
				if (t.IsGenericType)
				{
					if (t.GetGenericTypeDefinition() == typeof(List<>))
					{
						return IsStorableType(t.GetGenericArguments()[0], depth + 1);
					}
					return false;
				}
				if (t.IsInterface || t.IsAbstract)
				{
					return false;
				}
				if (Cloner.IsStandIn(t))
				{
					return true;
				}
				if (t.Namespace != null && t.Namespace.StartsWith("System"))
				{
					return false;
				}
				return IsMarkedSerializable(t);
			}

			public static bool IsMarkedSerializable(Type t)
			{
				return t.IsDefined(typeof(SerializableAttribute), false);
			}

			public static bool IsCopyableClass(Type t)
			{
				if (t.IsAbstract || t.IsInterface || typeof(Object).IsAssignableFrom(t))
				{
					return false;
				}
				if (Cloner.IsStandIn(t))
				{
					return !typeof(Delegate).IsAssignableFrom(t);
				}
				if (t.Namespace != null && t.Namespace.StartsWith("System"))
				{
					return false;
				}
				return IsMarkedSerializable(t) && !t.IsGenericTypeDefinition;
			}

			// As the engine's serializer leaves them: serialized strings "", arrays and lists empty,
			// [Serializable] class values made, never null (the game's own types; 7 levels deep).
			public static void ApplyDefaults(object target)
			{
				ApplyDefaults(target, 0);
			}

			private static void ApplyDefaults(object target, int depth)
			{
				if (depth > 7)
				{
					return;
				}
				for (Type t = target.GetType(); t != null && t != typeof(object) && !Cloner.IsEngineBase(t); t = t.BaseType)
				{
					if (Cloner.IsStandIn(t))
					{
						continue;
					}
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (f.FieldType.IsValueType || typeof(Object).IsAssignableFrom(f.FieldType) || !IsSerialized(f) || f.GetValue(target) != null)
						{
							continue;
						}
						Type ft = f.FieldType;
						object value = null;
						if (ft == typeof(string))
						{
							value = "";
						}
						else if (ft.IsArray)
						{
							value = Array.CreateInstance(ft.GetElementType(), 0);
						}
						else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
						{
							value = Activator.CreateInstance(ft);
						}
						else if (IsCopyableClass(ft) && !Cloner.IsStandIn(ft) && depth < 7)
						{
							value = NewInstance(ft);
							if (value != null)
							{
								ApplyDefaults(value, depth + 1);
							}
						}
						if (value != null)
						{
							f.SetValue(target, value);
						}
					}
				}
			}

			public static object NewInstance(Type t)
			{
				try
				{
					ConstructorInfo ci = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
					if (ci != null)
					{
						return ci.Invoke(null);
					}
					return RuntimeHelpers.GetUninitializedObject(t);
				}
				catch (Exception)
				{
					return null;
				}
			}
		}
	}
}
