// Stand-in for the Unity engine's SerializeField (UnityEngine): marks a private field as stored with its
// object; the stand-in's Instantiate copies it and Resources fills it from JSON.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}
}
