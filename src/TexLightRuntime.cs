/*
 * At Start, publishes lightprobeTexture with base position and half scale under the same _TexLight
 * globals that TexLight writes. The GetParams context menu copies those values from a TexLight.
 */
using UnityEngine;

public class TexLightRuntime : MonoBehaviour
{
	public Vector3 _basePos = Vector3.zero;

	public Vector3 _baseScale = Vector3.one;

	public Texture2D lightprobeTexture;

	public TexLight texlightSouce;

	[ContextMenu("GetParams")]
	private void GetParams()
	{
		if (this.texlightSouce != null)
		{
			this._basePos = this.texlightSouce._basePos;
			this._baseScale = this.texlightSouce._baseScale;
		}
	}

	private void Start()
	{
		// Unity's implicit bool is false for a missing or destroyed texture, and in that case
		// nothing is published.
		if (this.lightprobeTexture)
		{
			Shader.SetGlobalTexture("_TexLight", this.lightprobeTexture);
			Shader.SetGlobalVector("_TexLight_Pos", this._basePos);
			Shader.SetGlobalVector("_TexLight_Scale", this._baseScale * 0.5f);
		}
	}
}
