/*
 * Keeps a door's cutscene in step with whether its zone is unlocked. Start reads the current
 * unlock state, jumps the door cutscene straight to its "Open" or "Closed" label, and subscribes
 * to zone-unlock and feature-lock events. A later unlock of this door's zone plays the "Opening"
 * sequence together with a separate camera-motion cutscene. For the InnerSanctum zone only, one
 * specific feature-lock event returns the door to "Closed".
 */
using UnityEngine;
using Cinematics;
using Seltalio.data;
using DorteVan;

namespace DorteVan
{
    public class ZoneDoor : MonoBehaviour
    {
        public CutsceneObject	cutsceneObject;
        public CutsceneObject	cameraMotion;
        public	Zone.ZoneId		zone;
        
        /// <summary>
        /// Guards Unlock so the opening sequence plays at most once for each door instance.
        /// </summary>
        private	bool			_open;
        
        private void Start ()
        {
            _open = GameController.world.IsZoneUnlocked(zone);

            if (_open)
                cutsceneObject.GotoLabel("Open", false, true);
            else
                cutsceneObject.GotoLabel("Closed", false, true);

            // Both onZoneUnlock and the feature-lock handler are removed in OnDestroy.
            GameController.world.onZoneUnlock += Unlock;
            FeatureUnlockSystem.onFeatureLock   += OnFeatureLock;

            cameraMotion.onCutsceneEnded += () =>
            {
            };
        }
        
        private void OnDestroy ()
        {
            // The world can already be null at teardown, so its unsubscribe is skipped then, while
            // the static feature event is removed in every case.
            if (GameController.world != null)
                GameController.world.onZoneUnlock -= Unlock;
            FeatureUnlockSystem.onFeatureLock -= OnFeatureLock;
        }

        private void OnFeatureLock (string type)
        {
            if (zone == Zone.ZoneId.InnerSanctum && type == "49921ffa-88ea-45a5-b8e0-80054f568f11")
            {
                cutsceneObject.GotoLabel("Closed",false,true);
            }
        }
        
        private void Unlock (Zone.ZoneId zoneId)
        {
            if (!_open && zoneId == zone)
            {
                _open = true;

                cutsceneObject.GotoLabel("Opening", true, true);
                cutsceneObject.Play(true, false);
                cameraMotion.Play(true, false);
            }
        }
    }
}
