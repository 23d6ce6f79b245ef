/// <summary>
/// Where ScrollView.SetSelection puts the selected item in the view: at the start edge (top, or
/// left in a horizontal list), in the middle, or at the end edge.
/// </summary>
public enum ContainerPos
{
	Top,
	Center,
	Bottom
}
