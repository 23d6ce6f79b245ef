// The host of the stand-in Unity engine (no Unity counterpart): runs frames for a console program or a
// test. One Step is one frame: the clock advances by a 30th of a second, then Start for new behaviours,
// FixedUpdate (as many fixed steps as the clock passed), Update, coroutines, Invokes, LateUpdate,
// end-of-frame coroutines, pending Destroys, and scene loads. Messages (Awake, Update, ...) are found
// by reflection on the component's own types (private ones too); an exception in one is logged with
// Debug.LogException and the frame goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class EngineHost
	{
		private enum Phase
		{
			Idle,
			Start,
			FixedUpdate,
			Update,
			Coroutines,
			LateUpdate,
			EndOfFrame,
			Cleanup,
		}

		private const int WaitNextFrame = 0;
		private const int WaitSeconds = 1;
		private const int WaitEndOfFrame = 2;
		private const int WaitCoroutine = 3;
		private const int WaitAsync = 4;
		private const int WaitCustom = 5;

		private sealed class InvokeEntry
		{
			public MonoBehaviour owner;
			public string method;
			public float due;
			public float repeat;
			public bool cancelled;
		}

		private struct PendingDestroy
		{
			public Object target;
			public float due;
		}

		private sealed class MessageSet
		{
			public MethodInfo Awake;
			public MethodInfo OnEnable;
			public MethodInfo Start;
			public MethodInfo Update;
			public MethodInfo LateUpdate;
			public MethodInfo FixedUpdate;
			public MethodInfo OnDisable;
			public MethodInfo OnDestroy;
			public bool HasFrameMessages;
		}

		/// <summary>
		/// Every frame advances game time by exactly 1/30 s, however long the frame really took,
		/// and only AdvanceClock reads this value; in Unity, Time.deltaTime follows the real length
		/// of each frame.
		/// </summary>
		private static float s_FrameTime = 1f / 30f;
		private static bool s_InStep;
		private static Phase s_Phase = Phase.Idle;
		private static bool s_QuitSent;

		internal static bool s_CreatingAsset;

		private static readonly List<GameObject> s_SceneObjects = new List<GameObject>();
		private static readonly List<Component> s_FrameComponents = new List<Component>();
		private static List<Component> s_StartQueue = new List<Component>();
		private static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		private static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
		private static readonly List<PendingDestroy> s_Destroys = new List<PendingDestroy>();
		private static readonly List<WeakReference<ScriptableObject>> s_ScriptableObjects = new List<WeakReference<ScriptableObject>>();
		private static readonly List<KeyValuePair<ResourceRequest, int>> s_Requests = new List<KeyValuePair<ResourceRequest, int>>();
		private static readonly Dictionary<Type, MessageSet> s_Messages = new Dictionary<Type, MessageSet>();
		private static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> s_NamedMethods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();

		// ---- what a host sets ----

		/// <summary>Application.persistentDataPath: created on demand; default &lt;base dir&gt;/persistent.</summary>
		public static string PersistentDataPath
		{
			get { return Application.persistentDataPath; }
			set { Application.SetPersistentDataPath(value); }
		}

		/// <summary>False silences Debug output on the console (Application.logMessageReceived still fires).</summary>
		public static bool LogToConsole { get; set; } = true;

		/// <summary>Set by Application.Quit; Run stops when it is set.</summary>
		public static bool QuitRequested
		{
			get { return Application.s_QuitRequested; }
		}

		// ---- running ----

		public static void Run(int frames)
		{
			for (int i = 0; i < frames && !Application.s_QuitRequested; i++)
			{
				Step();
			}
		}

		/// <summary>Steps until the condition holds (checked before each frame) or maxFrames ran;
		/// tells whether it holds.</summary>
		public static bool RunUntil(Func<bool> condition, int maxFrames)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (condition())
				{
					return true;
				}
				Step();
			}
			return condition();
		}

		public static void Step()
		{
			if (s_InStep)
			{
				throw new InvalidOperationException("EngineHost.Step was called from inside a frame.");
			}
			s_InStep = true;
			try
			{
				AdvanceClock();
				CompleteRequests();

				s_Phase = Phase.Start;
				RunStarts();

				s_Phase = Phase.FixedUpdate;
				RunFixedSteps();

				s_Phase = Phase.Update;
				RunStarts();
				CallFrameMessage(m => m.Update);

				s_Phase = Phase.Coroutines;
				RunCoroutines(false);
				RunInvokes();

				s_Phase = Phase.LateUpdate;
				CallFrameMessage(m => m.LateUpdate);

				s_Phase = Phase.EndOfFrame;
				RunCoroutines(true);

				s_Phase = Phase.Cleanup;
				RunDestroys();
				SceneManager.ProcessPendingLoads();
				RunDestroys();
				if (Application.s_QuitRequested && !s_QuitSent)
				{
					s_QuitSent = true;
					SendToAll("OnApplicationQuit", null, false);
					PlayerPrefs.Save();
				}
				Compact();
			}
			finally
			{
				s_Phase = Phase.Idle;
				s_InStep = false;
			}
		}

		private static void AdvanceClock()
		{
			float dt = s_FrameTime;
			Time.s_FrameCount++;
			Time.s_UnscaledDeltaTime = dt;
			Time.s_UnscaledTimeD += dt;
			Time.s_UnscaledTime = (float)Time.s_UnscaledTimeD;
			Time.s_DeltaTime = dt * Time.timeScale;
			Time.s_TimeD += Time.s_DeltaTime;
			Time.s_Time = (float)Time.s_TimeD;
		}

		private static void RunFixedSteps()
		{
			float step = Time.fixedDeltaTime;
			// At most 50 fixed steps run in one frame, where Unity limits catch-up with
			// Time.maximumDeltaTime instead. The 1e-5 tolerance lets a step that lands on the
			// frame time, within float error, still run. With frames of 1/30 s and a
			// fixedDeltaTime of 0.02, frames get 1, 2, 2, 1, 2, 2 … steps, which is five steps
			// every three frames.
			for (int i = 0; i < 50 && Time.s_FixedTime + step <= Time.s_Time + 1e-5f; i++)
			{
				Time.s_FixedTime += step;
				Time.s_InFixedUpdate = true;
				try
				{
					CallFrameMessage(m => m.FixedUpdate);
				}
				finally
				{
					Time.s_InFixedUpdate = false;
				}
			}
			// This is reached only when the cap of 50 ended the loop, because otherwise the loop
			// condition has already failed. The fixed clock then jumps to the frame time, so the
			// missed steps are dropped rather than run later.
			if (Time.s_FixedTime + step <= Time.s_Time)
			{
				Time.s_FixedTime = Time.s_Time;
			}
		}

		/// <summary>Sends OnApplicationPause(paused) to every live behaviour, as a phone does when the
		/// app goes to the background and back.</summary>
		public static void SendApplicationPause(bool paused)
		{
			SendToAll("OnApplicationPause", paused, true);
		}

		private static void SendToAll(string message, object arg, bool hasArg)
		{
			foreach (GameObject go in SceneGameObjects())
			{
				if (!go.IsLive)
				{
					continue;
				}
				foreach (Component c in go.m_Components.ToArray())
				{
					if (c.m_Destroyed || !c.m_EnableSent)
					{
						continue;
					}
					MethodInfo m = FindMessage(c.GetType(), message, hasArg);
					if (m != null)
					{
						Call(c, m, arg, hasArg);
					}
				}
			}
		}

		internal static void SendLevelLoaded(int level)
		{
			SendToAll("OnLevelWasLoaded", level, true);
		}

		// ---- messages ----

		private static bool IsEngineBase(Type t)
		{
			return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject);
		}

		private static MessageSet MessagesOf(Type t)
		{
			MessageSet m;
			if (!s_Messages.TryGetValue(t, out m))
			{
				m = new MessageSet();
				m.Awake = FindMessage(t, "Awake", false);
				m.OnEnable = FindMessage(t, "OnEnable", false);
				m.Start = FindMessage(t, "Start", false);
				m.Update = FindMessage(t, "Update", false);
				m.LateUpdate = FindMessage(t, "LateUpdate", false);
				m.FixedUpdate = FindMessage(t, "FixedUpdate", false);
				m.OnDisable = FindMessage(t, "OnDisable", false);
				m.OnDestroy = FindMessage(t, "OnDestroy", false);
				m.HasFrameMessages = m.Update != null || m.LateUpdate != null || m.FixedUpdate != null;
				s_Messages[t] = m;
			}
			return m;
		}

		// The most derived instance method of that name, public or not, without parameters (or
		// with one where the message passes a value: OnApplicationPause(bool), OnLevelWasLoaded(int)).
		private static MethodInfo FindMessage(Type t, string name, bool oneParamAllowed)
		{
			KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(t, name + (oneParamAllowed ? "/1" : "/0"));
			MethodInfo found;
			if (s_NamedMethods.TryGetValue(key, out found))
			{
				return found;
			}
			for (Type cur = t; cur != null && cur != typeof(object) && !IsEngineBase(cur); cur = cur.BaseType)
			{
				MethodInfo oneParam = null;
				foreach (MethodInfo m in cur.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethodDefinition)
					{
						continue;
					}
					int n = m.GetParameters().Length;
					if (n == 0)
					{
						found = m;
						break;
					}
					if (n == 1 && oneParam == null && oneParamAllowed)
					{
						oneParam = m;
					}
				}
				if (found == null)
				{
					found = oneParam;
				}
				if (found != null)
				{
					break;
				}
			}
			s_NamedMethods[key] = found;
			return found;
		}

		private static object Call(object target, MethodInfo m, object arg, bool hasArg)
		{
			ParameterInfo[] ps = m.GetParameters();
			object[] args = null;
			if (ps.Length == 1)
			{
				Type pt = ps[0].ParameterType;
				object a = hasArg ? arg : null;
				if (a != null && !pt.IsInstanceOfType(a))
				{
					try
					{
						a = Convert.ChangeType(a, pt);
					}
					catch (Exception)
					{
						a = null;
					}
				}
				if (a == null && pt.IsValueType)
				{
					a = Activator.CreateInstance(pt);
				}
				args = new[] { a };
			}
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e, target as Object);
			}
			catch (Exception e)
			{
				Debug.LogException(e, target as Object);
			}
			return null;
		}

		internal static void SendMessageTo(Object target, string message)
		{
			MethodInfo m = FindMessage(target.GetType(), message, false);
			if (m != null)
			{
				Call(target, m, null, false);
			}
		}

		// SendMessage / Invoke: a method of that name on the component, taking the value if it has
		// one parameter. Tells whether there was one.
		internal static bool CallByName(Component c, string methodName, object value)
		{
			MethodInfo m = FindNamed(c.GetType(), methodName, value);
			if (m == null)
			{
				return false;
			}
			Call(c, m, value, value != null);
			return true;
		}

		private static MethodInfo FindNamed(Type t, string name, object value)
		{
			MethodInfo zero = null;
			MethodInfo one = null;
			for (Type cur = t; cur != null && cur != typeof(object) && !IsEngineBase(cur); cur = cur.BaseType)
			{
				foreach (MethodInfo m in cur.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethodDefinition)
					{
						continue;
					}
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 0 && zero == null)
					{
						zero = m;
					}
					else if (ps.Length == 1 && one == null && (value == null || ps[0].ParameterType.IsInstanceOfType(value) || ps[0].ParameterType.IsPrimitive && value is IConvertible))
					{
						one = m;
					}
				}
				if (zero != null || one != null)
				{
					break;
				}
			}
			return value != null ? (one ?? zero) : (zero ?? one);
		}

		internal static IEnumerator CallEnumeratorByName(MonoBehaviour mb, string methodName, object value)
		{
			MethodInfo m = FindNamed(mb.GetType(), methodName, value);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return Call(mb, m, value, value != null) as IEnumerator;
		}

		// ---- scene objects and lifecycle ----

		internal static void RegisterGameObject(GameObject go)
		{
			s_SceneObjects.Add(go);
			foreach (Component c in go.m_Components)
			{
				RegisterComponent(c);
			}
		}

		internal static void RegisterComponent(Component c)
		{
			if (c.m_Registered)
			{
				return;
			}
			c.m_Registered = true;
			if (MessagesOf(c.GetType()).HasFrameMessages)
			{
				s_FrameComponents.Add(c);
			}
		}

		internal static void RegisterScriptableObject(ScriptableObject so)
		{
			s_ScriptableObjects.Add(new WeakReference<ScriptableObject>(so));
		}

		internal static IEnumerable<GameObject> SceneGameObjects()
		{
			int n = s_SceneObjects.Count;
			for (int i = 0; i < n && i < s_SceneObjects.Count; i++)
			{
				GameObject go = s_SceneObjects[i];
				if (!go.m_Destroyed && go.sceneRecord != null)
				{
					yield return go;
				}
			}
		}

		internal static IEnumerable<Object> FindSceneObjects(Type type, bool includeInactive)
		{
			if (type == typeof(GameObject) || type == typeof(Object))
			{
				foreach (GameObject go in SceneGameObjects())
				{
					if (includeInactive || go.activeInHierarchy)
					{
						yield return go;
					}
				}
			}
			if (type != typeof(GameObject) && !typeof(ScriptableObject).IsAssignableFrom(type))
			{
				foreach (GameObject go in SceneGameObjects())
				{
					if (!includeInactive && !go.activeInHierarchy)
					{
						continue;
					}
					foreach (Component c in go.m_Components.ToArray())
					{
						if (!c.m_Destroyed && type.IsInstanceOfType(c))
						{
							yield return c;
						}
					}
				}
			}
			if (typeof(ScriptableObject).IsAssignableFrom(type) || type == typeof(Object))
			{
				foreach (WeakReference<ScriptableObject> w in s_ScriptableObjects.ToArray())
				{
					ScriptableObject so;
					if (w.TryGetTarget(out so) && !so.m_Destroyed && type.IsInstanceOfType(so))
					{
						yield return so;
					}
				}
			}
		}

		// A component on a live object: Awake once, then OnEnable when it is enabled, then Start queued.
		internal static void ActivateComponent(Component c)
		{
			GameObject go = c.m_GameObject;
			if (c.m_Destroyed || go == null || !go.IsLive)
			{
				return;
			}
			MessageSet ms = MessagesOf(c.GetType());
			if (!c.m_Awoken)
			{
				c.m_Awoken = true;
				if (ms.Awake != null)
				{
					Call(c, ms.Awake, null, false);
				}
				if (c.m_Destroyed || !go.IsLive)
				{
					return;
				}
			}
			if (c.IsEnabledForMessages && !c.m_EnableSent)
			{
				c.m_EnableSent = true;
				if (ms.OnEnable != null)
				{
					Call(c, ms.OnEnable, null, false);
				}
				if (!c.m_Started && !c.m_StartQueued)
				{
					if (ms.Start == null && !ms.HasFrameMessages)
					{
						c.m_Started = true;
					}
					else
					{
						c.m_StartQueued = true;
						s_StartQueue.Add(c);
					}
				}
			}
		}

		internal static void DeactivateComponent(Component c)
		{
			if (!c.m_EnableSent)
			{
				return;
			}
			c.m_EnableSent = false;
			MessageSet ms = MessagesOf(c.GetType());
			if (ms.OnDisable != null)
			{
				Call(c, ms.OnDisable, null, false);
			}
		}

		internal static void ActivateHierarchy(GameObject go)
		{
			if (!go.IsLive)
			{
				return;
			}
			foreach (Component c in go.m_Components.ToArray())
			{
				ActivateComponent(c);
				if (!go.IsLive)
				{
					return;
				}
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				if (child.gameObject.m_ActiveSelf)
				{
					ActivateHierarchy(child.gameObject);
				}
			}
		}

		internal static void DeactivateHierarchy(GameObject go)
		{
			foreach (Component c in go.m_Components.ToArray())
			{
				DeactivateComponent(c);
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null)
				{
					StopAllCoroutines(mb);
				}
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				if (!child.gameObject.IsLive)
				{
					DeactivateHierarchy(child.gameObject);
				}
			}
		}

		private static void RunStarts()
		{
			for (int pass = 0; pass < 100 && s_StartQueue.Count > 0; pass++)
			{
				List<Component> queue = s_StartQueue;
				s_StartQueue = new List<Component>();
				foreach (Component c in queue)
				{
					c.m_StartQueued = false;
					if (c.m_Destroyed || c.m_Started || !c.m_EnableSent)
					{
						continue;
					}
					c.m_Started = true;
					MessageSet ms = MessagesOf(c.GetType());
					if (ms.Start == null)
					{
						continue;
					}
					IEnumerator routine = Call(c, ms.Start, null, false) as IEnumerator;
					MonoBehaviour mb = c as MonoBehaviour;
					if (routine != null && mb != null && !mb.m_Destroyed)
					{
						StartCoroutine(mb, routine, "Start");
					}
				}
			}
		}

		private static void CallFrameMessage(Func<MessageSet, MethodInfo> which)
		{
			int n = s_FrameComponents.Count;
			for (int i = 0; i < n && i < s_FrameComponents.Count; i++)
			{
				Component c = s_FrameComponents[i];
				if (c.m_Destroyed || !c.m_Started || !c.m_EnableSent)
				{
					continue;
				}
				MethodInfo m = which(MessagesOf(c.GetType()));
				if (m != null)
				{
					Call(c, m, null, false);
				}
			}
		}

		// ---- destruction ----

		internal static void QueueDestroy(Object obj, float delay)
		{
			s_Destroys.Add(new PendingDestroy { target = obj, due = delay > 0f ? Time.s_Time + delay : float.NegativeInfinity });
		}

		private static void RunDestroys()
		{
			for (int pass = 0; pass < 20; pass++)
			{
				List<Object> now = new List<Object>();
				for (int i = 0; i < s_Destroys.Count; i++)
				{
					PendingDestroy p = s_Destroys[i];
					if (p.due <= Time.s_Time + 1e-5f || Object.IsNullOrDestroyed(p.target))
					{
						now.Add(p.target);
						s_Destroys.RemoveAt(i);
						i--;
					}
				}
				if (now.Count == 0)
				{
					return;
				}
				foreach (Object o in now)
				{
					DestroyNow(o);
				}
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (Object.IsNullOrDestroyed(obj))
			{
				return;
			}
			GameObject go = obj as GameObject;
			if (go != null)
			{
				DestroyGameObject(go);
				return;
			}
			if (obj is Transform)
			{
				Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
				return;
			}
			Component c = obj as Component;
			if (c != null)
			{
				DeactivateComponent(c);
				if (c.m_Awoken)
				{
					MethodInfo od = MessagesOf(c.GetType()).OnDestroy;
					if (od != null)
					{
						Call(c, od, null, false);
					}
				}
				if (c.m_GameObject != null)
				{
					c.m_GameObject.RemoveComponent(c);
				}
				c.MarkDestroyed();
				ForgetBehaviour(c);
				return;
			}
			ScriptableObject so = obj as ScriptableObject;
			if (so != null && !so.m_Destroyed)
			{
				SendMessageTo(so, "OnDisable");
				SendMessageTo(so, "OnDestroy");
			}
			obj.MarkDestroyed();
			Resources.Forget(obj);
		}

		private static void DestroyGameObject(GameObject go)
		{
			List<GameObject> all = new List<GameObject>();
			CollectHierarchy(go, all);
			if (go.sceneRecord != null)
			{
				foreach (GameObject g in all)
				{
					foreach (Component c in g.m_Components.ToArray())
					{
						DeactivateComponent(c);
					}
				}
				foreach (GameObject g in all)
				{
					foreach (Component c in g.m_Components.ToArray())
					{
						if (c.m_Awoken && !c.m_Destroyed)
						{
							MethodInfo od = MessagesOf(c.GetType()).OnDestroy;
							if (od != null)
							{
								Call(c, od, null, false);
							}
						}
					}
				}
			}
			if (go.m_Destroyed)
			{
				return;
			}
			Transform t = go.transform;
			if (t.parentRaw != null)
			{
				t.parentRaw.children.Remove(t);
			}
			else if (go.sceneRecord != null)
			{
				go.sceneRecord.roots.Remove(go);
			}
			foreach (GameObject g in all)
			{
				g.MarkDestroyed();
				foreach (Component c in g.m_Components)
				{
					ForgetBehaviour(c);
				}
			}
			Resources.Forget(go);
		}

		private static void CollectHierarchy(GameObject go, List<GameObject> all)
		{
			all.Add(go);
			foreach (Transform child in go.transform.children)
			{
				CollectHierarchy(child.gameObject, all);
			}
		}

		private static void ForgetBehaviour(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				StopAllCoroutines(mb);
				CancelInvokes(mb, null);
			}
		}

		private static void Compact()
		{
			s_SceneObjects.RemoveAll(g => g.m_Destroyed || g.sceneRecord == null);
			s_FrameComponents.RemoveAll(c => c.m_Destroyed);
			s_Coroutines.RemoveAll(c => c.m_Done);
			s_Invokes.RemoveAll(i => i.cancelled);
			s_ScriptableObjects.RemoveAll(w =>
			{
				ScriptableObject so;
				return !w.TryGetTarget(out so) || so.m_Destroyed;
			});
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null)
			{
				Debug.LogError("Coroutine couldn't be started because the routine is null.");
				return null;
			}
			if (owner.m_Destroyed || owner.m_GameObject == null || !owner.m_GameObject.IsLive)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine();
			co.m_Owner = owner;
			co.m_Routine = routine;
			co.m_MethodName = methodName;
			s_Coroutines.Add(co);
			Advance(co);
			return co;
		}

		private static void Advance(Coroutine co)
		{
			for (int guard = 0; guard < 100000; guard++)
			{
				if (co.m_Done)
				{
					return;
				}
				bool more;
				try
				{
					more = co.m_Routine.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e, co.m_Owner);
					co.m_Done = true;
					return;
				}
				if (!more)
				{
					co.m_Done = true;
					ResumeWaiters(co);
					return;
				}
				if (co.m_Done || !SetWait(co, co.m_Routine.Current))
				{
					return;
				}
			}
		}

		// Records what the coroutine waits for; true when it may go on at once.
		private static bool SetWait(Coroutine co, object y)
		{
			co.m_WaitObject = null;
			co.m_WaitFrame = Time.s_FrameCount + 1;
			if (y == null)
			{
				co.m_WaitKind = WaitNextFrame;
				return false;
			}
			WaitForSeconds wfs = y as WaitForSeconds;
			if (wfs != null)
			{
				co.m_WaitKind = WaitSeconds;
				co.m_WaitUntil = Time.s_Time + wfs.m_Seconds;
				return false;
			}
			if (y is WaitForEndOfFrame)
			{
				co.m_WaitKind = WaitEndOfFrame;
				co.m_WaitFrame = s_InStep && s_Phase < Phase.EndOfFrame ? Time.s_FrameCount : Time.s_FrameCount + 1;
				return false;
			}
			Coroutine other = y as Coroutine;
			if (other != null)
			{
				if (other.m_Done)
				{
					return true;
				}
				co.m_WaitKind = WaitCoroutine;
				co.m_WaitObject = other;
				return false;
			}
			AsyncOperation op = y as AsyncOperation;
			if (op != null)
			{
				co.m_WaitKind = WaitAsync;
				co.m_WaitObject = op;
				return false;
			}
			CustomYieldInstruction custom = y as CustomYieldInstruction;
			if (custom != null)
			{
				co.m_WaitKind = WaitCustom;
				co.m_WaitObject = custom;
				return false;
			}
			IEnumerator nested = y as IEnumerator;
			if (nested != null)
			{
				Coroutine child = new Coroutine();
				child.m_Owner = co.m_Owner;
				child.m_Routine = nested;
				child.m_Parent = co;
				s_Coroutines.Add(child);
				Advance(child);
				if (child.m_Done)
				{
					return true;
				}
				co.m_WaitKind = WaitCoroutine;
				co.m_WaitObject = child;
				return false;
			}
			co.m_WaitKind = WaitNextFrame;
			return false;
		}

		// A coroutine waiting for one that just ended goes on at once, as in the engine.
		private static void ResumeWaiters(Coroutine finished)
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
			{
				if (!co.m_Done && co.m_WaitKind == WaitCoroutine && ReferenceEquals(co.m_WaitObject, finished))
				{
					co.m_WaitObject = null;
					co.m_WaitKind = WaitNextFrame;
					co.m_WaitFrame = int.MaxValue;
					MonoBehaviour owner = co.m_Owner;
					if (!owner.m_Destroyed && owner.m_GameObject != null && owner.m_GameObject.IsLive)
					{
						Advance(co);
					}
				}
			}
		}

		private static bool IsReady(Coroutine co, bool endOfFrame)
		{
			if (co.m_WaitKind == WaitEndOfFrame)
			{
				return endOfFrame && Time.s_FrameCount >= co.m_WaitFrame;
			}
			if (endOfFrame)
			{
				return false;
			}
			switch (co.m_WaitKind)
			{
				case WaitSeconds:
					return Time.s_FrameCount >= co.m_WaitFrame && Time.s_Time + 1e-5f >= co.m_WaitUntil;
				case WaitCoroutine:
					return ((Coroutine)co.m_WaitObject).m_Done;
				case WaitAsync:
					return ((AsyncOperation)co.m_WaitObject).isDone;
				case WaitCustom:
					if (Time.s_FrameCount < co.m_WaitFrame)
					{
						return false;
					}
					try
					{
						return !((CustomYieldInstruction)co.m_WaitObject).keepWaiting;
					}
					catch (Exception e)
					{
						Debug.LogException(e, co.m_Owner);
						co.m_Done = true;
						return false;
					}
				default:
					return Time.s_FrameCount >= co.m_WaitFrame;
			}
		}

		private static void RunCoroutines(bool endOfFrame)
		{
			Coroutine[] all = s_Coroutines.ToArray();
			foreach (Coroutine co in all)
			{
				if (co.m_Done)
				{
					continue;
				}
				MonoBehaviour owner = co.m_Owner;
				if (owner.m_Destroyed || owner.m_GameObject == null || !owner.m_GameObject.IsLive)
				{
					Stop(co);
					continue;
				}
				if (IsReady(co, endOfFrame) && !co.m_Done)
				{
					Advance(co);
				}
			}
			s_Coroutines.RemoveAll(c => c.m_Done);
		}

		private static void Stop(Coroutine co)
		{
			co.m_Done = true;
			foreach (Coroutine other in s_Coroutines.ToArray())
			{
				if (other.m_Parent == co && !other.m_Done)
				{
					Stop(other);
				}
			}
		}

		internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine, Coroutine coroutine, string methodName)
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
			{
				if (co.m_Done || co.m_Owner != owner)
				{
					continue;
				}
				if ((routine != null && ReferenceEquals(co.m_Routine, routine))
					|| (coroutine != null && ReferenceEquals(co, coroutine))
					|| (methodName != null && co.m_MethodName == methodName && co.m_Parent == null))
				{
					Stop(co);
				}
			}
		}

		internal static void StopAllCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
			{
				if (ReferenceEquals(co.m_Owner, owner))
				{
					co.m_Done = true;
				}
			}
		}

		// ---- Invoke ----

		internal static void AddInvoke(MonoBehaviour owner, string methodName, float time, float repeatRate)
		{
			if (owner.m_Destroyed)
			{
				return;
			}
			InvokeEntry e = new InvokeEntry();
			e.owner = owner;
			e.method = methodName;
			e.due = Time.s_Time + Math.Max(0f, time);
			e.repeat = repeatRate;
			s_Invokes.Add(e);
		}

		private static void RunInvokes()
		{
			InvokeEntry[] all = s_Invokes.ToArray();
			foreach (InvokeEntry e in all)
			{
				for (int n = 0; n < 100 && !e.cancelled && e.due <= Time.s_Time + 1e-5f; n++)
				{
					if (e.owner.m_Destroyed)
					{
						e.cancelled = true;
						break;
					}
					if (e.repeat > 0f)
					{
						e.due += e.repeat;
					}
					else
					{
						e.cancelled = true;
					}
					MethodInfo m = FindNamed(e.owner.GetType(), e.method, null);
					if (m == null || m.GetParameters().Length != 0)
					{
						Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
						e.cancelled = true;
						break;
					}
					Call(e.owner, m, null, false);
				}
			}
			s_Invokes.RemoveAll(i => i.cancelled);
		}

		internal static void CancelInvokes(MonoBehaviour owner, string methodName)
		{
			foreach (InvokeEntry e in s_Invokes)
			{
				if (ReferenceEquals(e.owner, owner) && (methodName == null || e.method == methodName))
				{
					e.cancelled = true;
				}
			}
		}

		// ---- asynchronous resource requests: done the frame after they were made ----

		internal static void AddRequest(ResourceRequest request)
		{
			s_Requests.Add(new KeyValuePair<ResourceRequest, int>(request, Time.s_FrameCount));
		}

		private static void CompleteRequests()
		{
			for (int i = 0; i < s_Requests.Count; i++)
			{
				if (s_Requests[i].Value < Time.s_FrameCount)
				{
					ResourceRequest r = s_Requests[i].Key;
					s_Requests.RemoveAt(i);
					i--;
					r.SetDone();
				}
			}
		}
	}
}
