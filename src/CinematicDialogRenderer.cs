/*
 * Draws a subtitle bar and optional aspect-ratio guides with immediate-mode GUI, including in edit
 * mode. Other code sets the static text and showGuides fields, and Start clears both.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CinematicDialogRenderer : MonoBehaviour
{
	public static bool showGuides;
	public static string text = string.Empty;

	public Texture2D aspectSixteenNine;
	public Texture2D aspectFourThree;

	public Texture2D subBgr;
	
	void Start()
	{
		text = string.Empty;
		showGuides = false;
	}

	void OnGUI()
	{
		// Dialogs
		if (!string.IsNullOrEmpty(text))
		{
			// The bar is 50 px tall and its top is one fifth of the screen height above the
			// bottom. For example, a height of 1080 gives y = 1080 - 216 = 864.
			Rect dialogRect = new Rect(
				0f,
				Screen.height - (Screen.height / 5),
				Screen.width,
				50f);
			// This is the shared skin style, so the alignment and wrap changes persist for other
			// labels.
			GUIStyle dialogStyle = GUI.skin.label;
			dialogStyle.alignment = TextAnchor.MiddleCenter;
			dialogStyle.wordWrap = true;
			GUI.DrawTexture(dialogRect, subBgr);
			GUI.Label(dialogRect, text, dialogStyle);
		}


		// Guides
		if (showGuides)
		{
			float aspect = (float)Screen.width / (float)Screen.height;

			// The comparison is strict, so a screen at exactly 16:9 shows only the 4:3 frame.
			if (aspect > 1.7777778f)
			{
				DrawSafeArea(aspectSixteenNine, 1.7777778f);
			}

			if (aspect > 1.3333334f)
			{
				DrawSafeArea(aspectFourThree, 1.3333334f);
			}
		}
	}

	private void DrawSafeArea(Texture2D texture, float aspect)
	{
		// The frame is full height and centred horizontally. For example, a 1920x1080 screen at
		// 4:3 gives a width of 1440 and x = 240.
		float rectWidth = Screen.height * aspect;
		Rect rect = new Rect((Screen.width - rectWidth) / 2f, 0f, rectWidth, Screen.height);
		GUI.DrawTexture(rect, texture);
	}
}
