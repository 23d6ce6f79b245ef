using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Settings block for the ray length used when generating LOD textures; use marks whether value is
/// applied.
/// </summary>
[System.Serializable]
public class RayLengthProperty
{
    public bool use;
    /// <summary>
    /// Defaults to 2 units when enabled.
    /// </summary>
    public float value = 2.0f;                                              // The length of the rays used for calculation, in effect sample distance.
}

/// <summary>
/// Settings block for the ray offset used in the lighting calculation.
/// </summary>
[System.Serializable]
public class RaysOffsetProperty
{
    public bool use; // When true, allow manual input of the offset for the rays used to calculate the lighting.
    public float value = 0.5f;                                              // Offset the amount sent into the calculating texture for lighting
}

/// <summary>
/// Settings block for render sampling per target pixel when generating LOD textures.
/// </summary>
[System.Serializable]
public class RenderSamplesPerTargetPixelProperty
{
    public bool use;
    public int value = 2;                                                   // Render sampling per pixel.  1 = regular, 2 = 4x Super sampling, 3 = 8x super sampling
}

/// <summary>
/// Objects left out of the texture calculation; excludeChildren extends this to their children.
/// </summary>
[System.Serializable]
public class ExcludedObjectsProperty
{
    public bool excludeChildren;
    public GameObject[] objectList = new GameObject[0];                     // You may enter an array of objects which should not contribute to the direction, color or alpha of these textures.  ** Also used to remove the alpha calculation of the modified material's diffuse texture.  Used mostly for trees.
}

/// <summary>
/// Runs in edit mode so the default material property list is filled in as soon as the component is
/// added in the editor.
/// </summary>
[ExecuteInEditMode]
public class LODTextureCreatorProperties : MonoBehaviour
{
    // Shaders
    public Shader shaderOnFinalLodResult;                                   // Shader to render on generated lod objects.
    public RayLengthProperty rayLength = new RayLengthProperty();
    public RaysOffsetProperty raysOffset = new RaysOffsetProperty();
    public RenderSamplesPerTargetPixelProperty renderSamplesPerTargetPixel = new RenderSamplesPerTargetPixelProperty();
    public ExcludedObjectsProperty excludedObjects = new ExcludedObjectsProperty();
    public List<MaterialProperties> materialProperties = new List<MaterialProperties>();

    /// <summary>
    /// Seeds three default mappings, diffuse to _MainTex, normal to _Bump and height to _Height,
    /// only when the list is empty, so user entries are never overwritten.
    /// </summary>
    void Start()
    {
        if (materialProperties.Count == 0)
        {
            MaterialProperties diffuseMatProp = new MaterialProperties();
            diffuseMatProp.shaderPropertyName = "_MainTex";
            diffuseMatProp.calculatedTexture = TextureNames.Diffuse;
            materialProperties.Add(diffuseMatProp);

            MaterialProperties bumpMatProp = new MaterialProperties();
            bumpMatProp.shaderPropertyName = "_Bump";
            bumpMatProp.calculatedTexture = TextureNames.Normal;
            materialProperties.Add(bumpMatProp);

            MaterialProperties heightMatProp = new MaterialProperties();
            heightMatProp.shaderPropertyName = "_Height";
            heightMatProp.calculatedTexture = TextureNames.Height;
            materialProperties.Add(heightMatProp);
        }
    }

    /// <summary>
    /// Same seeding as Start, repeated each frame so a list emptied in the inspector is refilled
    /// with the three defaults straight away.
    /// </summary>
    void Update()
    {
        if (materialProperties.Count == 0)
        {
            MaterialProperties diffuseMatProp = new MaterialProperties();
            diffuseMatProp.shaderPropertyName = "_MainTex";
            diffuseMatProp.calculatedTexture = TextureNames.Diffuse;
            materialProperties.Add(diffuseMatProp);

            MaterialProperties bumpMatProp = new MaterialProperties();
            bumpMatProp.shaderPropertyName = "_Bump";
            bumpMatProp.calculatedTexture = TextureNames.Normal;
            materialProperties.Add(bumpMatProp);

            MaterialProperties heightMatProp = new MaterialProperties();
            heightMatProp.shaderPropertyName = "_Height";
            heightMatProp.calculatedTexture = TextureNames.Height;
            materialProperties.Add(heightMatProp);
        }
    }
}
