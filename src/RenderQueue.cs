/*
 * On Awake, sets every material on this object's renderer to the render queue in queue, 3000 by
 * default.
 */
using UnityEngine;



public class RenderQueue : MonoBehaviour {

    public int queue=3000;

	void Awake() 
    {
        Material[] mats = GetComponent<Renderer>().materials;
        for(int i = 0; i < mats.Length; i++)
        {
            mats[i].renderQueue = queue;
        }

        GetComponent<Renderer>().materials = mats;
	}
	

}
