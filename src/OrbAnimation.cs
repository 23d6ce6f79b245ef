/*
 * Scrolls texture offsets on the object's material each frame: _CutTex drifts diagonally with
 * time, _WaveMask swings horizontally with a cosine, and, only when a UITexture is present,
 * _MainTex scrolls slowly the other way.
 */
using UnityEngine;

public class OrbAnimation : MonoBehaviour {

	public float scrollSpeed2 = 0.2f;
	
	[SerializeField] Renderer _renderer;
	
	private Texture _waveTexture;
	
	private UITexture texture;
	
	public float _waveSpeed = -30f;

	// Use this for initialization
	void Start () {

        texture = gameObject.GetComponent<UITexture>();


	}
	
	// Update is called once per frame
	void Update () {
	
		float offset2 = Time.time * scrollSpeed2;

		// Cosine of time times _waveSpeed, halved, so the mask's x offset stays within -0.5..0.5.
		float _offsetWaveMask = Mathf.Cos(Time.time * _waveSpeed) * 0.5f;

        if(texture != null)
        {
            texture.material.SetTextureOffset("_CutTex", new Vector2(offset2, offset2 / 2));
            texture.material.SetTextureOffset("_WaveMask", new Vector2(_offsetWaveMask, 0.1f));
            texture.material.SetTextureOffset("_MainTex", new Vector2(-offset2 / 3, 0));

        }
        else
        {
		    GetComponent<Renderer>().material.SetTextureOffset("_CutTex", new Vector2(offset2, offset2/2));
		    GetComponent<Renderer>().material.SetTextureOffset("_WaveMask", new Vector2(_offsetWaveMask, 0.1f));
        }
	
	}
}
