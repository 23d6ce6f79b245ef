/*
 * Declares a Unity component with no fields or behaviour of its own.
 */
using UnityEngine;


namespace ZoneSystem.Trigger
{
	public class DungeonTrigger : MonoBehaviour
	{
	}
}
