/*
 * Holds one instance of each game state and switches between them, letting the current state veto
 * each requested transition. Each Try method asks the current state whether the target is allowed.
 * SetGameState then fires onExitState, uses keepSounds to tell the old state whether the new one
 * wants old sounds removed, calls ExitState, swaps the states, calls EnterState and fires
 * onEnterState.
 */
using System;
using UnityEngine;

public class GameStateManager
{
	public event Action<GameState> onEnterState;
	public event Action<GameState> onExitState;

	public GameState currentState
	{
		get { return _currentGameState.GetState(); }
	}

	private NoneState _noneState;
	private MenuState _menuState;
	private ExploreState _exploreState;
	private CombatState _combatState;
	private CombatPauseState _combatPauseState;
	private CinematicState _cinematicState;
	private AbstractGameState _currentGameState;

	public GameStateManager()
	{
		_noneState = new NoneState();
		_menuState = new MenuState();
		_exploreState = new ExploreState();
		_combatPauseState = new CombatPauseState();
		_combatState = new CombatState();
		_cinematicState = new CinematicState();

		_currentGameState = _noneState;
	}

	public bool TryMenu()
	{
		if(! _currentGameState.IsMenuAllowed())
		{
			return false;
		}
		
		SetGameState(_menuState);
		return true;
	}

	/// <summary>
	/// keepMusic reaches ExploreState.EnterState through keepSounds and decides whether the zone
	/// sounds restart.
	/// </summary>
	public bool TryExplore(bool keepMusic = false)
	{
		if(_exploreState != null)
		{
			_exploreState.keepSounds = keepMusic;
		}

		if(! _currentGameState.IsExploreAllowed())
		{
			return false;
		}
		
		SetGameState(_exploreState);
		return true;
	}

	public bool TryCombat()
	{
		if(! _currentGameState.IsCombatAllowed())
		{
			return false;
		}

		SetGameState(_combatState);
		return true;
	}

	public bool TryCombatPause()
	{

		if(!_currentGameState.IsCombatPausedAllowed())
		{
			return false;
		}
		SetGameState(_combatPauseState);
		return true;
	}

	/// <summary>
	/// Unlike TryExplore, keepMusic defaults to true here.
	/// </summary>
	public bool TryCinematic(bool keepMusic = true)
	{
		if(_cinematicState != null)
		{
			_cinematicState.keepSounds = keepMusic;
		}

		if(! _currentGameState.IsCinematicAllowed())
		{
			return false;
		}
		SetGameState(_cinematicState);
		return true;
	}

	private void SetGameState(AbstractGameState state)
	{
		// Requesting the current state again does nothing, so no exit or enter runs.
		if(_currentGameState != state)
		{
			if(_currentGameState != null)
			{
				bool keepOldSounds = false;

				if (state != null)
				{
					keepOldSounds = ! state.RemoveOldSounds();
				}

				if(onExitState != null)
				{
					onExitState(_currentGameState.GetState());
				}

				// Set after onExitState and right before ExitState, which reads it to decide
				// whether to fade its sounds.
				_currentGameState.keepSounds = keepOldSounds;

				_currentGameState.ExitState();
			}
			
			_currentGameState = state;

			if(_currentGameState != null)
			{
				_currentGameState.EnterState();

				if(onEnterState != null)
				{
					onEnterState(_currentGameState.GetState());
				}
			}
		}
	}
}
