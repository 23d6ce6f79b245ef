/*
 * Publishes the direction and color of a sun or ambient light as global shader values every frame,
 * in edit mode too. The light type picks which pair of globals is written. When inactive, only the
 * direction is zeroed and the color keeps its last value. instance points at the last object to
 * awake.
 */
using UnityEngine;

[ExecuteInEditMode]
public class StaticLightTransfer : MonoBehaviour
{
	public static StaticLightTransfer instance;

	public StaticLightType lightType;

	public bool active = true;

	public Color color = new Color(0.5f, 0.5f, 0.5f, 1f);

	private void Awake()
	{
		StaticLightTransfer.instance = this;
	}

	public void SetActive(bool active)
	{
		// Sets the flag on every StaticLightTransfer in the scene, not only on this one.
		StaticLightTransfer[] transfers = GameObject.FindObjectsOfType<StaticLightTransfer>();
		for (int i = 0; i < transfers.Length; i++)
		{
			transfers[i].active = active;
		}
	}

	private void Update()
	{
		if (this.active)
		{
			if (this.lightType == StaticLightType.SUN)
			{
				Shader.SetGlobalVector("_StaticSunDirection", base.transform.forward);
				Shader.SetGlobalColor("_StaticSunColor", this.color);
			}
			else
			{
				Shader.SetGlobalVector("_StaticAmbientDirection", base.transform.forward);
				Shader.SetGlobalColor("_StaticAmbientColor", this.color);
			}
		}
		else if (this.lightType == StaticLightType.SUN)
		{
			Shader.SetGlobalVector("_StaticSunDirection", Vector3.zero);
		}
		else
		{
			Shader.SetGlobalVector("_StaticAmbientDirection", Vector3.zero);
		}
	}
}
