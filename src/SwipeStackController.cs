/*
 * Queues raw swipe vectors with their start points and turns them into SwipeEntry results carrying
 * an angle, a down flag and an eight-way direction from GlobalSwipeDirHelper. Push stores each
 * swipe on a Stack; GetPendingSwipe inspects one without removing it and Pop removes the most
 * recently pushed one. Both fill the same shared SwipeEntry instance, so a returned entry is
 * overwritten by the next call unless the caller copies it with the SwipeEntry copy constructor.
 * SwipeEntry.CheckIfAllowedDirection then matches the computed direction against a combat
 * direction.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SwipeEntry
{
    public Vector2 CurrentSwipe;
    public Vector2 SwipeStartPoint;
    public float Angle;
    /// <summary>
    /// True when CurrentSwipe, after its x is negated, has a positive y.
    /// </summary>
    public bool IsDown;
    public GlobalSwipeDirHelper.SwipeDir SwipeDir = GlobalSwipeDirHelper.SwipeDir.SWIPE_NONE;
    
    public SwipeEntry()
    {
    }
    
    public SwipeEntry(SwipeEntry aSwipeEntry)
    {
        this.Angle = aSwipeEntry.Angle;
        this.IsDown = aSwipeEntry.IsDown;
        this.CurrentSwipe = aSwipeEntry.CurrentSwipe;
        this.SwipeStartPoint = aSwipeEntry.SwipeStartPoint;
        this.SwipeDir = aSwipeEntry.SwipeDir;
    }

    /// <summary>
    /// Any accepts every swipe, including SWIPE_NONE; otherwise only the one matching pair of the
    /// eight directions returns true.
    /// </summary>
    public bool CheckIfAllowedDirection(Seltalio.data.CombatManager.DirectionEnum aAllowedDirection)
    {
        if (aAllowedDirection == Seltalio.data.CombatManager.DirectionEnum.Any)
        {
            return true;
        }
        if (SwipeDir == GlobalSwipeDirHelper.SwipeDir.SWIPE_DOWN && aAllowedDirection == Seltalio.data.CombatManager.DirectionEnum.Down)
        {
            return true;
        }
        if (SwipeDir == GlobalSwipeDirHelper.SwipeDir.SWIPE_LEFT_DOWN && aAllowedDirection == Seltalio.data.CombatManager.DirectionEnum.DownLeft)
        {
            return true;
        }
        if (SwipeDir == GlobalSwipeDirHelper.SwipeDir.SWIPE_LEFT && aAllowedDirection == Seltalio.data.CombatManager.DirectionEnum.Left)
        {
            return true;
        }
        if (SwipeDir == GlobalSwipeDirHelper.SwipeDir.SWIPE_LEFT_UP && aAllowedDirection == Seltalio.data.CombatManager.DirectionEnum.UpLeft)
        {
            return true;
        }
        if (SwipeDir == GlobalSwipeDirHelper.SwipeDir.SWIPE_UP && aAllowedDirection == Seltalio.data.CombatManager.DirectionEnum.Up)
        {
            return true;
        }
        if (SwipeDir == GlobalSwipeDirHelper.SwipeDir.SWIPE_RIGHT_UP && aAllowedDirection == Seltalio.data.CombatManager.DirectionEnum.UpRight)
        {
            return true;
        }
        if (SwipeDir == GlobalSwipeDirHelper.SwipeDir.SWIPE_RIGHT && aAllowedDirection == Seltalio.data.CombatManager.DirectionEnum.Right)
        {
            return true;
        }
        if (SwipeDir == GlobalSwipeDirHelper.SwipeDir.SWIPE_RIGHT_DOWN && aAllowedDirection == Seltalio.data.CombatManager.DirectionEnum.DownRight)
        {
            return true;
        }
        return false;
    }

}

public class SwipeStackController
{

    /// <summary>
    /// One instance reused by GetPendingSwipe and Pop, so every returned entry is the same object.
    /// </summary>
    SwipeEntry _CurrentSwipeEntry = new SwipeEntry();
    Stack _SwipeList = new Stack();

    public SwipeStackController()
    {

    }

    public void Clear()
    {
        _SwipeList.Clear();
    }

    public void Push(Vector2 aSwipeVector, Vector2 aOriginPoint)
    {
        Swipe lSwipe = new Swipe();
        lSwipe.SwipeDirection = aSwipeVector;
        lSwipe.SwipePosition = aOriginPoint;
        _SwipeList.Push(lSwipe);
    }

    public bool PendingSwipe()
    {
        return _SwipeList.Count > 0; 
    }

    public SwipeEntry GetPendingSwipe()
    {
        if (_SwipeList.Count > 0)
        {
            // Stack.ToArray lists items from top to bottom, so index Count - 1 is the oldest
            // pushed swipe, not the one Pop would return.
            Swipe lSwipe = (Swipe)_SwipeList.ToArray()[_SwipeList.Count - 1];
            _CurrentSwipeEntry.CurrentSwipe = lSwipe.SwipeDirection; 
            _CurrentSwipeEntry.SwipeStartPoint = lSwipe.SwipePosition;
            // The x component is negated before the angle is computed.
            _CurrentSwipeEntry.CurrentSwipe.x = -_CurrentSwipeEntry.CurrentSwipe.x;

            // The screen center and the factor 200 cancel out: lPoint2 - lPoint1 is -400 times the
            // vector, so only its direction matters. For (1,0) the angle is 180; for (0,1) it is
            // 90 and IsDown is true.
            Vector2 lPoint1 = new Vector2(Screen.width / 2, Screen.height / 2) + _CurrentSwipeEntry.CurrentSwipe * 200;
            Vector2 lPoint2 = new Vector2(Screen.width / 2, Screen.height / 2) - _CurrentSwipeEntry.CurrentSwipe * 200;

            // Vector3.Angle gives an unsigned angle from 0 to 180, so up and down swipes share
            // values here and IsDown tells them apart.
            _CurrentSwipeEntry.Angle = Vector3.Angle(lPoint2 - lPoint1, Vector2.right);

            _CurrentSwipeEntry.IsDown = lPoint1.y > lPoint2.y;


            _CurrentSwipeEntry.SwipeDir = GlobalSwipeDirHelper.GetSwipeDir(
            _CurrentSwipeEntry.Angle,
            _CurrentSwipeEntry.CurrentSwipe,
            _CurrentSwipeEntry.IsDown);

            return _CurrentSwipeEntry;
        }
        else
        {
            return null;
        }
    }

    public SwipeEntry Pop()
    {
        if (_SwipeList.Count > 0)
        {
            // Takes the most recently pushed swipe.
            Swipe lSwipe = (Swipe)_SwipeList.Pop();
            _CurrentSwipeEntry.CurrentSwipe = lSwipe.SwipeDirection; 
            _CurrentSwipeEntry.SwipeStartPoint = lSwipe.SwipePosition;
            _CurrentSwipeEntry.CurrentSwipe.x = -_CurrentSwipeEntry.CurrentSwipe.x;

            Vector2 lPoint1 = new Vector2(Screen.width / 2, Screen.height / 2) + _CurrentSwipeEntry.CurrentSwipe * 200;
            Vector2 lPoint2 = new Vector2(Screen.width / 2, Screen.height / 2) - _CurrentSwipeEntry.CurrentSwipe * 200;

            _CurrentSwipeEntry.Angle = Vector3.Angle(lPoint2 - lPoint1, Vector2.right);

            _CurrentSwipeEntry.IsDown = lPoint1.y > lPoint2.y;

            // Pop extends the angle to 0..360, unlike GetPendingSwipe: a downward 90 becomes 270.
            if( _CurrentSwipeEntry.IsDown )
            {
                _CurrentSwipeEntry.Angle = 180 + ( 180 - _CurrentSwipeEntry.Angle );
            }


            _CurrentSwipeEntry.SwipeDir = GlobalSwipeDirHelper.GetSwipeDir(
                _CurrentSwipeEntry.Angle,
                _CurrentSwipeEntry.CurrentSwipe,
                _CurrentSwipeEntry.IsDown);

            return _CurrentSwipeEntry;
        }
        else
        {
            return null;
        }
    }
}
