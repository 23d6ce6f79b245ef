// Stand-in for the Unity engine's HideInInspector (UnityEngine): an editor hint; such a field still
// serializes, but a prefab file that leaves it out gets no placeholder for it.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}
}
