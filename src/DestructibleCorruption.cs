/*
 * Switches a destructible between its normal and corrupted look. Process replaces material slot 0
 * of each target renderer with bodyMaterial, and of each dissolve renderer with
 * bodyMaterialDissolve, keeping the replaced materials by index. It then shows the corrupted
 * meshes and spawns the corruption particles at the locator. Reset writes the kept materials back,
 * hides the meshes and destroys the particles. OnDestruct replaces the corruption particles with
 * the destroy effect when the object was corrupted.
 */
using System.Collections.Generic;
using UnityEngine;

public class DestructibleCorruption : MonoBehaviour
{
    public Material bodyMaterial;

    public Material bodyMaterialDissolve;

    public MeshRenderer[] targetMeshRenderers;

    public MeshRenderer[] targetMeshRenderersDissolve;

    public List<GameObject> corruptedMeshes = new List<GameObject>();

    public GameObject corruptionParticleFx;

    public GameObject particleFxLocator;

    public GameObject onDestroyParticleFx;

    private DestructibleController destructibleController;

    /// <summary>
    /// Slot-0 materials saved by Process, indexed like targetMeshRenderers; Reset nulls them so the
    /// restore happens once.
    /// </summary>
    private Material[] _origDestructibleMaterials;

    private Material[] _origDestructibleMaterialsDissolve;

    /// <summary>
    /// Current particle instance, either the corruption effect or the destroy effect; OnDestroy,
    /// OnDestruct and Reset destroy it.
    /// </summary>
    private GameObject _particleFxGo;

    private bool _isCorrupted;

    private void OnDestroy()
    {
        if (_particleFxGo != null)
        {
            UnityEngine.Object.Destroy(_particleFxGo);
        }
    }

    [ContextMenu("Test Corrupted")]
    public void TestCorrupted()
    {
        Process();
    }

	[ContextMenu("Corruptinaterfy Now")]
	public void Process()
	{
		_isCorrupted = true;
		if (targetMeshRenderers != null && targetMeshRenderers.Length > 0)
		{
			_origDestructibleMaterials = new Material[targetMeshRenderers.Length];
			for (int i = 0; i < targetMeshRenderers.Length; i++)
			{
				if (targetMeshRenderers[i] != null)
				{
					// sharedMaterials returns a copy of the array, so the edited array must be
					// assigned back; whatever sits in slot 0 at call time is what gets saved.
					Material[] sharedMaterials = targetMeshRenderers[i].sharedMaterials;
					_origDestructibleMaterials[i] = sharedMaterials[0];
					sharedMaterials[0] = bodyMaterial;
					targetMeshRenderers[i].sharedMaterials = sharedMaterials;
				}
			}
		}
		if (targetMeshRenderersDissolve != null && targetMeshRenderersDissolve.Length > 0)
		{
			_origDestructibleMaterialsDissolve = new Material[targetMeshRenderersDissolve.Length];
			for (int j = 0; j < targetMeshRenderersDissolve.Length; j++)
			{
				if (targetMeshRenderersDissolve[j] != null)
				{
					Material[] dissolveMaterials = targetMeshRenderersDissolve[j].sharedMaterials;
					_origDestructibleMaterialsDissolve[j] = dissolveMaterials[0];
					dissolveMaterials[0] = bodyMaterialDissolve;
					targetMeshRenderersDissolve[j].sharedMaterials = dissolveMaterials;
				}
			}
		}
		for (int k = 0; k < corruptedMeshes.Count; k++)
		{
			if (corruptedMeshes[k] != null)
			{
				corruptedMeshes[k].SetActive(true);
			}
		}
		CreateParticleFx();
	}

    private void CreateParticleFx()
    {
        if (particleFxLocator != null && corruptionParticleFx != null)
        {
            // Spawned at the locator and parented to it, so the effect follows the object.
            _particleFxGo = UnityEngine.Object.Instantiate(corruptionParticleFx, particleFxLocator.transform.position, particleFxLocator.transform.rotation);
            _particleFxGo.transform.parent = particleFxLocator.transform;
        }
    }

    public void OnDestruct()
    {
        if (_particleFxGo != null)
        {
            UnityEngine.Object.Destroy(_particleFxGo);
        }
        // The destroy effect is not parented to the locator, so it stays in place; it takes over
        // _particleFxGo, so OnDestroy still removes it.
        if (_isCorrupted && onDestroyParticleFx != null)
        {
            _particleFxGo = UnityEngine.Object.Instantiate(onDestroyParticleFx, particleFxLocator.transform.position, particleFxLocator.transform.rotation);
        }
    }

	public void Reset()
	{
		_isCorrupted = false;
		// Restores only when Process saved materials; otherwise renderers keep whatever slot 0
		// holds.
		if (targetMeshRenderers != null && targetMeshRenderers.Length > 0 && _origDestructibleMaterials != null && _origDestructibleMaterials.Length > 0)
		{
			for (int i = 0; i < targetMeshRenderers.Length; i++)
			{
				if (targetMeshRenderers[i] != null)
				{
					Material[] sharedMaterials = targetMeshRenderers[i].sharedMaterials;
					sharedMaterials[0] = _origDestructibleMaterials[i];
					targetMeshRenderers[i].sharedMaterials = sharedMaterials;
				}
			}
			_origDestructibleMaterials = null;
		}
		if (targetMeshRenderersDissolve != null && targetMeshRenderersDissolve.Length > 0 && _origDestructibleMaterialsDissolve != null && _origDestructibleMaterialsDissolve.Length > 0)
		{
			for (int j = 0; j < targetMeshRenderersDissolve.Length; j++)
			{
				if (targetMeshRenderersDissolve[j] != null)
				{
					Material[] dissolveMaterials = targetMeshRenderersDissolve[j].sharedMaterials;
					dissolveMaterials[0] = _origDestructibleMaterialsDissolve[j];
					targetMeshRenderersDissolve[j].sharedMaterials = dissolveMaterials;
				}
			}
			_origDestructibleMaterialsDissolve = null;
		}
		for (int k = 0; k < corruptedMeshes.Count; k++)
		{
			if (corruptedMeshes[k] != null)
			{
				corruptedMeshes[k].SetActive(false);
			}
		}
		if (_particleFxGo != null)
		{
			UnityEngine.Object.Destroy(_particleFxGo);
		}
	}
}
