using UnityEngine;

/// <summary>
/// Execute puts the given cubemap on the material property and remembers the previous one.
/// OnDestroy puts the remembered cubemap back.
/// </summary>
public class SwapCubemap2 : MonoBehaviour 
{
	public Material targetMaterial;
	public Cubemap cubemap;
	Cubemap _prevCubemap;
	public string propertyName = "_CubeMap";

	void Execute()
	{
		if(targetMaterial != null && cubemap != null)
		{
			_prevCubemap = targetMaterial.GetTexture(propertyName) as Cubemap;
			targetMaterial.SetTexture(propertyName, cubemap);
		}
	}

	void OnDestroy()
	{
		// Restores only if the old texture was a Cubemap.
		if(targetMaterial != null && _prevCubemap != null)
		{
			targetMaterial.SetTexture(propertyName, _prevCubemap);
		}
	}
}
