using UnityEngine;

/// <summary>
/// The input the game's own controllers read: touches, mouse and keys, as the engine reports them
/// this frame.
/// </summary>
public static class Input2
{
	public static int touchCount
	{
		get { return Input.touchCount; }
	}

	public static Vector3 mousePosition
	{
		get { return Input.mousePosition; }
	}

	public static Touch GetTouch(int index)
	{
		return Input.GetTouch(index);
	}

	public static bool GetMouseButton(int button)
	{
		return Input.GetMouseButton(button);
	}

	public static bool GetMouseButtonDown(int button)
	{
		return Input.GetMouseButtonDown(button);
	}

	public static bool GetKey(KeyCode key)
	{
		return Input.GetKey(key);
	}

	public static bool GetKeyDown(KeyCode key)
	{
		return Input.GetKeyDown(key);
	}

	public static bool GetKeyUp(KeyCode key)
	{
		return Input.GetKeyUp(key);
	}

	public static float GetAxis(string axisName)
	{
		return Input.GetAxis(axisName);
	}
}
