/*
 * Turns the camera's glow effect on while the static ActiveGlows counter is positive and off
 * otherwise, checking on every OnGUI call. It also shows the count when debug UI is on.
 */
using UnityEngine;

public class GlowCameraOptimizer : MonoBehaviour
{
    /// <summary>
    /// Public and static, so any code can change it; a negative value is reset to zero in OnGUI.
    /// </summary>
    public static int ActiveGlows;
    private CameraGlowEffect _glowEffect;
    public bool ShowGUI = true;

    // Use this for initialization
    void Start()
    {
        _glowEffect = GetComponent<CameraGlowEffect>();

    }

    void OnGUI()
    {
        if (ActiveGlows < 0)
        {
            ActiveGlows = 0;
        }
        if (ActiveGlows > 0)
        {
            if (!_glowEffect.enabled)
            {
                _glowEffect.enabled = true;
            }
        }
        else
        {
            if (_glowEffect.enabled)
            {
                _glowEffect.enabled = false;
            }
        }
        if (UIInterface.debugUI)
        {
            GUI.Label(new Rect(20, Screen.height - 20, 300, 300), "ActiveGlows: " + ActiveGlows);
        }
    }
}
