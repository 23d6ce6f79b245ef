/*
 * Rebinds the SkinnedMeshRenderer on this GameObject to transforms found by name. LinkUpBones
 * climbs lookUp parents to pick a search root, gathers matches for boneNames below it and assigns
 * them to smr.bones in boneNames order.
 */
using UnityEngine;
using System.Collections.Generic;

namespace DorteVan {
[System.Serializable]
public class BoneList : MonoBehaviour {

    public List<string> boneNames = new List<string>();

    public void AddBone(string boneName) {
        boneNames.Add(boneName);
    }

    public void LinkUpBones(int lookUp) {
        SkinnedMeshRenderer smr = GetComponent<SkinnedMeshRenderer>();
        if (smr != null) {

            if (smr.bones.Length != boneNames.Count) {
                Debug.LogError("bone size miss match", this.gameObject);
            }
            List<Transform> bones = new List<Transform>();

            Transform root = this.transform;
            // Climbing stops at the scene root: lookUp 3 on an object with one parent ends at that
            // parent.
            while (lookUp > 0) {
                lookUp--;
                if (root.parent != null) {
                    root = root.parent;
                }
            }
                
            List<Transform> allBones = new List<Transform>();
            root.FindInChildren(boneNames, ref allBones);

            // A length mismatch is only logged; the loop takes the shorter count, so the new bones
            // array has that many entries.
            for (int i = 0; i < boneNames.Count && i < smr.bones.Length; i++) {
                Transform boneFound = allBones[i];
                
                if (boneFound == null) {
                    Debug.LogError( this.gameObject.name+ " was unable to find bone with name" + boneNames[i]);
                    // The null keeps the slot, so the bones after it stay at their index.
                    bones.Add(null);
                } else {
                    bones.Add(boneFound);
                }
            }
            smr.bones = bones.ToArray();
        } else {
            Debug.LogError(this.gameObject.name + " was unable to find a skinned mesh renderer");
        }
    }
}
}
