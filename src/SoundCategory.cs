/// <summary>
/// Mixing group of a sound: music follows the music volume, UI sounds keep their level while a UI
/// screen lowers the rest, everything else follows the sound volume.
/// </summary>
public enum SoundCategory
{
	CATEGORY_UNDEFINED = 0,
	CATEGORY_MUSIC,
	CATEGORY_UI,
	CATEGORY_GUI
}
