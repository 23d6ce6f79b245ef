/*
 * Switches a set of GameObjects on or off as the distance manager reports entering or leaving
 * range. Start registers the component and OnDestroy removes it; the enter and exit handlers call
 * SetGameObjectsActive with opposite states.
 */
using UnityEngine;

namespace Assets.Scripts.DorteVan.Effects
{
	public class DistanceGameObjectToggler : MonoBehaviour
	{
		public float triggerDelay = 0;
		public GameObject[] gameObjects;
		public float distance = 100;
		public bool turnOfWhenFar = true;

		void Start ()
		{
			if (UpdateByDistanceMgr.instance != null) {
				UpdateByDistanceMgr.instance.Subscribe (this, distance, true, true, triggerDelay);
			} else {
				// With no manager instance, the component disables itself rather than registering.
				this.enabled = false;
			}
		}

		void OnDestroy ()
		{
			if (UpdateByDistanceMgr.instance != null) {
				UpdateByDistanceMgr.instance.UnSubscribe (this);
			}
		}

		public void OnDistanceEnter ()
		{
			// With turnOfWhenFar true, entering range activates the objects and exiting
			// deactivates them; false swaps both.
			if (turnOfWhenFar) {
				SetGameObjectsActive (true);
			} else {
				SetGameObjectsActive (false);
			}
		}

		public void OnDistanceUpdate ()
		{
		}


		public void OnDistanceExit ()
		{
			if (turnOfWhenFar) {
				SetGameObjectsActive (false);
			} else {
				SetGameObjectsActive (true);
			}
		}

		void SetGameObjectsActive (bool state)
		{
			for (int i=0; i<gameObjects.Length; ++i) {
				gameObjects [i].SetActive (state);
			}
		}
		
        /// <summary>
        /// Inspector menu action that drops the current registration and subscribes again with the
        /// edited distance and triggerDelay.
        /// </summary>
        [ContextMenu("UpdateHandler")]
        void UpdateHandler()
        {
            UpdateByDistanceMgr.instance.UnSubscribe(this);
            UpdateByDistanceMgr.instance.Subscribe(this, distance, true, true, triggerDelay);
        }
		
	}
}
