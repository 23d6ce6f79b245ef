/*
 * Holds one serialized position and the destructible currently spawned there. Spawn builds the
 * destructible through DestructibleFactory, marks the point in use, raises its manager's
 * totalSpawns and shows a visual if the owning zone or current dungeon is active. Despawn reverses
 * those steps and then raises onDespawn, which the manager may use to spawn again. A dissolved
 * destructible despawns its point through the onDissolved subscription. Both methods return early
 * when called in the wrong state, so repeated calls leave the counter unchanged.
 */
using System;
using Seltalio.Common.Extensions;
using Seltalio.data;
using UnityEngine;

namespace ZoneSystem.Spawn {
    [Serializable]
    public class DestructibleSpawnPoint : SpawnPoint {
        public Destructible destructible;
        public DestructibleSpawnManager destructibleSpawnManager;

        public Destructible.DestructibleType destructibleType = Destructible.DestructibleType.Urn;

        /// <summary>
        /// A null config lets the factory build a default destructible for this point. Otherwise
        /// the quest configuration is used.
        /// </summary>
        public void Spawn(Destructible config = null) {
            if(inUse) {
                return;
            }

            // Spawn a destructible
            destructible = config != null ? DestructibleFactory.CreateDestructible(config, this) : DestructibleFactory.CreateDestructible(this);

            destructible.onDissolved += Despawn;
            inUse = true;
            destructibleSpawnManager.totalSpawns++;
            onSpawn.SafeInvoke(this);

            SpawnLog.AddEntry("Spawned a " + (destructible.isCorrupted ? "corrupted " : string.Empty) + destructible.type);

            Zone zone = destructibleSpawnManager.area as Zone;
            if(zone != null && zone.isActive) {
                CreateVisual();
            }

            // The visual is also created when the current dungeon's manager owns this point, since
            // the zone check above covers only zones.
            Dungeon dungeon = GameController.world.currentZone.currentDungeon;
            if(dungeon != null && dungeon.destructibleSpawnManager == destructibleSpawnManager) {
                CreateVisual();
            }
        }

        public override void Despawn() {
            if(!inUse) {
                return;
            }

            inUse = false;
            DestroyVisual();
            destructibleSpawnManager.totalSpawns--;

            destructible = null;

            inUse = false;

            // The event fires after the counter has been lowered, so a handler reading totalSpawns
            // sees the reduced count.
            onDespawn.SafeInvoke(this);

            SpawnLog.AddEntry("Despawned a destructible");
        }

        public override void CreateVisual() {
            destructible.CreateVisual();
        }

        public override void DestroyVisual() {
            destructible.DestroyVisual();
        }
    }
}
