/*
 * Shows a popup that asks how hard the last battle was. Open shows an intro overlay, sets the
 * scroll bar to 0 and pauses notifications, and StartSurvey hides that overlay. Each of the five
 * answer methods closes the popup as accepted and sends one "SurveyResponse" event to MixPanel
 * with the question, its own answer text and SurveyManager's current battle id. Close resumes
 * notifications.
 */
using System.Collections.Generic;
using UnityEngine;
using Seltalio.UI;

public class BattleSurvey : UIPopupI
{
	[SerializeField]
	public GameObject _surveyOverlay;

	[SerializeField]
	public UIScrollBar _scrollBar;

	public void TooEasy()
	{
		// The battle id is read after closing, so SurveyManager must still hold the surveyed
		// battle at this point.
		CloseWithResult(Result.Accepted);
		// The keys keep their trailing colons, so anything reading these events must match them
		// exactly.
		Dictionary<string, object> SurveyEntry = new Dictionary<string, object>()
		{
			{"Question:", "How did you find the difficulty of this battle ?"},
			{"Answer:", "Too easy"},
			{"BattleId:", SurveyManager.instance.currentBattleId}
		};

		MixPanel.Track("SurveyResponse", SurveyEntry);
	}

	public void Easy()
	{
		CloseWithResult(Result.Accepted);

		Dictionary<string, object> SurveyEntry = new Dictionary<string, object>()
		{
			{"Question:", "How did you find the difficulty of this battle ?"},
			{"Answer:", "Easy"},
			{"BattleId:", SurveyManager.instance.currentBattleId}
		};

		MixPanel.Track("SurveyResponse", SurveyEntry);
	}

	public void Acceptable()
	{
		CloseWithResult(Result.Accepted);

		Dictionary<string, object> SurveyEntry = new Dictionary<string, object>()
		{
			{"Question:", "How did you find the difficulty of this battle ?"},
			{"Answer:", "Acceptable"},
			{"BattleId:", SurveyManager.instance.currentBattleId}
		};

		MixPanel.Track("SurveyResponse", SurveyEntry);
	}

	public void Difficult()
	{
		CloseWithResult(Result.Accepted);

		Dictionary<string, object> SurveyEntry = new Dictionary<string, object>()
		{
			{"Question:", "How did you find the difficulty of this battle ?"},
			{"Answer:", "Difficult"},
			{"BattleId:", SurveyManager.instance.currentBattleId}
		};

		MixPanel.Track("SurveyResponse", SurveyEntry);
	}

	public void TooDifficult()
	{
		CloseWithResult(Result.Accepted);

		Dictionary<string, object> SurveyEntry = new Dictionary<string, object>()
		{
			{"Question:", "How did you find the difficulty of this battle ?"},
			{"Answer:", "Too difficult"},
			{"BattleId:", SurveyManager.instance.currentBattleId}
		};

		MixPanel.Track("SurveyResponse", SurveyEntry);
	}

	public override void Open()
	{
		base.Open();
		// This pause is undone only by the resume in Close.
		UIController.instance.PauseAllNotifications(0f);

		_surveyOverlay.SetActive(true);

		// Sets the scroll bar to 0 on every opening.
		_scrollBar.value = 0;
	}

	public override void Close()
	{
		base.Close();
		UIController.instance.ResumeAllNotifications(0f);
	}

	public void StartSurvey()
	{
		_surveyOverlay.SetActive(false);
	}
}
