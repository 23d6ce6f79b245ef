// Stand-in for the Unity engine's RangeAttribute (UnityEngine): the editor's slider limits of a field
// (not enforced at run time, as in the engine).
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public sealed class RangeAttribute : PropertyAttribute
	{
		public RangeAttribute(float min, float max)
		{
		}
	}
}
