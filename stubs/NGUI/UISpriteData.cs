// Stand-in for NGUI's UISpriteData: one sprite of an atlas (name, rectangle in the atlas, border, padding).
using UnityEngine;

public class UISpriteData
{
	public string name = "Sprite";
	public int width;
	public int height;
	public int borderLeft;
	public int borderRight;
	public int borderTop;
	public int borderBottom;
	public int paddingLeft;
	public int paddingRight;
	public int paddingTop;
	public int paddingBottom;
}
