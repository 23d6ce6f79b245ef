using UnityEngine;

/// <summary>
/// A title and value row of the support page list.
/// </summary>
public class SecretScreenListCell : MonoBehaviour
{
	[SerializeField]
	private UILabel _lblTitle;

	[SerializeField]
	private UILabel _lblData;

	public void SetCell(string title, string data)
	{
		_lblTitle.text = title;
		_lblData.text = data;
	}
}
