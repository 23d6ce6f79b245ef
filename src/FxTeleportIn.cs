/*
 * Ramps a material's _TimeVal from 0 to 1 at speed per second of handler time. Past 1, it hides
 * the renderer and, when a material is set, resets the value and destroys the object. OnDestroy
 * also sets the value back to 0 if the object is destroyed some other way.
 */
using UnityEngine;

public class FxTeleportIn : MonoBehaviour 
{
	public Material material;
	public float speed = 1;
	private float _timer;
	

	private void Update () 
	{
		_timer += TimeHandler.GetInstance().DeltaTime * speed;
		if (material != null)
		{
			material.SetFloat("_TimeVal", Mathf.Clamp01(_timer));
		}
	    if(_timer > 1)
		{
			GetComponent<Renderer>().enabled = false;
			if (material != null)
			{
				material.SetFloat("_TimeVal", 0);
				Destroy(gameObject);
			}
		}
	}

    void OnDestroy()
    {
        if (material != null)
        {
            material.SetFloat("_TimeVal", 0);
        }
    }
}
