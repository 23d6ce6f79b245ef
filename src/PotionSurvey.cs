/*
 * Runs a one-question survey popup about why a potion was used. Open shows the intro overlay and
 * resets the scroll bar, and StartSurvey hides the overlay. Each of the five answer buttons closes
 * the popup as accepted and sends a SurveyResponse event with the question and its fixed answer.
 * Unlike the other survey popups, it neither pauses nor resumes UI notifications.
 */
using System.Collections.Generic;
using Seltalio.UI;
using UnityEngine;


public class PotionSurvey : UIPopupI
{
    #region UI Callbacks

    [SerializeField]
    public GameObject _surveyOverlay;

    [SerializeField]
    public UIScrollBar _scrollBar;
    /// <summary>
    /// Called when the element needs to be opened
    /// </summary>
    public override void Open () 
    {
        base.Open();

        _surveyOverlay.SetActive(true);
        // Resets the answer list to its start on every open.
        _scrollBar.value = 0;
    }

    public void Option1 ()
    {
    	// The popup is closed first and the event is tracked afterwards. The dictionary keys keep
    	// their trailing colons so they match the events of the other surveys.
    	CloseWithResult(Result.Accepted);
    	
    	Dictionary<string, object> data = new Dictionary<string, object> 
        {
            { "Question:", "Why did you use a potion ?" },
            { "Answer:", "I’m recovering from a tough fight." }
        };

        MixPanel.Track("SurveyResponse", data);
    }

    public void Option2 ()
    {
        CloseWithResult(Result.Accepted);
    	
    	Dictionary<string, object> data = new Dictionary<string, object> 
        {
            { "Question:", "Why did you use a potion ?" },
            { "Answer:", "I expect the next battle to be challenging." }
        };

        MixPanel.Track("SurveyResponse", data);
    }

    public void Option3 ()
    {
    	CloseWithResult(Result.Accepted);
    	
    	Dictionary<string, object> data = new Dictionary<string, object> 
        {
            { "Question:", "Why did you use a potion ?" },
            { "Answer:", "I like to have full health as often as possible." }
        };

        MixPanel.Track("SurveyResponse", data);
    }

    public void Option4 ()
    {
		CloseWithResult(Result.Accepted);
    	
    	Dictionary<string, object> data = new Dictionary<string, object> 
        {
            { "Question:", "Why did you use a potion ?" },
            { "Answer:", "I used it by accident." }
        };

        MixPanel.Track("SurveyResponse", data);
    }

    public void Option5 ()	
    {
    	CloseWithResult(Result.Accepted);
    	
    	Dictionary<string, object> data = new Dictionary<string, object> 
        {
            { "Question:", "Why did you use a potion ?" },
            { "Answer:", "I tapped the button to see what it does." }
        };

        MixPanel.Track("SurveyResponse", data);
    }

    public void StartSurvey ()
    {
        // Hides the intro layer so the answer buttons become usable.
        _surveyOverlay.SetActive(false);  
    }
    #endregion
}
