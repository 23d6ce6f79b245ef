/*
 * Runs a one-question survey popup about why a battle was lost. Opening shows an intro overlay,
 * resets the answer list's scroll position and pauses UI notifications, and closing resumes them.
 * StartSurvey hides the overlay to reveal six answer buttons. Each button closes the popup as
 * accepted and sends one SurveyResponse analytics event carrying the fixed question and that
 * button's own answer text.
 */
using System.Collections.Generic;
using Seltalio.UI;
using UnityEngine;

public class DyingSurvey : UIPopupI {
	
    #region UI Callbacks

    /// <summary>
    /// Intro layer covering the answer buttons; Open turns it on and StartSurvey turns it off.
    /// </summary>
    [SerializeField]
    GameObject _surveyOverlay;

    [SerializeField]
    public UIScrollBar _scrollBar;

    /// <summary>
    /// Called when the element needs to be opened
    /// </summary>
    public override void Open () 
    {
        base.Open();

        _surveyOverlay.SetActive(true);
        // Scrolls the answer list back to its start, so a reopened survey does not keep the
        // previous scroll position.
        _scrollBar.value = 0;

        // Notifications stay paused until Close calls ResumeAllNotifications, so each Open is
        // balanced by that call in Close.
        UIController.instance.PauseAllNotifications(0.0f);
    }

    public override void Close ()
    {
        base.Close();
        UIController.instance.ResumeAllNotifications(0.0f);
        
    }

    public void Option1 ()
    	{
    	// Every option follows the same steps: close as accepted, then track a SurveyResponse
    	// event. The keys keep their trailing colons and are identical in all survey popups, so
    	// only the answer text differs between events.
    	CloseWithResult(Result.Accepted);
    	
    	Dictionary<string, object> data = new Dictionary<string, object> 
        {
            { "Question:", "What was the main reason you lost this battle ?" },
            { "Answer:", "I missed a lot of parries." }
        };

        MixPanel.Track("SurveyResponse", data);
    }

    public void Option2 ()
	    {
	    CloseWithResult(Result.Accepted);
    	
    	Dictionary<string, object> data = new Dictionary<string, object> 
        {
            { "Question:", "What was the main reason you lost this battle ?" },
            { "Answer:", "The enemy attacks were too hard." }
        };

        MixPanel.Track("SurveyResponse", data);
    }

    public void Option3 ()
    	{
    	CloseWithResult(Result.Accepted);
    	
    	Dictionary<string, object> data = new Dictionary<string, object> 
        {
            { "Question:", "What was the main reason you lost this battle ?" },
            { "Answer:", "The enemy was a higher level than me." }
        };

        MixPanel.Track("SurveyResponse", data);
    }

    public void Option4 ()
    	{
    	CloseWithResult(Result.Accepted);
    	
    	Dictionary<string, object> data = new Dictionary<string, object> 
        {
            { "Question:", "What was the main reason you lost this battle ?" },
            { "Answer:", "I couldn’t survive long enough." }
        };

        MixPanel.Track("SurveyResponse", data);
    }

    public void Option5 ()
    	{
    	CloseWithResult(Result.Accepted);
    	
    	Dictionary<string, object> data = new Dictionary<string, object> 
        {
            { "Question:", "What was the main reason you lost this battle ?" },
            { "Answer:", "My gear is too weak." }
        };

        MixPanel.Track("SurveyResponse", data);
    }

    public void Option6 ()	
    	{
    	CloseWithResult(Result.Accepted);
    	
    	Dictionary<string, object> data = new Dictionary<string, object> 
        {
            { "Question:", "What was the main reason you lost this battle ?" },
            { "Answer:", "I didn’t use Wrath." }
        };

        MixPanel.Track("SurveyResponse", data);
    }

    public void StartSurvey ()
    {
        // Only hides the intro overlay, which makes the answer buttons underneath reachable.
        _surveyOverlay.SetActive(false);  
    }
    #endregion
}
