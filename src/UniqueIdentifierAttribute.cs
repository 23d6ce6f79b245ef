using System;
using UnityEngine;

/// <summary>
/// Marks a string field that holds an id unique among the objects of a scene; the editor fills
/// it with a new GUID.
/// </summary>
[AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
public class UniqueIdentifierAttribute : PropertyAttribute
{
}
