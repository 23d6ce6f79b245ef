/*
 * Turns a mouse swipe into cuts. Pressing the left button records the start point, and releasing
 * it while Timer is below 5 casts rays along the swipe. Each object a ray hits is sent a "Split"
 * message with a cutting plane.
 */
using UnityEngine;

public class SplitHandler : MonoBehaviour
{
	private bool started;
	private Vector3 start;
	private Vector3 end;
	public float Timer;
	public int raycastCount = 10;
	
	public void Update()
	{
        if (Input.GetMouseButtonDown(0))
        {
            start = Input2.mousePosition;
            started = true;
        }

        // Timer grows by frame time every Update and is not reset here.
        if (Input.GetMouseButtonUp(0) && started && Timer < 5f)
        {
            end = Input2.mousePosition;
            Camera camera = Camera.main;
            float nearClipPlane = camera.nearClipPlane;
            // The swipe as a world-space vector at the near clip plane, used for the plane's
            // orientation.
            Vector3 swipeDirection = camera.ScreenToWorldPoint(new Vector3(end.x, end.y, nearClipPlane)) - camera.ScreenToWorldPoint(new Vector3(start.x, start.y, nearClipPlane));
            
            for (int i = 0; i < raycastCount; i++)
            {
                // Samples at i/raycastCount from 0 up to but excluding 1, so the end point itself
                // is never cast.
                Ray ray = camera.ScreenPointToRay(Vector3.Lerp(start, end, (float)i / raycastCount));
                RaycastHit raycastHit;
                
                if (Physics.Raycast(ray, out raycastHit))
                {
                    // The normal is perpendicular to both the swipe and the view ray, so the plane
                    // contains the swipe line as seen from the camera and passes through the hit
                    // point.
                    Plane plane = new Plane(Vector3.Normalize(Vector3.Cross(swipeDirection, ray.direction)), raycastHit.point);
                    raycastHit.collider.SendMessage("Split", new Plane[] { plane }, SendMessageOptions.DontRequireReceiver);
                }
            }

            started = false;
        }
        Timer += Time.deltaTime;
	}
}
