// Stand-in for the Unity engine's MonoBehaviour (UnityEngine): the base of game scripts. The host
// finds its messages (Awake, Start, Update, ...) by reflection and runs its coroutines and Invokes.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return EngineHost.StartCoroutine(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			IEnumerator routine = EngineHost.CallEnumeratorByName(this, methodName, value);
			if (routine == null)
			{
				return null;
			}
			return EngineHost.StartCoroutine(this, routine, methodName);
		}

		public void StopCoroutine(IEnumerator routine)
		{
			EngineHost.StopCoroutines(this, routine, null, null);
		}

		public void StopCoroutine(Coroutine routine)
		{
			EngineHost.StopCoroutines(this, null, routine, null);
		}

		public void StopCoroutine(string methodName)
		{
			EngineHost.StopCoroutines(this, null, null, methodName);
		}

		public void StopAllCoroutines()
		{
			EngineHost.StopAllCoroutines(this);
		}

		public void Invoke(string methodName, float time)
		{
			EngineHost.AddInvoke(this, methodName, time, -1f);
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}
}
