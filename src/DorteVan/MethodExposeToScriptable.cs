/*
 * Returns the public static methods of a type, leaving out instance and non-public ones.
 */
using UnityEngine;
using System;
using System.Reflection;

namespace DorteVan
{
	public static class MethodExposeToScriptable
	{
		public static MethodInfo[] GetMethods(Type type)
		{
			return type.GetMethods(BindingFlags.Public|BindingFlags.Static);
		}
	}
}
