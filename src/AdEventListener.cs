/*
 * Mutes game sound and music while a video ad plays, then puts back what the player had before.
 * ShowedAd for a video saves and clears both settings, and either a dismissed video or a finished
 * video writes the saved values back, so a show must come before the restore.
 */
using Seltalio.Common.Ads;

public class AdEventListener : AdEventListenerAdapter
{
    private bool _gameSoundBeforeMute;
    private bool _gameMusicBeforeMute;

    public override void DismissedAd(AdType adType, string providerID, string adLocationID)
    {
        if(adType == AdType.Video)
        {
            EnableAudio();
        }
    }

	public override void FinishedWatchingVideo (string providerID, string adLocationID)
	{
        EnableAudio();
    }

	public override void ShowedAd (AdType adType, string providerID, string adLocationID)
	{
		if(adType == AdType.Video)
		{
            DisableAudio();
        }
    }

    private void DisableAudio()
    {   
        // Both flags are saved before they are cleared, because the lines below would otherwise
        // lose the player's choice that EnableAudio writes back.
        _gameSoundBeforeMute = Seltalio.data.Settings.soundEnabled;
        _gameMusicBeforeMute = Seltalio.data.Settings.musicEnabled;

        Seltalio.data.Settings.soundEnabled = false;
        Seltalio.data.Settings.musicEnabled = false;
    }

    private void EnableAudio()
    {
        Seltalio.data.Settings.soundEnabled = _gameSoundBeforeMute;
        Seltalio.data.Settings.musicEnabled = _gameMusicBeforeMute;
    }
}
