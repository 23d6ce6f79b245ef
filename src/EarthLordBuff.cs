/*
 * Gives the hero models a timed glow by adding sheenEffect and rimEffect as extra material slots
 * on every MeshRenderer and SkinnedMeshRenderer under hero and heroIngame. Update runs shine on
 * each target. The first call per target builds the three-slot arrays; sheen "_Intns" then fades
 * up and "_RimPower" down while LifeTime counts down, both fade back, and once the fade ends the
 * renderers are cut back to their first material. The timer and phase flags are single fields
 * shared by both targets, while each target keeps its own setup flag.
 */
using UnityEngine;
using System.Collections.Generic;
public class EarthLordBuff : MonoBehaviour {

    public Material sheenEffect;
    public Material rimEffect;

    float fadeInPoint = .77f;
    float fadeInPoint2;

    public float fadeInSpeed;
    public float LifeTime;
    public float fadeOutSpeed;

    public GameObject hero;
    public  GameObject heroIngame;

    bool Started;
    bool IngameStarted;
    bool fadeEnded;

    Material existingMat;
    bool FadeInStart;
    bool FadeOutStart;
	// Use this for initialization
	void Start () {
        // hero is cleared on each Start, so it is only set by the name lookup, in Cinematic status
        // or outside play mode.
        hero = null;
        if (PlayerStatus.GetInstance().Status == StatusEnum.Cinematic || !Application.isPlaying)
        {
            if (hero == null)
            {
                hero = GameObject.Find("Hero_NewVersion(Clone)");
            }
            if (heroIngame == null)
            {
                heroIngame = GameObject.Find("Hero");
                heroIngame.transform.GetChild(0).gameObject.SetActive(true);


            }
        }
        // Arms the setup flags for both targets and starts the fade-in phase.
        StartFade();
	}
	
	// Update is called once per frame
	void Update () {


        if (hero != null)
        {
            // Started and IngameStarted are passed by ref, so each target's setup runs only once.
            shine(hero, ref Started);
        }
        if (heroIngame != null)
        {
            shine(heroIngame, ref IngameStarted);
        }
	}
    void StartFade()
    {
        Started = true;
        IngameStarted = true;
        FadeInStart = true;
    }
    void shine(GameObject heroG,ref bool Started)
    {
        if (FadeInStart)
        {
            // shine runs once per target per frame, so with both targets present LifeTime drops
            // twice per frame: a LifeTime of 5 runs out after about 2.5 s of DeltaTime.
            LifeTime -= TimeHandler.GetInstance().DeltaTime;
        }
        // Once LifeTime runs out, the fade-out phase begins; because FadeInStart is then false,
        // LifeTime stops decreasing.
        if (LifeTime <= 0)
        {
            FadeOutStart = true;
            FadeInStart = false;
        }
        List<MeshRenderer> meshRenderers = new List<MeshRenderer>(heroG.GetComponentsInChildren<MeshRenderer>());
        List<SkinnedMeshRenderer> SkinnedmeshRenderers = new List<SkinnedMeshRenderer>(heroG.GetComponentsInChildren<SkinnedMeshRenderer>());


         if (Started)
         {
                
                
                foreach (MeshRenderer render in meshRenderers)
                {

                    // Only the first material survives; any further slots are replaced by the two
                    // effect materials.
                    existingMat = render.materials[0];
                    render.materials = new Material[3];

                    Material[] allMaterials = render.materials;
                    allMaterials[0] = existingMat;
                    allMaterials[1] = sheenEffect;
                    allMaterials[2] = rimEffect;

                    render.materials = allMaterials;

                    // allMaterials[1] and [2] are the sheenEffect and rimEffect objects
                    // themselves, so these calls set those Material objects to sheen 0 and rim 1.
                    allMaterials[1].SetFloat("_Intns", 0f);
                    allMaterials[2].SetFloat("_RimPower", 1f);

                }
                foreach (SkinnedMeshRenderer render in SkinnedmeshRenderers)
                {

                    existingMat = render.materials[0];
                    render.materials = new Material[3];

                    Material[] allMaterials = render.materials;
                    allMaterials[0] = existingMat;
                    allMaterials[1] = sheenEffect;
                    allMaterials[2] = rimEffect;

                    render.materials = allMaterials;

                    allMaterials[1].SetFloat("_Intns", 0f);
                    allMaterials[2].SetFloat("_RimPower", 1f);

                }
             Started = false;
         }
         // fadeEnded is never cleared, so after the fade-out this strip back to one material runs
         // on every later call.
         if (fadeEnded  && LifeTime <=0)
         {
             
             foreach (MeshRenderer render in meshRenderers)
             {

                 existingMat = render.materials[0];
                 render.materials = new Material[1];

                 Material[] allMaterials = render.materials;
                 allMaterials[0] = existingMat;

                 render.materials = allMaterials;


             }
             foreach (SkinnedMeshRenderer render in SkinnedmeshRenderers)
             {

                 existingMat = render.materials[0];
                 render.materials = new Material[1];

                 Material[] allMaterials = render.materials;
                 allMaterials[0] = existingMat;

                 render.materials = allMaterials;

             }
            
         }
        
        
        
            // Fade steps are applied per frame and not scaled by DeltaTime: fadeInSpeed 1 raises
            // sheen by 0.01 per frame, reaching fadeInPoint 0.77 after 77 frames.
            foreach (MeshRenderer render in meshRenderers)
            {
                if (!fadeEnded)
                {
                    float matEffectIntensity = render.materials[1].GetFloat("_Intns");
                    float rimPower = render.materials[2].GetFloat("_RimPower");
                    if (FadeInStart)
                    {
                        if (matEffectIntensity < fadeInPoint)
                        {
                            matEffectIntensity += fadeInSpeed * .01f;
                            render.materials[1].SetFloat("_Intns", matEffectIntensity);
                        }
                        // fadeInPoint2 keeps its default of 0 in this class, so rim power falls
                        // until it is at or below 0. Here the step is fadeInSpeed * 0.1, against
                        // 0.01 for skinned renderers.
                        if (rimPower > fadeInPoint2)
                        {
                            rimPower -= fadeInSpeed * .1f;
                            render.materials[2].SetFloat("_RimPower", rimPower);
                        }
                    }
                    if (FadeOutStart)
                    {
                        if (matEffectIntensity > 0)
                        {
                            matEffectIntensity -= fadeOutSpeed * .01f;
                            render.materials[1].SetFloat("_Intns", matEffectIntensity);
                        }
                        if (rimPower < 1)
                        {
                            rimPower += fadeOutSpeed * .01f;
                            render.materials[2].SetFloat("_RimPower", rimPower);
                        }

                        // fadeEnded is shared, so the first renderer to finish stops fading on all
                        // the rest. With fadeOutSpeed 1, sheen needs 77 frames to fall from 0.77,
                        // and rim needs 100 frames to rise from 0 to 1.
                        if (rimPower >= 1 && matEffectIntensity <= 0)
                        {
                            fadeEnded = true;
                        }
                    }

                }

            }
            foreach (SkinnedMeshRenderer render in SkinnedmeshRenderers)
            {
                if (!fadeEnded)
                {
                    float matEffectIntensity = render.materials[1].GetFloat("_Intns");
                    float rimPower = render.materials[2].GetFloat("_RimPower");
                    if (FadeInStart)
                    {
                        if (matEffectIntensity < fadeInPoint)
                        {
                            matEffectIntensity += fadeInSpeed * .01f;
                            render.materials[1].SetFloat("_Intns", matEffectIntensity);
                        }
                        if (rimPower > fadeInPoint2)
                        {
                            rimPower -= fadeInSpeed * .01f;
                            render.materials[2].SetFloat("_RimPower", rimPower);
                        }
                    }
                    if (FadeOutStart)
                    {
                        if (matEffectIntensity > 0)
                        {
                            matEffectIntensity -= fadeOutSpeed * .01f;
                            render.materials[1].SetFloat("_Intns", matEffectIntensity);
                        }
                        if (rimPower < 1)
                        {
                            rimPower += fadeOutSpeed * .01f;
                            render.materials[2].SetFloat("_RimPower", rimPower);
                        }

                        if (rimPower >= 1 && matEffectIntensity <= 0)
                        {
                            fadeEnded = true;
                        }
                    }

                }
            }



        }
}
