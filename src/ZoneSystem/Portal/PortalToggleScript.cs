/*
 * Turns every object in GameObjectsToToggle on or off together; the two flag fields are only
 * stored here.
 */
using UnityEngine;

namespace ZoneSystem.Portal
{
    public class PortalToggleScript : MonoBehaviour
    {
        public bool ClosePortalOnUsed;
        public GameObject[] GameObjectsToToggle;
        public bool PortalIsOn = true;

        public void TogglePortal(bool toggleOn)
        {
            foreach (GameObject go in GameObjectsToToggle)
            {
                go.SetActive(toggleOn);
            }
        }
    }
}
