/*
 * Shows floating combat text on the HUD: damage numbers, parry messages, wrath-stage banners and
 * shard bonus lines. Start subscribes to combat start/end and to the wrath/shard events for the
 * whole object lifetime. CombatInit, when the feedback feature is unlocked, instantiates one
 * HUDText per anchor and subscribes the per-hit handlers. CombatEnd and OnDestroy remove those
 * handlers again. Every handler writes through HUDText.Add with a text, a colour, a float and an
 * int.
 */
using UnityEngine;


using JetBrains.Annotations;

using Seltalio;
using Seltalio.Common.Extensions;
using Seltalio.Common.Timer;
using Seltalio.Common.Utility;

using Seltalio.data;
using Seltalio.data.strings;

using Seltalio.UI;

public class HUDTextManager : MonoBehaviour
{
	/// <summary>
	/// Chooses how DamageReceived shows enemy hits: Numbers shows only the damage, CriticalText
	/// shows only the word "Critical" on critical hits, and TextAndNumbers shows the damage with "
	/// Critical" appended on critical hits.
	/// </summary>
	public enum ShowType
	{
		Numbers,
		CriticalText,
		TextAndNumbers,
	}

	const int CRITICAL_FONT_SIZE_CHANGE = 20;

	const string FEEDBACK_HUD_TEXT_FEATURE = "d0523184-54df-4564-9449-e91619e703f9";

	[SerializeField] GameObject _bigTextPrefab;
	HUDText _centerBigText;
	[SerializeField] Transform _centerBigTextTarget;

	HUDText _enemyDamage;
	[SerializeField] GameObject _enemyDamagePrefab;
	[SerializeField] Transform _enemyDamageTarget;

	HUDText _generalText;
	[SerializeField] GameObject _generalTextPrefab;
	[SerializeField] Transform _generalTextTarget;
	
	HUDText _heroDamage;
	[SerializeField] GameObject _heroDamagePrefab;
	[SerializeField] Transform _heroDamageTarget;
	
	HUDText _heroHeal;
	[SerializeField] GameObject _heroHealPrefab;
	[SerializeField] Transform _heroHealTarget;

	HUDText _shardBonusText;
	[SerializeField] GameObject _shardBonusTextPrefab;
	[SerializeField] Transform _shardBonusTextTarget;

	[SerializeField] Transform _wrathHitTextTarget;

	public ShowType enemyDamageType;
	
	Color _criticalColor = new Color32(255, 210, 0, 255);
	Color _highColor = new Color32(255, 20, 0, 255);
	Color _normalColor = new Color32(185, 30, 10, 255);
	
	[SerializeField] bool _showAnchorGizmos = true;
	
	/// <summary>
	/// Holds the id returned by the previous XP bonus Add call and is passed back into the next
	/// one, so successive XP bonus texts all refer to the same entry id.
	/// </summary>
	string _xpBonusHudId = string.Empty;
	
	[UsedImplicitly]
	void Start()
	{
		// Before the game controller is initialized nothing is subscribed; the removals in
		// OnDestroy then leave the events unchanged.
		if (!GameController.initialized)
		{
			return;
		}

		CombatManager.onCombatStart += CombatInit;
		CombatManager.onCombatEnd += CombatEnd;

		// These Start handlers use texts created in CombatInit, so they skip events that arrive
		// before the first unlocked combat.
		CombatManager.onWrathShardBonusXpChanged += ShardBonusXpChanged;
		CombatManager.onWrathShardBonusDamageChanged += ShardBonusDamageChanged;
		CombatManager.onWrathStageChange += WrathStageChanged;
	}

	void ShardBonusXpChanged(int xp)
	{
		if (_shardBonusText == null)
		{
			return;
		}

			_xpBonusHudId = _shardBonusText.Add(
				"[F5C84B]XP Bonus [ffdc91][size=1.2]" + xp, new Color32(255, 255, 255, 255), 0.5f, -10, _xpBonusHudId);
	}
		
	void ShardBonusDamageChanged(float dmg)
	{
		if (_shardBonusText == null)
		{
			return;
		}

			_shardBonusText.Add(
				"[F5C84B]DMG Bonus [ffdc91][size=1.2]" + dmg.RoundToInt(), new Color32(255, 255, 255, 255), 0.5f, -10);
	}

	void WrathStageChanged(WrathManager.WrathStage stage)
	{
		if (_centerBigText == null)
		{
			return;
		}

			string text = string.Empty;
			// Stages 1 to 4 pick the matching localized wrath string, and "!" is appended below,
			// e.g. WrathStage2 shows WrathHitText2 + "!". Any other stage leaves text empty.
			switch (stage)
			{
			case WrathManager.WrathStage.WrathStage0: break;


			case WrathManager.WrathStage.WrathStage1:
				text = Strings.UI.WrathHitText1;
				break;

			case WrathManager.WrathStage.WrathStage2:
				text = Strings.UI.WrathHitText2;
				break;

			case WrathManager.WrathStage.WrathStage3:
				text = Strings.UI.WrathHitText3;
				break;

			case WrathManager.WrathStage.WrathStage4:
				text = Strings.UI.WrathHitText4;
				break;
			}

			_centerBigText.Add(text + "!", new Color32(245, 200, 75, 255), 0.0f, -10);
	}

	[UsedImplicitly]
	void OnDestroy()
	{
		CombatManager.onCombatStart -= CombatInit;
		CombatManager.onCombatEnd -= CombatEnd;
		CombatManager.onWrathShardBonusXpChanged -= ShardBonusXpChanged;
		CombatManager.onWrathShardBonusDamageChanged -= ShardBonusDamageChanged;
		CombatManager.onWrathStageChange -= WrathStageChanged;
		// Removing a handler that was never added leaves a C# delegate unchanged, so this is
		// harmless when no combat was started.
		UnsubscribeCombatTexts();
	}

	void CombatInit()
	{
		// While the feature is locked, no texts are created and no per-hit handlers are
		// subscribed, so every HUDText field stays null.
		if (!FeatureUnlockSystem.IsGameFeatureUnlocked(FEEDBACK_HUD_TEXT_FEATURE))
		{
			return;
		}

		// Each prefab is added as a child of its anchor, and its HUDText is looked up anywhere
		// under the new object.
		GameObject textObject = NGUITools.AddChild(_enemyDamageTarget.gameObject, _enemyDamagePrefab);
		_enemyDamage = textObject.GetComponentInChildren<HUDText>();

		textObject = NGUITools.AddChild(_heroDamageTarget.gameObject, _heroDamagePrefab);
		_heroDamage = textObject.GetComponentInChildren<HUDText>();

		textObject = NGUITools.AddChild(_heroHealTarget.gameObject, _heroHealPrefab);
		_heroHeal = textObject.GetComponentInChildren<HUDText>();

		textObject = NGUITools.AddChild(_generalTextTarget.gameObject, _generalTextPrefab);
		_generalText = textObject.GetComponentInChildren<HUDText>();
		
		textObject = NGUITools.AddChild(_centerBigTextTarget.gameObject, _bigTextPrefab);
		_centerBigText = textObject.GetComponentInChildren<HUDText>();

		textObject = NGUITools.AddChild(_shardBonusTextTarget.gameObject, _shardBonusTextPrefab);
		_shardBonusText = textObject.GetComponentInChildren<HUDText>();
		
		// C# events keep duplicate subscriptions, so these must be removed in CombatEnd before the
		// next CombatInit adds them again; otherwise each hit would be shown twice.
		CombatManager.onHitEnemy += DamageReceived;
		CombatManager.onHitPlayer += HeroDamageReceived;
		CombatManager.onPlayerHealed += HeroHealingReceived;
		CombatManager.onPlayerParry += Parry;

		CombatManager.onWrathStart += Wrath;
		CombatManager.onWrathChargedUp += ShowWrathChargeUp;
	
		CombatManager.onParryEvaluation += EvaluateParry;
	
		// The onWrathChargedUp subscription only catches charge-ups raised from now on, so a meter
		// that is already full at combat start is announced here, one second later.
		if (CombatManager.GetCurrentWrathNormalized() >= 1.0f)
		{
			Timer.ExecuteWithDelay(1.0f, ShowWrathChargeUp);
		}
	}

	void CombatEnd()
	{
		// Uses the same unlock check as CombatInit, so it only touches texts that CombatInit
		// created.
		if (!FeatureUnlockSystem.IsGameFeatureUnlocked(FEEDBACK_HUD_TEXT_FEATURE))
		{
			return;
		}
		
		// Flags the enemy damage, hero damage and hero heal texts with destroyWhenFinished; the
		// general, big and shard bonus texts keep their flags.
		_enemyDamage.destroyWhenFinished = true;
		_heroDamage.destroyWhenFinished = true;
		_heroHeal.destroyWhenFinished = true;

		UnsubscribeCombatTexts();
	}

	void UnsubscribeCombatTexts()
	{
		CombatManager.onHitEnemy -= DamageReceived;
		CombatManager.onHitPlayer -= HeroDamageReceived;
		CombatManager.onPlayerHealed -= HeroHealingReceived;
		CombatManager.onPlayerParry -= Parry;

		CombatManager.onWrathStart -= Wrath;
		CombatManager.onWrathChargedUp -= ShowWrathChargeUp;
		
		CombatManager.onParryEvaluation -= EvaluateParry;
	}

	/// <summary>
	/// Creates a standalone general-style text under this object, shifted by the given local
	/// offsets; the HUDText must sit on the prefab root, because GetComponent is used here rather
	/// than GetComponentInChildren.
	/// </summary>
	public HUDText CreateHudText(float xOffset, float yOffset)
	{
		var newText = NGUITools.AddChild(gameObject, _generalTextPrefab).GetComponent<HUDText>();
		newText.gameObject.transform.localPosition += new Vector3(xOffset, yOffset);
		return newText;
	}

	public void EnemyDamageToggleRandom()
	{
		// Needs CombatInit to have run with the feature unlocked; before that _enemyDamage is
		// null.
		_enemyDamage.useRandom = !_enemyDamage.useRandom;
	}

	void DamageReceived(CombatManager.Hit hit)
	{
		bool hitWasCritcal = hit.strength == CombatManager.Hit.Strength.Critical;
		bool hitWasHigh = hit.strength == CombatManager.Hit.Strength.HighDamage;

		if (enemyDamageType == ShowType.CriticalText)
		{
			if (hitWasCritcal)
			{
				_enemyDamage.Add("Critical", Color.yellow, 0.2f, CRITICAL_FONT_SIZE_CHANGE);
			}
		}
		else
		{
			// Example: with TextAndNumbers and a critical hit of 42 damage, the text is "42
			// Critical" in the critical colour, with CRITICAL_FONT_SIZE_CHANGE as the last
			// argument. In Numbers mode the same hit shows "42". A HighDamage hit uses the high
			// colour and 0.
			_enemyDamage.Add(
				 (hit.damage + (((enemyDamageType == ShowType.TextAndNumbers)
						&& hitWasCritcal) ? " Critical" : "")),
				hitWasCritcal ? _criticalColor : hitWasHigh ? _highColor : _normalColor,
				0.2f,
				hitWasCritcal ? CRITICAL_FONT_SIZE_CHANGE : 0);
		}
	}

	void HeroDamageReceived(CombatManager.Hit hit)
	{
		_heroDamage.Add(hit.damage.ToString(), _normalColor, 0.0f, 0);
	}

	void HeroHealingReceived(float healing)
	{
	}

	void Parry(bool perfect)
	{
		if (perfect)
		{
			_generalText.Add("Perfect parry!", new Color32(245, 200, 75, 255), 0.0f, 0);
		}
	}

	void EvaluateParry(CombatManager.ParryEvaluation evaluation)
	{
		// When parry info display is enabled, the evaluation value is formatted into brackets,
		// e.g. "[Value]", and shown in yellow.
		if (UIInterface.DisplayParryInfoText)
		{
			_generalText.Add("[{0}]".Populate(evaluation), Color.yellow, 0.0f, 0);
		}
	}
	
	void ShowWrathChargeUp()
	{
		_centerBigText.Add("Wrath Ready", Color.cyan, 0.0f, 0);
	}
	
	void Wrath()
	{
	}

	[UsedImplicitly]
	void OnDrawGizmos()
	{
		// Draws coloured spheres at the text anchors in the scene view. Drawing stops early when
		// the center anchor is unassigned.
		if (_showAnchorGizmos)
		{
			if (_centerBigTextTarget == null)
			{
				return;
			}

			Gizmos.color = Color.grey;
			Gizmos.DrawSphere(_centerBigTextTarget.transform.position, 0.1f);
			Gizmos.DrawSphere(_generalTextTarget.transform.position, 0.1f);

			Gizmos.color = Color.green;
			Gizmos.DrawSphere(_heroHealTarget.transform.position, 0.1f);

			Gizmos.color = Color.yellow;
			Gizmos.DrawSphere(_wrathHitTextTarget.transform.position, 0.1f);

			Gizmos.color = Color.red;
			Gizmos.DrawSphere(_enemyDamageTarget.transform.position, 0.1f);

			Gizmos.color = Color.cyan;
			Gizmos.DrawSphere(_heroDamageTarget.transform.position, 0.1f);
		}
	}
}
