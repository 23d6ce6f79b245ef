/*
 * Asks the player to confirm a gold spend: SetupData shows the payload's amount, and the popup
 * closes as Accepted from the spend button or as Dismissed from the leather background's close
 * button, which is wired up once on the first Open.
 */
using JetBrains.Annotations;
using Seltalio.Common.Extensions;
using Seltalio.UI;
using UnityEngine;

public class GoldConfirmationPopup : UIPopup<GoldConfirmationPopup.GoldConfirmationPayload>
{
	[SerializeField]
	private HorizontalLayout	_layout = null;
	
	[SerializeField]
	private UILabel				_goldAmount = null;
	
	private LeatherBackgroundModule _bg;
	
	public override void Open()
	{
		base.Open();
		
		LoadRequiredModules();
	}
	[ContextMenu("Load Required Modules")]
	private void LoadRequiredModules()
	{
		// The null check stops repeated opens from adding a second background module.
		if(_bg == null)
		{
			_bg = ModuleFactory.CreateModule<LeatherBackgroundModule>(gameObject);
			_bg.SetCloseButtonCallback(ClosePopupClicked);
		}
	}
	
	public void ClosePopupClicked()
	{
		CloseWithResult(Result.Dismissed);
	}

	[UsedImplicitly]
	public void SpendClicked()
	{
		CloseWithResult(Result.Accepted);
	}

	protected override void SetupData(GoldConfirmationPayload payload)
	{
		_goldAmount.text = payload.goldAmount.ToString();
		// Realigned after the text is set, because the amount's width changes the layout.
		_layout.Align(false);
	}

	public class GoldConfirmationPayload
	{
		public int goldAmount;
	}
}
