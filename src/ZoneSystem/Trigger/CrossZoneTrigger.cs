/*
 * Loads the scene named by ZoneName whenever any object enters its trigger or collides with it.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

namespace ZoneSystem.Trigger
{
	public class CrossZoneTrigger : MonoBehaviour
	{
		public string ZoneName = string.Empty;

		private void OnTriggerEnter(Collider other)
		{
			SceneManager.LoadScene(ZoneName);
		}

		private void OnCollisionEnter(Collision other)
		{
			SceneManager.LoadScene(ZoneName);
		}
	}
}
