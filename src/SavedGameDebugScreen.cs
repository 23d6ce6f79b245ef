/*
 * Debug actions that replace the hero's profile and bring the game back to exploring.
 * LoadPostTutorialSaveGame reads a profile bundled as a TextAsset through LoadData and hands the
 * stream to Hero.LoadProfile. It then restores the hero, resets the screen stack to ExploreScreen,
 * and resets combat, camera and sword state before calling GameInterface.StartGame directly.
 * LoadEmptyProfile first stops the current zone's spawners, then loads by name only and lets
 * Hero.Restore run StartGame as its callback.
 */
using Seltalio.data;
using Seltalio.UI;
using DorteVan;
using System.IO;
using UnityEngine;

[DebugModuleAttribute("Save Game")]
public class SavedGameDebugScreen : UIDebugScreen
{
    /// <summary>
    /// Resources.Load expects this form: a path relative to a Resources folder, with no file
    /// extension.
    /// </summary>
    private const string SAVED_GAEME_DATA_PATH = "SavedGameProfiles/PostTutorialGameSave";

    public void LoadPostTutorialSaveGame()
    {
        UIController.instance.CloseAllPopups();
        // Closes popups and clears the stack so that ExploreScreen is the only screen while the
        // old profile is being replaced.
        UIController.instance.ClearStackAndPushScreen<ExploreScreen>(null);

        var savedGameJson = LoadData(SAVED_GAEME_DATA_PATH);
        // Both actions pass the same profile name, "saved_game", to Hero.LoadProfile.
        Hero.LoadProfile(savedGameJson, "saved_game", false, true);

        Hero.Restore(true, null);

        UIController.instance.CloseAllPopups();
        // Resets the UI a second time, after Restore, so that ExploreScreen sits alone on the
        // stack once the loaded profile is in place.
        UIController.instance.ClearStackAndPushScreen<ExploreScreen>(null);

        GameController.gameStateManager.TryExplore(false);

        GameController.gameStateManager.TryExplore(false);

        // Tests the enemy for null and the controller through its implicit bool conversion; either
        // can be missing outside combat.
        if (CombatManager.currentEnemy != null && CombatManager.currentEnemy.enemyController)
        {
            CombatManager.currentEnemy.enemyController.StartAttackSequence(CombatManager.DirectionEnum.Any, false, false, false);
        }

        // CombatAction may have no instance, hence the check; when one exists, its allowed
        // direction is opened to Any, matching the attack sequence above.
        var action = CombatAction.GetInstance();

        if (action != null)
        {
            action.SetAllowedDirection(CombatManager.DirectionEnum.Any);
        }

        // The flag is static, so it is set explicitly here; otherwise it would keep whatever value
        // it had before the load.
        CombatManager.damageDisabled = false;

        GameCamera.instance.GetMouseOrbit().InstantCameraReset();
        Hero.ingameController.SetSwordPositionHand(false);

        GameInterface.StartGame();
    }

    public void LoadEmptyProfile()
    {
        // Any of the six spawn managers may be null, so each one is checked on its own before
        // StopSpawning.
        if(GameController.world != null && GameController.world.currentZone != null)
        {
            if(GameController.world.currentZone.enemySpawnManager != null)
                GameController.world.currentZone.enemySpawnManager.StopSpawning();

            if (GameController.world.currentZone.chestSpawnManager != null)
                GameController.world.currentZone.chestSpawnManager.StopSpawning();

            if (GameController.world.currentZone.corpseSpawnManager != null)
                GameController.world.currentZone.corpseSpawnManager.StopSpawning();

            if (GameController.world.currentZone.dungeonSpawnManager != null)
                GameController.world.currentZone.dungeonSpawnManager.StopSpawning();

            if (GameController.world.currentZone.healerSpawnManager != null)
                GameController.world.currentZone.healerSpawnManager.StopSpawning();

            if (GameController.world.currentZone.riftSpawnManager != null)
                GameController.world.currentZone.riftSpawnManager.StopSpawning();
        }
        
        UIController.instance.CloseAllPopups();
        UIController.instance.ClearStackAndPushScreen<ExploreScreen>(null);

        Hero.LoadProfile("saved_game", true, true);

        // Unlike the post-tutorial load, StartGame is passed as Restore's callback here rather
        // than called directly.
        Hero.Restore(true, GameInterface.StartGame);
    }

    /// <summary>
    /// Wraps the asset's bytes in a MemoryStream, or returns null when no TextAsset exists at path.
    /// </summary>
    private Stream LoadData(string path)
    {
        var textAsset = Resources.Load<TextAsset>(path);
        if (textAsset != null)
            return new MemoryStream(textAsset.bytes);
    
        return null;
    }
}
