/*
 * Lazily created singleton that passes activation and sync requests to each achievement stored in
 * the current player profile, so callers need no reference to the profile's achievement list.
 */
using UnityEngine;
using Seltalio.data;

public class GPGSAchievementManager
{
    private static GPGSAchievementManager _instance = null;

    private GPGSAchievementManager()
    {

    }

    public static GPGSAchievementManager instance
    {
        get
        {
            // The instance is created on first access, and later accesses return that same object.
            if (_instance == null)
            {
                _instance = new GPGSAchievementManager();
            }

            return _instance;
        }
    }

    public void ActivateAchievements()
    {
        foreach (GPGSAchievement achievement in Hero.playerProfile.gpgsAchievements)
        {
            achievement.Activate();
        }
    }

    public void SyncAchievements()
    {
        foreach (GPGSAchievement achievement in Hero.playerProfile.gpgsAchievements)
        {
            achievement.Sync();
        }
    }
}
