/*
 * A component that holds a redirect delegate, a draw-self flag and collider and renderer
 * references; Start and Update have empty bodies.
 */
using UnityEngine;

public class GizmoRedirecter : MonoBehaviour
{
    //References
    public delegate void RedirectFunction();

    /// <summary>
    /// Static, so every instance shares this one value.
    /// </summary>
    public static bool showCollision;

    //Data
    public RedirectFunction redirectTo;
    public bool drawSelf;

    public BoxCollider box;
    public SphereCollider sphere;
    public MeshCollider mesh;
    public MeshRenderer renderer;

    private bool createdRenderer;


	void Start ()
    {
	}

	void Update ()
    {
	}
}
