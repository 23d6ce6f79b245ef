/*
 * Flashes meshes by adding an extra material to a renderer's shared materials and driving its
 * _TimeVal from startValue up to 1. The material is loaded from Resources and copied for each
 * component. AddFlashEffectToRenderers attaches or reuses one component per eligible child
 * renderer, sets its colour, speed and start value and restarts its timer; Start then adds the
 * material. Update advances the timer by handler delta times speed. When the timer reaches 1, it
 * strips the flash material, destroys the copy and removes the component.
 * RemoveFlashEffectFromRenderers ends a flash by setting the timer to 1.
 */
using System.Collections.Generic;
using UnityEngine;

public class FlashEffectMesh : MonoBehaviour
{
    private const string MATERIAL_PATH = "Art/Effects/Materials/FX_FlashEffectMesh";

    /// <summary>
    /// A separate copy per component, created on first use, so each flash can carry its own colour
    /// and time value.
    /// </summary>
    private Material _flashMaterial;

    private Material flashMaterial
    {
        get
        {
            if (_flashMaterial == null)
            {
                // Instantiate makes a copy, so setting its properties leaves the loaded asset
                // unchanged.
                _flashMaterial = Instantiate(Resources.Load(MATERIAL_PATH)) as Material;
            }
            return _flashMaterial;
        }
    }

    public Color color = Color.white;
    public float speed = 1;
    public float startValue;
    private float _timer;

    /// <summary>
    /// Slot the flash material took in the sharedMaterials array; it is -1 until AddMaterial runs.
    /// </summary>
    private int _matIdx = -1;

    public static void AddFlashEffectToRenderers(GameObject gameObject, Color color, float speed, float startValue)
    {
		Renderer[] allRenderers = gameObject.GetComponentsInChildren<Renderer>();
		for (int i = 0; i < allRenderers.Length; i++) 
		{
			// Skips renderers tagged ShadowKastor, renderers that carry a ParticleSystem, and
			// renderers whose names contain any of the listed substrings; every other renderer
			// gets the flash.
			if(allRenderers[i].gameObject.CompareTag("ShadowKastor"))
			{
				continue;
			}
            if (allRenderers[i].gameObject.GetComponent<ParticleSystem>() != null)
            {
                continue;
            }
            if (allRenderers[i].name.Contains("Corruption"))
            {
                continue;
            }
            if (allRenderers[i].name.Contains("FX_nemesisArmGlow"))
            {
                continue;
            }
            if (allRenderers[i].name.Contains("shadowMesh_geo"))
            {
                continue;
            }
            // Reusing an existing component keeps one flash per renderer. Calling this again
            // during a flash restarts it with the new settings, and because Start runs only once,
            // no second material is added.
            FlashEffectMesh flashEffect = allRenderers[i].GetComponent<FlashEffectMesh>();
            if (flashEffect == null)
            {
                flashEffect = allRenderers[i].gameObject.AddComponent<FlashEffectMesh>();
            }
            flashEffect.color = color;
            flashEffect.speed = speed;
            flashEffect.startValue = startValue;
            flashEffect.Reset();
        }
    }

    public static void RemoveFlashEffectFromRenderers(GameObject gameObject)
    {
        // Looks only at the given object itself, not its children, so child renderers keep
        // flashing until their own timers reach 1.
        FlashEffectMesh flashEffect = gameObject.GetComponent<FlashEffectMesh>();
        if (flashEffect != null)
        {
            // A timer of 1 meets the end condition on the next Update.
            flashEffect._timer = 1;
        }
    }

    private void Reset()
    {
        _timer = 0;
        _timer = startValue;
    }

    private void Start()
    {
        AddMaterial();
    }

    void OnDisable()
    {
        // When disabled, the material is pushed to its end value, taken off the renderer and
        // destroyed, but the component stays attached.
        flashMaterial.SetFloat("_TimeVal", (float)1.0);
        SafeRemoveMaterialShared();
        Destroy(_flashMaterial);
    }

    private void Update()
    {
        // With speed 2 and startValue 0, the flash ends after 0.5 seconds of handler time.
        _timer += TimeHandler.GetInstance().DeltaTime * speed;
        flashMaterial.SetColor("_Color", color);
        flashMaterial.SetFloat("_TimeVal", _timer);
        if (_timer >= 1)
        {
            SafeRemoveMaterialShared();
            Destroy(_flashMaterial);
            Destroy(this);
        }
    }

    private void AddMaterial()
    {
        // Builds an array one slot longer than the current shared materials and puts the flash
        // material in the last slot.
        Material[] materials = GetComponent<Renderer>().sharedMaterials;
        Material[] replacementMaterials = new Material[materials.Length + 1];
        for (int i = 0; i < materials.Length; i++)
        {
            replacementMaterials[i] = materials[i];
        }
        replacementMaterials[materials.Length] = flashMaterial;
        _matIdx = materials.Length;
        GetComponent<Renderer>().sharedMaterials = replacementMaterials;

    }

    private void RemoveMaterial()
    {
        Material[] materials = GetComponent<Renderer>().sharedMaterials;
        Material[] replacementMaterials = new Material[materials.Length - 1];
        for (int i = 0; i < replacementMaterials.Length; i++)
        {
            if (i != _matIdx)
            {
                replacementMaterials[i] = materials[i];
            }
        }
        GetComponent<Renderer>().sharedMaterials = replacementMaterials;
    }

    private void SafeRemoveMaterialShared()
    {
        // Rebuilds the shared materials without the flash copy. It also drops any material whose
        // name contains the flash material's name, and it skips null slots.
        Material[] materials = GetComponent<Renderer>().sharedMaterials;
        List<Material> replacementMaterials = new List<Material>();
        for (int i = 0; i < materials.Length; i++)
        {
            if(materials[i] == null)
            {
                continue;
            }
            if (materials[i] != _flashMaterial && materials[i].name.Contains(_flashMaterial.name) == false)
            {
                replacementMaterials.Add(materials[i]);
            }
        }
        GetComponent<Renderer>().sharedMaterials = replacementMaterials.ToArray();
        
        //Special skin 
        var smr = GetComponent<SkinnedMeshRenderer>();
        
        // A SkinnedMeshRenderer on the same object has its shared materials filtered the same way.
        if(smr != null)
        {
            materials = smr.sharedMaterials;
            
            replacementMaterials.Clear();
            
            for (int i = 0; i < materials.Length; i++)
            {
                if(materials[i] == null)
                {
                    continue;
                }
                
                if (materials[i] != _flashMaterial && materials[i].name.Contains(_flashMaterial.name) == false)
                {
                    replacementMaterials.Add(materials[i]);
                }
            }
            
            smr.sharedMaterials = replacementMaterials.ToArray();
        }
    }
    
    
    private void SafeRemoveMaterial()
    {
        // Works like SafeRemoveMaterialShared, but through the materials property, which returns
        // this renderer's own material instances instead of the shared array.
        Material[] materials = GetComponent<Renderer>().materials;
        List<Material> replacementMaterials = new List<Material>();
        for (int i = 0; i < materials.Length; i++)
        {
            if(materials[i] == null)
            {
                continue;
            }
            if (materials[i] != _flashMaterial && materials[i].name.Contains(_flashMaterial.name) == false)
            {
                replacementMaterials.Add(materials[i]);
            }
        }
        GetComponent<Renderer>().materials = replacementMaterials.ToArray();
        
        //Special skin 
        var smr = GetComponent<SkinnedMeshRenderer>();
        
        if(smr != null)
        {
            materials = smr.materials;
            
            replacementMaterials.Clear();
            
            for (int i = 0; i < materials.Length; i++)
            {
                if(materials[i] == null)
                {
                    continue;
                }
                
                if (materials[i] != _flashMaterial && materials[i].name.Contains(_flashMaterial.name) == false)
                {
                    replacementMaterials.Add(materials[i]);
                }
            }
            
            smr.materials = replacementMaterials.ToArray();
        }
    }
}
