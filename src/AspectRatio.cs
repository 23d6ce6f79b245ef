using UnityEngine;

public static class AspectRatio
{
	/// <summary>
	/// The screen's aspect ratio in lowest terms: 1920 by 1080 gives (16, 9). A zero side gives
	/// (1, 1).
	/// </summary>
	public static Vector2 GetAspectRatio(int width, int height)
	{
		if (width <= 0 || height <= 0)
		{
			return new Vector2(1f, 1f);
		}
		int a = width;
		int b = height;
		while (b != 0)
		{
			int rest = a % b;
			a = b;
			b = rest;
		}
		return new Vector2(width / a, height / a);
	}
}
