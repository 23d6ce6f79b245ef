/*
 * Abstract base for game states, where each subclass reports its GameState, which play modes it
 * permits, whether old sounds are removed, and its enter and exit hooks.
 */
using UnityEngine;

public abstract class AbstractGameState
{
    public abstract bool RemoveOldSounds();
    public abstract GameState GetState();
    public abstract bool IsExploreAllowed();
    public abstract bool IsCombatAllowed();
    public abstract bool IsCombatPausedAllowed();
    public abstract bool IsMenuAllowed();
    public abstract bool IsCinematicAllowed();
    public abstract void EnterState();
    public abstract void ExitState();
    public bool keepSounds = false;
}
