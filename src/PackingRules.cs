/// <summary>
/// How meshes collected for a LOD level are packed together.
/// </summary>
public enum PackingRules
{
	ExcludeFromLOD = 0,
	DeleteSubElements,
	FlipTriangles,
	CloneAndFlipTriangles
}
