/*
 * A spawn point that creates a rift through RiftFactory and keeps its manager's spawn count in
 * step. It shows the rift when the owning zone is active or when the current dungeon uses the same
 * manager.
 */
using System;
using ZoneSystem.Spawn;
using Seltalio.Common.Extensions;
using UnityEngine;

[Serializable]
public class RiftSpawnPoint : SpawnPoint 
{
	public Rift rift;
	public RiftSpawnManager riftSpawnManager;
	public bool shouldSpawnShardKeepers;

	public void Spawn(Rift riftConfig = null)
	{
		// inUse guards both Spawn and Despawn, so repeated calls neither create a second rift nor
		// change the count twice.
		if(!inUse)
		{
			inUse = true;
			this.rift = RiftFactory.CreateRift(this, riftConfig);
			rift.onCompletedRift += Despawn;
			riftSpawnManager.totalSpawns++;
            
			onSpawn.SafeInvoke(this);

			// If owner area is visible, create visual
			var zone = this.riftSpawnManager.area as Seltalio.data.Zone;
			if (zone != null && zone.isActive) 
			{
				CreateVisual();
			}
            // If in dungeon and same spawner, create visual
		    var dungeon = Seltalio.data.GameController.world.currentZone.currentDungeon;
		    if (dungeon != null && dungeon.riftSpawnManager == this.riftSpawnManager)
		    {
			    CreateVisual();
		    }
		}
	}

	public override void Despawn()
	{
		if(!inUse)
		{
			return;
		}
		DestroyVisual();
		inUse = false;
		riftSpawnManager.totalSpawns--; 
		onDespawn.SafeInvoke(this);
		// The rift reference is cleared only after the onDespawn handlers have run.
		this.rift = null;
	}

	public override void CreateVisual()
	{
		rift.CreateVisual();
	}

	public override void DestroyVisual()
	{
		rift.DestroyVisual();
	}
}
