/*
 * Tilts this object about its local x axis depending on where the view's centre lands. Each frame
 * it raycasts from the screen centre against layer 30. While the hit point lies beyond the object
 * on z, it sets a tilt proportional to their distance; otherwise it springs the tilt back to zero.
 */
using UnityEngine;

namespace Seltalio.UI
{
    public class SpriteMapRotater : MonoBehaviour
    {
        private const float MAX_Z = -31.37f;
        private const float ROTATION_MULTIPLIER = 20f;
        private const float ANGLE_LIMITER_BEFORE_ZERO = 0.1f;

        public UnityEngine.Camera cameraInUse;

        private Vector3 _cameraCenterPoint = Vector3.zero;
           

        private void Update()
        {
            // Screen centre in pixels, as ScreenPointToRay expects.
            float midScreenWidth = Screen.width / 2f;
            float midScreenHeight = Screen.height / 2f;

            RaycastHit hit;
            int mask = 1 << 30;

            Ray ray = cameraInUse.ScreenPointToRay(new Vector3(midScreenWidth, midScreenHeight));
            // The mask limits hits to layer 30; on a miss the previous hit point is kept.
            if (Physics.Raycast(ray, out hit, Mathf.Infinity,mask))
            {
                _cameraCenterPoint = hit.point;
            }

            Debug.DrawRay(ray.origin, ray.direction * 1000, Color.yellow);

            float angle = 0;

            if (_cameraCenterPoint.z > transform.position.z)
            {
                // Example: a hit point 4 units away gives a tilt of 10 degrees.
                angle = Vector3.Distance(_cameraCenterPoint, transform.position) * 2.5f;
                transform.localEulerAngles = new Vector3(angle, 0f, 0f);
            }
            else
            {
                // Below 0.1 degrees the spring is cut short and snapped to zero, so the tilt
                // settles exactly.
                if (transform.localEulerAngles.x < ANGLE_LIMITER_BEFORE_ZERO)
                {
                    transform.localEulerAngles = Vector3.zero;
                }
                else
                {
                    transform.localEulerAngles = NGUIMath.SpringLerp(transform.localEulerAngles, Vector3.zero, 1f,
                                                                    Time.deltaTime);
                }
            }
            Debug.DrawLine(_cameraCenterPoint, transform.position, Color.yellow);
        }
    }
}
