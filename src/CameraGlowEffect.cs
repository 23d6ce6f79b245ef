using UnityEngine;

/// <summary>
/// The glow pass of a camera: while enabled, the glow colours that ObjectGlowEffect puts on
/// renderers are drawn as a glow over the picture. GlowCameraOptimizer switches it off while no
/// object glows.
/// </summary>
public class CameraGlowEffect : MonoBehaviour
{
}
