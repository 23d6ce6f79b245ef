/*
 * Animates one small loot icon. It pops in with a bounce and a flash at its start point, waits
 * until its owner sets inventoryReady, then flies to destination and shrinks away. Prepare builds
 * the module from a prefab chosen by reward type, fills the label and icon, and derives the flight
 * timing from the distance. Show then aligns the layout and starts the Animate coroutine. The four
 * events report each stage to the owner.
 */
using UnityEngine;
using UnityEngine.Serialization;
using System;
using System.Collections;

using Seltalio;

using Seltalio.Common.Extensions;

namespace Seltalio.UI
{
public class QuickLootModule : UIModule
{
	const float DEFAULT_START_DELAY = 0f;
	const float BOUNCE_DURATION = .75f;
	/// <summary>
	/// Flight speed in position units per second; the shrink covers the last SHRINK_START_DISTANCE
	/// units of the flight.
	/// </summary>
	const float MOVE_PIXELS_PER_SECOND = 300f;
	const float SHRINK_START_DISTANCE = 200f;

	[SerializeField]
	[FormerlySerializedAs("iconSprite")]
	private UISprite _iconSprite;
	[FormerlySerializedAs("amountLabel")]
	[SerializeField]
	private UILabel _amountLabel;
	[FormerlySerializedAs("flashTexture")]
	[SerializeField]
	private UITexture _flashTexture;
	[FormerlySerializedAs("horizontalLayout")]
	[SerializeField]
	private HorizontalLayout _horizontalLayout;
	[SerializeField]
	private float _flashBrightness = .5f;

	private float _startDelay;
	private float _moveDelay;
	private float _moveDistance;
	private float _moveDuration;
	private float _shrinkDelay;
	private float _shrinkDuration;
	private Vector3 _startPos = Vector3.zero;

	[NonSerialized]
	public bool		inventoryReady = false;
	[NonSerialized]
	public Vector3	destination = Vector3.zero;

	public event Action<QuickLootModule> OnBounceIn = null;
	public event Action<QuickLootModule> OnBeginMove = null;
	public event Action<QuickLootModule> OnBeginShrink = null;
	public event Action<QuickLootModule> OnFinish = null;

	public data.RewardType	itemType { get; private set; }
	public int				itemAmount { get; private set; }


	public override void Show(object preparePayload = null)
	{
		base.Show(preparePayload);
		if (_horizontalLayout)
			_horizontalLayout.Align(false);

		// Animate reads the start position and timings that Prepare fills, so Prepare must run
		// before Show.
		StartCoroutine(Animate());
	}


	private IEnumerator Animate()
	{
		// Hide object and move to start position.
		transform.localScale = Vector3.zero;
		transform.localPosition = _startPos;
		_flashTexture.alpha = 0f;
		yield return new WaitForSeconds(_startDelay);

		UIAudio.Play("UI_SmallLootShown");

		// Animate IN with bounce.
		TweenScale bounce = TweenScale.Begin(gameObject, BOUNCE_DURATION, Vector3.one);
		bounce.method = UITweener.Method.BounceIn;

		_flashTexture.gameObject.SetActive(true);
		_flashTexture.alpha = _flashBrightness;
		// The flash fades from _flashBrightness to zero over 1.5 times the bounce duration, so it
		// lasts longer than the bounce.
		TweenAlpha flash = TweenAlpha.Begin(_flashTexture.gameObject, BOUNCE_DURATION * 1.5f, 0f);
		flash.method = UITweener.Method.EaseInOut;
		flash.style = UITweener.Style.Once;
		flash.PlayForward();

		yield return new WaitForSeconds(BOUNCE_DURATION);

		OnBounceIn.SafeInvoke(this);

		while (!inventoryReady)
			yield return null;

		// Delay the animation a bit.
		yield return new WaitForSeconds(_moveDelay);

		// Animate MOVE.
		TweenPosition move = TweenPosition.Begin(gameObject, _moveDuration, destination);
		move.from = _startPos;
		move.method = UITweener.Method.EaseInOut;

		OnBeginMove.SafeInvoke(this);

		// The shrink starts during the move, after _shrinkDelay. Because _shrinkDuration is the
		// rest of the move time, both tweens end together.
		yield return new WaitForSeconds(_shrinkDelay);

		// Animate SHRINK.
		TweenScale shrink = TweenScale.Begin(gameObject, _shrinkDuration, Vector3.zero);
		shrink.from = Vector3.one;
		shrink.method = UITweener.Method.EaseOut;

		OnBeginShrink.SafeInvoke(this);

		UIAudio.Play("UI_SmallLootAdded");

		yield return new WaitForSeconds(_shrinkDuration);

		OnFinish.SafeInvoke(this);
	}


	public static QuickLootModule Prepare(
		GameObject parent,
		data.RewardType itemType,
		int itemAmount,
		Vector3 start,
		Vector3 end,
		float startDelay,
		float moveDelay = 0f
	)
	{
		QuickLootModule module;

		switch (itemType)
		{
		// Experience and health use their own prefabs and show the bare amount. Any other type
		// gets the default prefab and an x prefix, so 3 becomes x3.
		case data.RewardType.Experience:
			module = ModuleFactory.CreateModule<QuickLootModule>(parent, "QuickLootXPModule");
			module._amountLabel.text = "{0}".Populate(itemAmount);
			break;

		case data.RewardType.Health:
			module = ModuleFactory.CreateModule<QuickLootModule>(parent, "QuickLootHPModule");
			module._amountLabel.text = "{0}".Populate(itemAmount);
			break;

		default:
			module = ModuleFactory.CreateModule<QuickLootModule>(parent, string.Empty);
			module._amountLabel.text = "x{0}".Populate(itemAmount);
			break;
		}

		module.itemType = itemType;
		module.itemAmount = itemAmount;

		if (module._iconSprite)
		{
			Sprites.SelectSprite(module._iconSprite, data.Reward.GetQuickLootIcon(itemType));
		}
		module._startDelay = startDelay;
		module._moveDelay = moveDelay;
		module._startPos = start;
		module.destination = end;

		module._moveDistance = Vector3.Distance(module._startPos, module.destination);
		module._moveDuration = module._moveDistance / MOVE_PIXELS_PER_SECOND;
		// For a 500-unit flight, the move lasts 500/300 ≈ 1.67 s, the shrink waits (500−200)/300 =
		// 1 s, and it lasts the remaining 0.67 s. At 200 units or less there is no delay, and the
		// icon shrinks for the whole move.
		module._shrinkDelay = Mathf.Max((module._moveDistance - SHRINK_START_DISTANCE) / MOVE_PIXELS_PER_SECOND, 0f);
		module._shrinkDuration = module._moveDuration - module._shrinkDelay;

		return module;
	}
}
}
