/*
 * Shows the hero's experience in a bar that fills toward a target and rolls over to the next level
 * when the count passes that level's total. _xp is the shown amount, _xpTarget the goal, and
 * _totalXp the total for _heroLevel. UpdateFromHero loads these values, AddXP raises the goal, and
 * UpdateStats steps the shown amount, raising onLevelUp on each rollover.
 */
using System;
using System.Collections;

using Seltalio.Common.Extensions;

using UnityEngine;

namespace Seltalio.UI
{
public class QuickLootXPBarModule : QuickLootBaseBarModule
{
	const string XP_TEMPLATE = "{0}%";

	[SerializeField]
	private float XP_PERCENTAGE_PER_SECOND = .1f;

	[SerializeField]
	private UISlider _xpBar = null;
	[SerializeField]
	private UISlider _increaseBar = null;
	[SerializeField]
	private UILabel _xpLabel = null;
	[SerializeField]
	private Transform _xpLandingPoint = null;

	private float _xp;
	private float _totalXp;
	private float _xpTarget;
	private int _heroLevel;

	public event Action<int> onLevelUp;


	public Vector3 xpLandingPos
	{
		get
		{
			return _xpLandingPoint.position;
		}
	}

	
	public void AddXP(int amount, bool update = false)
	{
		_xpTarget += amount;

		if (update)
		{

			// Handle level up.
			if (_xpTarget >= _totalXp)
			{
				_heroLevel += 1;
				_xpTarget -= _totalXp;
				_totalXp = data.Hero.GetTotalXp(_heroLevel);
				_xp = _xpTarget;

				_xpBar.value = _xp / _totalXp;
				UpdateUI();

				onLevelUp.SafeInvoke(_heroLevel);
				
			}
			else
			{
				_xp += amount;
			}
		}

	}

	// Updates bar based on data.
	public override void UpdateFromHero()
	{
		_xp = data.Hero.xp;
		_totalXp = data.Hero.currentLevelTotalXp;
		_xpTarget = data.Hero.xp;
		_heroLevel = data.Hero.level;
		_xpBar.value = _xp / _totalXp;

		UpdateUI();
	}

	protected override void UpdateUI()
	{
		// _xpBar keeps the starting fill while _increaseBar follows _xp, so the gap between them
		// shows the gain. The label shows the fill as a rounded percentage: 450 of 1000 gives 45%.
		_increaseBar.value = _xp / _totalXp;
		data.strings.StringDB.SetText(_xpLabel, XP_TEMPLATE, Mathf.RoundToInt(_increaseBar.value*100));
	}

	protected override bool CanCountUp()
	{
		return _xp < _xpTarget;
	}

	public override void Cancel()
	{
		UpdateFromHero();
		base.Cancel();
	}

	// Animates UI into view.
	protected override IEnumerator AnimateIn()
	{
		UIAudio.Play("UI_ExpShown");

		_xpBar.value = _xp / _totalXp;

		UIController.instance.PauseAllNotifications(0);
		_pausedNotifications = true;

		yield return StartCoroutine(base.AnimateIn());
	}

	// Animates UI out of view.
	protected override IEnumerator AnimateOut()
	{
		UIController.instance.ResumeAllNotifications(0.1f);
		_pausedNotifications = false;

		yield return StartCoroutine(base.AnimateOut());
	}

	protected override void UpdateStats()
	{
		if (_xp < _xpTarget)
		{
			// Each second adds XP_PERCENTAGE_PER_SECOND of the level total, never more than the
			// remaining gap. With a total of 1000, a rate of 0.1 and a 0.02 s frame, one step adds
			// 2.
			_xp += Mathf.Min(_xpTarget - _xp, _totalXp * XP_PERCENTAGE_PER_SECOND * Time.deltaTime);

			// Handle level up.
			if (_xp >= _totalXp)
			{
				// The rollover keeps the overflow: the shown amount and the target both lose the
				// old total, and the main bar restarts at zero for the new level.
				_xp -= _totalXp;
				_xpTarget -= _totalXp;
				_heroLevel += 1;
				_totalXp = data.Hero.GetTotalXp(_heroLevel);

				_xpBar.value = 0;

				onLevelUp.SafeInvoke(_heroLevel);

			}
		}
	}
}
}
