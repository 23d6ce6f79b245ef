using UnityEngine;

//align a plane facing the main camera, scaling it by its depth in the camera view
public class AlignPlaneToCameraOrtho : MonoBehaviour {

    private Vector3 _baseScale;

    void Start()
    {
        // Kept so per-frame scaling never compounds.
        _baseScale = transform.localScale;
    }

	void Update () {
        if (Camera.main == null)
            return;
	
        transform.LookAt(Camera.main.transform);
        Vector3 pointInScreen = Camera.main.WorldToViewportPoint(transform.position);
        // Viewport z is world depth; at depth 5 the scale equals the starting scale.
        transform.localScale = _baseScale * pointInScreen.z * 0.2f;
	}
}
