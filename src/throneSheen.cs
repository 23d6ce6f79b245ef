/*
 * Ties the "_Intns" float of the throne's fourth material to this object's active state: 2.45
 * while enabled and 0 while disabled. Each write is skipped if the throne has fewer than four
 * materials.
 */
using UnityEngine;

public class throneSheen : MonoBehaviour {

    public MeshRenderer Throne;                 // Throne renderer of the meshobject where this script is attached to.

    void Start() {
        if(Throne.materials.Length > 3) {
            if(!this.gameObject.activeSelf) {
                Throne.materials[3].SetFloat("_Intns", 0.0f);
            } else {
                Throne.materials[3].SetFloat("_Intns", 2.45f);
            }
        }
    }

    void OnEnable() {
        if(Throne.materials.Length > 3) {
            Throne.materials[3].SetFloat("_Intns", 2.45f);
        }
    }

    void OnDisable() {
        if(Throne.materials.Length > 3) {
            Throne.materials[3].SetFloat("_Intns", 0.0f);
        }
    }
}
