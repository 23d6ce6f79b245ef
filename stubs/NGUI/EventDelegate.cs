// Stand-in for NGUI's EventDelegate: a callback (a delegate, or a method name on a target) kept in
// List<EventDelegate> lists that widgets and tweens execute; one-shot entries leave the list once run.
// A target/method pair may carry serialized arguments (parameters): each is an object, or a field of
// it; an object given as a GameObject reaches a Component-typed argument as that component.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	[Serializable]
	public class Parameter
	{
		public UnityEngine.Object obj;
		public string field;

		public Parameter()
		{
		}

		internal object ValueFor(Type expected)
		{
			object value = obj;
			if (!string.IsNullOrEmpty(field) && obj != null)
			{
				const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
				FieldInfo f = obj.GetType().GetField(field, flags);
				PropertyInfo p = f == null ? obj.GetType().GetProperty(field, flags) : null;
				value = f != null ? f.GetValue(obj) : p != null ? p.GetValue(obj) : null;
			}
			if (value != null && !expected.IsInstanceOfType(value) && typeof(Component).IsAssignableFrom(expected))
			{
				GameObject go = value as GameObject ?? (value as Component)?.gameObject;
				value = go != null ? go.GetComponent(expected) : null;
			}
			return value;
		}
	}

	public MonoBehaviour target;
	public string methodName;
	public bool oneShot;
	public Parameter[] parameters;

	private Callback mCallback;

	public EventDelegate()
	{
	}

	public EventDelegate(Callback call)
	{
		Set(call);
	}

	public bool isValid
	{
		get { return mCallback != null || (!ReferenceEquals(target, null) && target && !string.IsNullOrEmpty(methodName)); }
	}

	public void Set(Callback call)
	{
		Clear();
		mCallback = call;
		if (call != null)
		{
			target = call.Target as MonoBehaviour;
			methodName = call.Method.Name;
		}
	}

	public void Clear()
	{
		target = null;
		methodName = null;
		mCallback = null;
	}

	/// <summary>Runs the callback; a target/method pair is looked up by name and argument count and called with its parameters.</summary>
	public bool Execute()
	{
		if (mCallback != null)
		{
			mCallback();
			return true;
		}
		if (ReferenceEquals(target, null) || !target || string.IsNullOrEmpty(methodName))
		{
			return false;
		}
		int count = parameters != null ? parameters.Length : 0;
		for (Type t = target.GetType(); t != null; t = t.BaseType)
		{
			foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				ParameterInfo[] infos = m.GetParameters();
				if (m.Name != methodName || infos.Length != count)
				{
					continue;
				}
				object[] args = null;
				if (count > 0)
				{
					args = new object[count];
					for (int i = 0; i < count; i++)
					{
						args[i] = parameters[i] != null ? parameters[i].ValueFor(infos[i].ParameterType) : null;
					}
				}
				m.Invoke(m.IsStatic ? null : target, args);
				return true;
			}
		}
		return false;
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return !isValid;
		}
		if (obj is Callback)
		{
			Callback call = (Callback)obj;
			if (mCallback != null)
			{
				return mCallback.Equals(call);
			}
			return ReferenceEquals(call.Target, target) && call.Method.Name == methodName;
		}
		EventDelegate other = obj as EventDelegate;
		if (other != null)
		{
			if (ReferenceEquals(other, this))
			{
				return true;
			}
			if (mCallback != null || other.mCallback != null)
			{
				return mCallback != null && mCallback.Equals(other.mCallback);
			}
			return ReferenceEquals(target, other.target) && methodName == other.methodName;
		}
		return false;
	}

	public override int GetHashCode()
	{
		return mCallback != null ? mCallback.GetHashCode() : (methodName ?? string.Empty).GetHashCode();
	}

	public override string ToString()
	{
		if (mCallback != null)
		{
			return mCallback.Method.DeclaringType?.Name + "/" + mCallback.Method.Name;
		}
		return target != null ? target.GetType().Name + "/" + methodName : "[delegate]";
	}

	/// <summary>
	/// Executes each entry in order. One-shot entries are removed after they run; entries that a
	/// callback removes or adds while the list runs are respected.
	/// </summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null)
		{
			return;
		}
		for (int i = 0; i < list.Count;)
		{
			EventDelegate del = list[i];
			if (del == null)
			{
				i++;
				continue;
			}
			del.Execute();
			if (i >= list.Count)
			{
				break;
			}
			if (list[i] != del)
			{
				continue;
			}
			if (del.oneShot)
			{
				list.RemoveAt(i);
				continue;
			}
			i++;
		}
	}

	public static EventDelegate Set(List<EventDelegate> list, Callback callback)
	{
		if (list == null)
		{
			return null;
		}
		EventDelegate del = new EventDelegate(callback);
		list.Clear();
		list.Add(del);
		return del;
	}

	public static void Set(List<EventDelegate> list, EventDelegate del)
	{
		if (list == null)
		{
			return;
		}
		list.Clear();
		if (del != null)
		{
			list.Add(del);
		}
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		return Add(list, callback, false);
	}

	/// <summary>Adds the callback unless the list already holds it; returns the entry that holds it.</summary>
	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		if (list == null || callback == null)
		{
			return null;
		}
		foreach (EventDelegate existing in list)
		{
			if (existing != null && existing.Equals(callback))
			{
				return existing;
			}
		}
		EventDelegate del = new EventDelegate(callback);
		del.oneShot = oneShot;
		list.Add(del);
		return del;
	}

	public static void Add(List<EventDelegate> list, EventDelegate ev)
	{
		Add(list, ev, ev != null && ev.oneShot);
	}

	public static void Add(List<EventDelegate> list, EventDelegate ev, bool oneShot)
	{
		if (list == null || ev == null)
		{
			return;
		}
		foreach (EventDelegate existing in list)
		{
			if (existing != null && existing.Equals(ev))
			{
				return;
			}
		}
		ev.oneShot = oneShot;
		list.Add(ev);
	}
}
