/*
 * Shows a physics-driven 3D lock placed over a UI widget. Show takes the widget from the payload,
 * puts the object on layer 30, scales it by 8 and centres it on the widget through the mid 3D
 * camera. It then turns it to face the camera for that layer, toggles it off and on, and makes the
 * rigidbodies move freely. ApplyTap knocks the lock with an explosion force. Explode frees the
 * container pieces, gives the explosive pieces colliders, rigidbodies and a burst, and destroys
 * the object after 1.8 s before calling back. The public tap and explode flags let these actions
 * be started from the inspector, one per flag set.
 */
using System;

using Seltalio.Common.Extensions;
using Seltalio.Common.Timer;

using UnityEngine;

// ReSharper disable InconsistentNaming
namespace Seltalio.UI
{
    public class LockedStateModule : UIModule
    {
        [SerializeField]
        Rigidbody _lock;

        /// <summary>
        /// The empty default lets ActivatePhysics loop over nothing when no bodies are assigned.
        /// </summary>
        [SerializeField]
        Rigidbody[] _rigidbodies = new Rigidbody[0];

        [SerializeField]
        Transform _explosionPoint;

        [SerializeField]
        Transform _tapPoint;

        [SerializeField]
        GameObject[] _explosionElements;

        [SerializeField]
        GameObject[] _containerElements;

        // Locker explode params.
        public float yForce = 7;
        public float zForce = -3;

        // Locker tap params.
        public float tapForce = 70;
        public float tapRadius = 20;

        UIWidget _trackingWidget;

        public bool explode;
        public bool tap;

        public override void Show(object preparePayload = null)
        {
            base.Show(preparePayload);
            // A payload that is not a UIWidget leaves the widget null, and AdjustPlacement then
            // does nothing.
            _trackingWidget = preparePayload as UIWidget;

            gameObject.SetLayerRecursively(30);
            const int space = 8;
            transform.localScale = new Vector3(space, space, space);

            transform.CenterOnWidget(UIController.instance.camera3DMid, _trackingWidget);
            transform.LookAt(CamUtil.GetCameraForLayer(gameObject.layer).transform);
            // LookAt points the local forward axis at the camera, and the 180° turn about Y makes
            // it point away from the camera.
            transform.Rotate(new Vector3(0, 1, 0), 180);

            gameObject.SetActive(false);
            gameObject.SetActive(true);

            ActivatePhysics();
        }

        [ContextMenu("Physics")]
        private void ActivatePhysics()
        {
            // Velocities are zeroed so no earlier motion carries over when the bodies become
            // non-kinematic.
            foreach (var body in _rigidbodies) {
                body.isKinematic = false;
                body.velocity = Vector3.zero;
                body.angularVelocity = Vector3.zero;
            }
        }

        public void ApplyTap()
        {
            // Unity applies the force from the tap point with linear falloff, and a body outside
            // tapRadius gets none.
            _lock.AddExplosionForce(tapForce, _tapPoint.position, tapRadius);
            UIAudio.Play("UI_TapPotionLock");
        }

        public void AdjustPlacement()
        {
            if (_trackingWidget != null)
            {
                transform.CenterOnWidget(UIController.instance.camera3DMid, _trackingWidget);
            }
        }

        public void Explode(Action onComplete)
        {
            // Detach everything that was linked to the lock.
            foreach (var piece in _containerElements)
            {
                // Removing the joint stops the piece being held to the lock.
                var characterJoint = piece.GetComponent<CharacterJoint>();
                if (characterJoint)
                {
                    characterJoint.Destroy();
                }

                // The collider is disabled as well as removed so the piece no longer collides with
                // the exploding parts.
                var collider3d = piece.GetComponent<Collider>();
                if (collider3d)
                {
                    collider3d.enabled = false;
                    collider3d.Destroy();
                }
            }

            // Make every explosive piece physical.
            foreach (var piece in _explosionElements)
            {
                piece.AddComponent<BoxCollider>();
                var rigidBody = piece.AddComponent<Rigidbody>();
                rigidBody.useGravity = true;
                // Each explosive piece gets a fixed burst of 300 from the explosion point with
                // radius 80.
                rigidBody.AddExplosionForce(300, _explosionPoint.position, 80);
            }

            // Destroy this..
            Timer.ExecuteWithDelay(1.8f, () => {
                gameObject.Destroy();
                onComplete.SafeInvoke();
            });
        }

        void Update()
        {
            // Each flag is reset before acting, so setting it once triggers the action once.
            if (tap) {
                tap = false;
                ApplyTap();
            }

            if (explode) {
                explode = false;
                Explode(null);
            }
        }
    }
}
