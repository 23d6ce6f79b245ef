using System.Collections;
using UnityEngine;

namespace Seltalio.Common.Utility
{
	/// <summary>
	/// Runs coroutines for code that has no component of its own, on StaticUpdater.
	/// </summary>
	public static class CoroutineUtil
	{
		public static Coroutine StartCoroutine(IEnumerator routine)
		{
			return StaticUpdater.instance.StartCoroutine(routine);
		}
	}
}
