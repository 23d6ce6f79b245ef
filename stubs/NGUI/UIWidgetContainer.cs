// Stand-in for NGUI's UIWidgetContainer: the base of controls (progress bars, scroll views, grids)
// that hold widgets without being one.
using UnityEngine;

public abstract class UIWidgetContainer : MonoBehaviour
{
}
