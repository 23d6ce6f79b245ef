/// <summary>
/// Largest edge, in pixels, of the render textures the interface renders 3D models into.
/// </summary>
public static class RenderTextureMaxSize
{
	public const int SIZE_2048 = 2048;
}
