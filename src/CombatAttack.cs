/*
 * Describes one enemy attack as fixed data: the constructor sets its action type, whether it can
 * be blocked, the swipe for a perfect parry, a low and high swipe angle and a down-swipe flag. The
 * getters return these values unchanged.
 */
using UnityEngine;
public class CombatAttack
{
	//These are how you would need to swipe to successfully block the attack
	GlobalSwipeDirHelper.SwipeDir _SwipeToImperfectParry1 = GlobalSwipeDirHelper.SwipeDir.SWIPE_NONE;
	GlobalSwipeDirHelper.SwipeDir _SwipeToImperfectParry2 = GlobalSwipeDirHelper.SwipeDir.SWIPE_NONE;
	
	private BaseAction.ActionType _ActionType;
	private float _TimeToHit;
	
	private bool _CanBlock;

	private GlobalSwipeDirHelper.SwipeDir _SwipeToPerfectParry;

	/// <summary>
	/// Bounds of the accepted swipe angle range. They are 0 and 180 unless the constructor is given
	/// other values.
	/// </summary>
	private float _SwipeLowAngle;
	private float _SwipeHighAngle;

	private bool _IsDown;

	/// <summary>
	/// Public and not set by the constructor, so it stays null until a caller assigns it.
	/// </summary>
	public NodeSys.AnimNode AnimNode;

	public CombatAttack(BaseAction.ActionType aActionType, 
						bool aCanBlock, 
						GlobalSwipeDirHelper.SwipeDir aSwipeToPerfectParry = GlobalSwipeDirHelper.SwipeDir.SWIPE_NONE, 
                        float aLowAngle = 0, float aHighAngle = 180,
						bool aIsDown = false)
	{
		_ActionType = aActionType;
		_CanBlock = aCanBlock;
		_SwipeToPerfectParry = aSwipeToPerfectParry;

        _SwipeLowAngle = aLowAngle;
        _SwipeHighAngle = aHighAngle;
		_IsDown = aIsDown;
    }

	public BaseAction.ActionType GetActionType()
	{
		return _ActionType;
	}

	public bool CanBeBlocked()
	{
		return _CanBlock;
	}

	public GlobalSwipeDirHelper.SwipeDir GetSwipeToPerfectParry()
	{
		return _SwipeToPerfectParry;
	}

	public GlobalSwipeDirHelper.SwipeDir GetSwipeSecondaryParry1()
	{
		return _SwipeToImperfectParry1;
	}

	public GlobalSwipeDirHelper.SwipeDir GetSwipeSecondaryParry2()
	{
		return _SwipeToImperfectParry2;
	}

    public float GetLowAngle()
    {
        return _SwipeLowAngle;
    }

    public float GetHighAngle()
    {
        return _SwipeHighAngle;
    }

	public bool GetSwipeIsDown()
	{
		return _IsDown;
	}
}
