using System;
using UnityEngine;

namespace Seltalio.Common.PropertyAttributes
{
	/// <summary>
	/// Marks a string field that holds the name of a member of enumType (so a renumbered enum
	/// does not change what is stored); the editor offers the members as a list, sorted by name
	/// when sorted is set.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class EnumAsStringAttribute : PropertyAttribute
	{
		public EnumAsStringAttribute(Type enumType, bool sorted = false)
		{
		}
	}
}
