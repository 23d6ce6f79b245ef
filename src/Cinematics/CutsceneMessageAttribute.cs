using System;

namespace Cinematics
{
	/// <summary>
	/// Marks a method that a cutscene calls by name from one of its event frames.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
	public class CutsceneMessageAttribute : Attribute
	{
	}
}
