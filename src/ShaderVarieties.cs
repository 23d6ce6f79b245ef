/*
 * Plain records for shader swaps: saved shaders per object, replaced materials by index, and
 * serializable replacement requests.
 */
using UnityEngine;
using System;

public class SavedShaderData
{
    public GameObject shadedObject;
    public Shader[] objectShaders;
}

public class ShaderChangesDone
{
    public GameObject changedObject;
    public int materialIndex;
    public Material originalMaterial;
}

[Serializable]
public class ShaderChanges
{
    public GameObject objectToReplaceShaderOn;
    public Shader replaceWith;
    /// <summary>
    /// Defaults to an empty array rather than null.
    /// </summary>
    public int[] materialIndex = new int[0];
}
