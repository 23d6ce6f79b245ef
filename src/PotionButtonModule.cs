/*
 * Drives the action button for one potion slot. Init takes the slot index from its payload. Show
 * subscribes to the potion's state-change event and Hide unsubscribes. Each state change runs
 * OnPotionStateUpdated, which maps the potion state to a ButtonState and calls Refresh to repaint
 * the sprite, label colours, cost and timer. A click passes the current button state and the
 * potion to onButtonClicked listeners. The Hurry state also starts a coroutine that rewrites the
 * countdown once a second while the potion brews.
 */
using System;
using System.Collections;
using JetBrains.Annotations;
using Seltalio.Common.Extensions;
using Seltalio.Common.Utility;
using Seltalio.data;
using Seltalio.data.strings;
using Seltalio.UI;
using Seltalio.UI.ColorTool;
using UnityEngine;

public class PotionButtonModule : UIModule
{
	/// <summary>
	/// Action the button offers for the current potion state; None hides the button.
	/// </summary>
	public enum ButtonState
	{
		None,
		Brew,
		Hurry,
		Unlock,
		Drink,
	}

	[SerializeField]
	private GameObject _button;

	[SerializeField]
	private Collider _buttonCollider;

	[SerializeField]
	private GameObject _buttonCostContainer;

	[SerializeField]
	private UISprite _buttonCostIcon;

	[SerializeField]
	private UILabel _buttonCostLabel;

	[SerializeField]
	private UILabel _buttonLabel;

	[SerializeField]
	private HorizontalLayout _buttonPriceLayout;

	[SerializeField]
	private UISprite _buttonSprite;

	/// <summary>
	/// Written only by OnPotionStateUpdated and read by Refresh and ButtonClicked, so both use
	/// whichever state was mapped last.
	/// </summary>
	private ButtonState _currentState;

	[SerializeField]
	private UISprite _disabledLookSprite;

	/// <summary>
	/// Index into Hero.potionManager.potions, set from the Init payload; it stays 0 when no payload
	/// is given.
	/// </summary>
	private int _potionIndex;

	[SerializeField]
	private UILabel _timerLabel;

	/// <summary>
	/// Listeners get the state at click time, so one button can mean brew, hurry, unlock or drink.
	/// </summary>
	public event Action<ButtonState, Potion> onButtonClicked;

	public override void Init ( object preparePayload = null )
	{
		base.Init( preparePayload );
		if ( preparePayload != null )
		{
			// The payload must be a boxed int; any other type throws InvalidCastException.
			_potionIndex = ( int )preparePayload;
			if ( potion != null ) OnPotionStateUpdated( potion.state );
		}
	}

	public override void Show ( object preparePayload = null )
	{
		base.Show( preparePayload );
		// Repaints with the last mapped state, and again once the current potion state has been
		// mapped below.
		Refresh();
		if ( potion != null )
		{
			// Paired with the removal in Hide; without it, state changes after Show would not
			// repaint the button.
			potion.onPotionStateChanged += OnPotionStateUpdated;
			OnPotionStateUpdated(potion.state);
		}
	}

	public override void Hide()
	{
		if ( potion != null )
		{
			potion.onPotionStateChanged -= OnPotionStateUpdated;
		}
	}

	/// <summary>
	/// Looked up on every access rather than cached; an index outside the list throws.
	/// </summary>
	public Potion potion
	{
		get
		{
			return Hero.potionManager.potions[_potionIndex];
		}
	}

	public bool IsBrewing()
	{
		return ( potion.state == Potion.PotionState.Brewing );
	}

	public bool CanConsume()
	{
		return ( potion.state == Potion.PotionState.Full );
	}

	public void Highlight ( bool activate )
	{
		if (activate)
			_buttonSprite.gameObject.Highlight();
		else
			_buttonSprite.gameObject.ClearHighlight();
	}

	public UIWidget GetTutorialTarget()
	{
		return _buttonSprite;
	}

	[UsedImplicitly]
	public void ButtonClicked()
	{
		onButtonClicked.SafeInvoke( _currentState, potion );
	}

	/// <summary>
	/// ExplodingLock maps to Drink, the same as Full; a state not listed here leaves _currentState
	/// unchanged before the repaint.
	/// </summary>
	private void OnPotionStateUpdated ( Potion.PotionState state )
	{
		switch ( state )
		{
			case Potion.PotionState.Empty:
			{
				_currentState = ButtonState.Brew;
				break;
			}
			case Potion.PotionState.Brewing:
			{
				_currentState = ButtonState.Hurry;
				break;
			}
			case Potion.PotionState.Full:
			{
				_currentState = ButtonState.Drink;
				break;
			}
			case Potion.PotionState.Locked:
			{
				_currentState = ButtonState.Unlock;
				break;
			}
			case Potion.PotionState.Disabled:
			{
				_currentState = ButtonState.None;
				break;
			}
			case Potion.PotionState.ExplodingLock:
			{
				_currentState = ButtonState.Drink;
				break;
			}
		}
		Refresh();
	}

	public void Refresh()
	{
		// These toggles are reset on every refresh, so a hidden cost container or disabled look
		// from an earlier Drink state does not carry into Brew or Unlock.
		_button.SetActive( _currentState != ButtonState.None );

		_buttonCostContainer.SetActive( true );
		_disabledLookSprite.enabled = false;
		_buttonCollider.enabled = true;
		int cost;

		switch ( _currentState )
		{
			case ButtonState.None:
			{
				break;
			}
			case ButtonState.Brew:
			{
				_buttonSprite.SelectSprite( SpriteID.HighResAtlas_button_green_simple );
				_buttonLabel.SetText( Strings.UI.PotionPopup_Brew );

				_buttonLabel.color = Colors.greenButtonText;
				_buttonLabel.effectColor = Colors.greenButtonTextShadow;

				_timerLabel.enabled = false;

				cost = potion.GetBrewCost();
				// A brew cost of 0 hides the icon and shows the free text; a cost of 25 shows the
				// icon and "25".
				if ( cost == 0 )
				{
					_buttonCostIcon.gameObject.SetActive( false );
					_buttonCostLabel.SetText( Strings.COST_FREE );
				}
				else
				{
					_buttonCostIcon.gameObject.SetActive( true );
					_buttonCostIcon.SelectSprite( SpriteID.HighResAtlas_icon_inventory_titanite );
					_buttonCostIcon.MakePixelPerfect();
					_buttonCostLabel.SetText( cost.ToString() );
				}
				_buttonPriceLayout.Align(false);
				break;
			}
			case ButtonState.Hurry:
			{
				_buttonSprite.SelectSprite( SpriteID.HighResAtlas_button_orange_simple );
				_buttonLabel.SetText( Strings.UI.PotionPopup_Hurry );

				_buttonLabel.color = Colors.orangeButtonText;
				_buttonLabel.effectColor = Colors.orangeButtonTextShadow;

				_timerLabel.enabled = true;
				// The coroutine keeps running until the potion leaves Brewing.
				CoroutineUtil.StartCoroutine( AnimateTimer() );

				// Precedence: a free hurry comes first, then a video offer if an ad is available
				// for this location, otherwise the gold cost.
				cost = potion.GetHurryCost();
				if ( cost == 0 )
				{
					_buttonCostIcon.gameObject.SetActive( false );
					_buttonCostLabel.SetText( Strings.COST_FREE );
				}
				else if (AdManager.AdAvailable(AdLocations.potionHurryVideo))
				{
					_buttonCostIcon.gameObject.SetActive( true );
					_buttonCostIcon.SelectSprite( SpriteID.HighResAtlas_icon_video );
					_buttonCostLabel.text = "Video";
				}
				else
				{
					_buttonCostIcon.gameObject.SetActive( true );
					_buttonCostIcon.SelectSprite( SpriteID.HighResAtlas_icon_inventory_gold );
					_buttonCostLabel.text = cost.ToString();
				}
				// Runs for all three hurry branches so the icon size matches the selected sprite
				// before the price row is realigned.
				_buttonCostIcon.MakePixelPerfect();
				_buttonPriceLayout.Align(false);
				break;
			}
			case ButtonState.Unlock:
			{
				_buttonSprite.SelectSprite( SpriteID.HighResAtlas_button_green_simple );
				_buttonLabel.SetText( Strings.UI.PotionPopup_Unlock );

				_buttonLabel.color = Colors.greenButtonText;
				_buttonLabel.effectColor = Colors.greenButtonTextShadow;

				_timerLabel.enabled = false;

				// Unlock always shows a gold icon with the cost, even when the cost is 0.
				cost = potion.GetUnlockCost();
				_buttonCostIcon.gameObject.SetActive( true );
				_buttonCostIcon.SelectSprite( SpriteID.HighResAtlas_icon_inventory_gold );
				_buttonCostLabel.text = cost.ToString();
				_buttonPriceLayout.Align(false);
				break;
			}
			case ButtonState.Drink:
			{
				_buttonSprite.SelectSprite( SpriteID.HighResAtlas_button_blue_simple );
				_buttonLabel.SetText( Strings.UI.PotionPopup_Drink );

				_buttonLabel.color = Colors.blueButtonText;
				_buttonLabel.effectColor = Colors.blueButtonTextShadow;

				_timerLabel.enabled = false;

				// Drinking has no price, so the whole cost row is hidden.
				_buttonCostContainer.SetActive( false );
				_buttonCostIcon.gameObject.SetActive( false );
				// At full life or above, the button keeps its look but gets the disabled overlay,
				// and its collider is turned off so taps cannot reach it.
				if ( Hero.currentLife >= Hero.maxLife )
				{
					_disabledLookSprite.enabled = true;
					_buttonCollider.enabled = false;
				}
				break;
			}
		}
	}

	private IEnumerator AnimateTimer()
	{
		// The state is checked again after each one-second wait, so the loop ends within a second
		// of brewing finishing and the label keeps its last text.
		while ( potion.state == Potion.PotionState.Brewing )
		{
			_timerLabel.text = "{0}".Populate( potion.GetRemainingBrewTime().MakeTimeString() );
			yield return new WaitForSeconds( 1 );
		}
	}
}
