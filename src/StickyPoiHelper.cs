/*
 * Fades a pointer in over 0.2 s or out over 0.1 s. _isVisible skips repeated requests for the
 * current state, while immediate forces a zero-length tween regardless of state.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class StickyPoiHelper : MonoBehaviour
{
    [FormerlySerializedAs("pointer")] 
    public GameObject pointer;

    private bool _isVisible = false;

    public void SetAlpha(bool visible,bool immediate)
    {
        if (visible)
        {
            if (!_isVisible || immediate)
            {
                TweenAlpha.Begin(pointer, immediate ? 0f : 0.2f, 1f);
                _isVisible = true;
            }
        }

        if (!visible)
        {
            if (_isVisible || immediate)
            {
                TweenAlpha.Begin(pointer, immediate ? 0f : 0.1f, 0f);
                _isVisible = false;
            }
        }
    }
}
