using System.Collections.Generic;
using System.Linq;
using Seltalio.Controllers;
using Seltalio.data;
using Seltalio.UI;
using UnityEngine;
using Xunit;

public class UiTest
{
	[Fact]
	public void PopupsCloseAcceptedOnAcceptAndDismissedOnTheAndroidBackKey()
	{
		Isolated.Run(typeof(UiTest), nameof(Popups));
	}

	[Fact]
	public void NotificationsShowOneAtATimeInQueueOrder()
	{
		Isolated.Run(typeof(UiTest), nameof(Notifications));
	}

	[Fact]
	public void FadesAndTutorialMessagesShowOverTheGame()
	{
		Isolated.Run(typeof(UiTest), nameof(FadesAndMessages));
	}

	static void Popups()
	{
		Screens.BootIntoExplore("49806987-7efc-4a00-ad8a-02b9f809dd2d");
		List<string> errors = Screens.ErrorsFrom("Seltalio.UI", "Seltalio.Controllers", "UIController");
		List<UIPopupI.Result> results = new List<UIPopupI.Result>();

		UIController.instance.CreateMessagePopup("Title", "Body", "Yes", "No", popup => results.Add(popup.result));
		UIPopupI top = UIController.instance.GetTopmostPopup();
		Assert.Equal("Body", top.transform.Find("Message").GetComponent<UILabel>().text);
		UICamera.SimulateClick(top.transform.Find("AcceptButton").gameObject);
		EngineHost.Run(2);
		Assert.Equal(new[] { UIPopupI.Result.Accepted }, results);
		Assert.Null(UIController.instance.GetTopmostPopup());

		// Over the map (menu state) the back key closes the popup, then the screen.
		Application.platform = RuntimePlatform.Android;
		UICamera.SimulateClick(GameObject.Find("MapButton"));
		UIController.instance.CreateMessagePopup("Title", "Body", "Yes", "No", popup => results.Add(popup.result));
		Input.FeedKeyTap(KeyCode.Escape);
		EngineHost.Run(2);
		Assert.Equal(new[] { UIPopupI.Result.Accepted, UIPopupI.Result.Dismissed }, results);
		Assert.Null(UIController.instance.GetTopmostPopup());
		Assert.Equal(typeof(MapScreen), UIController.instance.GetTopScreenType());
		Input.FeedKeyTap(KeyCode.Escape);
		EngineHost.Run(2);
		Assert.Equal(typeof(ExploreScreen), UIController.instance.GetTopScreenType());
		Assert.Equal(GameState.Explore, GameController.gameStateManager.currentState);

		// While exploring it asks through the native exit popup, which answers Cancel.
		Input.FeedKeyTap(KeyCode.Escape);
		EngineHost.Run(2);
		Assert.False(EngineHost.QuitRequested);
		Assert.Empty(errors);
	}

	static void Notifications()
	{
		Screens.BootIntoExplore("ba8819da-c9cf-40da-98e9-cda921ddff04");
		List<string> errors = Screens.ErrorsFrom("Seltalio.UI", "Seltalio.Controllers", "UIController");
		UIController.instance.CreateSimpleTextNotification("first");
		UIController.instance.CreateSimpleTextNotification("second");

		List<string> shown = new List<string>();
		EngineHost.RunUntil(() =>
		{
			SimpleTextNotification active = Object.FindObjectOfType<SimpleTextNotification>();
			string text = active != null ? active.GetComponentInChildren<UILabel>().text : null;
			if (text != null && (shown.Count == 0 || shown[shown.Count - 1] != text))
			{
				shown.Add(text);
			}
			return !UIController.instance.HasNotificationInCategory(NotificationManager.Category.World);
		}, 600);

		Assert.Equal(new[] { "first", "second" }, shown);
		Assert.Null(Object.FindObjectOfType<SimpleTextNotification>());
		Assert.Empty(errors);
	}

	static void FadesAndMessages()
	{
		Screens.BootIntoExplore();
		List<string> errors = Screens.ErrorsFrom("Seltalio.UI", "Seltalio.Controllers", "UIController");
		bool blackReached = false;
		UIController.instance.FadeToColor(Color.black, 1f, true, new EventDelegate(() => blackReached = true));
		EngineHost.Run(40);
		Assert.True(blackReached);
		Assert.True(UIController.instance.FadeTextureActive());

		bool uiReached = false;
		UIController.instance.FadeToUI(0.5f, true, new EventDelegate(() => uiReached = true));
		EngineHost.Run(20);
		Assert.True(uiReached);
		Assert.False(UIController.instance.FadeTextureActive());

		UIController.instance.PushTutorialMessage("Tap the map", "to see where to go");
		EngineHost.Run(10);
		TutorialMessageModule module = Object.FindObjectOfType<TutorialMessageModule>();
		string[] texts = module.GetComponentsInChildren<UILabel>(true).Select(label => label.text).ToArray();
		Assert.Contains("Tap the map", texts);
		Assert.Contains("to see where to go", texts);
		Assert.Empty(errors);
	}
}
