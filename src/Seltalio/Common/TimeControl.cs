/*
 * Lets number keys change Unity's global Time.timeScale at runtime. Update checks the keys each
 * frame, and several keys pressed in the same frame all apply in the order checked.
 */
using UnityEngine;

namespace Seltalio.Common
{
	/// <summary>
	/// Easy time control
	/// 1 = pause
	/// 2 = decrement
	/// 3 = increment
	/// 4 = normal
	/// </summary>
	public class TimeControl : MonoBehaviour
	{
		public float timeIncrement = .1f;

		private void Update()
		{
			if (Input.GetKeyDown(KeyCode.Alpha1))
			{
				PauseTime();
			}

			if (Input.GetKeyDown(KeyCode.Alpha2))
			{
				DecrementTime();
			}

			if (Input.GetKeyDown(KeyCode.Alpha3))
			{
				IncrementTime();
			}

			if (Input.GetKeyDown(KeyCode.Alpha4))
			{
				NormalTime();
			}
		}

		/// <summary>
		/// Restores normal speed so that a pause or slowdown does not outlast the component.
		/// </summary>
		private void OnDisable()
		{
			NormalTime();
		}

		private void PauseTime()
		{
			Time.timeScale = 0;
		}

		private void NormalTime()
		{
			Time.timeScale = 1;
		}

		private void IncrementTime()
		{
			// Each press adds 0.1, so three presses from normal speed give about 1.3.
			Time.timeScale += .1f;
		}

		private void DecrementTime()
		{
			Time.timeScale -= .1f;
		}
	}
}
