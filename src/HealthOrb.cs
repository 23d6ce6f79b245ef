/*
 * Forwards health orb spawning to ItemPickup.SpawnPickups with the Health reward type and the same
 * position, count and scatter.
 */
using UnityEngine;

public class HealthOrb
{
	[System.Obsolete( "Use ItemPickup.SpawnHealthOrbs( .. ) [-Robin]" )]
	public static void SpawnHealthOrbs( Vector3 position, int count, float scatterMultiplier )
	{
		ItemPickup.SpawnPickups( Seltalio.data.RewardType.Health, position, count, scatterMultiplier );
	}
}
