using JetBrains.Annotations;
using Seltalio.Common.Extensions;
using Seltalio.data;
using UnityEngine;

namespace Seltalio.UI
{
	public class HealAfterDeathPopup : UIPopupI
	{
		[SerializeField]
		private UILabel		_lifeCount;

		[SerializeField]
		private HorizontalLayout	_lifeLayout;

		private LeatherBackgroundModule _bg;
		
		[ContextMenu("Load Required Modules")]
		private void LoadRequiredModules()
		{
			if(_bg == null)
			{
				_bg = ModuleFactory.CreateModule<LeatherBackgroundModule>(gameObject);
				_bg.SetCloseButtonCallback(ClosePopupClicked);
			}
		}

		private void ClosePopupClicked()
		{
			CloseWithResult(Result.Dismissed);
		}

		public override void Open()
		{
			base.Open();
			
			LoadRequiredModules();

			// Shows the life that a full heal would restore, rounded. For example max 120 and
			// current 37.6 shows 82.
			_lifeCount.text = (Hero.maxLife - Hero.currentLife).RoundToInt().ToString();
			_lifeLayout.Align();
		}


		[UsedImplicitly]
		public void WatchVideoClicked()
		{
			Debug.LogWarning("Watch video clicked!");
			// Healing happens only in the completion callback of the ad.
			AdManager.Show(AdLocations.afterDeathVideo, () =>
			{
				// Make sure to close the popup before healing, so it's not possible to die again while the popup is on the screen.
				Close();
			
				Hero.HealFully();
			});
		}
	}
}
