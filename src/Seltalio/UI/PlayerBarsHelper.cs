/*
 * Drives the player's life bar, wrath bar, heal popup and low-life screen effect from Hero and
 * CombatManager state. The owner calls OnInit once, then OnShow and OnHide as the bars appear and
 * disappear, and OnUpdate every frame. OnShow subscribes to heal events and OnHide removes that
 * subscription. ReceiveLifeChange leaves an overlay or underlay layer at the bar's old fill, and
 * OnUpdate eases the main bar toward the true life ratio and fades those layers out. The wrath bar
 * eases toward its charge while charging or cooling down, with a spike marking its fill edge, and
 * shows the remaining duration while active.
 */
using System;
using Seltalio.Common.Extensions;
using Seltalio.data;
using UnityEngine;

namespace Seltalio.UI {

[Serializable]
public class PlayerBarsHelper {

	private const float HEALTH_FULL_CHANGE_DURATION = 1f;
	private const float HEALTH_OVERLAY_FADE_DURATION = .75f;
	private const float HEALTH_UNDERLAY_FADE_DURATION = .75f;
	private const float SPIKE_FADEOUT_DURATION = 2f;
	private const float SHOW_LOW_LIFE_AT_PERCENT = .25f;
	private const float WRATH_FULL_CHARGE_DURATION = 2f;

	public GameObject playerLifeBar;
	[SerializeField] private UISlider _playerLifeBar;
	[SerializeField] private UISlider _playerLifeBarUnderlay;
	[SerializeField] private UISlider _playerLifeBarOverlay;
	[SerializeField] private UILabel _playerLifeBarCountLabel;
	[SerializeField] private UIWidget _heal;
	[SerializeField] private UILabel _healLabel;
	[SerializeField] private HorizontalLayout _healLayout;
	private UIWidget _playerLifeOverlayWidget;

	public GameObject playerWrathBar;

	[SerializeField] private UISlider _wrathBar;
	[SerializeField] private UISprite _wrathBarSpike;

	[SerializeField, Header("Fullscreen effects")]
	private UITexture _lowLifeTexture;

	private TweenScale _lowLifeScale;

	/// <summary>
	/// Starting at -1 makes the first label update rebuild the text for any life at or above zero.
	/// </summary>
	private float _cachedCurrentLife = -1f;
	private float _cachedMaxLife = -1f;

	public void OnInit() {
		// The overlay stays invisible until a rise in life flashes it.
		_playerLifeOverlayWidget = _playerLifeBarOverlay.foregroundWidget;
		_playerLifeOverlayWidget.alpha = 0f;
		_lowLifeScale = _lowLifeTexture.GetComponent<TweenScale>();
	}

	public void OnShow() {
		// Passing instant snaps the bar to the current ratio instead of easing from its previous
		// value.
		ReceiveLifeChange(Hero.currentLife, true);


		_wrathBarSpike.alpha = 0f;
		_wrathBar.value = CombatManager.GetCurrentWrathNormalized();

		_heal.gameObject.SetActive(false);
		CombatManager.onPlayerHealed += HandlePlayerHealed;
	}

	public void OnHide() {
		CombatManager.onPlayerHealed -= HandlePlayerHealed;
	}

	public void OnUpdate() {
		AnimatePlayerLife();
		AnimateWrath();
	}

	public void ReceiveLifeChange(float playerLife, bool instant = false) {
		UpdatePlayerLifeCountLabel();

		// Life as a fraction of max, e.g. 30 of 120 gives 0.25.
		var delta = playerLife / Hero.maxLife;

		// A rise flashes the overlay, which then tracks the main bar as it fills. A drop or no
		// change leaves the underlay at the old fill, so the lost part stays visible while it
		// fades.
		if (delta > _playerLifeBar.value) {
			UpdateOverlay();
		}
		else {
			UpdateUnderlay();
		}

		if (instant) {
			_playerLifeBar.value = delta;
		}
	} 


	private void HandlePlayerHealed(float delta) {
		_heal.gameObject.SetActive(true);
		_heal.alpha = 1f;
		_healLabel.text = Mathf.RoundToInt(delta).ToString();
		_healLayout.Align(false);
		// The popup starts 90 units up at double scale and shrinks to normal over 0.25 s. After a
		// 1 s delay it slides to its origin and fades over 0.4 s, and is then deactivated.
		_healLayout.transform.localPosition = new Vector3(0f, 90f, 0f);

		var fade = TweenAlpha.Begin(_heal.gameObject, .4f, 0f);
		fade.delay = 1f;
		fade.method = UITweener.Method.EaseIn;
		fade.SetOnFinished(() => {
			_heal.gameObject.SetActive(false);
		});
		var moveUp = TweenPosition.Begin(_healLayout.gameObject, .4f, Vector3.zero);
		moveUp.delay = 1f;
		moveUp.method = UITweener.Method.EaseIn;
		_healLayout.transform.localScale = new Vector3(2f, 2f, 2f);
		var scaleDown = TweenScale.Begin(_healLayout.gameObject, .25f, Vector3.one);
		scaleDown.method = UITweener.Method.EaseOut;
	}

	private void UpdatePlayerLifeCountLabel() {
		var currentLife = Hero.currentLife;
		var maxLife = Hero.maxLife;
		// The text is rebuilt only when life or max moves by more than 0.1, not on every frame.
		if (Math.Abs(currentLife - _cachedCurrentLife) > .1f || Math.Abs(maxLife - _cachedMaxLife) > .1f) {
			_cachedCurrentLife = currentLife;
			_cachedMaxLife = maxLife;
			// The brighter colour marks life above max, or a max raised by a shard bonus.
			var currentLifeColor = currentLife > Hero.maxLife ? "[41f000]" : "[96ffb4]";
			var maxLifeColor = Hero.shardManager.healthBonus > 0 ? "[41f000]" : "[96ffb4]";
			// Life between 0 and 1 shows as 1, so a living hero never reads 0.
			if (currentLife < 1) {
				currentLife = currentLife <= 0 ? 0 : 1;
			}
			_playerLifeBarCountLabel.text = "{0}{1}[-][96ffb4] / [-]{2}{3}".Populate(currentLifeColor,
					currentLife.Round(), maxLifeColor, maxLife.Round());
		}
	}
	
	private void UpdateOverlay() {
		_playerLifeBarOverlay.alpha = 1f;
		_playerLifeBarOverlay.value = _playerLifeBar.value;
	}
	private void UpdateUnderlay() {
		_playerLifeBarUnderlay.alpha = 1f;
		_playerLifeBarUnderlay.value = _playerLifeBar.value;
	}

	private void AnimatePlayerLife() {
		var delta = Hero.currentLife / Hero.maxLife;

		// The bar moves at most one full bar per second, so a drop from 1.0 to 0.5 takes half a
		// second.
		_playerLifeBar.value = Mathf.MoveTowards(_playerLifeBar.value, delta, Time.deltaTime / HEALTH_FULL_CHANGE_DURATION);

		_playerLifeBarOverlay.value = _playerLifeBar.value;
		_playerLifeBarOverlay.alpha = Mathf.MoveTowards(_playerLifeBarOverlay.alpha, 0f, Time.deltaTime / HEALTH_OVERLAY_FADE_DURATION);
		_playerLifeBarUnderlay.alpha = Mathf.MoveTowards(_playerLifeBarUnderlay.alpha, 0f, Time.deltaTime / HEALTH_UNDERLAY_FADE_DURATION);

		UpdatePlayerLifeCountLabel();

		// Below a quarter of max life, the fullscreen texture and its scale tween are enabled.
		var showLowLife = delta < SHOW_LOW_LIFE_AT_PERCENT;
		_lowLifeTexture.enabled = showLowLife;

		if (_lowLifeScale != null)
		{
			_lowLifeScale.enabled = showLowLife;			
		}
	}

	private void AnimateWrath() {
		switch (CombatManager.wrathState) {
			case WrathManager.WrathState.Charging:
			case WrathManager.WrathState.Cooldown:
				var currentWrathNormalized = CombatManager.GetCurrentWrathNormalized();
				// A gap within 0.01 counts as settled, and the spike then fades out.
				if (Math.Abs(_wrathBar.value - currentWrathNormalized) > .01f) {
					_wrathBarSpike.alpha = 1f;
					
					// The bar moves half a bar per second, so an empty-to-full charge takes 2 s.
					_wrathBar.value = Mathf.MoveTowards(_wrathBar.value, currentWrathNormalized, Time.deltaTime / WRATH_FULL_CHARGE_DURATION);
					
					UpdateSpikePos(_wrathBarSpike, _wrathBar.foregroundWidget as UISprite, true);
				}
				else {
					_wrathBarSpike.alpha = Mathf.MoveTowards(_wrathBarSpike.alpha, 0, Time.deltaTime / WRATH_FULL_CHARGE_DURATION);
				}
				break;
			case WrathManager.WrathState.Active:
				_wrathBarSpike.alpha = 0f;
				// While active, the bar shows the remaining duration directly, with no easing.
				_wrathBar.value = CombatManager.normalizedRemainingWrathDuration;
				break;
		}
	}

	/// <summary>
	/// The spike's x is set from the container's bounds width times fillAmount, measured from the
	/// left edge, or from the right edge when leftAligned is false. For example, bounds from -100
	/// to 100 with fill 0.3 give x = -40.
	/// </summary>
	private void UpdateSpikePos(UISprite spike, UISprite container, bool leftAligned) {
		var bounds = container.CalculateBounds(container.transform);

		var pointZero_Left = leftAligned ? bounds.min.x : bounds.max.x;
		var distance = bounds.extents.x * 2f * (leftAligned ? 1 : -1);

		var pointAvg = pointZero_Left + distance * container.fillAmount;

		var localPos = spike.transform.localPosition;
		localPos.x = pointAvg;

		spike.transform.localPosition = localPos;
	}
}
}
