using System;
using UnityEngine;

/// <summary>
/// Marks a string field (or list of strings) that holds game feature ids of
/// FeatureUnlockSystem; the editor offers the defined features by name.
/// </summary>
[AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
public class FeatureIdAttribute : PropertyAttribute
{
}
