// Stand-in for the Unity engine's AddComponentMenu (UnityEngine): where the editor lists a component.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) : this(menuName, 0)
		{
		}

		public AddComponentMenu(string menuName, int order)
		{
		}
	}
}
