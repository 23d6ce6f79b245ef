/*
 * Scrolls the named texture property by scrollSpeed units per second, working on a copy of this
 * renderer's material that Start creates.
 */
using UnityEngine;

public class UvScroll : MonoBehaviour
{
	Material mat;
	public string materialProperty			= "_MainTex";
	public Vector2 scrollSpeed				= new Vector2(0f, 0f);
	Vector2 scroll							= new Vector2(0f, 0f);

	void Start ()
	{
		mat = UnityEngine.Object.Instantiate(GetComponent<Renderer>().material);
		GetComponent<Renderer>().material = mat;
	}

	void Update ()
	{
		scroll += scrollSpeed * Time.deltaTime;
		if (mat != null)
			mat.SetTextureOffset(materialProperty, scroll);
	}
}
