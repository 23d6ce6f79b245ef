/*
 * Keeps this object over a target each frame by projecting the target's position through
 * worldCamera's viewport into guiCamera's world space, with z flattened to 0. setTarget finds both
 * cameras from the objects' layers.
 */
using UnityEngine;

public class StickyText : MonoBehaviour
{
    public GameObject target;
    public Camera worldCamera;
    public Camera guiCamera;

    
    void Update()
    {
        if (target != null)
        {
            Vector3 pos = worldCamera.WorldToViewportPoint(target.transform.position);

            pos = guiCamera.ViewportToWorldPoint(pos);

            pos.z = 0;

            transform.position = pos;

        }
    }


    public void setTarget(Transform t)
    {
        target = t.gameObject;
        guiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
        worldCamera = NGUITools.FindCameraForLayer(target.layer);
    }


}
