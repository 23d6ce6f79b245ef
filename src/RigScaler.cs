/*
 * Lets skinned meshes take the body proportions of a chosen scale set without rescaling the
 * animated rig itself. At start the renderers' bone arrays are copied, and then a random Standard
 * set is applied. Applying a set restores the stored local poses and creates a "Scaled Bones"
 * object. For each active entry it then either swaps proxy transforms into the renderers' bone
 * arrays or, when scaleRealRig is set, scales the real bone. Every LateUpdate the proxies follow
 * their original bones' world pose, and real-rig entries reapply their scale and offsets whenever
 * something else has written the bone.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// This class is used for scaling a 3D rig for customization...
/// </summary>
public class RigScaler : MonoBehaviour
{
    #region Fields

    public int scaleTypeIndex = 0;

    public enum ScaleType
    {
        Standard,
        Weak,
        Strong,
    }

    public ScaleType currentScaleType;

    public Transform bonesRig;

    public SkinnedMeshRenderer[] skinnedMeshRenderers;

    public List<TransformationValues> transformationValues = new List<TransformationValues>();

    public List<ScaleSet> scaleSetParts = new List<ScaleSet>();
    /// <summary>
    /// Number of proxy bones created by the last applied set; it is reset to zero before each
    /// application.
    /// </summary>
    public int scaledBonesCount;

    /// <summary>
    /// Per renderer, the bone array as found at Start; every application starts from a fresh copy
    /// of it, so earlier proxies drop out of the renderers.
    /// </summary>
    private List<Transform[]> originalBones = new List<Transform[]>();
    /// <summary>
    /// Working copies of originalBones, in which proxies replace bone slots before the arrays are
    /// assigned back to the renderers.
    /// </summary>
    private List<Transform[]> bones = new List<Transform[]>();
    /// <summary>
    /// Parent of all proxies of the current set; destroying it removes them when another set is
    /// applied.
    /// </summary>
    private GameObject scaledBonesRoot;
    /// <summary>
    /// Entries without scaleRealRig, whose proxies are repositioned every LateUpdate.
    /// </summary>
    private List<RigScaler.ScaleData> scaleDatas = new List<RigScaler.ScaleData>();
    /// <summary>
    /// Entries with scaleRealRig set, which write the real bone transforms in LateUpdate.
    /// </summary>
    private List<RigScaler.ScaleData> realRigScaleDatas = new List<RigScaler.ScaleData>();
    #endregion

    #region Methods

    // Use this for initialization
    private void Start()
    {
        // The snapshot must be taken before any proxies are assigned, because SetScaleDataByIndex
        // rebuilds the renderers' bones from it.
        for (int i = 0; i < skinnedMeshRenderers.Length; i++)
        {
            Transform[] bones = new Transform[skinnedMeshRenderers[i].bones.Length];
            Array.Copy(skinnedMeshRenderers[i].bones, bones, skinnedMeshRenderers[i].bones.Length);
            originalBones.Add(bones);
        }

        // If no set has type Standard, nothing is applied and the renderers keep their bones.
        SetScaleDataByType(ScaleType.Standard);
    }

    private void LateUpdate()
    {
        // Each comparison detects that something else, such as animation, wrote the bone after the
        // last frame; only then is the value reapplied, so a bone left untouched is not changed
        // again.
        for (int i = 0; i < realRigScaleDatas.Count; i++)
        {
            if (realRigScaleDatas[i].scaleRealRig)
            {
                if (realRigScaleDatas[i].lastLocalScaleSet != realRigScaleDatas[i].bone.localScale)
                {
                    // Scale is assigned the precomputed newScale rather than multiplied, so
                    // reapplying it never compounds.
                    realRigScaleDatas[i].bone.localScale = realRigScaleDatas[i].newScale;
                    realRigScaleDatas[i].lastLocalScaleSet = realRigScaleDatas[i].bone.localScale;
                }
                if (realRigScaleDatas[i].lastLocalPositionSet != realRigScaleDatas[i].bone.localPosition)
                {
                    // The offset is added to whatever position was just written, and the result is
                    // recorded so the next frame skips it unless the bone is written again.
                    realRigScaleDatas[i].bone.localPosition += realRigScaleDatas[i].localOffset;
                    realRigScaleDatas[i].lastLocalPositionSet = realRigScaleDatas[i].bone.localPosition;
                }
                if (realRigScaleDatas[i].lastLocalRotationSet != realRigScaleDatas[i].bone.localRotation)
                {
                    // The rotation offset is in Euler degrees and is applied in the bone's own
                    // axes on top of the rotation just written.
                    realRigScaleDatas[i].bone.Rotate(realRigScaleDatas[i].localRotationOffset, Space.Self);
                    realRigScaleDatas[i].lastLocalRotationSet = realRigScaleDatas[i].bone.localRotation;
                }
            }
        }
        // Only the first BoneData is aligned directly; TransformBone then places its descendants
        // by walking boneDataChildren.
        for (int i = 0; i < scaleDatas.Count; i++)
        {
            if (scaleDatas[i].boneDatas[0].scaledBone != null)
            {
                scaleDatas[i].boneDatas[0].scaledBone.rotation = scaleDatas[i].boneDatas[0].originalBone.rotation;
                // localOffset is given in the original bone's axes, and TransformDirection rotates
                // it into world space without scaling it. Example: offset (0, 0.1, 0) on a bone
                // rotated 90° about Z moves the proxy by (-0.1, 0, 0).
                scaleDatas[i].boneDatas[0].scaledBone.position = scaleDatas[i].boneDatas[0].originalBone.position + scaleDatas[i].boneDatas[0].originalBone.TransformDirection(scaleDatas[i].localOffset);
            }
            TransformBone(scaleDatas[i], scaleDatas[i].boneDatas[0]);
        }
    }

    /// <summary>
    /// Picks uniformly among the sets whose scaleType matches and applies that set; it returns
    /// false and changes nothing when no set matches.
    /// </summary>
    public bool SetScaleDataByType(ScaleType scaleType)
    {
        List<RigScaler.ScaleSet> RigScaleSetForType = this.scaleSetParts.FindAll(delegate(ScaleSet c) { return c.scaleType == scaleType; });

        if (RigScaleSetForType.Count > 0)
        {
            // With int arguments the upper bound is excluded, so result lies in 0 to Count - 1.
            int result = UnityEngine.Random.Range(0, RigScaleSetForType.Count);
            // IndexOf maps the chosen set back to its position in scaleSetParts.
            SetScaleDataByIndex(scaleSetParts.IndexOf(RigScaleSetForType[result]));
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Rebuilds everything from scratch for one set. An out-of-range index or a null set still
    /// clears the old proxies and restores the original bone arrays; it only logs the problem and
    /// leaves currentScaleType unchanged.
    /// </summary>
    public void SetScaleDataByIndex(int scaleSetIndex)
    {
        scaledBonesCount = 0;
        scaleDatas.Clear();
        // Restores the stored local values before bone scales are read below, so for listed
        // transforms preScale is the stored scale rather than an earlier scaled one.
        Reset2BindPose();
        bones.Clear();
        realRigScaleDatas.Clear();
        if (scaledBonesRoot != null)
        {
            // Destroy is deferred to the end of the frame. The old proxies are already dropped
            // from the renderers, because the bone arrays are rebuilt from originalBones below.
            GameObject.Destroy(scaledBonesRoot);
        }
        GameObject root = new GameObject("Scaled Bones");
        this.scaledBonesRoot = root;
        root.transform.parent = transform;
        root.transform.localPosition = Vector3.zero;
        root.transform.localRotation = Quaternion.identity;
        for (int i = 0; i < skinnedMeshRenderers.Length; i++)
        {
            Transform[] bonesCopy = new Transform[originalBones[i].Length];
            Array.Copy(originalBones[i], bonesCopy, originalBones[i].Length);
            this.bones.Add(bonesCopy);
        }
        if (scaleSetParts.Count > scaleSetIndex && scaleSetIndex >= 0)
        {
            if (scaleSetParts[scaleSetIndex] != null)
            {
                for (int i = 0; i < scaleSetParts[scaleSetIndex].anatomyParts.Count; i++)
                {
                    if (scaleSetParts[scaleSetIndex].anatomyParts[i] != null)
                    {
                        for (int j = 0; j < scaleSetParts[scaleSetIndex].anatomyParts[i].scaleDatas.Count; j++)
                        {
                            if (scaleSetParts[scaleSetIndex].anatomyParts[i].scaleDatas[j] != null && scaleSetParts[scaleSetIndex].anatomyParts[i].scaleDatas[j].active)
                            {
                                ScaleData scaleData = scaleSetParts[scaleSetIndex].anatomyParts[i].scaleDatas[j];
                                scaleData.preScale = scaleData.bone.localScale;
                                Vector3 preScale = scaleData.preScale;
                                Vector3 scale = scaleData.scale;
                                // Component-wise product: preScale (1, 1, 1) with scale (1.2, 0.8,
                                // 1) gives newScale (1.2, 0.8, 1).
                                scaleData.newScale = new Vector3(preScale.x * scale.x, preScale.y * scale.y, preScale.z * scale.z);
                                // The bone is scaled for now, so every proxy created under it
                                // below picks up the enlarged world scale.
                                scaleData.bone.localScale = scaleData.newScale;
                                if (!scaleData.scaleRealRig)
                                {
                                    scaleDatas.Add(scaleData);
                                    for (int k = 0; k < scaleData.boneDatas.Count; k++)
                                    {
                                        RigScaler.BoneData boneData = scaleData.boneDatas[k];
                                        if (boneData.skinnedData != null && boneData.skinnedData.Count > 0)
                                        {
                                            GameObject scaledBone = new GameObject(boneData.originalBone.gameObject.name + "_Scaled: " + scaleData.scale);

                                            boneData.scaledBone = scaledBone.transform;
                                            // Parenting to the original bone with identity local
                                            // values puts the proxy exactly on that bone,
                                            // including the temporary scale.
                                            scaledBone.transform.parent = boneData.originalBone;
                                            scaledBone.transform.localPosition = Vector3.zero;
                                            scaledBone.transform.localRotation = Quaternion.identity;
                                            scaledBone.transform.localScale = Vector3.one;
                                            for (int l = 0; l < boneData.skinnedData.Count; l++)
                                            {
                                                // Every renderer slot listed for this bone now
                                                // points at the proxy, so skinning uses the proxy's
                                                // scaled transform.
                                                bones[boneData.skinnedData[l].skinnedMeshRendererIndex][boneData.skinnedData[l].boneIndex] = scaledBone.transform;
                                            }
                                            // Reparenting keeps the world position, rotation and
                                            // scale, so the proxy keeps the scale it picked up. It
                                            // no longer follows the bone through the hierarchy;
                                            // LateUpdate moves it instead.
                                            scaledBone.transform.parent = root.transform;
                                            scaledBonesCount++;
                                        }
                                    }
                                    //Reset local scale
                                    scaleData.bone.localScale = preScale;
                                }
                                else
                                {
                                    // Real-rig entries keep the bone at newScale, and LateUpdate
                                    // reapplies it after animation.
                                    realRigScaleDatas.Add(scaleData);
                                }
                            }
                            else if(scaleSetParts[scaleSetIndex].anatomyParts[i].scaleDatas[j] == null)
                            {
                                Debug.Log("Scale data on index: " + j + " is null");
                            }else
                            {
                                Debug.Log("Scale data on index: " + j + " is inactive");
                            }
                        }
                    }
                    else
                    {
                        Debug.Log("Anatomy part on index: " + i + " is null");
                    }


                }
            }
            else
            {
                Debug.Log("Anatomy part on index: " + scaleSetIndex + " is null");
            }
        }
        else
        {
            Debug.Log("ScaleDataIndex error");
        }
        // The renderer's bones are replaced by assigning whole arrays, one per renderer, in the
        // same order as skinnedMeshRenderers.
        for (int i = 0; i < bones.Count; i++)
        {
            skinnedMeshRenderers[i].bones = bones[i];
        }
        if (scaleSetParts.Count > scaleSetIndex && scaleSetIndex >= 0 && scaleSetParts[scaleSetIndex] != null)
        {
            currentScaleType = scaleSetParts[scaleSetIndex].scaleType;
        }
    }

    private void Reset2BindPose()
    {
        for (int i = 0; i < transformationValues.Count; i++)
        {
            transformationValues[i].transform.localPosition = transformationValues[i].position;
            transformationValues[i].transform.localRotation = transformationValues[i].rotation;
            transformationValues[i].transform.localScale = transformationValues[i].scale;
        }
    }

    /// <summary>
    /// Walks boneDataChildren depth-first; these are indices into scaleData.boneDatas. Each child
    /// proxy takes its original bone's rotation, and either the original world position or, with
    /// useAlternativePositionMethod and a parent proxy, the parent proxy's TransformPoint of the
    /// stored localPosition. Children without a proxy are still descended into.
    /// </summary>
    private void TransformBone(ScaleData scaleData, BoneData currentBoneData)
    {
        for (int j = 0; j < currentBoneData.boneDataChildren.Count; j++)
        {
            if (scaleData.boneDatas[currentBoneData.boneDataChildren[j]].scaledBone != null)
            {
                if (scaleData.useAlternativePositionMethod && currentBoneData.scaledBone != null)
                {
                    // TransformPoint applies the parent proxy's scale, so the spacing between
                    // bones stretches with it. Example: parent world scale 2 with localPosition
                    // (0, 0.5, 0) puts the child 1 unit along the parent's up axis.
                    scaleData.boneDatas[currentBoneData.boneDataChildren[j]].scaledBone.position = currentBoneData.scaledBone.TransformPoint(scaleData.boneDatas[currentBoneData.boneDataChildren[j]].localPosition);
                }
                else
                {
                    scaleData.boneDatas[currentBoneData.boneDataChildren[j]].scaledBone.position = scaleData.boneDatas[currentBoneData.boneDataChildren[j]].originalBone.position;
                }
                scaleData.boneDatas[currentBoneData.boneDataChildren[j]].scaledBone.rotation = scaleData.boneDatas[currentBoneData.boneDataChildren[j]].originalBone.rotation;
            }
            TransformBone(scaleData, scaleData.boneDatas[currentBoneData.boneDataChildren[j]]);
        }
    }

    #endregion

    /// <summary>
    /// One scaling rule: the bone, its scale factor, and the BoneData graph whose entries with
    /// skinnedData get proxies. The last*Set fields, preScale and newScale are filled at runtime.
    /// </summary>
    [Serializable]
    public class ScaleData
    {
        public Transform bone;
        public bool active = true;
        public BoneData boneDataRoot;
        public bool scaleChildren = true;
        public List<BoneData> boneDatas = new List<BoneData>();
        public Vector3 scale = Vector3.one;
        public Vector3 lastLocalPositionSet;
        public Quaternion lastLocalRotationSet;
        public Vector3 lastLocalScaleSet;
        public bool scaleRealRig;
        public Vector3 localOffset = Vector3.zero;
        public Vector3 localRotationOffset = Vector3.zero;
        public bool useAlternativePositionMethod;
        public Vector3 preScale;
        public Vector3 newScale;
    }

    [Serializable]
    public class AnatomyPart
    {
        public string anatomyName;
        public List<ScaleData> scaleDatas = new List<ScaleData>();
    }

    [Serializable]
    public class ScaleSet
    {
        public ScaleType scaleType;
        public string name;
        public List<AnatomyPart> anatomyParts = new List<AnatomyPart>();
    }

    /// <summary>
    /// A node in a ScaleData's bone graph. skinnedData lists the renderer bone slots that its proxy
    /// replaces.
    /// </summary>
    [Serializable]
    public class BoneData
    {
        public Transform originalBone;
        public Transform scaledBone;
        public int boneDataParent;
        public List<int> boneDataChildren = new List<int>();
        public List<SkinnedData> skinnedData = new List<SkinnedData>();
        public Vector3 localPosition;
        public Color gizmoColor;
    }

    /// <summary>
    /// Locates a bone as skinnedMeshRenderers[skinnedMeshRendererIndex].bones[boneIndex].
    /// </summary>
    [Serializable]
    public class SkinnedData
    {
        public int skinnedMeshRendererIndex;
        public int boneIndex;
    }

    /// <summary>
    /// A stored local pose that Reset2BindPose writes back.
    /// </summary>
    [Serializable]
    public class TransformationValues
    {
        public Transform transform;
        public Vector3 position;
        public Quaternion rotation;
        public Vector3 scale;
    }
}
