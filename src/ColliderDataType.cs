/// <summary>
/// The collider a split submesh object gets.
/// </summary>
public enum ColliderDataType
{
	Mesh = 0
}
