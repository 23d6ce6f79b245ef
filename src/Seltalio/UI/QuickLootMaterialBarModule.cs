/*
 * Shows the hero's four material totals in a loot bar and counts each label up toward a target as
 * loot arrives. Each material has a displayed value and a target. The Add methods raise the
 * target. UpdateFromHero sets both values to the stored inventory. UpdateStats moves each
 * displayed value toward its target, and CanCountUp reports whether any gap remains. UpdateUI
 * writes the displayed values to the labels.
 */
using System.Collections;

using UnityEngine;

namespace Seltalio.UI
{
public class QuickLootMaterialBarModule : QuickLootBaseBarModule
{
	[SerializeField]
	private int			AMOUNT_COUNTUP_PER_SECOND		= 20;

	[SerializeField]
	private Color		_labelNormalColor				= Color.white;
	[SerializeField]
	private Color		_labelHighlightColor			= Color.cyan;
	[SerializeField]
	private UILabel		_titaniteLabel					= null;
	[SerializeField]
	private UILabel		_dragonScaleLabel				= null;
	[SerializeField]
	private UILabel		_blackIronLabel					= null;
	[SerializeField]
	private UILabel		_hardCurrencyLabel				= null;
	[SerializeField]
	private UISprite	_titaniteIcon					= null;
	[SerializeField]
	private UISprite	_dragonScaleIcon				= null;
	[SerializeField]
	private UISprite	_blackIronIcon					= null;
	[SerializeField]
	private UISprite	_hardCurrencyIcon				= null;
	[SerializeField]
	private InventoryLayout	_inventoryLayout			= null;

	/// <summary>
	/// Displayed amounts shown by the labels; during a count-up they are below the targets.
	/// </summary>
	private int _titanite;
	private int _dragonscale;
	private int _blackiron;
	private int _hardcurrency;

	/// <summary>
	/// Amounts the count-up moves toward; CanCountUp is true while any displayed amount is below
	/// its target.
	/// </summary>
	private int _titaniteTarget;
	private int _dragonscaleTarget;
	private int _blackironTarget;
	private int _hardcurrencyTarget;

	public override void Init(object preparePayload)
	{
		base.Init(preparePayload);
	}

	/// <summary>
	/// Landing positions are icon bounds centres in this transform's space, moved to world space
	/// through this transform.
	/// </summary>
	public Vector3 titaniteLandingPos
	{
		get
		{
			var bounds = _titaniteIcon.CalculateBounds(transform);
			return transform.TransformPoint(bounds.center);
		}
	}

	public Vector3 dragonScaleLandingPos
	{
		get
		{
			var bounds = _dragonScaleIcon.CalculateBounds(transform);
			return transform.TransformPoint(bounds.center);
		}
	}

	public Vector3 blackIronLandingPos
	{
		get
		{
			var bounds = _blackIronIcon.CalculateBounds(transform);
			return transform.TransformPoint(bounds.center);
		}
	}

	public Vector3 hardCurrencyLandingPos
	{
		get
		{
			var bounds = _hardCurrencyIcon.CalculateBounds(transform);
			return transform.TransformPoint(bounds.center);
		}
	}
	

	

	/// <summary>
	/// By default only the target rises, so the label catches up through the count-up. With update
	/// true, the displayed value moves by the same amount at once and the labels refresh, so this
	/// amount is not animated. The other three Add methods work the same way.
	/// </summary>
	public void AddTitanite(int amount, bool update = false)
	{
		_titaniteTarget += amount;

		if (update)
		{
			_titanite += amount;
			UpdateUI();
		}
	}
	
	public void AddDragonScale(int amount, bool update = false)
	{
		_dragonscaleTarget += amount;

		if (update)
		{
			_dragonscale += amount;
			UpdateUI();
		}
	}
	
	public void AddBlackIron(int amount, bool update = false)
	{
		_blackironTarget += amount;

		if (update)
		{
			_blackiron += amount;
			UpdateUI();
		}
	}
	
	public void AddHC(int amount, bool update = false)
	{
		_hardcurrencyTarget += amount;

		if (update)
		{
			_hardcurrency += amount;
			UpdateUI();
		}
	}

	// Updates bar based on data.
	public override void UpdateFromHero()
	{
		// Displayed and target values get the same inventory totals, so CanCountUp returns false
		// afterwards and any pending count-up ends.
		_titanite = data.Hero.inventory.titanite;
		_dragonscale = data.Hero.inventory.dragonScales;
		_blackiron = data.Hero.inventory.blackIron;
		_hardcurrency = data.Hero.inventory.hardCurrency;

		_titaniteTarget = data.Hero.inventory.titanite;
		_dragonscaleTarget = data.Hero.inventory.dragonScales;
		_blackironTarget = data.Hero.inventory.blackIron;
		_hardcurrencyTarget = data.Hero.inventory.hardCurrency;

		UpdateUI();
	}

	protected override void UpdateUI()
	{
		_titaniteLabel.text = _titanite.ToString();
		_dragonScaleLabel.text = _dragonscale.ToString();
		_blackIronLabel.text = _blackiron.ToString();

		_hardCurrencyLabel.text = _hardcurrency.ToString();
	}

	protected override bool CanCountUp()
	{
		return _titanite < _titaniteTarget || _dragonscale < _dragonscaleTarget || _blackiron < _blackironTarget || _hardcurrency < _hardcurrencyTarget;
	}

	public override void Cancel()
	{
		// Syncing with the stored inventory before the base cancel makes the labels show final
		// totals rather than a partial count.
		UpdateFromHero();
		base.Cancel();
	}

	protected override void UpdateStats()
	{
		if (_titanite < _titaniteTarget)
		{
			// The step is the per-second rate times the frame time, rounded up, so it is at least
			// 1 per frame. At a rate of 20 and a 0.016 s frame, 0.32 rounds up to 1. The Min and
			// Clamp stop the value at the target: 98 with target 99 and step 2 gives 100, which is
			// clamped to 99. The other materials use the same steps.
			_titanite += Mathf.Min(_titaniteTarget, Mathf.CeilToInt(AMOUNT_COUNTUP_PER_SECOND * Time.deltaTime));
			_titanite = Mathf.Clamp(_titanite, 0, _titaniteTarget);

			// A highlighted label is still counting; within this class only AnimateIn sets the
			// colour back to normal.
			_titaniteLabel.color = _labelHighlightColor;
		}

		if (_dragonscale < _dragonscaleTarget)
		{
			_dragonscale += Mathf.Min(_dragonscaleTarget, Mathf.CeilToInt(AMOUNT_COUNTUP_PER_SECOND * Time.deltaTime));
			_dragonscale = Mathf.Clamp(_dragonscale, 0, _dragonscaleTarget);

			_dragonScaleLabel.color = _labelHighlightColor;
		}

		if (_blackiron < _blackironTarget)
		{
			_blackiron += Mathf.Min(_blackironTarget, Mathf.CeilToInt(AMOUNT_COUNTUP_PER_SECOND * Time.deltaTime));
			_blackiron = Mathf.Clamp(_blackiron, 0, _blackironTarget);

			_blackIronLabel.color = _labelHighlightColor;
		}

		if (_hardcurrency < _hardcurrencyTarget)
		{
			_hardcurrency += Mathf.Min(_hardcurrencyTarget, Mathf.CeilToInt(AMOUNT_COUNTUP_PER_SECOND * Time.deltaTime));
			_hardcurrency = Mathf.Clamp(_hardcurrency, 0, _hardcurrencyTarget);

			_hardCurrencyLabel.color = _labelHighlightColor;
		}
	}

	// Animates UI into view.
	protected override IEnumerator AnimateIn()
	{
		// Each time the bar appears, the labels start in the normal colour, which clears
		// highlights left from an earlier count-up.
		_titaniteLabel.color = _labelNormalColor;
		_dragonScaleLabel.color = _labelNormalColor;
		_blackIronLabel.color = _labelNormalColor;
		_hardCurrencyLabel.color = _labelNormalColor;

		_inventoryLayout.Align();

		// Notifications stay paused while the bar is shown; AnimateOut resumes them after
		// notificationResumeDelay.
		UIController.instance.PauseAllNotifications(0);
		_pausedNotifications = true;

		yield return StartCoroutine(base.AnimateIn());
	}

	// Animates UI out of view.
	protected override IEnumerator AnimateOut()
	{
		UIController.instance.ResumeAllNotifications(notificationResumeDelay);
		_pausedNotifications = false;

		yield return StartCoroutine(base.AnimateOut());
	}
}
}
