/*
 * Plays a chosen cutscene once, the first time the hero lingers near this object after a game
 * feature is unlocked. Init either subscribes to unlock notifications or, when the feature is
 * already unlocked but unused, arms the component at once. Init is not a Unity message, so it must
 * be called for anything to happen. Update waits for the hero to be out of combat while the game
 * is outside the menu, cinematic and combat-pause states. While the hero is also in range, it
 * counts down deadTime and then calls ShowCutscene, which marks the feature used so it is not
 * armed again.
 */
using Seltalio.data;
using UnityEngine;
using ZoneSystem.Spawn;

/// <summary>
/// Play cutscene if feature "gamefeature" is unlocked, can not implement 
/// taunt because of timing in cutscene
/// </summary>

public class PlayCutsceneWithFeature : MonoBehaviour 
{
	[FeatureId]
	public string featureTypeId = "c552a2a4-71bd-46e3-8459-66f64bb160c4";
	public float playDistance = 30f;
    /// <summary>
    /// Seconds the hero must spend in range under the allowed states before the cutscene starts; it
    /// only decreases, so time in range adds up across visits.
    /// </summary>
    private float deadTime = 1.5f;
	public cutsceneToPlay playCutscene;
	
	/// <summary>
	/// Set once the feature is unlocked and unused; Update does nothing until it is true.
	/// </summary>
	private bool canBeUnlocked = false;

    /// <summary>
    /// None is -1 and has no case in ShowCutscene, so it plays nothing; the two objective entries
    /// start the same cutscene as PlayDailyDemonIntro.
    /// </summary>
    public enum cutsceneToPlay
    {
        PlayFindWaypoints,
        PlayShowChest,
        PlayDailyDemonIntro,
        PlayFirstLairOpens,
        PlayRiftIntro,
        PlayGateKeeperForest,
        PlayGateKeeperMountain,
        PlayGateKeeperSwamp,
        PlayFirstDemonObjective,
        PlayFirstRelicBossObjective,
        None = -1
    }
	
	public void Init()
	{
		if(FeatureUnlockSystem.IsGameFeatureUnlocked(featureTypeId) == false)
		{
			FeatureUnlockSystem.onFeatureUnlock += UnlockedFeature;
		}
		else if (FeatureUnlockSystem.IsGameFeatureUsed(featureTypeId) == false)
		{
			canBeUnlocked = true;
		}
	}
	
	void Update() 
	{
		if(canBeUnlocked)
		{
            if (PlayerStatus.GetInstance().Status != StatusEnum.Combat && Seltalio.data.GameController.gameStateManager.currentState != GameState.Menu && Seltalio.data.GameController.gameStateManager.currentState != GameState.Cinematic && Seltalio.data.GameController.gameStateManager.currentState != GameState.CombatPause)
			{
                // Squared distance is compared with playDistance squared (30 becomes 900),
                // avoiding a square root.
                float sqrDistance = (Hero.ingameModel.transform.position - gameObject.transform.position).sqrMagnitude;
				if(sqrDistance < playDistance * playDistance)
				{
                    if (deadTime < 0)
                    {
                        this.ShowCutscene();
                    }
                    else
                    {
                        deadTime -= Time.deltaTime;
                    }
				}
			}
		}
	}
	
	/// <summary>
	/// Handler for onFeatureUnlock; it ignores other feature ids and features already used.
	/// </summary>
	public void UnlockedFeature(string featureId)
	{
		if(featureId == featureTypeId && FeatureUnlockSystem.IsGameFeatureUsed(featureTypeId) == false)
		{
			canBeUnlocked = true;
		}
	}
	
	public void ShowCutscene()
	{
		// Cleared first so Update cannot start the cutscene again on later frames.
		canBeUnlocked = false;
		
		// Checked again because the feature may have been used since the component was armed.
		if(FeatureUnlockSystem.IsGameFeatureUsed(featureTypeId) == false)
		{
			FeatureUnlockSystem.UseFeature(featureTypeId, true);
		
			switch(playCutscene)
			{
			case cutsceneToPlay.PlayFindWaypoints:
                GameCutscenes.PlayFindWaypoints(null, category: NpcDialogData.Category.Any);
				break;
			case cutsceneToPlay.PlayShowChest:
                GameCutscenes.PlayShowChest(gameObject, category: NpcDialogData.Category.Any);
				break;
			case cutsceneToPlay.PlayDailyDemonIntro:
                GameCutscenes.PlayDailyDemonIntroRotatedToPlayer(gameObject, category: NpcDialogData.Category.Any);
				break;
			case cutsceneToPlay.PlayFirstLairOpens:
                GameCutscenes.PlayFirstLairOpens(gameObject, this.GetClosestDemon(), category: NpcDialogData.Category.Any);
				break;
			case cutsceneToPlay.PlayRiftIntro:
                GameCutscenes.PlayRiftIntro(gameObject, category: NpcDialogData.Category.Any);
				break;
			case cutsceneToPlay.PlayGateKeeperForest:
                // The gate-keeper entries only log an error and play nothing, although the feature
                // is already marked used.
                Debug.LogError("Keeper cutscene needs gate");
				break;
			case cutsceneToPlay.PlayGateKeeperMountain:
                Debug.LogError("Keeper cutscene needs gate");
				break;
			case cutsceneToPlay.PlayGateKeeperSwamp:
                Debug.LogError("Keeper cutscene needs gate");
				break;
            case cutsceneToPlay.PlayFirstDemonObjective:
                GameCutscenes.PlayDailyDemonIntroRotatedToPlayer(gameObject, category: NpcDialogData.Category.Any);
                break;
            case cutsceneToPlay.PlayFirstRelicBossObjective:
                GameCutscenes.PlayDailyDemonIntroRotatedToPlayer(gameObject, category: NpcDialogData.Category.Any);
                break;
			}
		}
	}

    /// <summary>
    /// Returns the child of the enemy spawn root nearest to this object within 30 units (900 as
    /// squared distance), or null when the root is missing or no child is that close.
    /// </summary>
    public GameObject GetClosestDemon()
    {
        float minDist = 30 * 30;
        int idx = -1;
		var demonRoot = EnemySpawnManager.enemySpawnPointRoot;

        if (demonRoot != null)
        {
            for (int i = 0; i < demonRoot.childCount; i++)
            {
                float dist = (demonRoot.GetChild(i).position - gameObject.transform.position).sqrMagnitude;
                if (dist < minDist)
                {
                    minDist = dist;
                    idx = i;
                }
            }
        }
        if (idx != -1)
            return demonRoot.GetChild(idx).gameObject;
        return null;
    }
}
