/*
 * Debug screen that adds to or overwrites four hero currency balances from text inputs and shows
 * the current values. Each Add or Set handler marks the inventory's last quest action source as
 * Purchased, parses its own input, changes Hero.inventory and then calls RefreshAmount so the
 * labels match. Show also refreshes the labels, and a separate action moves the stored daily video
 * timestamp back by a day.
 */
using System;
using Seltalio.data;
using UnityEngine;

[DebugModule("Currency debug")]
public class CurrencyDebugScreen : UIDebugScreen
{
	[SerializeField] private UIInput _goldInput;
	[SerializeField] private UIInput _blackIronInput;
	[SerializeField] private UIInput _titaniteInput;
	[SerializeField] private UIInput _dragonScaleInput;

	[SerializeField] private UILabel _goldAmountLabel;
	[SerializeField] private UILabel _blackIronAmountLabel;
	[SerializeField] private UILabel _titaniteAmountLabel;
	[SerializeField] private UILabel _dragonScaleAmountLabel;

	public override void Show(object preparePayload = null)
	{
		base.Show(preparePayload);
		RefreshAmount();
	}

	public void AddGoldClick()
	{
		// The source is set before the balance changes, so anything the inventory runs on that
		// change sees Purchased as the cause.
		Hero.inventory.lastMaterialQuestEventActionSource = MaterialQuestEventArgs.MaterialQuestEventActionSource.Purchased;

		// Empty input yields zero, so Add leaves the balance as it is and Set resets it to zero;
		// text int.Parse cannot read, such as "12a" or a number beyond int range, throws after the
		// source is set but before the balance changes.
		var amount = 0;
		if (!string.IsNullOrEmpty(_goldInput.value))
		{
			// For input "250" and a balance of 1000, AddGoldClick gives 1250 while SetGoldClick
			// gives 250.
			amount = int.Parse(_goldInput.value);
		}
		Hero.inventory.hardCurrency += amount;		

		RefreshAmount();
	}

	public void SetGoldClick()
	{
		Hero.inventory.lastMaterialQuestEventActionSource = MaterialQuestEventArgs.MaterialQuestEventActionSource.Purchased;

		var amount = 0;
		if (!string.IsNullOrEmpty(_goldInput.value))
		{
			amount = int.Parse(_goldInput.value);
		}
		Hero.inventory.hardCurrency = amount;		

		RefreshAmount();
	}

	/// <summary>
	/// Same sequence as the gold handlers, applied to blackIron with its own input field.
	/// </summary>
	public void AddBlackIronClick()
	{
		Hero.inventory.lastMaterialQuestEventActionSource = MaterialQuestEventArgs.MaterialQuestEventActionSource.Purchased;

		var amount = 0;
		if (!string.IsNullOrEmpty(_blackIronInput.value))
		{
			amount = int.Parse(_blackIronInput.value);
		}
		Hero.inventory.blackIron += amount;		

		RefreshAmount();
	}

	public void SetBlackIronClick()
	{
		Hero.inventory.lastMaterialQuestEventActionSource = MaterialQuestEventArgs.MaterialQuestEventActionSource.Purchased;

		var amount = 0;
		if (!string.IsNullOrEmpty(_blackIronInput.value))
		{
			amount = int.Parse(_blackIronInput.value);
		}
		Hero.inventory.blackIron = amount;		

		RefreshAmount();
	}

	/// <summary>
	/// Same sequence again for titanite.
	/// </summary>
	public void AddTitaniteClick()
	{
		Hero.inventory.lastMaterialQuestEventActionSource = MaterialQuestEventArgs.MaterialQuestEventActionSource.Purchased;

		var amount = 0;
		if (!string.IsNullOrEmpty(_titaniteInput.value))
		{
			amount = int.Parse(_titaniteInput.value);
		}
		Hero.inventory.titanite += amount;		

		RefreshAmount();
	}

	public void SetTitaniteClick()
	{
		Hero.inventory.lastMaterialQuestEventActionSource = MaterialQuestEventArgs.MaterialQuestEventActionSource.Purchased;

		var amount = 0;
		if (!string.IsNullOrEmpty(_titaniteInput.value))
		{
			amount = int.Parse(_titaniteInput.value);
		}
		Hero.inventory.titanite = amount;		

		RefreshAmount();
	}

	/// <summary>
	/// Same sequence again for dragonScales.
	/// </summary>
	public void AddDragonScaleClick()
	{
		Hero.inventory.lastMaterialQuestEventActionSource = MaterialQuestEventArgs.MaterialQuestEventActionSource.Purchased;

		var amount = 0;
		if (!string.IsNullOrEmpty(_dragonScaleInput.value))
		{
			amount = int.Parse(_dragonScaleInput.value);
		}
		Hero.inventory.dragonScales += amount;		

		RefreshAmount();
	}

	public void SetDragonScaleClick()
	{
		Hero.inventory.lastMaterialQuestEventActionSource = MaterialQuestEventArgs.MaterialQuestEventActionSource.Purchased;

		var amount = 0;
		if (!string.IsNullOrEmpty(_dragonScaleInput.value))
		{
			amount = int.Parse(_dragonScaleInput.value);
		}
		Hero.inventory.dragonScales = amount;		

		RefreshAmount();
	}

	/// <summary>
	/// Each label shows a colon followed by the balance, e.g. ":1250".
	/// </summary>
	private void RefreshAmount()
	{
		_goldAmountLabel.text = ":" + Hero.inventory.hardCurrency;
		_blackIronAmountLabel.text = ":" + Hero.inventory.blackIron;
		_titaniteAmountLabel.text = ":" + Hero.inventory.titanite;
		_dragonScaleAmountLabel.text = ":" + Hero.inventory.dragonScales;
	}

	public void FastForwardDailyVideo()
	{
		// The stored UTC time of the last daily video is read and written back 24 hours earlier,
		// so a stamp of 10:00 today becomes 10:00 yesterday.
		DateTime lastPlayed = Hero.playerProfile.dataStore.GetValue<DateTime>(DataKey.DailyVideoLastPlayedUTC);
		Hero.playerProfile.dataStore.SetValue<DateTime>(DataKey.DailyVideoLastPlayedUTC, lastPlayed - TimeSpan.FromHours(24));
		UIController.instance.CreateSimpleTextNotification("Daily video ff'ed 24 hours");
	}
}
