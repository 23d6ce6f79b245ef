/*
 * Switches renderer material slots between their source material and an alternative. MaterialLod
 * records one renderer slot. SetLevel(0) restores the source, and any other level applies
 * lodMaterial's material only when one is set. Start collects renderers from this object, or from
 * it and its children when includeChildObjects is set, and checks each material slot. SetLodLevel
 * passes a level to every entry in _materialLods.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ShaderLod : MonoBehaviour
{
	[Serializable]
	public class MaterialLod
	{
		public Renderer renderer;

		public int materialIndex;

		public Material source;

		public MaterialInstance lodMaterial;

		public MaterialLod(Renderer renderer, int materialIndex, Material material)
		{
			this.renderer = renderer;
			this.materialIndex = materialIndex;
			this.source = material;
		}

		public void SetLevel(int level)
		{
			if (level == 0)
			{
				this.SetMaterial(this.source);
			}
			else if (this.lodMaterial != null)
			{
				this.SetMaterial(this.lodMaterial.material);
			}
		}

		private void SetMaterial(Material mat)
		{
			if (this.renderer != null && this.renderer.sharedMaterials != null)
			{
				// A single-slot renderer is set through sharedMaterial, whatever materialIndex
				// holds.
				if (this.renderer.sharedMaterials.Length == 1)
				{
					this.renderer.sharedMaterial = mat;
				}
				else
				{
					this.renderer.sharedMaterials[this.materialIndex] = mat;
				}
			}
		}
	}

	public bool includeChildObjects;

	private List<MaterialLod> _materialLods = new List<MaterialLod>(0);

	private bool _usingLodLevel0 = true;

	private void Start()
	{
		Renderer[] renderers;
		if (this.includeChildObjects)
		{
			// GetComponentsInChildren includes this object's own renderer.
			renderers = base.gameObject.GetComponentsInChildren<Renderer>();
		}
		else
		{
			renderers = new Renderer[]
			{
				base.GetComponent<Renderer>()
			};
		}
		foreach (Renderer renderer in renderers)
		{
			Material[] sharedMaterials = renderer.sharedMaterials;
			if (sharedMaterials != null && sharedMaterials.Length > 0)
			{
				for (int i = 0; i < sharedMaterials.Length; i++)
				{
					if (sharedMaterials[i] == null || sharedMaterials[i].shader == null)
					{
					}
				}
			}
		}
	}

	private void Update()
	{
	}

	private void SetLodLevel(int level)
	{
		for (int i = 0; i < this._materialLods.Count; i++)
		{
			this._materialLods[i].SetLevel(level);
		}
	}
}
