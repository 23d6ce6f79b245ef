/*
 * Debug screen for trying Google Play Games: the platform is activated in Start, SignIn toggles
 * between signing in and signing out, and the other actions load a scene or open the achievements
 * UI.
 */
using GooglePlayGames;
using UnityEngine;

[DebugModule("Google Play Test")]
public class GooglePlayGamesDebugScreen : UIDebugScreen
{
	void Start()
	{
		PlayGamesPlatform.Activate();
	}

	public void LoadGooglePlayTestScene()
	{
		Application.LoadLevel("MainScene");
	}

	public void SignIn()
	{
		Debug.Log("Sign in");
		
		// When the user is already signed in, the else branch signs out instead, so one button
		// works both ways; a failed sign-in gives no feedback.
		if (!Social.localUser.authenticated)
			Social.localUser.Authenticate(delegate(bool success)
			{
				if (success)
				{
					UIController.instance.CreateSimpleTextNotification("Sign in successfull");

					if (PlayGamesPlatform.Instance != null)
					{
						var token = PlayGamesPlatform.Instance.GetToken();
						Debug.Log(string.IsNullOrEmpty(token) ? "No token received" : "Token received");

                        GPGSAchievementManager.instance.ActivateAchievements();
					}
				}
			});
		else
			PlayGamesPlatform.Instance.SignOut();
	}

    public void ShowGooglePlayUI()
	{
		Debug.Log("Show UI");
		Social.ShowAchievementsUI();
	}
}
