/*
 * Starts the dungeon boss cutscene when the hero is in a dungeon whose spawn manager has an in-use
 * spawn point that can hold a ShardKeeper. After a fade, it asks the game state to enter cinematic
 * mode, plays the cutscene with the camera behind the hero, and opens an NPC dialog if the
 * cutscene produced text.
 */
using UnityEngine;
using Cinematics;

using Seltalio.data;

using ZoneSystem;

public class BossRoom : MonoBehaviour
{
    private void Execute()
    {
        if (Hero.isInsideDungeon)
        {
            var shardKeeperSpawn = GameController.world.currentZone.currentDungeon.enemySpawnManager.GetSpawnPoints().Find(point => point.inUse && point.potentialTypes.Contains(EnemyData.EnemyType.ShardKeeper));

            if (shardKeeperSpawn != null && shardKeeperSpawn.inUse)
            {
                GameCutscenes.FadeBeforeCutscene(
                    () =>
                {
                    var intertextbuilder = string.Empty;
                    
                    if (!GameController.gameStateManager.TryCinematic(true))
                        Debug.LogError("Cinematic was not ready to play. playing anyways", this.gameObject);

                    var cutsceneobject = GameCutscenes.PlayDungeonBossCutScene(ref intertextbuilder, NpcDialogData.Category.Any);

                    if (cutsceneobject != null)
                        cutsceneobject.placeCameraBehindHero = true;

                    // The dialog opens only when the by-reference cutscene call put text into this
                    // string.
                    if (intertextbuilder != string.Empty)
                    {
                        UIController.instance.StartNpcDialog(NpcDialogData.Category.Unique, () => { }, cutsceneobject, intertextbuilder, true);
                    }
                });
            }
        }
    }
}
