/*
 * Owns either a copy of a material or a new material for a shader. Dispose destroys it
 * immediately, so material must not be used afterwards.
 */
using System;
using UnityEngine;

public class MaterialInstance : IDisposable
{
    private Material _materialCopy;
    public MaterialInstance(Material src)
    {
        _materialCopy = new Material(src);
        _materialCopy.name = "[temp]" + src.name;
        _materialCopy.CopyPropertiesFromMaterial(src);
    }

    public MaterialInstance(Shader shader)
    {
        _materialCopy = new Material(shader);
    }

    public Material material
    {
        get
        {
            return _materialCopy;
        }
    }

    public void Dispose()
    {
        UnityEngine.Object.DestroyImmediate(_materialCopy);
    }
}
