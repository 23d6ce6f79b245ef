using UnityEngine;

/// <summary>
/// References of a test list row: the label that shows the row's value.
/// </summary>
public class ListItemHelper : MonoBehaviour
{
	public UILabel label1;
}
