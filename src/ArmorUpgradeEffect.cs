/*
 * Plays an armor upgrade effect each time the object is enabled. It scrolls the texture offset of
 * the helix renderers' shared materials from uvMin to uvMax, then hides them. At the same time it
 * adds armorWhiteShine as a second material on the current armor and fades its _FadeAmount up,
 * then back down. resetEffect runs on both enable and disable: it rewinds the helices and, if a
 * material was added, destroys the armor's material instances and restores the base material.
 */
using System.Collections.Generic;
using UnityEngine;

public class ArmorUpgradeEffect : MonoBehaviour
{
	public List<MeshRenderer> Helices = new List<MeshRenderer>();

	public float uvMin = 0.86f;

	/// <summary>
	/// With the defaults the offset travels 1.0 in V, which takes about one second at helixSpeed 1.
	/// </summary>
	public float uvMax = 1.86f;

	private float helixUv = 0.86f;

	public float helixSpeed = 1f;

	private bool startScrolling;

	public float whiteFadeInSpeed = 1f;

	public float whiteFadeOutSpeed = 1.5f;

	private float fadeAmount;

	public Material armorWhiteShine;

	private bool startFadingIn;

	private bool startFadingOut;

	private SkinnedMeshRenderer armor;

	private Material helixMat;

	private Material armorBaseMaterial;

	private bool addedMatFlag;

	public static ArmorUpgradeEffect current;

	private void Update()
	{
		if (this.startScrolling)
		{
			if (this.helixUv < this.uvMax)
			{
				this.helixUv += Time.deltaTime * this.helixSpeed;
			}
			else
			{
				this.startScrolling = false;
				foreach (MeshRenderer Helix in this.Helices)
				{
					Helix.gameObject.SetActive(false);
				}
			}
			// Also runs on the frame the scroll ends, so the last offset value is still written.
			foreach (MeshRenderer Helix2 in this.Helices)
			{
				Helix2.sharedMaterial.SetTextureOffset("_MainTex", new Vector2(0f, this.helixUv));
			}
		}
		if (this.armor != null && this.addedMatFlag && this.armor.materials.Length > 1 && this.startFadingIn)
		{
			// The fade rises a little past 1, then hands over to the fade-out branch below, which
			// stops once the value drops below 0.
			if (this.fadeAmount <= 1f)
			{
				this.fadeAmount += Time.deltaTime * this.whiteFadeInSpeed;
				// The materials property returns per-renderer instances, so only this armor is
				// faded.
				this.armor.materials[1].SetFloat("_FadeAmount", this.fadeAmount);
			}
			else
			{
				this.startFadingIn = false;
				this.startFadingOut = true;
			}
		}
		if (!(this.armor != null) || !this.addedMatFlag || this.armor.materials.Length <= 1 || !this.startFadingOut)
		{
			return;
		}
		if (this.fadeAmount >= 0f)
		{
			this.fadeAmount -= Time.deltaTime * this.whiteFadeOutSpeed;
			this.armor.materials[1].SetFloat("_FadeAmount", this.fadeAmount);
		}
		else
		{
			this.startFadingOut = false;
		}
	}

	private void OnEnable()
	{
		ArmorUpgradeEffect.current = this;
		// resetEffect clears armor and the scroll flag, so both are set again after it.
		this.resetEffect();
		this.startScrolling = true;
		this.startFadingIn = true;
		if (DorteVan.HeroGearIngameController.currentArmor != null)
		{
			this.armor = DorteVan.HeroGearIngameController.currentArmor.GetComponent<SkinnedMeshRenderer>();
		}
		// The shine is added only to an armor with at most one material. Otherwise addedMatFlag
		// stays false and both fade branches are skipped.
		if (this.armor != null && this.armor.sharedMaterials.Length <= 1)
		{
			this.addedMatFlag = true;
			this.armorBaseMaterial = this.armor.sharedMaterial;
			this.armor.materials = new Material[2]
			{
				this.armorBaseMaterial,
				this.armorWhiteShine
			};
		}
	}

	private void OnDisable()
	{
		this.resetEffect();
		ArmorUpgradeEffect.current = null;
	}

	private void resetEffect()
	{
		foreach (MeshRenderer Helix in this.Helices)
		{
			Helix.sharedMaterial.SetTextureOffset("_MainTex", new Vector2(0f, this.uvMin));
			this.helixUv = this.uvMin;
			this.startScrolling = false;
			Helix.gameObject.SetActive(true);
		}
		if (this.armor != null && this.addedMatFlag && this.armor.materials.Length > 1)
		{
			this.armor.materials[1].SetFloat("_FadeAmount", 0f);
			this.addedMatFlag = false;
			for (int i = 0; i < this.armor.materials.Length; i++)
			{
				// Destroys the per-renderer instances that the materials property created, then
				// puts the saved shared base material back.
				Object.Destroy(this.armor.materials[i]);
			}
			this.armor.sharedMaterial = this.armorBaseMaterial;
			this.armor.sharedMaterials = new Material[1]
			{
				this.armorBaseMaterial
			};
		}
		this.armor = null;
	}

	public Material GetBaseMaterial()
	{
		return this.armorBaseMaterial;
	}
}
