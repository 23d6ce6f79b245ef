/*
 * Sets the UIRoot to constrained scaling with a manual height picked from Screen.height. It
 * publishes static sizes and a scaleFactor; Update repeats this only when updateRunTime is set.
 * The static properties read _uiRoot, which is assigned in Awake.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Seltalio.UI
{
	[ExecuteInEditMode]
	[RequireComponent(typeof(UIRoot))]
	public class UIRootScaler : MonoBehaviour
	{
		public bool updateRunTime = false;

		public static float scaleFactor = 1;

		public static int screenWidth
		{
			get
			{
				return (_uiRoot.activeHeight * Screen.width / Screen.height);
			}
		}

		public static int screenHeight
		{
			get
			{
				return (_uiRoot.activeHeight);
			}
		}

		private static UIRoot _uiRoot = null;

		public static float GetScreenHeightCompensation(float referenceScreenHeight)
		{
			return screenHeight / referenceScreenHeight;
		}

		[UsedImplicitly]
		private void Awake()
		{
			_uiRoot = GetComponent<UIRoot>();

			UpdateRootScaling();
		}

		[UsedImplicitly]
		private void Update()
		{
			if (updateRunTime)
			{
				UpdateRootScaling();
			}
		}

		private void UpdateRootScaling()
		{
			_uiRoot = GetComponent<UIRoot>();

			// Always set Constrained
			_uiRoot.scalingStyle = UIRoot.Scaling.Constrained;

			// Scale to match Height, because we want all screen to have identical vertical space.
			const int targetToScale = 1280;
			int screenH = Screen.height;
			if (screenH >= 2000)
			{
				scaleFactor = 1f / 3f;
			}
			else if (screenH >= targetToScale)
			{
				scaleFactor = 0.5f;
			}
			else if (screenH >= 1080)
			{
				scaleFactor = 2f / 3f;
			}
			else if (screenH < 640)
			{
				// Short screens scale up to exactly 640; for example, 480 pixels gives 1.333 and a
				// manual height of 640.
				scaleFactor = 640.0f / screenH;
			}
			else
			{
				scaleFactor = 1f;
			}
			_uiRoot.manualHeight = (int)Mathf.Round(screenH * scaleFactor);

			if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				// iOS uses a sprite scale of 1.
				scaleFactor = 1;
			}
			else
			{
				// Outside iOS the published factor is the inverse: a 1440-pixel screen uses 0.5
				// for a root height of 720, then exposes 2.
				scaleFactor = 1 / scaleFactor;
			}
		}
	}
}
