/// <summary>
/// Edge length in texels of a generated square texture; the value is the size.
/// </summary>
public enum TextureSize
{
	X32 = 32,
	X64 = 64,
	X128 = 128,
	X256 = 256,
	X512 = 512
}
