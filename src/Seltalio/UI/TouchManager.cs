using UnityEngine;
using Seltalio.Common.Extensions;
using JetBrains.Annotations;

namespace Seltalio.UI
{
	public class TouchManager : MonoBehaviour
	{
		private void Start()
		{
			// UnityEngine.NGUITools.PruneTouches isn't called on mobile platforms. Because of this, we end up in a situation,
			// where UnityEngine.Input.touchCount  > 0, but UnityEngine.Input.GetTouch(0).phase reports TouchPhase.Canceled
			// and no UICamera.ProcessTouch() is called afterwards. This means, the scripts doesn't know if the finger is still
			// on the screen or not, resulting a broken UIInterface.TouchAvailable.
			UICamera.fallThrough = gameObject;
		}

		/// <summary>
		/// Receives presses that no widget handled, because Start sets this object as the
		/// fall-through target. A release only clears the flag once no finger remains on the
		/// screen.
		/// </summary>
		void OnPress(bool pressed)
		{
			if (pressed && UIController.instance.TouchMayBeAvailable())
			{
				UIInterface.TouchAvailable = true;
			}
			else if (Input.touchCount <= 0)
			{
				UIInterface.TouchAvailable = false;
			}
		}

		/// <summary>
		/// Clears the flag every frame with no touches, covering cancelled touches that never send
		/// a release.
		/// </summary>
		private void LateUpdate()
		{
			if (Input.touchCount <= 0)
			{
				UIInterface.TouchAvailable = false;
			}
		}
	}
}
