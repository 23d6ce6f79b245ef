using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class ExtensionMethods
{
	/// <summary>
	/// Destroys an engine object whether the game is playing or not (in edit mode Destroy is not
	/// allowed, so DestroyImmediate is used there). A null object is ignored.
	/// </summary>
	public static void Destroy(this UnityEngine.Object obj)
	{
		if (obj == null)
		{
			return;
		}
		if (Application.isPlaying)
		{
			UnityEngine.Object.Destroy(obj);
		}
		else
		{
			UnityEngine.Object.DestroyImmediate(obj);
		}
	}

	/// <summary>
	/// Plays the named clip (the default clip for an empty name) and calls onFinish when the
	/// clip's length in game time has passed.
	/// </summary>
	public static void PlayWithFinishAction(this Animation animation, Action onFinish, string clipName)
	{
		if (animation == null)
		{
			if (onFinish != null)
			{
				onFinish();
			}
			return;
		}
		AnimationClip clip = string.IsNullOrEmpty(clipName) ? animation.clip : animation.GetClip(clipName);
		if (string.IsNullOrEmpty(clipName))
		{
			animation.Play();
		}
		else
		{
			animation.Play(clipName);
		}
		float length = clip != null ? clip.length : 0f;
		Seltalio.Common.Timer.Timer.ExecuteWithDelay(length, onFinish);
	}

	/// <summary>
	/// The elements' texts joined by the separator, for logs ("null" for a missing element).
	/// </summary>
	public static string ToContentString<T>(this IEnumerable<T> items, string separator = ", ")
	{
		if (items == null)
		{
			return "null";
		}
		var text = new StringBuilder();
		bool first = true;
		foreach (T item in items)
		{
			if (!first)
			{
				text.Append(separator);
			}
			text.Append(item == null ? "null" : item.ToString());
			first = false;
		}
		return text.ToString();
	}
}
