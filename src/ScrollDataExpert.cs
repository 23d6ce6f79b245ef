/*
 * Serializable scroll settings: curve, once and active flags, a material property name, a speed,
 * and a current offset exposed through Scroll.
 */
using UnityEngine;

[System.Serializable]
public class ScrollDataExpert
{
    public Vector2 Scroll { get { return scroll; } set { scroll = value; } }

    public AnimationCurve scrollCurve;
    public bool once;
    public bool active;
    public string materialProperty = "_MainTex";
    public Vector2 scrollSpeed;

    /// <summary>
    /// Private and unmarked, so Unity does not serialize it; the offset starts at zero on each
    /// load.
    /// </summary>
    private Vector2 scroll;
}
