using System;
using UnityEngine;

/// <summary>
/// Marks a string field that holds the id of a guardian skeleton; the editor offers the
/// guardians of GuardianData.
/// </summary>
[AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
public class GuardianIDAttribute : PropertyAttribute
{
}
