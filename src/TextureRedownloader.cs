/*
 * Holds a shader with its objects and a base flag, plus a serializable material assignment of
 * texture, cubemap or colour under a shader property name.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DifferentShaders
{
    public bool isBase = false;
    public Shader shaderToUse;

    public List<GameObject> objectList = new List<GameObject>();
}

[Serializable]
public class MaterialProperties
{
    public TextureNames calculatedTexture;

    public Texture2D textureToUse;
    public Cubemap cubeMapToUse;

    public string shaderPropertyName = string.Empty;

    /// <summary>
    /// Defaults to opaque white.
    /// </summary>
    public Color colorToSet = new Color(1,1,1,1);   
}
