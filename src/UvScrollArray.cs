/*
 * Scrolls texture offsets on this object's materials. Each ScrollData adds scrollSpeed times the
 * frame time to its running offset and writes that total to its property on every material that
 * has the property. Start takes the renderer's shared materials. The first Update replaces each
 * one still shared with a copy and puts the copies back on the renderer, so other objects are not
 * affected.
 */
using UnityEngine;



[System.Serializable]
public class ScrollData
{
	public string materialProperty = "_MainTex";
	public Vector2 scrollSpeed = new Vector2(0.0f, 0.0f);
	private Vector2 scroll = new Vector2(0.0f, 0.0f);
    public Vector2 Scroll
    {
        get { return scroll; }
        set { scroll = value; }
    }
}

public class UvScrollArray : MonoBehaviour 
{
	
	public Material[] mats = null;

    public ScrollData[] scrollDatas;




    /// <summary>
    /// Makes the copy step run once, on the first Update that has mats.
    /// </summary>
    private bool preInitializationPerformed=false;



	
	void Start () 
	{
        mats = GetComponent<Renderer>().sharedMaterials;

	}
	
	void Update () 
	{
        if (mats != null)
        {
            if (!preInitializationPerformed)
            {
                // Compared index by index with mats, which after Start holds the same entries, so
                // every slot is copied.
                Material[] sharedmats = GetComponent<Renderer>().sharedMaterials;

                // lets make sure this material is unique to this object
                for (int n = 0; n < sharedmats.Length; n++)
                {
                    // are we using a shared material?
                    if (mats[n] == sharedmats[n])
                    {
                        // create local copy
                        mats[n] = Material.Instantiate(sharedmats[n]);
                    }
                }
                // apply override materials
                GetComponent<Renderer>().sharedMaterials = mats;
                preInitializationPerformed = true;
            }



            foreach (ScrollData sd in scrollDatas)
            {
                // The offset accumulates: speed (0.5, 0) for 2 seconds gives offset (1, 0).
                sd.Scroll += sd.scrollSpeed * Time.deltaTime;

                for (int i = 0; i < mats.Length; i++)
                {
                    if (mats[i] != null)
                    {
                        // only set property if it is there
                        if (mats[i].HasProperty(sd.materialProperty))
                        {
                            mats[i].SetTextureOffset(sd.materialProperty, sd.Scroll);
                        }
                    }
                }
            }
        }

	}
}
