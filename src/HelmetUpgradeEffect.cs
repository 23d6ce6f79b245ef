/*
 * Plays a one-shot upgrade effect on the hero's helmet. On enable, it scrolls the texture offset
 * of the helix renderers up to uvMax and then hides them. At the same time it appends a shine
 * material to the helmet and raises, then lowers, its _FadeAmount. OnEnable and OnDisable both
 * start with resetEffect, which returns the helices to uvMin and reactivates them. If the shine
 * material was appended, resetEffect also destroys the helmet's instanced materials and restores
 * the single base material. The helmet renderer is found in OnEnable and cleared at the end of
 * resetEffect, so the fade steps only run between those calls.
 */
using UnityEngine;
using System.Collections.Generic;

public class HelmetUpgradeEffect : MonoBehaviour {
	public Material HelmetWhiteShine;

	private Material helixMat;

	private bool startScrolling;

	private float fadeAmount;

	private bool startFadingIn;

	private bool startFadingOut;

	private MeshRenderer helmet;

	private Material helmetBaseMaterial;

	/// <summary>
	/// True only while this component has appended the shine material, so resetEffect knows it must
	/// undo that.
	/// </summary>
	private bool addedMatFlag = false;

	public List<MeshRenderer> Helices = new List<MeshRenderer>();

	public float uvMin = 0.86f;

	public float uvMax = 1.86f;

	public float helixSpeed = 1f;

	public float whiteFadeInSpeed = 1f;

	public float whiteFadeOutSpeed = 1.5f;

	private float helixUv = 0.86f;

	// Update is called once per frame
	void Update () {
		if (startScrolling) {
			if (helixUv < uvMax) {
				helixUv += Time.deltaTime * helixSpeed;
			} else {
				startScrolling = false;
				foreach (MeshRenderer r in Helices) {
					r.gameObject.SetActive(false);
				}
			}

			foreach (MeshRenderer r in Helices) {
				// sharedMaterial is edited, so every renderer using the same material asset
				// scrolls as well.
				r.sharedMaterial.SetTextureOffset ("_MainTex", new Vector2(0, helixUv));
			}
		}

		// Fades in until the value passes 1, then hands over to fading out; with whiteFadeInSpeed
		// 1 this takes about one second.
		if (helmet != null && addedMatFlag && helmet.materials.Length > 1 && startFadingIn) {
			if (fadeAmount <= 1f) {
				fadeAmount += Time.deltaTime * whiteFadeInSpeed;
				helmet.materials[1].SetFloat("_FadeAmount", fadeAmount);
			} else {
				startFadingIn = false;
				startFadingOut = true;
			}
		}

		if (helmet != null && addedMatFlag && helmet.materials.Length > 1 && startFadingOut) {
			if (fadeAmount >= 0f) {
				fadeAmount -= Time.deltaTime * whiteFadeOutSpeed;
				helmet.materials[1].SetFloat("_FadeAmount", fadeAmount);
			} else {
				startFadingOut = false;
			}
		}
	}

	void OnEnable() {
		resetEffect();
		startScrolling = true;
		startFadingIn = true;
		helmet = (Seltalio.data.Hero.helmet.ingameModel.GetComponent<MeshRenderer>());

		// Only a helmet with at most one material gets the shine added, so an existing
		// multi-material helmet is left untouched.
		if (helmet != null && helmet.sharedMaterials.Length <= 1) {
			addedMatFlag = true;
			helmetBaseMaterial = helmet.sharedMaterial;
			helmet.materials = new Material[]{helmetBaseMaterial, HelmetWhiteShine};
		}
	}

	void OnDisable() {
		resetEffect();
	}

	private void resetEffect() {
		foreach (MeshRenderer r in Helices) {
			r.sharedMaterial.SetTextureOffset ("_MainTex", new Vector2(0, uvMin));
			helixUv = uvMin;
			startScrolling = false;
			r.gameObject.SetActive(true);
		}
		
		if (helmet != null && addedMatFlag && helmet.materials.Length > 1) {
			helmet.materials[1].SetFloat("_FadeAmount", 0f);
			addedMatFlag = false;
			// The materials property returns per-renderer instances, so these are destroyed before
			// the base material is assigned back as the shared one.
			for (int i = 0; i < helmet.materials.Length; i++) {
				UnityEngine.Object.Destroy(helmet.materials[i]);
			}
			helmet.sharedMaterial = helmetBaseMaterial;
			helmet.sharedMaterials = new Material[]{helmetBaseMaterial};

		}

		helmet = null;
	}
}
