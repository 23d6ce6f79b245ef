// Stand-in for the Unity engine's SelectionBase (UnityEngine): an editor picking hint.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class, Inherited = true)]
	public class SelectionBase : Attribute
	{
	}
}
