/*
 * Puts the given text into one list cell's label.
 */
using UnityEngine;

public class TextCellSecretScreenList : MonoBehaviour 
{
	[SerializeField]
	private UILabel _lblText;

	public void SetCell(string text)
	{
		_lblText.text = text;
	}
}
