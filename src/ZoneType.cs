/// <summary>
/// The kind of level a scene holds.
/// </summary>
public enum ZoneType
{
	MOUNTAIN_ZONE,
	SWAMP,
	FOREST,
	TUTORIAL,
	EMPTY_SCENE,
	DUNGEON,
	UNDEFINED_1,
	UNDEFINED_2,
	INNER_SANCTUM,
	OUTER_SANCTUM
}
