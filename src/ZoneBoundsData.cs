/*
 * Keeps zone bounds as two parallel lists, where the bounds for keys[i] sit at values[i]. Each
 * lookup scans keys linearly. SetBounds overwrites an existing entry or appends a new pair, so
 * both lists keep the same length.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ZoneBoundsData : ScriptableObject
{
	public List<string> keys = new List<string>();
	public List<Vector4> values = new List<Vector4>();

	public Vector4 GetBounds(string id)
	{
		if (keys.Contains(id))
		{
			int keyIndex = keys.IndexOf(id);
			return values[keyIndex];
		}
		else
		{
			Log.Error("ZoneBoundsData: id not found.");
			// A missing id logs an error and returns Vector4.one instead of throwing, so callers
			// cannot tell it apart from stored bounds of all ones.
			return Vector4.one;
		}
	}

	public Vector2 GetCenterPosition(string id)
	{
		if (keys.Contains(id))
		{
			int keyIndex = keys.IndexOf(id);
			Vector4 bounds = values[keyIndex];
			// The x,y of a stored vector are the centre, and z,w are the size, as GetSize reads
			// them.
			return new Vector2(bounds.x, bounds.y);
		}
		else
		{
			Log.Error("ZoneBoundsData: id not found.");
			return Vector2.one;
		}
	}

	public Vector2 GetSize(string id)
	{
		if (keys.Contains(id))
		{
			int keyIndex = keys.IndexOf(id);
			Vector4 bounds = values[keyIndex];
			return new Vector2(bounds.z, bounds.w);
		}
		else
		{
			Log.Error("ZoneBoundsData: id not found.");
			return Vector2.one;
		}
	}

	public void SetBounds(string id, Vector4 bounds)
	{
		if (keys.Contains(id))
		{
			int keyIndex = keys.IndexOf(id);
			values[keyIndex] = bounds;
		}
		else
		{
			keys.Add(id);
			values.Add(bounds);
		}
	}
}
