/*
 * A lazily created single instance counts combo hits and watches player swipes for special-move
 * patterns. Update must run every frame: it adds TimeHandler's delta to three timers, resets the
 * counter once its timer passes one second, and empties the swipe list 0.7 s after the last
 * accepted swipe. It then scans the list for patterns. SwipePerformed feeds the list, accepting at
 * most one swipe every 0.3 s.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ComboManager
{
	private static ComboManager instance;
	private ComboManager()
	{
	}

	public static ComboManager GetInstance()
	{
		// Locking on the type object makes threads that create the instance at the same time get
		// the same single instance.
		lock (typeof(ComboManager))
		{
			if (instance == null)
			{
				instance = new ComboManager();
			}

			return instance;
		}
	}

	int _Counter;
	float _LastTimeComboAdded;

	List<SwipeEntry> SwipeEntrys = new List<SwipeEntry>();

	float _TimerToClearStack;
	float _TimerBetweenSwipes;
	float TimeToClearStack = 0.7f;
	float TimeBetweenSwipes = 0.3f;

	float _ResetTime = 1.0f;
	void Start()
	{
	}


	public void Update()
	{
		_LastTimeComboAdded += TimeHandler.GetInstance().DeltaTime;

		if (_LastTimeComboAdded > _ResetTime)
		{
			ResetCounter();
		}

		_TimerToClearStack += TimeHandler.GetInstance().DeltaTime;

		// The timer is not reset here, so the list is cleared on every frame until SwipePerformed
		// accepts a new swipe.
		if (_TimerToClearStack > TimeToClearStack)
		{
			SwipeEntrys.Clear();
		}

		CheckForPaterns();

		_TimerBetweenSwipes += TimeHandler.GetInstance().DeltaTime;
	}

	public void ComboCounter()
	{
		_Counter++;
	}

	public void ResetCounter()
	{
		_Counter = 0;
	}

	public void OnGui()
	{
		if (UIInterface.debugUI)
		{
		}
	}

	public void SwipePerformed(SwipeEntry aSwipeEntry)
	{
		// Swipes that arrive within 0.3 s of the last accepted one are dropped. An accepted swipe
		// is copied and restarts both timers.
		if (_TimerBetweenSwipes > TimeBetweenSwipes)
		{
			SwipeEntrys.Add(new SwipeEntry(aSwipeEntry));
			_TimerToClearStack = 0.0f;
			_TimerBetweenSwipes = 0.0f;
		}
	}

	void CheckForPaterns()
	{
		int _MoveCounterLeft = 0;
		int _MoveCounterRight = 0;

		// Both counters count runs of horizontal swipes, left or right in any of the three
		// variants, and any other direction resets them. The left or right special fires on the
		// fourth or a later swipe in a run, and only if that swipe is a plain left or plain right.
		for (int i = 0; i < SwipeEntrys.Count; i++)
		{
			if (SwipeEntrys[i].SwipeDir == GlobalSwipeDirHelper.SwipeDir.SWIPE_LEFT ||
				SwipeEntrys[i].SwipeDir == GlobalSwipeDirHelper.SwipeDir.SWIPE_LEFT_DOWN ||
				SwipeEntrys[i].SwipeDir == GlobalSwipeDirHelper.SwipeDir.SWIPE_LEFT_UP ||
				SwipeEntrys[i].SwipeDir == GlobalSwipeDirHelper.SwipeDir.SWIPE_RIGHT ||
				SwipeEntrys[i].SwipeDir == GlobalSwipeDirHelper.SwipeDir.SWIPE_RIGHT_DOWN ||
				SwipeEntrys[i].SwipeDir == GlobalSwipeDirHelper.SwipeDir.SWIPE_RIGHT_UP)
			{
				_MoveCounterLeft++;
				_MoveCounterRight++;
			}
			else
			{
				_MoveCounterLeft = 0;
				_MoveCounterRight = 0;
			}

			if (_MoveCounterLeft > 3 && SwipeEntrys[i].SwipeDir == GlobalSwipeDirHelper.SwipeDir.SWIPE_LEFT)
			{
				TriggerLeftSpecial();
			}
			else if (_MoveCounterRight > 3 && SwipeEntrys[i].SwipeDir == GlobalSwipeDirHelper.SwipeDir.SWIPE_RIGHT)
			{
				TriggerRightSpecial();
			}

			// A plain left, right and down in a row fires the hard hit, which clears the list, so
			// the loop ends because Count is read again on each pass.
			if (i + 2 < SwipeEntrys.Count)
			{
				if (SwipeEntrys[i].SwipeDir == GlobalSwipeDirHelper.SwipeDir.SWIPE_LEFT &&
					SwipeEntrys[i + 1].SwipeDir == GlobalSwipeDirHelper.SwipeDir.SWIPE_RIGHT &&
					SwipeEntrys[i + 2].SwipeDir == GlobalSwipeDirHelper.SwipeDir.SWIPE_DOWN)
				{
					TriggerHardHitSpecial();
				}
			}
		}

		//Make sure that we don't use old swipes that can trigger specials later
		if (SwipeEntrys.Count > 5)
		{
			SwipeEntrys.Clear();
		}
	}

	void TriggerLeftSpecial()
	{
	}

	void TriggerRightSpecial()
	{
	}

	void TriggerHardHitSpecial()
	{
		SwipeEntrys.Clear();
	}
}
