// Stand-in for NGUI's UISlider: a progress bar the user can drag; value, alpha and onChange come
// from UIProgressBar.
using UnityEngine;

public class UISlider : UIProgressBar
{
}
