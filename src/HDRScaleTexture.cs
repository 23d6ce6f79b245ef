/*
 * Reads a brightness from a texture laid over the world's XZ plane, at the point lookUnitsForward
 * ahead of the camera, and eases the global shader float _LightmapModValue toward it each frame.
 * The texture rectangle is centred on this object and sized by its localScale x and z. The red
 * channel picks a value between blackValue and whiteValue.
 */
using UnityEngine;
using DorteVan;

public class HdrScaleTexture : MonoBehaviour
{
	public Texture2D texture;
	public float blackValue = -1;
	public float whiteValue = 3;
	public float lookUnitsForward = 10;
	public float interpolateOverSeconds = 2;
	public bool showColorTapIndicator;

	private Color[]	textureColors;
	private Color	currentColor;
	private float	_modValue;

	void Start()
	{
		currentColor	= Color.black;
		textureColors = texture.GetPixels();
	}

	private void Update()
	{
		Vector3 samplingPos = GameCamera.Position + GameCamera.camera.transform.forward * lookUnitsForward;
		SamplePixelAt(samplingPos, ref currentColor);

		float interpolationValue = 1;
		if(interpolateOverSeconds > Mathf.Epsilon)
		{
			interpolationValue = 1 / interpolateOverSeconds;
		}

		// A red value of 0.5 with the defaults targets 1. With interpolateOverSeconds 2 the step
		// is deltaTime times 1.15, about 2% of the gap per frame at 60 fps.
		_modValue = Mathf.Lerp(_modValue, Mathf.Lerp (blackValue, whiteValue, currentColor.r), Time.deltaTime * interpolationValue * 2.3f);
		Shader.SetGlobalFloat("_LightmapModValue", _modValue);
	}

	private void SamplePixelAt(Vector3 position, ref Color fogColor)
	{
		if(texture == null)
			return;

		Vector2 texCoord = TexturesSpaceCoordinates(position);

		// GetPixels lists rows bottom to top, so y = 0 is the rectangle's low-z edge; an index
		// outside the array keeps the last colour.
		int x = (int)(texCoord.x * texture.width);
		int y = (int)(texCoord.y * texture.height);

		// get index
		int index = (y * texture.width) + x;

		if(index < textureColors.Length && index >= 0)
		{
			fogColor = textureColors[index];
		}
	}

	private Vector2 TexturesSpaceCoordinates(Vector3 position)
	{
		// For example, x 5 with the object at x 0 and scale 20 gives (5 - (-10)) / 20 = 0.75.
		return new Vector2((position.x - (transform.position.x - transform.localScale.x * 0.5f)) / transform.localScale.x,
		                   (position.z - (transform.position.z - transform.localScale.z * 0.5f)) / transform.localScale.z);
	}
}
