/*
 * Relays each press or release to onMapPress; does nothing when no handler is assigned.
 */
using System;
using UnityEngine;

public class MapEventListener : MonoBehaviour
{
	public Action<bool> onMapPress;
	
	void OnPress (bool isDown)
	{
		if (onMapPress != null)
		{
			onMapPress(isDown);
		}
	}
}
