/*
 * Animates an energy-line effect by scrolling material vectors and changing material alpha, driven
 * by the controller calling UpdateLine once per frame. On its first update in either mode, it
 * takes an instance material from the first renderer of each group and assigns it to the rest, so
 * all renderers in a group change together. The public calls only set flags or entry activity;
 * UpdateLine reads them to choose the scroll-in path or the retract path. When a one-shot entry
 * reaches the end, the line marks itself active, reports to the controller's composition check and
 * fades in its chained line.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Seltalio.Controllers;
using Seltalio.data;


public class EnergyLines : MonoBehaviour
{
    /// <summary>
    /// Both UpdateLine branches need at least one renderer here; with none, the line never
    /// animates.
    /// </summary>
    public Renderer[] renderer1;
    /// <summary>
    /// Optional second group using _Color; when it is empty, a fallback material is created so mat2
    /// is set after setup.
    /// </summary>
    public Renderer[] renderer2;
    /// <summary>
    /// Faded in each frame once a one-shot entry of this line has finished scrolling in.
    /// </summary>
    public EnergyLines chain;
    public ScrollDataExpert[] scrollDatas;

    /// <summary>
    /// Used to find the skeleton this line follows and by the controller to select lines by ID; an
    /// empty value skips the skeleton lookup.
    /// </summary>
    [GuardianID]
    public string skeletonID = string.Empty;
    /// <summary>
    /// Written by the controller's Awake from composition membership; -1 means no composition, and
    /// TestOut ignores it.
    /// </summary>
    public int compositionIndex = -1;

    /// <summary>
    /// Set true when a one-shot entry finishes and read by the controller's TestOut; this class
    /// never sets it back to false.
    /// </summary>
    public bool isActive;
    Material mat;
    Material mat2;

    /// <summary>
    /// Guards the one-time material grab, shared by both branches, so only the first update in
    /// either mode takes materials.
    /// </summary>
    bool preInitializationPerformed = false;

    public float fadeOutSpeed = 1.0f;

    public SkeletonController skeletonController;

    /// <summary>
    /// prepareDeactivate selects the retract branch, deactivate is raised when a one-shot entry
    /// retracts to zero so looping entries can stop, and fade selects gradual alpha change in
    /// whichever branch runs.
    /// </summary>
    bool prepareDeactivate = false;
    bool deactivate = false;
    bool fade = false;


    void Start()
    {
    }

    /// <summary>
    /// Enters the retract path without changing alpha, so the line keeps its current brightness
    /// while it scrolls back.
    /// </summary>
    public void DeactivateLine()
    {
        prepareDeactivate = true;
        fade = false;
    }
    public void DeactivateLineFadeOut()
    {
        UnityEngine.Debug.Log("Deactivate by Fadeout called!!!");
        prepareDeactivate = true;
        fade = true;
    }

    /// <summary>
    /// Called only when the skeleton is found already complete. Starting one-shot entries at y = 1
    /// makes the update treat them as finished, so the line skips its scroll-in and reports at
    /// once.
    /// </summary>
    void PreActivate()
    {
        foreach (ScrollDataExpert item in scrollDatas)
        {
            item.active = true;
            if (item.once)
            {
                item.Scroll = new Vector2(0f, 1f);
            }
        }
    }

    /// <summary>
    /// Alpha is not faded here; the scroll-in branch forces both alphas to 1 while entries are
    /// active.
    /// </summary>
    public void ActivateLine()
    {
        for (int i = 0; i < scrollDatas.Length; i++)
        {
            scrollDatas[i].active = true;
        }
    }

    /// <summary>
    /// Alpha climbs from its current value, which is 0 right after setup, until both materials
    /// reach 1.
    /// </summary>
    public void ActivateLineFadeIn()
    {
        for (int i = 0; i < scrollDatas.Length; i++)
        {
            scrollDatas[i].active = true;
        }
        fade = true;
    }

    /// <summary>
    /// Updates the Line Status and Effect
    /// </summary>
    public void UpdateLine()
    {
        // Binding is retried each frame until a throne with a matching skeleton is found. After
        // binding it is not repeated, so a skeleton that completes later does not trigger
        // PreActivate here.
        if (skeletonController == null)
        {
            if (skeletonID != string.Empty)
            {
                GuardianData.Guardian guardianData = GuardianData.datasource.Find(skeletonID);

                foreach (Region region in GameController.world.currentZone.regions)
                {
                    if (region.regionId == guardianData.roomRegionId)
                    {
                        SkeletonRoom skelRoom = region as SkeletonRoom;

                        if (skelRoom != null)
                        {
                            foreach (SkeletonThroneController controller in skelRoom.skeletonThroneControllers)
                            {
                                if (controller.skeletonController == null)
                                    continue;

                                if (controller.skeletonId.Equals(skeletonID))
                                {
                                    skeletonController = controller.skeletonController;
                                    if (skeletonController.isComplete())
                                    {
                                        PreActivate();
                                    }
                                    break;
                                }

                            }
                        }
                    }
                }

            }
        }

        // Scroll-in branch, taken whenever no deactivation is pending.
        if (renderer1 != null && renderer1.Length > 0 && prepareDeactivate == false)
        {
            // Renderer.material returns a per-renderer instance, so the changes below leave the
            // project asset alone; the other renderers then share that one instance.
            if (preInitializationPerformed == false)
            {
                for (int i = 0; i < renderer1.Length; i++)
                {
                    if (i == 0)
                    {
                        mat = renderer1[i].material;
                    }
                    else
                    {
                        renderer1[i].sharedMaterial = mat;
                    }
                }
                if (renderer2 != null && renderer2.Length > 0)
                {
                    for (int i = 0; i < renderer2.Length; i++)
                    {
                        if (i == 0)
                        {
                            mat2 = renderer2[i].material;
                        }
                        else
                        {
                            renderer2[i].sharedMaterial = mat2;
                        }
                    }
                }
                else
                {
                    mat2 = new Material(Shader.Find("Release/Diffuse"));
                }

                // Both alphas start at 0 so a fade-in begins invisible; a non-fade activation
                // overwrites them with 1.
                Color preInitializationBaseColor1 = mat.GetColor("_IllumCol");
                float preInitializationAlpha1 = 0.0f;
                mat.SetColor("_IllumCol", new Color(preInitializationBaseColor1.r, preInitializationBaseColor1.g, preInitializationBaseColor1.b, preInitializationAlpha1));


                Color preInitializationBaseColor2 = mat2.GetColor("_Color");
                float preInitializationAlpha2 = 0.0f;
                mat2.SetColor("_Color", new Color(preInitializationBaseColor2.r, preInitializationBaseColor2.g, preInitializationBaseColor2.b, preInitializationAlpha2));

                preInitializationPerformed = true;
            }

            // Alpha lives on the shared materials, so each active entry advances the same fade;
            // with two active entries, the fade moves twice per frame.
            foreach (ScrollDataExpert scrollData in scrollDatas)
            {
                if (scrollData.active)
                {
                    float alpha = 1f;
                    if (fade)
                    {
                        Color baseColor1 = mat.GetColor("_IllumCol");
                        // At fadeOutSpeed 1 and 60 fps, alpha rises by 1 * 0.0167 * 0.5 ≈ 0.0083
                        // per step, about 2 seconds from 0 to 1 with one active entry.
                        alpha = Mathf.Min(1.0f, baseColor1.a + fadeOutSpeed * Time.deltaTime * 0.5f);

                        mat.SetColor("_IllumCol", new Color(baseColor1.r, baseColor1.g, baseColor1.b, alpha));

                        Color baseColor2 = mat2.GetColor("_Color");
                        float alpha2 = Mathf.Min(1.0f, baseColor2.a + (fadeOutSpeed * Time.deltaTime * 0.5f));

                        mat2.SetColor("_Color", new Color(baseColor2.r, baseColor2.g, baseColor2.b, alpha2));

                        // The fade ends only when both materials are opaque; later non-fade frames
                        // hold them at 1.
                        if (alpha >= 1f && alpha2 >= 1f)
                        {
                            fade = false;
                        }
                    }
                    else
                    {
                        Color baseColor1 = mat.GetColor("_IllumCol");
                        alpha = 1f;

                        mat.SetColor("_IllumCol", new Color(baseColor1.r, baseColor1.g, baseColor1.b, alpha));

                        Color baseColor2 = mat2.GetColor("_Color");
                        float alpha2 = 1f;

                        mat2.SetColor("_Color", new Color(baseColor2.r, baseColor2.g, baseColor2.b, alpha2));
                    }

                    // Scaling by alpha slows scrolling while faded, so a fade-in from zero starts
                    // with no motion.
                    scrollData.Scroll += scrollData.scrollSpeed * Time.deltaTime * alpha;

                    if (scrollData.once)
                    {
                        // y stays clamped at 1, so this branch repeats on every later frame:
                        // TestOut and the chain's fade-in are requested each time, and TestOut's
                        // outActive flag keeps the outputs from being triggered again.
                        if (scrollData.Scroll.y >= 1.0f)
                        {
                            this.isActive = true;
                            scrollData.Scroll = new Vector2(Mathf.Min(1.0f, scrollData.Scroll.x), Mathf.Min(1.0f, scrollData.Scroll.y));
                            EnergyLinesController.instance.TestOut(compositionIndex);

                            if (chain != null)
                            {
                                chain.ActivateLineFadeIn();
                            }
                        }
                        else
                        {
                            scrollData.Scroll = new Vector2(Mathf.Min(1.0f, scrollData.Scroll.x), Mathf.Min(1.0f, scrollData.Scroll.y));
                        }
                    }

                    // Both materials get the same vector under the entry's property name, keeping
                    // the two groups in step.
                    mat.SetVector(scrollData.materialProperty, scrollData.Scroll);
                    mat2.SetVector(scrollData.materialProperty, scrollData.Scroll);
                }
            }
        }
        else
        {
            // The deactivate path needs the first renderer group; without renderer2 the fallback
            // material stands in for mat2.
            if (renderer1 != null && renderer1.Length > 0 && prepareDeactivate)
            {
                // Same material grab as the scroll-in branch, but the alphas keep their current
                // values instead of being zeroed.
                if (preInitializationPerformed == false)
                {
                    for (int i = 0; i < renderer1.Length; i++)
                    {
                        if (i == 0)
                        {
                            mat = renderer1[i].material;
                        }
                        else
                        {
                            renderer1[i].sharedMaterial = mat;
                        }
                    }
                    if (renderer2 != null && renderer2.Length > 0)
                    {
                        for (int i = 0; i < renderer2.Length; i++)
                        {
                            if (i == 0)
                            {
                                mat2 = renderer2[i].material;
                            }
                            else
                            {
                                renderer2[i].sharedMaterial = mat2;
                            }
                        }
                    }
                    else
                    {
                        mat2 = new Material(Shader.Find("Release/Diffuse"));
                    }


                    preInitializationPerformed = true;
                }

                foreach (ScrollDataExpert scrollData in scrollDatas)
                {
                    if (scrollData.active)
                    {
                        float alpha = 1f;
                        if (fade)
                        {
                            Color baseColor1 = mat.GetColor("_IllumCol");
                            // Mirrors the fade-in step: alpha falls by fadeOutSpeed * deltaTime *
                            // 0.5 per active entry, floored at 0.
                            alpha = Mathf.Max(0.0f, baseColor1.a - fadeOutSpeed * Time.deltaTime * 0.5f);

                            mat.SetColor("_IllumCol", new Color(baseColor1.r, baseColor1.g, baseColor1.b, alpha));

                            Color baseColor2 = mat2.GetColor("_Color");
                            float alpha2 = Mathf.Max(0.0f, baseColor2.a - (fadeOutSpeed * Time.deltaTime * 0.5f));

                            mat2.SetColor("_Color", new Color(baseColor2.r, baseColor2.g, baseColor2.b, alpha2));
                        }

                        if (scrollData.once)
                        {
                            // One-shot entries scroll back at full speed, not scaled by alpha, and
                            // both axes are clamped to 0..1.
                            scrollData.Scroll -= scrollData.scrollSpeed * Time.deltaTime;
                            scrollData.Scroll = new Vector2(Mathf.Max(0f, Mathf.Min(1.0f, scrollData.Scroll.x)), Mathf.Max(0f, Mathf.Min(1.0f, scrollData.Scroll.y)));

                            // Reaching y = 0 raises deactivate, which lets looping entries stop
                            // the next time they are processed.
                            if (scrollData.Scroll.y <= 0.0f)
                            {
                                deactivate = true;
                                scrollData.active = false;
                            }
                        }
                        else
                        {
                            // deactivate is raised only by a one-shot entry retracting, so a line
                            // with only looping entries keeps scrolling in this branch.
                            if (deactivate)
                            {
                                scrollData.active = false;
                            }
                            // A looping entry still advances once on the frame it is switched off.
                            scrollData.Scroll += scrollData.scrollSpeed * Time.deltaTime * alpha;
                        }
                        mat.SetVector(scrollData.materialProperty, scrollData.Scroll);
                        mat2.SetVector(scrollData.materialProperty, scrollData.Scroll);
                    }
                }
                // Array.TrueForAll also returns true for an empty array. Clearing the flags
                // returns the line to the scroll-in branch, but with every entry inactive it does
                // nothing until activated again.
                if (deactivate && Array.TrueForAll(scrollDatas, s => !s.active))
                {
                    deactivate = false;
                    prepareDeactivate = false;
                    fade = false;
                }
            }
        }
    }
}

[Serializable]
public class EnergyLinesComposition
{
    public string compositionName; //Name of the Composition

    /// <summary>
    /// Set once all input lines report active, so the outputs are faded in only once.
    /// </summary>
    public bool outActive = false;

    public List<EnergyLines> energyLines; //List of Energylines, which are included into this Composition

    /// <summary>
    /// Lines faded in when every line in energyLines is active.
    /// </summary>
    public List<EnergyLines> energyLinesOut;


}
