using UnityEngine;

/// <summary>
/// References of one row in the quest and mission debug lists, plus the quest the row shows.
/// </summary>
public class MainQuestItemHelper : MonoBehaviour
{
	public GameObject _loadButton;
	public UILabel _info;
	public UILabel _title;
	public UISprite _backgroundSprite;
	public UISprite buttonSprite;
	public UILabel buttonLoadLabel;

	public Color darkGray = new Color(0.25f, 0.25f, 0.25f, 1f);
	public Color lightGray = new Color(0.4f, 0.4f, 0.4f, 1f);

	/// <summary>
	/// Set by the list adapter each time the row is bound.
	/// </summary>
	[System.NonSerialized]
	public Quest quest;
}
