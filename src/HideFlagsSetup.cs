/*
 * Also runs in edit mode: copies the object's hide flags at Start, then reapplies this field each
 * frame.
 */
using UnityEngine;

[ExecuteInEditMode]
public class HideFlagsSetup : MonoBehaviour {

    public HideFlags hideFlagsSetup;

    void Start()
    {
        hideFlagsSetup = this.gameObject.hideFlags;
    }

    void Update()
    {
        this.gameObject.hideFlags = hideFlagsSetup;
    }
}
