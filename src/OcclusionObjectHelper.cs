/*
 * Edit-mode component holding a helper display flag and a colour.
 */
using UnityEngine;

[ExecuteInEditMode]
public class OcclusionObjectHelper : MonoBehaviour
{

    public bool showHelper = false;
    Color color = Color.white;

}
