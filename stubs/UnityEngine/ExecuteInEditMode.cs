// Stand-in for the Unity engine's ExecuteInEditMode (UnityEngine): an editor hint; the stand-in is
// always playing.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}
}
