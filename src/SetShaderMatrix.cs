/*
 * Holds a shader matrix name and a local-space transform. InstantiateRelevantMaterials takes this
 * renderer's shared material and replaces it in every MeshRenderer under localSpace with this
 * renderer's own material instance. All those renderers then share that one copy.
 */
using UnityEngine;

public class SetShaderMatrix : MonoBehaviour
{
	public string matrixName;

	public bool copyMaterialOnStart = true;

	public Transform localSpace;

	private void Avake()
	{
	}

	private void InstantiateRelevantMaterials()
	{
		MeshRenderer[] meshRenderers = this.localSpace.GetComponentsInChildren<MeshRenderer>();
		// Read before .material, which makes a per-renderer copy on first access; after that,
		// sharedMaterial returns the copy and the match would fail.
		Material sharedMaterial = base.GetComponent<Renderer>().sharedMaterial;
		Material material = base.GetComponent<Renderer>().material;
		for (int i = 0; i < meshRenderers.Length; i++)
		{
			Material[] sharedMaterials = meshRenderers[i].sharedMaterials;
			if (sharedMaterials != null)
			{
				for (int j = 0; j < sharedMaterials.Length; j++)
				{
					if (sharedMaterials[j] == sharedMaterial)
					{
						sharedMaterials[j] = material;
					}
				}
				// sharedMaterials returns a copy of the array, so the edited array must be
				// assigned back.
				meshRenderers[i].sharedMaterials = sharedMaterials;
			}
		}
	}
}
