/*
 * Each test runs the notification prompt from start to finish. It boots into exploring, collects
 * the errors that the notification manager and the UI controller log, and answers the prompt. Then
 * it forges the sword and simulates the application pausing and resuming. Prompt backdates the
 * last reminder so that the prompt is due, and ForgeSword pays for an upgrade and starts it so
 * that there is something to remind about. When the prompt is accepted, one gear reminder must be
 * scheduled for the forge's end and cleared on resume. When it is declined, nothing may be
 * scheduled and asking again must show no popup.
 */
using System;
using System.Collections.Generic;
using OSNotifications;
using Seltalio.Controllers;
using Seltalio.Common.Extensions;
using Seltalio.data;
using Seltalio.data.strings;
using Seltalio.UI;
using UnityEngine;
using Xunit;

public class OsNotificationTest
{
	/// <summary>
	/// Accepted looks up the scheduled gear reminder by this id.
	/// </summary>
	const int GearNotificationId = 1;

	[Fact]
	public void AcceptingThePromptSchedulesTheForgeReminderWhenTheGameGoesAwayAndClearsItOnReturn()
	{
		Isolated.Run(typeof(OsNotificationTest), nameof(Accepted));
	}

	[Fact]
	public void DecliningThePromptSchedulesNothingAndTheReminderWaitsItsCooldown()
	{
		Isolated.Run(typeof(OsNotificationTest), nameof(Declined));
	}

	static UIPopupI Prompt()
	{
		// The last reminder was two days ago, past the one and a half day wait.
		Hero.playerProfile.dataStore.SetValue(DataKey.LastNotificationReminder, DateTime.UtcNow.AddDays(-2));
		// Two frames let the popup open before the topmost popup is read. Any other popup type, or
		// none, fails the IsType check.
		UIController.instance.PromptForNotifications();
		EngineHost.Run(2);
		UIPopupI popup = UIController.instance.GetTopmostPopup();
		Assert.IsType<NotificationPopup>(popup);
		return popup;
	}

	static void ForgeSword()
	{
		// Five hundred of each material is set so the forge cost is covered. ChargeAndUpgrade
		// returning true and the Forging state both prove the charge went through.
		Hero.inventory.titanite = 500;
		Hero.inventory.blackIron = 500;
		Hero.inventory.dragonScales = 500;
		Assert.True(Hero.sword.ChargeAndUpgrade());
		Assert.Equal(GearUpgradeState.Forging, Hero.sword.upgradeState);
	}

	static void Accepted()
	{
		Screens.BootIntoExplore();
		// Only errors logged after boot are collected, and only those from the two named sources.
		List<string> errors = Screens.ErrorsFrom("OSNotificationManager", "UIController");
		UICamera.SimulateClick(Prompt().transform.Find("_acceptButton").gameObject);
		EngineHost.Run(2);
		Assert.True(OSNotificationManager.notificationPromptAccepted);
		Assert.True(Settings.pushNotificationsEnabled);

		ForgeSword();
		// This is read before the pause, as the local time when the forge should finish. The fire
		// date may differ from it by less than five seconds.
		DateTime forged = DateTime.Now + Hero.sword.remainingUpgradeDuration;
		EngineHost.SendApplicationPause(true);
		string body;
		DateTime fireDate;
		Assert.True(NotificationCenter.TryGetScheduled(GearNotificationId, out body, out fireDate));
		// The body must be the gear-finished text filled in with the sword's name, not just any
		// text.
		Assert.Equal(Strings.Notification.Notification_GearUpgradeFinished.Populate(Strings.UI.GearUpgradeNotification_Sword), body);
		Assert.True(Math.Abs((fireDate - forged).TotalSeconds) < 5);

		EngineHost.SendApplicationPause(false);
		EngineHost.Run(2);
		// On resume every scheduled id is gone, not just the gear reminder.
		Assert.Empty(NotificationCenter.scheduledIds);
		Assert.Empty(errors);
	}

	static void Declined()
	{
		Screens.BootIntoExplore();
		List<string> errors = Screens.ErrorsFrom("OSNotificationManager", "UIController");
		UICamera.SimulateClick(Prompt().transform.Find("_declineButton").gameObject);
		EngineHost.Run(2);
		Assert.False(OSNotificationManager.notificationPromptAccepted);
		// Declining leaves both the accepted flag and the push setting false.
		Assert.False(Settings.pushNotificationsEnabled);

		ForgeSword();
		EngineHost.SendApplicationPause(true);
		// With the setting off, a pause schedules nothing even though a forge is running.
		Assert.Empty(NotificationCenter.scheduledIds);
		EngineHost.SendApplicationPause(false);

		// Asked again right away, the prompt stays away.
		UIController.instance.PromptForNotifications();
		EngineHost.Run(2);
		// A null result, rather than some other popup, shows that the prompt did not open at all.
		Assert.Null(UIController.instance.GetTopmostPopup());
		Assert.Empty(errors);
	}
}
