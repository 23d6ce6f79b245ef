/*
 * Component that holds a serialized array of transforms named children.
 */
using UnityEngine;

public class TransformReparent : MonoBehaviour
{
    public Transform[] children;
}
