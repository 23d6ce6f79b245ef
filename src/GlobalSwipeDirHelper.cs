/*
 * Maps a swipe angle in degrees to one of eight direction sectors, each 45 degrees wide, and tests
 * whether a swipe's angle lies inside a range. GetSwipeDir checks its sectors in a fixed order, so
 * a boundary angle such as 67.5 goes to the first sector that matches it.
 * CheckIfSwipeIsBetweenAngels treats a low bound greater than the high bound as a range that wraps
 * across 0/360 degrees.
 */
using UnityEngine;

public class GlobalSwipeDirHelper
{
    public enum SwipeDir
    {
        SWIPE_UP,
        SWIPE_DOWN,
        SWIPE_LEFT,
        SWIPE_RIGHT,
        SWIPE_LEFT_UP,
        SWIPE_RIGHT_UP,
        SWIPE_LEFT_DOWN,
        SWIPE_RIGHT_DOWN,
        SWIPE_NONE
    }

    /// <summary>
    /// Sector centres: 90 is up, 45 left-up, 135 right-up, 180 right, 270 down, 315 left-down, 225
    /// right-down, and angles near 0 or 360 are left.
    /// </summary>
    public static GlobalSwipeDirHelper.SwipeDir GetSwipeDir(float aSwipeAngle, Vector2 aSwipe, bool aSwipeDown)
    {
        // Returned only when no test below matches, for example for NaN, since every comparison
        // with NaN is false.
        GlobalSwipeDirHelper.SwipeDir swipeDir = GlobalSwipeDirHelper.SwipeDir.SWIPE_UP;
        if (aSwipeAngle >= 67.5f && aSwipeAngle <= 112.5f)
        {
            return GlobalSwipeDirHelper.SwipeDir.SWIPE_UP;
        }
        if (aSwipeAngle >= 22.5f && aSwipeAngle <= 67.5f)
        {
            return GlobalSwipeDirHelper.SwipeDir.SWIPE_LEFT_UP;
        }
        if (aSwipeAngle >= 112.5f && aSwipeAngle <= 157.5f)
        {
            return GlobalSwipeDirHelper.SwipeDir.SWIPE_RIGHT_UP;
        }
        if (aSwipeAngle >= 157.5f && aSwipeAngle <= 202.5f)
        {
            return GlobalSwipeDirHelper.SwipeDir.SWIPE_RIGHT;
        }
        if (aSwipeAngle >= 247.5f && aSwipeAngle <= 292.5f)
        {
            return GlobalSwipeDirHelper.SwipeDir.SWIPE_DOWN;
        }
        if (aSwipeAngle >= 292.5f && aSwipeAngle <= 337.5f)
        {
            return GlobalSwipeDirHelper.SwipeDir.SWIPE_LEFT_DOWN;
        }
        if (aSwipeAngle >= 202.5f && aSwipeAngle <= 247.5f)
        {
            return GlobalSwipeDirHelper.SwipeDir.SWIPE_RIGHT_DOWN;
        }
        // Catches the remaining angles above 337.5 or at or below 22.5, including negative values
        // and values above 360.
        if (aSwipeAngle >= 315f || aSwipeAngle <= 22.5f)
        {
            return GlobalSwipeDirHelper.SwipeDir.SWIPE_LEFT;
        }
        return swipeDir;
    }

    /// <summary>
    /// DistanceFromCenter is set in both branches whether or not the angle lies inside the range.
    /// </summary>
    public static bool CheckIfSwipeIsBetweenAngels(SwipeEntry aSwipe, float aLowAngle, float aHighAngle, bool aSwipeIsDown, out float DistanceFromCenter)
    {
        bool isBetween;
        if (aLowAngle > aHighAngle)
        {
            // Wrapped case: with low 315 and high 45, the upper bound becomes 405. A swipe at 10
            // is shifted to 370, lies inside [315, 405] and is 10 from the centre of 360. A swipe
            // at 200 is not shifted and falls outside.
            float wrappedHighAngle = aHighAngle + 360f;
            float angle = aSwipe.Angle;
            if (angle < 180f)
            {
                angle += 360f;
            }
            DistanceFromCenter = Mathf.Abs((wrappedHighAngle - aLowAngle) / 2f + aLowAngle - angle);
            if (angle >= aLowAngle && angle <= wrappedHighAngle)
            {
                isBetween = true;
            }
            else
            {
                isBetween = false;
            }
        }
        else
        {
            // Plain case: with low 45 and high 135 the centre is 90, so a swipe at 100 is inside
            // with a distance of 10.
            DistanceFromCenter = Mathf.Abs((aHighAngle - aLowAngle) / 2f + aLowAngle - aSwipe.Angle);
            if (aSwipe.Angle >= aLowAngle && aSwipe.Angle <= aHighAngle)
            {
                isBetween = true;
            }
            else
            {
                isBetween = false;
            }
        }
        return isBetween;
    }
}
