/*
 * Tints gear renderers with an extra heat material whose colour is color scaled by heatStrength
 * over maxValue, clamped to 0..1. The static helpers attach or reuse one component per child
 * renderer that passes the name filters, set its parameters and call MiniUpdate so the colour is
 * correct before the first frame. Start then appends the material to the renderer's shared
 * materials. Each Update lowers heatStrength by fadeSpeed per second of handler time. Once it
 * drops below zero, Update removes the material, destroys it and removes the component.
 */
using System.Collections.Generic;
using UnityEngine;

public class GearHeatEffect : MonoBehaviour
{
    private const string MATERIAL_PATH = "Art/Effects/Materials/FX_GearHeatEffectMesh";

    /// <summary>
    /// Stays null until heatMaterial is read, unless SetHeatEffectToMeshes assigns a supplied
    /// material.
    /// </summary>
    private Material myHeatMaterial;
    private Material heatMaterial
    {
        get
        {
            if (myHeatMaterial == null)
            {
                myHeatMaterial = Instantiate(Resources.Load(MATERIAL_PATH)) as Material;
            }
            return myHeatMaterial;
        }
    }

    public float heatStrength;
    public Color color = Color.white;
    public float fadeSpeed = 1;
    public float maxValue = 100;

    /// <summary>
    /// Name of the shader colour property that Update and MiniUpdate write to.
    /// </summary>
    public string colorName = "_Color";

    #region heat option for weapons

    public static void AddHeatEffectToRenderers(GameObject gameObject, Color color, float fadeSpeed, float strength, float maxHeat)
    {
        Renderer[] allRenderers = gameObject.GetComponentsInChildren<Renderer>();

        for (int i = 0; i < allRenderers.Length; i++)
        {
            if (allRenderers[i].name.Contains("Corruption"))
            {
                continue;
            }
            if (allRenderers[i].name.Contains("Plane"))
            {
                continue;
            }
            GearHeatEffect heatEffect = allRenderers[i].GetComponent<GearHeatEffect>();
            if (heatEffect == null)
            {
                heatEffect = allRenderers[i].gameObject.AddComponent<GearHeatEffect>();
            }

            heatEffect.color = color;
            heatEffect.fadeSpeed = fadeSpeed;
            // Adds to the current strength, so repeated calls build up heat, and the stored value
            // can exceed maxValue. With maxValue 100, a strength of 150 and fadeSpeed 10, the tint
            // stays at full colour for 5 seconds and then fades over 10 more.
            heatEffect.heatStrength += strength;
            heatEffect.maxValue = maxHeat;

            heatEffect.MiniUpdate();
        }
    }

    public static void SetHeatEffectToRenderers(GameObject gameObject, Color color, float fadeSpeed, float strength, float maxHeat)
    {
        Renderer[] allRenderers = gameObject.GetComponentsInChildren<Renderer>();

        for (int i = 0; i < allRenderers.Length; i++)
        {
            if (allRenderers[i].name.Contains("Corruption"))
            {
                continue;
            }
            if (allRenderers[i].name.Contains("Plane"))
            {
                continue;
            }
            GearHeatEffect heatEffect = allRenderers[i].GetComponent<GearHeatEffect>();
            if (heatEffect == null)
            {
                heatEffect = allRenderers[i].gameObject.AddComponent<GearHeatEffect>();
            }

            heatEffect.color = color;
            heatEffect.fadeSpeed = fadeSpeed;
            // Replaces the strength instead of adding to it as AddHeatEffectToRenderers does.
            heatEffect.heatStrength = strength;
            heatEffect.maxValue = maxHeat;

            heatEffect.MiniUpdate();
        }
    }

    public static void SetHeatEffectToMeshes(GameObject gameObject, Color color, float fadeSpeed, float strength, float maxHeat, Material materialToUse = null)
	{
		// Treats mesh renderers and skinned renderers in two separate passes; the skinned pass
		// skips names containing Plane001 rather than Plane.
		MeshRenderer[] allRenderers = gameObject.GetComponentsInChildren<MeshRenderer>();

        for (int i = 0; i < allRenderers.Length; i++)
        {
            if (allRenderers[i].name.Contains("Corruption"))
            {
                continue;
            }
            if (allRenderers[i].name.Contains("Plane"))
            {
                continue;
            }
            GearHeatEffect heatEffect = allRenderers[i].GetComponent<GearHeatEffect>();
            if (heatEffect == null)
            {
                heatEffect = allRenderers[i].gameObject.AddComponent<GearHeatEffect>();
            }

            heatEffect.color = color;
            heatEffect.fadeSpeed = fadeSpeed;
            heatEffect.heatStrength = strength;
            heatEffect.maxValue = maxHeat;

            heatEffect.MiniUpdate();

			// The supplied material replaces the current one only when the current one is not yet
			// on the renderer, as with a component whose Start has not run, so AddMaterial later
			// appends the supplied one.
			if(materialToUse != null && System.Array.IndexOf(allRenderers[i].sharedMaterials, heatEffect.myHeatMaterial) < 0)
			{
				heatEffect.myHeatMaterial = materialToUse;
			}
        }

		SkinnedMeshRenderer[] allSkins = gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
		
	    for (int i = 0; i < allSkins.Length; i++)
	    {
            if (allSkins[i].name.Contains("Corruption"))
            {
                continue;
            }
            if (allSkins[i].name.Contains("Plane001"))
            {
                continue;
            }

			GearHeatEffect heatEffect = allSkins[i].GetComponent<GearHeatEffect>();
			if (heatEffect == null)
			{
				heatEffect = allSkins[i].gameObject.AddComponent<GearHeatEffect>();
			}
			
			heatEffect.color = color;
			heatEffect.fadeSpeed = fadeSpeed;
			heatEffect.heatStrength = strength;
			heatEffect.maxValue = maxHeat;
			
			heatEffect.MiniUpdate();
			
			if(materialToUse != null && System.Array.IndexOf(allSkins[i].sharedMaterials, heatEffect.myHeatMaterial) < 0)
			{
				heatEffect.myHeatMaterial = materialToUse;
			}
		}
	}
    #endregion

    // Use this for initialization
    private void Start()
    {
        AddMaterial();
    }

    // Update is called once per frame
    private void Update()
    {

        // With fadeSpeed 1 and heatStrength equal to a maxValue of 100, the tint fades from full
        // colour to none over 100 seconds of handler time.
        heatStrength -= TimeHandler.GetInstance().DeltaTime * fadeSpeed;
        heatMaterial.SetColor(colorName, color * Mathf.Clamp01(heatStrength / maxValue));
        if (heatStrength < 0)
        {
            RemoveMaterial();
            Destroy(heatMaterial);
            Destroy(this);
        }
    }

    public void MiniUpdate()
    {
        heatMaterial.SetColor(colorName, color * Mathf.Clamp01(heatStrength / maxValue));
    }

    private void AddMaterial()
    {
        Material[] materials = GetComponent<Renderer>().sharedMaterials;
        // Appends the heat material in a new last slot of the shared materials array.
        Material[] replacementMaterials = new Material[materials.Length + 1];
        for (int i = 0; i < materials.Length; i++)
        {
            replacementMaterials[i] = materials[i];
        }
        replacementMaterials[materials.Length] = heatMaterial;
        GetComponent<Renderer>().sharedMaterials = replacementMaterials;
    }

    private void RemoveMaterial()
    {
        Material[] materials = GetComponent<Renderer>().sharedMaterials;
        List<Material> replacementMaterials = new List<Material>();
        for (int i = 0; i < materials.Length; i++)
        {
            // Filtering by reference drops every occurrence of this heat material as well as any
            // null slots.
            if (materials[i] != heatMaterial && materials[i] != null)
            {
                replacementMaterials.Add(materials[i]);
            }
        }
        GetComponent<Renderer>().sharedMaterials = replacementMaterials.ToArray();
    }
}
