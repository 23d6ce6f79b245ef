/*
 * Plays a one-shot sword upgrade effect each time the object is enabled. The helix renderers
 * scroll their texture upward, and the hero's sword gets a second, white-shine material whose
 * "_FadeAmount" rises to 1 and falls back to 0. OnEnable starts both animations and attaches the
 * shine, and Update advances them. resetEffect runs on both enable and disable; it rewinds the
 * helices and restores the sword's single original material.
 */
using UnityEngine;
using System.Collections.Generic;

public class swordUpgradeEffect : MonoBehaviour {

    public List<MeshRenderer> Helices = new List<MeshRenderer> ();
    public Material swordWhiteShine;
    private Material helixMat;
    public float uvMin = 0.86f;
    public float uvMax = 1.86f;
    private float helixUv = 0.86f;

    public float helixSpeed = 1;
    public float whiteFadeInSpeed = 1;
    public float whiteFadeOutSpeed = 1.5f;
    bool startScrolling = false;
    float fadeAmount = 0;
    bool startFadingIn = false;
    bool startFadingOut = false;

    MeshRenderer sword;
    Material swordBaseMaterial;
    bool addedMatFlag = false;

    void Update() {
        if (startScrolling == true) {
            // With the defaults, the offset goes from 0.86 to 1.86 in about one second at
            // helixSpeed 1, and then scrolling stops.
            if (helixUv < uvMax) {
                helixUv += Time.deltaTime * helixSpeed;
            } else {
                startScrolling = false;
            }

            foreach (var item in Helices) {
                // The shared material is edited, so every renderer using that material scrolls
                // too.
                item.sharedMaterial.SetTextureOffset("_MainTex", new Vector2(0, helixUv));
            }
        }

        if (sword != null && addedMatFlag && sword.materials.Length > 1 && startFadingIn) {
            if (fadeAmount <= 1f) {
                fadeAmount += Time.deltaTime * whiteFadeInSpeed;
                sword.materials[1].SetFloat("_FadeAmount", fadeAmount);
            } else {
                startFadingIn = false;
                // Fade-in hands over to fade-out once the amount passes 1; at default speeds that
                // takes about one second up and 0.67 seconds down.
                startFadingOut = true;
            }



        }
        if (sword != null && addedMatFlag && sword.materials.Length > 1 && startFadingOut) {
            if (fadeAmount >= 0) {
                fadeAmount -= Time.deltaTime * whiteFadeOutSpeed;
                sword.materials[1].SetFloat("_FadeAmount", fadeAmount);
            } else {
                startFadingOut = false;
            }


        }
    }

    

    void OnEnable() {
        resetEffect();

        startScrolling = true;
        startFadingIn = true;

        sword = Seltalio.data.Hero.sword.ingameModel.GetComponent<MeshRenderer> ();

        //materials[0] is the sword original shader
        if ((sword != null) && (sword.sharedMaterials.Length <= 1)) {
            addedMatFlag = true;
            swordBaseMaterial = sword.sharedMaterial;
            sword.materials = new Material[2] { swordBaseMaterial, swordWhiteShine };
        }
    }

    void OnDisable() {
        resetEffect();
    }

    void resetEffect() {
        foreach (var item in Helices) {
            item.sharedMaterial.SetTextureOffset("_MainTex", new Vector2(0, uvMin));
            helixUv = uvMin;
            startScrolling = false;
        }

        if (sword != null && addedMatFlag && sword.materials.Length > 1) {
            sword.materials[1].SetFloat("_FadeAmount", 0f);
            addedMatFlag = false;

            for (int i = 0; i < sword.materials.Length; i++) {
                // Destroys the per-renderer material instances before the shared original is put
                // back.
                MonoBehaviour.Destroy(sword.materials[i]);
            }
            //resetting to original sharedMaterial
            sword.sharedMaterial = swordBaseMaterial;
            sword.sharedMaterials = new Material[1] { swordBaseMaterial };
        }
        // Clearing the reference stops Update's fade branches until the next enable.
        sword = null;

    }

}
