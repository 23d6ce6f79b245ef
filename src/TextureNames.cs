/// <summary>
/// The texture a LOD material property is filled with when LOD textures are computed.
/// </summary>
public enum TextureNames
{
	Diffuse = 0,
	Normal,
	Height
}
