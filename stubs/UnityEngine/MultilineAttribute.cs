// Stand-in for the Unity engine's MultilineAttribute (UnityEngine): a multi-line editor text box.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public sealed class MultilineAttribute : PropertyAttribute
	{
	}
}
