/*
 * Publishes the object's forward as the global sun vector each frame, and an attached Light's
 * color times intensity as the sun color.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Sunlight : MonoBehaviour
{
	public static Sunlight instance;

	private Light _light;

	private void Awake()
	{
		// instance ends up pointing at the last Sunlight to awake.
		Sunlight.instance = this;
		this._light = base.GetComponent<Light>();
	}

	private void Update()
	{
		Shader.SetGlobalVector("_SunVector", base.transform.forward);
		if (this._light != null)
		{
			Shader.SetGlobalVector("_SunColor", base.GetComponent<Light>().color * base.GetComponent<Light>().intensity);
		}
	}
}
