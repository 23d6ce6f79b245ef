/*
 * Edit-mode component that only stores one hidden GameObject reference, _editCamera.
 */
using UnityEngine;

[ExecuteInEditMode]
public class EditorGameCam : MonoBehaviour
{
    [HideInInspector]
    public GameObject _editCamera;
}
