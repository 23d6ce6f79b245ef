/*
 * Asks for the player's real name. Submit accepts only non-empty input; it marks the name survey
 * as completed in the survey settings, updates the hero profile and reports the typed name as a
 * SurveyResponse event, while Open and Close pause and resume UI notifications.
 */
using System.Collections.Generic;
using Seltalio.UI;
using UnityEngine;

public class NameSurvey : UIPopupI
{

	[SerializeField]
	UIInput _nameInput;

	public void Submit ()
	{
		// Null or empty input does nothing and leaves the popup open, but whitespace-only text
		// passes this check.
		if (!string.IsNullOrEmpty(_nameInput.value))
		{
			CloseWithResult(Result.Accepted);
			SurveyManager.instance.surveySettings.wasNameSurveyCompleted = true;
			Seltalio.data.Hero.UpdateProfile();
	    	
	    	Dictionary<string, object> data = new Dictionary<string, object> 
	        {
	            { "Question:", "What is your real name ?" },
	            { "Answer:", _nameInput.value }
	        };

	        MixPanel.Track("SurveyResponse", data);
		}
    }

    public override void Open ()
    {
        base.Open();
        UIController.instance.PauseAllNotifications(0.0f);
    }

    public override void Close ()
    {
        base.Close();
        UIController.instance.ResumeAllNotifications(0.0f);
        
    }
}
