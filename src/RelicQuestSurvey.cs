/*
 * Shows a one-question survey about a delivered relic, with an intro overlay that StartSurvey
 * hides. Each of the six answer methods closes the popup as accepted and sends the question text
 * with a fixed answer word to Mixpanel as a SurveyResponse event. Open pauses UI notifications and
 * Close resumes them, so the two calls are paired. The relic name is read from SurveyManager's
 * settings both when the label is built and again when each answer is sent.
 */
using Seltalio.UI;
using JetBrains.Annotations;
using UnityEngine;
using System.Collections.Generic;

public class RelicQuestSurvey : UIPopupI
{
	/// <summary>
	/// The relic name and " ?" are appended to this prefix both for the on-screen label and for the
	/// tracked Question value, so editing it changes both.
	/// </summary>
	private const string SURVEY_TEXT = "How would you describe your experience retrieving ";

	[SerializeField]
	public GameObject _surveyOverlay;
	[SerializeField]
	public UIScrollBar _scrollBar;
	[SerializeField]
	public UILabel _uiLabel;

	public override void Open ()
	{
		base.Open ();
		// The intro overlay is reactivated and the scroll bar is reset to its start (0) on every
		// open, so a reopened survey starts from the intro again.
		_surveyOverlay.SetActive (true);
		_scrollBar.value = 0f;
		_uiLabel.text = SURVEY_TEXT + SurveyManager.instance.surveySettings.deliveredRelicName + " ?";
		// Notifications stay paused while the survey is up; Close is what resumes them.
		UIController.instance.PauseAllNotifications ();
	}
	
	public override void Close ()
	{
		base.Close ();
		UIController.instance.ResumeAllNotifications ();
	}

	public void Option1 ()
	{
		// Every option method follows this pattern and differs only in the answer word:
		// Frustrating, Challenging, Exciting, Enjoyable, Relaxing or Boring.
		CloseWithResult (Result.Accepted);
		// The question is rebuilt from the current survey settings at send time rather than read
		// from the label.
		Dictionary<string, object> eventData = new Dictionary<string, object> () {
			{ "Question:", SURVEY_TEXT + SurveyManager.instance.surveySettings.deliveredRelicName + " ?" },
			{ "Answer:", "Frustrating"}
		};
		MixPanel.Track ("SurveyResponse", eventData);
	}

	public void Option2 ()
	{
		CloseWithResult (Result.Accepted);
		Dictionary<string, object> eventData = new Dictionary<string, object> () {
			{ "Question:", SURVEY_TEXT + SurveyManager.instance.surveySettings.deliveredRelicName + " ?" },
			{ "Answer:", "Challenging"}
		};
		MixPanel.Track ("SurveyResponse", eventData);
	}

	public void Option3 ()
	{
		CloseWithResult (Result.Accepted);
		Dictionary<string, object> eventData = new Dictionary<string, object> () {
			{ "Question:", SURVEY_TEXT + SurveyManager.instance.surveySettings.deliveredRelicName + " ?" },
			{ "Answer:", "Exciting"}
		};
		MixPanel.Track ("SurveyResponse", eventData);
	}

	public void Option4 ()
	{
		CloseWithResult (Result.Accepted);
		Dictionary<string, object> eventData = new Dictionary<string, object> () {
			{ "Question:", SURVEY_TEXT + SurveyManager.instance.surveySettings.deliveredRelicName + " ?" },
			{ "Answer:", "Enjoyable"}
		};
		MixPanel.Track ("SurveyResponse", eventData);
	}

	public void Option5 ()
	{
		CloseWithResult (Result.Accepted);
		Dictionary<string, object> eventData = new Dictionary<string, object> () {
			{ "Question:", SURVEY_TEXT + SurveyManager.instance.surveySettings.deliveredRelicName + " ?" },
			{ "Answer:", "Relaxing"}
		};
		MixPanel.Track ("SurveyResponse", eventData);
	}

	public void Option6 ()
	{
		CloseWithResult (Result.Accepted);
		Dictionary<string, object> eventData = new Dictionary<string, object> () {
			{ "Question:", SURVEY_TEXT + SurveyManager.instance.surveySettings.deliveredRelicName + " ?" },
			{ "Answer:", "Boring"}
		};
		MixPanel.Track ("SurveyResponse", eventData);
	}

	/// <summary>
	/// Hides only the overlay that Open turned on; the next Open shows it again.
	/// </summary>
	public void StartSurvey ()
	{
		_surveyOverlay.SetActive (false);
	}
}
