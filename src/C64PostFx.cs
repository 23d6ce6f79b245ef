/*
 * Recolours the camera image with shader pass 0, using colorMap as _ColorMap; the map is set again
 * on every frame, so replacing it takes effect at once.
 */
using UnityEngine;

[RequireComponent (typeof(Camera))]
[ExecuteInEditMode]
public class C64PostFx : MonoBehaviour {
	public Texture2D colorMap;

	public Shader shader;

	private Material material;

	private void Start () {
		material = new Material(shader);
	}

	private void OnRenderImage (RenderTexture src, RenderTexture dst) {
		material.SetTexture("_ColorMap", colorMap);
		Graphics.Blit(src, dst, material, 0);
	}
}
