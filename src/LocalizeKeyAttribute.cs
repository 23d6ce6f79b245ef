using System;
using UnityEngine;

/// <summary>
/// Marks field as key for Localize type field.
/// </summary>
[AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
public class LocalizeKeyAttribute : PropertyAttribute
{
    public Type keysClass;
    public bool multipleLineText;

    /// <summary>
    /// keyType is the type that holds the valid keys; multilineText asks for a multi-line text
    /// field.
    /// </summary>
    public LocalizeKeyAttribute(Type keyType, bool multilineText = false)
    {
        this.keysClass = keyType;
        this.multipleLineText = multilineText;
    }
}
