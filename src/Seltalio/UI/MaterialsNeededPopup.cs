using Seltalio.data;
using Seltalio.data.strings;
using UnityEngine;

namespace Seltalio.UI
{
	/// <summary>
	/// Lists how much of each material the player lacks for a cost (the cost minus what the
	/// inventory holds); materials that are covered are left out. Buy opens the shop's materials
	/// page and closes Accepted; the close button closes Dismissed.
	/// </summary>
	public class MaterialsNeededPopup : UIPopup<MaterialsNeededPopup.MaterialBundle>
	{
		/// <summary>
		/// The full amounts of each material a purchase or upgrade costs.
		/// </summary>
		public class MaterialBundle
		{
			public int titanite;
			public int dragonscale;
			public int blackiron;
		}

		[SerializeField]
		private UILabel _title;

		[SerializeField]
		private GameObject _titaniteRow;

		[SerializeField]
		private UILabel _titaniteLabel;

		[SerializeField]
		private GameObject _dragonscaleRow;

		[SerializeField]
		private UILabel _dragonscaleLabel;

		[SerializeField]
		private GameObject _blackironRow;

		[SerializeField]
		private UILabel _blackironLabel;

		[SerializeField]
		private GameObject _buyButton;

		[SerializeField]
		private UILabel _buyButtonLabel;

		[SerializeField]
		private UILabel _suggestedPackageLabel;

		private LeatherBackgroundModule _bg;
		private DataKey _firstMissing = DataKey.Titanite;

		protected override void SetupData(MaterialBundle payload)
		{
			int titanite = Mathf.Max(0, payload.titanite - Hero.inventory.titanite);
			int dragonscale = Mathf.Max(0, payload.dragonscale - Hero.inventory.dragonScales);
			int blackiron = Mathf.Max(0, payload.blackiron - Hero.inventory.blackIron);

			int missingKinds = 0;
			missingKinds += ShowRow(_titaniteRow, _titaniteLabel, titanite);
			missingKinds += ShowRow(_dragonscaleRow, _dragonscaleLabel, dragonscale);
			missingKinds += ShowRow(_blackironRow, _blackironLabel, blackiron);

			// The shop opens on the materials page whatever material is named, but the first
			// missing one is passed along.
			_firstMissing = titanite > 0 ? DataKey.Titanite : dragonscale > 0 ? DataKey.DragonScale : DataKey.BlackIron;

			_title.text = missingKinds > 1 ? Strings.UI.MaterialsNeededPopup_Title_plural : Strings.UI.MaterialsNeededPopup_Title;
			_buyButtonLabel.text = Strings.UI.MaterialsNeededPopup_BuyButtonLabel;
			_suggestedPackageLabel.text = Strings.UI.MaterialsNeededPopup_SuggestedPackageLabel;
		}

		public override void Open()
		{
			base.Open();

			if (_bg == null)
			{
				_bg = ModuleFactory.CreateModule<LeatherBackgroundModule>(gameObject);
				_bg.SetCloseButtonCallback(() => CloseWithResult(Result.Dismissed));

				UIEventListener.Get(_buyButton).onClick += go => BuyClicked();
			}
		}

		private void BuyClicked()
		{
			CloseWithResult(Result.Accepted);
			UIController.instance.CreateShopPopup(_firstMissing);
		}

		/// <summary>
		/// Returns 1 when the material is missing, so the caller can count missing kinds.
		/// </summary>
		private static int ShowRow(GameObject row, UILabel label, int missing)
		{
			row.SetActive(missing > 0);
			label.text = missing.ToString();
			return missing > 0 ? 1 : 0;
		}
	}
}
