/*
 * Marker component: TotalBounds skips any child carrying it, along with its subtree.
 */
using UnityEngine;

public class TotalBoundsIgnore : MonoBehaviour
{
}
