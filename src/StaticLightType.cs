/// <summary>
/// Which baked light a StaticLightTransfer feeds to the shaders: the sun or the ambient light.
/// </summary>
public enum StaticLightType
{
	SUN = 0,
	AMBIENT
}
