/*
 * The manager's starting state allows every transition and does nothing on entry or exit, so the
 * first Try call of any kind succeeds.
 */
using UnityEngine;

public class NoneState : AbstractGameState
{
	public NoneState(){}

    public override bool RemoveOldSounds()
    {
        return false;
    }

	public override GameState GetState()
	{
		return GameState.None;
	}

	public override bool IsExploreAllowed()
	{
		return true;
	}

	public override bool IsCombatAllowed()
	{
		return true;
	}

	public override bool IsCombatPausedAllowed()
	{
		return true;
	}

	public override bool IsMenuAllowed()
	{
		return true;
	}

	public override bool IsCinematicAllowed()
	{
		return true;
	}

	public override void EnterState(){}

	public override void ExitState(){}
}
