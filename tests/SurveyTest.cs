/*
 * Checks the two surveys. Losing a duel brings up the dying survey as the topmost popup, and
 * drinking a potion while exploring brings up the potion survey over the potion popup. Each is
 * answered through Answer, which taps the intro's start button and then an option. Each test then
 * checks that the profile flag allowing that survey to trigger is cleared and that no errors were
 * logged from the survey and UI sources.
 */
using System.Collections.Generic;
using Seltalio.data;
using Seltalio.UI;
using UnityEngine;
using Xunit;

public class SurveyTest
{
	const string ExplorePotion = "e384c990-b7b5-44da-b1c6-ee00bec8892a";

	[Fact]
	public void ALostFightShowsTheDyingSurveyAndAnAnswerClosesIt()
	{
		Isolated.Run(typeof(SurveyTest), nameof(DyingSurvey));
	}

	[Fact]
	public void APotionDrunkWhileExploringShowsThePotionSurvey()
	{
		Isolated.Run(typeof(SurveyTest), nameof(PotionSurvey));
	}

	static void DyingSurvey()
	{
		Duel.EnterWorld();
		List<string> errors = Screens.ErrorsFrom("Survey", "Seltalio.UI", "UIController");
		Duel.LoseToBlocker();
		global::DyingSurvey survey = null;
		// Polls up to 300 frames, keeping the found survey so it can be compared with the topmost
		// popup.
		Assert.True(EngineHost.RunUntil(() => (survey = Object.FindObjectOfType<global::DyingSurvey>()) != null, 300));
		Assert.Same(survey, UIController.instance.GetTopmostPopup());
		Answer(survey, "Option3");
		// Once answered, the dying survey cannot trigger again.
		Assert.False(Hero.playerProfile.surveySettings.canTriggerDyingSurvey);
		Assert.Empty(errors);
	}

	static void PotionSurvey()
	{
		Screens.BootIntoExplore(ExplorePotion);
		List<string> errors = Screens.ErrorsFrom("Survey", "Seltalio.UI", "UIController");
		UICamera.SimulateClick(GameObject.Find("PotionButton"));
		EngineHost.Run(5);
		PotionPopup potions = Assert.IsType<PotionPopup>(UIController.instance.GetTopmostPopup());
		// The first brew and its hurry are free; the third tap drinks.
		GameObject bottle = System.Array.Find(potions.GetComponentsInChildren<PotionButtonModule>(), b => b.potion == Hero.potionManager.potions[0]).transform.Find("Button").gameObject;
		UICamera.SimulateClick(bottle);
		UICamera.SimulateClick(bottle);
		UICamera.SimulateClick(bottle);
		EngineHost.Run(5);
		// The Empty state confirms the third tap drank the potion.
		Assert.Equal(Potion.PotionState.Empty, Hero.potionManager.potions[0].state);

		global::PotionSurvey survey = Assert.IsType<global::PotionSurvey>(UIController.instance.GetTopmostPopup());
		Answer(survey, "Option2");
		// Closing the survey brings the potion popup back to the top.
		Assert.Same(potions, UIController.instance.GetTopmostPopup());
		Assert.False(Hero.playerProfile.surveySettings.canTriggerPotionSurvey);
		Assert.Empty(errors);
	}

	/// <summary>
	/// Starts the survey from its intro and taps the answer, which closes it.
	/// </summary>
	static void Answer(UIPopupI survey, string option)
	{
		UICamera.SimulateClick(survey.transform.Find("SurveyOverlay/StartButton").gameObject);
		// The start button hides the overlay so the option buttons can be tapped.
		Assert.False(survey.transform.Find("SurveyOverlay").gameObject.activeSelf);
		UICamera.SimulateClick(survey.transform.Find("Options/" + option).gameObject);
		EngineHost.Run(2);
		// Any option accepts the popup and deactivates it.
		Assert.Equal(UIPopupI.Result.Accepted, survey.result);
		Assert.False(survey.gameObject.activeSelf);
	}
}
