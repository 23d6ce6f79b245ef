/*
 * Tracks combat-stat quest objectives and picks its behaviour from the first configured event
 * args. Damage and WrathXp objectives add up the amount carried by each matching event in
 * HandleSuccessfulMatch and measure progress against the configured amount. Block, Wrath and Kill
 * objectives fall through to the base class, which counts one per matching event.
 * IsObjectiveAvailable makes the objective depend on feature unlocks chosen by the action, the
 * required shard kind and wrath mode.
 */
using System;
using Seltalio.data;
using Seltalio.Common;
using Seltalio.Common.Extensions;

[Serializable]
public class CombatStatObjective : QuestObjective<CombatStatQuestEventArgs>
{
	/// <summary>
	/// Combat stats are not tied to a place or tribe, so location is anywhere and tribe is None.
	/// </summary>
	public override Location location { get { return Location.anywhere; } }

	public override bool isLocationDependent
	{
		get { return false; }
	}

	public override EnemyData.Tribe tribe { get { return EnemyData.Tribe.None; } }

	public override bool queuedLoot
	{
		get { return false; }
	}

	/// <summary>
	/// For Damage and WrathXp the target is the configured amount cut toward zero by the int cast,
	/// so 250.7 gives 250; other actions keep the base target.
	/// </summary>
	public override int targetCount
	{
		get
		{
			CombatStatQuestEventArgs configQuestEvent = (CombatStatQuestEventArgs) _questEventArgs[0];
			if (configQuestEvent.combatStatQuestEventAction == CombatStatQuestEventArgs.CombatStatQuestEventAction.Damage || configQuestEvent.combatStatQuestEventAction == CombatStatQuestEventArgs.CombatStatQuestEventAction.WrathXp)
				return (int) configQuestEvent.amount;
			return base.targetCount;
		}
	}

	/// <summary>
	/// For Damage and WrathXp this reports the accumulated amount against the rounded configured
	/// amount, so 499.6 reports a total of 500; other actions defer to base.
	/// </summary>
	public override int GetProgress(out int total)
	{
		CombatStatQuestEventArgs configQuestEvent = (CombatStatQuestEventArgs) _questEventArgs[0];
		if (configQuestEvent.combatStatQuestEventAction == CombatStatQuestEventArgs.CombatStatQuestEventAction.Damage || configQuestEvent.combatStatQuestEventAction == CombatStatQuestEventArgs.CombatStatQuestEventAction.WrathXp)
		{
			total = configQuestEvent.amount.RoundToInt();
			return currentTargetCount;
		}
		return base.GetProgress(out total);
	}

	/// <summary>
	/// The config comes from the working event args, and events are matched by field rather than by
	/// equality. A Damage objective accepts any Damage event whose actionType equals the configured
	/// one, or every Damage event when it is configured as DAMAGE_ANY. A WrathXp objective needs an
	/// exact actionType.
	/// </summary>
	protected override void OnQuestEventFired(QuestEventArgs questEventArg)
	{
		CombatStatQuestEventArgs configQuestEvent = (CombatStatQuestEventArgs) _workingEventArgs[0];
		if (configQuestEvent.combatStatQuestEventAction == CombatStatQuestEventArgs.CombatStatQuestEventAction.Damage)
		{
			CombatStatQuestEventArgs combatStatQuestEventArgs = questEventArg as CombatStatQuestEventArgs;
			if (combatStatQuestEventArgs != null)
			{
				if (combatStatQuestEventArgs.combatStatQuestEventAction == CombatStatQuestEventArgs.CombatStatQuestEventAction.Damage)
				{
					if (combatStatQuestEventArgs.actionType == configQuestEvent.actionType || configQuestEvent.actionType == CombatStatQuestEventArgs.DAMAGE_ANY)
					{
						HandleSuccessfulMatch(combatStatQuestEventArgs, configQuestEvent);
					}
				}
			}
		}
		else if (configQuestEvent.combatStatQuestEventAction == CombatStatQuestEventArgs.CombatStatQuestEventAction.WrathXp )
		{
			CombatStatQuestEventArgs combatStatQuestEventArgs = questEventArg as CombatStatQuestEventArgs;
			if (combatStatQuestEventArgs != null && combatStatQuestEventArgs.combatStatQuestEventAction == CombatStatQuestEventArgs.CombatStatQuestEventAction.WrathXp)
			{
				// Count progress towards wrathxp with correct actiontype. Never with any
				if (combatStatQuestEventArgs.actionType == configQuestEvent.actionType)
					HandleSuccessfulMatch (combatStatQuestEventArgs, configQuestEvent);
			}
		}
		else
		{
			// Block, Wrath and Kill use the base equality match and count one per event.
			base.OnQuestEventFired(questEventArg);
		}
	}

	/// <summary>
	/// Adds the rounded event amount to the running count and completes once the count reaches the
	/// configured amount. With amount 500, events of 120.4, 300.6 and 80 add 120, 301 and 80 for a
	/// total of 501, so the third event completes it. When enabled, a notification is shown on
	/// every match, but progress is announced only for matches that do not complete.
	/// </summary>
	private void HandleSuccessfulMatch(CombatStatQuestEventArgs combatStatQuestEventArgs, CombatStatQuestEventArgs configQuestEventArgs)
	{
		currentTargetCount += combatStatQuestEventArgs.amount.RoundToInt();

		if (currentTargetCount >= configQuestEventArgs.amount)
		{
			if (showNotification)
			{
				ShowNotification();
			}
			MarkCompleted(true);
		} else
		{
			if (showNotification)
			{
				ShowNotification();
			}
			if (announceProgress)
			{
				AnnounceProgress();
			}
		}
	}

	/// <summary>
	/// Starts false, so a null config makes the objective unavailable; the result is also combined
	/// with the base check.
	/// </summary>
	public override bool IsObjectiveAvailable()
	{
		bool isGameFeatureAvailable = false;
		
		CombatStatQuestEventArgs configQuestEvent = (CombatStatQuestEventArgs) _questEventArgs[0];
		if (configQuestEvent != null)
		{
			switch (configQuestEvent.combatStatQuestEventAction)
			{
				case CombatStatQuestEventArgs.CombatStatQuestEventAction.Damage:
					// Damage from the chaos shard bonus needs that shard's unlock; every other
					// damage type is available.
					if (configQuestEvent.actionType == CombatStatQuestEventArgs.DAMAGE_BONUS_CHAOSSHARD)
					{
						if (FeatureUnlockSystem.IsGameFeatureUnlocked("27362cd5-4638-4715-b4ec-adc25b81011e"))
						{
							// Chaos shard
							isGameFeatureAvailable = true;
						}
					}
					else
					{
						isGameFeatureAvailable = true;
					}
					break;
				case CombatStatQuestEventArgs.CombatStatQuestEventAction.Block:
					isGameFeatureAvailable = true;
					break;
				case CombatStatQuestEventArgs.CombatStatQuestEventAction.Wrath:
					isGameFeatureAvailable = FeatureUnlockSystem.IsGameFeatureUnlocked("9c369787-49dc-4ea9-91e8-625a5cab71fd"); // Wrath
					break;
				case CombatStatQuestEventArgs.CombatStatQuestEventAction.Kill:
					// Both flags start true, so each requirement restricts only when the config
					// asks for it: a shard check only when shouldHaveShard is set, a wrath check
					// only when inWrathMode is set.
					bool shardFeatureOk = true;
					bool wrathFeatureOk = true;
					if (configQuestEvent.shouldHaveShard)
					{
						bool hasShardFeatures = false;
						switch (configQuestEvent.equippedShardKind)
						{
							case Shard.Kind.Life:
								if (FeatureUnlockSystem.IsGameFeatureUnlocked("a1980405-4137-4fe6-8cfd-45dce117ce2e")) // Shard of Life
									hasShardFeatures = true;
								break;
							case Shard.Kind.Might:
								if (FeatureUnlockSystem.IsGameFeatureUnlocked("572955b7-4136-42dd-9f36-28afc2add228")) // Shard of Might
									hasShardFeatures = true;
								break;
							case Shard.Kind.Stamina:
								if (FeatureUnlockSystem.IsGameFeatureUnlocked("1281dfc7-fa47-4db2-b9e5-f899b8cae0ec")) // Shard of Stamina
									hasShardFeatures = true;
								break;
							case Shard.Kind.Rage:
								if (FeatureUnlockSystem.IsGameFeatureUnlocked("f8275916-c796-4b0d-92a2-f762bea414a3")) // Shard of Rage
									hasShardFeatures = true;
								break;
							case Shard.Kind.Wisdom:
								if (FeatureUnlockSystem.IsGameFeatureUnlocked("d162bf90-9268-472d-8b27-054f6685da26")) // Shard of Wisdom
									hasShardFeatures = true;
								break;
							case Shard.Kind.Chaos:
								if (FeatureUnlockSystem.IsGameFeatureUnlocked("27362cd5-4638-4715-b4ec-adc25b81011e")) // Shard of Chaos
									hasShardFeatures = true;
								break;
							case Shard.Kind.Any:
								// If the objective doesn't care about any shard: check that the player has at least one.
								if (FeatureUnlockSystem.IsGameFeatureUnlocked("a1980405-4137-4fe6-8cfd-45dce117ce2e") // Shard of Life
								 || FeatureUnlockSystem.IsGameFeatureUnlocked("572955b7-4136-42dd-9f36-28afc2add228") // Shard of Might
								 || FeatureUnlockSystem.IsGameFeatureUnlocked("1281dfc7-fa47-4db2-b9e5-f899b8cae0ec") // Shard of Stamina
								 || FeatureUnlockSystem.IsGameFeatureUnlocked("f8275916-c796-4b0d-92a2-f762bea414a3") // Shard of Rage
								 || FeatureUnlockSystem.IsGameFeatureUnlocked("d162bf90-9268-472d-8b27-054f6685da26") // Shard of Wisdom
								 || FeatureUnlockSystem.IsGameFeatureUnlocked("27362cd5-4638-4715-b4ec-adc25b81011e")) // Shard of Chaos
									hasShardFeatures = true;
								break;
							// Shard kinds not listed here impose no unlock requirement.
							default:
								hasShardFeatures = true;
								break;
						}
						if (!hasShardFeatures)
							shardFeatureOk = false;
					}

					if (configQuestEvent.inWrathMode)
					{
						wrathFeatureOk = FeatureUnlockSystem.IsGameFeatureUnlocked("9c369787-49dc-4ea9-91e8-625a5cab71fd"); // Wrath
					}

					isGameFeatureAvailable = shardFeatureOk && wrathFeatureOk;
					break;
				case CombatStatQuestEventArgs.CombatStatQuestEventAction.WrathXp:
					// It must have Wrath and Wisdom Features
					isGameFeatureAvailable = FeatureUnlockSystem.IsGameFeatureUnlocked("9c369787-49dc-4ea9-91e8-625a5cab71fd") && FeatureUnlockSystem.IsGameFeatureUnlocked("d162bf90-9268-472d-8b27-054f6685da26") ;
					break;
				// An action value outside the listed cases throws instead of returning
				// unavailable.
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		return base.IsObjectiveAvailable() && isGameFeatureAvailable;
	}
}
