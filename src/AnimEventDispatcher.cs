/*
 * Turns animation-event names into game actions. Events are forwarded to the current CombatAction
 * instance, effects and sounds are played, the hero's sword is moved, and an enemy kickback or a
 * nemesis rift spawn is run. HandleFunctionCall matches the name exactly and reports whether any
 * handler ran. Several handlers share global state: CombatAction.GetInstance() with its
 * _CurOpponent, and Seltalio.data.Hero and CombatManager. A kickback either hands the next
 * attack's timing straight to the opponent, or crossfades the opponent to idle and starts a
 * coroutine that advances its state later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using NodeSys;

//=============================================================================
// AnimEventDispatcher
//-----------------------------------------------------------------------------
public class AnimEventDispatcher : BaseAction
{
	/// <summary>
	/// Each name is compared with ordinal, case-sensitive equality, so "onHitGroundCave" and
	/// "OnHitGroundCave" are different events. extraValue is used only by EnemyKickbackDone and is
	/// ignored by every other branch.
	/// </summary>
	public bool HandleFunctionCall(string aFunctionCall, object extraValue = null)
	{
		if (aFunctionCall == "OnHit")
		{
			OnHit();
		}
		else if (aFunctionCall == "OnParryStart")
		{
			OnParryStart();
		}
		else if (aFunctionCall == "OnParryEnd")
		{
			OnParryEnd();
		}
		else if (aFunctionCall == "OnShowSliceEffect")
		{
			OnShowSliceEffect();
		}
		else if (aFunctionCall == "OnAnimationEnd")
		{
			OnAnimationEnd();
		}
		else if (aFunctionCall == "OnEnemyNextState")
		{
			OnEnemyNextState();
		}
		else if (aFunctionCall == "PlayDemonRoar")
		{
			PlayDemonRoar();
		}
		else if (aFunctionCall == "PlayDemonTakeOff")
		{
			PlayDemonTakeOff();
		}
		else if (aFunctionCall == "PlayBlockerSpecialHit")
		{
			PlayBlockerSpecialHit();
		}
		else if (aFunctionCall == "PlayBlockerMagicSpecialHit")
		{
			PlayBlockerMagicSpecialHit();
		}
		else if (aFunctionCall == "PlayBlockerMagicSpecialCharge")
		{
			PlayBlockerMagicSpecialCharge();
		}
		else if (aFunctionCall == "PlayDemonLand")
		{
			PlayDemonLand();
		}
		else if (aFunctionCall == "OnSlowMotionStart")
		{
			OnSlowMotionStart();
		}
		else if (aFunctionCall == "OnSlowMotionEnd")
		{
			OnSlowMotionEnd();
		}
		else if (aFunctionCall == "OnStepLeft")
		{
			OnStepLeft();
		}
		else if (aFunctionCall == "ShatterTargetUrn")
		{
			ShatterTargetUrn();
		}
		else if (aFunctionCall == "OnStepRight")
		{
			OnStepRight();
		}
		else if (aFunctionCall == "onShowAngelSpecialSliceTrail")
		{
			onShowAngelSpecialSliceTrail();
		}
		else if (aFunctionCall == "onHitGroundCave")
		{
			onHitGroundCave();
		}
		else if (aFunctionCall == "onHitGroundSnow")
		{
			onHitGroundSnow();
		}
		else if (aFunctionCall == "onShowBrokenGlass")
		{
			onShowBrokenGlass();
		}
		else if (aFunctionCall == "OnCameraBigShakeTrigger")
		{
			OnCameraBigShakeTrigger();
		}
		else if (aFunctionCall == "OnCameraSmalShakeTrigger")
		{
			OnCameraSmalShakeTrigger();
		}
		else if (aFunctionCall == "OnWingsIdleFrameJumpBack")
		{
			OnWingsIdleFrameJumpBack();
		}
		else if (aFunctionCall == "EnemyKickbackDone")
		{
			EnemyKickbackDone(extraValue);	
		}
		else if (aFunctionCall == "ShowCombatUI")
		{
			ShowCombatUI();		
		}
		else if (aFunctionCall == "SwitchSwordToBeOnBack")
		{
			SwitchSwordToBeOnBack();		
		}
		else if (aFunctionCall == "SwitchSwordToBeOnHand")
		{
			SwitchSwordToBeOnHand();		
		}
		else if (aFunctionCall == "SpawnRiftInNemesisCombat")
		{
			SpawnRiftInNemesisCombat();
		}
		else if (aFunctionCall == "SetNemesisCamera")
		{
			SetNemesisCamera();
		}
		else
		{
			// Reached only when no name matched, so no handler has run.
			return false;
		}

		return true;
	}

	private void OnParryStart()
	{
		// Nothing is forwarded when no CombatAction instance exists; the same test is written
		// twice in the condition.
		if((CombatAction.GetInstance() != null) && (CombatAction.GetInstance() != null))
		{
			CombatAction.GetInstance().OnParryStart(gameObject);
		}
	}

	private void OnParryEnd()
	{
		if((CombatAction.GetInstance() != null) && (CombatAction.GetInstance() != null))
		{
			CombatAction.GetInstance().OnParryEnd(gameObject);
		}
	}

	public void OnHit()
	{
		if((CombatAction.GetInstance() != null) && (CombatAction.GetInstance() != null))
		{
			CombatAction.GetInstance().OnHit(gameObject);
		}
	}

	public void OnShowSliceEffect()
	{
		if((CombatAction.GetInstance() != null) && (CombatAction.GetInstance() != null))
		{
			CombatAction.GetInstance().OnShowSliceEffect(gameObject, false);
		}
	}

	private void OnAnimationEnd()
	{
		// Unlike the hit and parry handlers, this one has no null test, so a CombatAction instance
		// must exist when this event fires.
		CombatAction.GetInstance().OnAnimationEnd(gameObject);
	}

	private void OnEnemyNextState()
	{
		if (CombatAction.GetInstance() == null)
		{
			return;
		}
		
		if (CombatAction.GetInstance()._CurOpponent == null)
		{
			return;
		}
		
		// The event only advances the opponent when it was raised by the opponent's own
		// GameObject; events from any other animated object are ignored.
		if (gameObject != CombatAction.GetInstance()._CurOpponent.GetGameObject())
		{
			return;	
		}

		// The cast requires the current opponent to be a BlockerOpponent and throws
		// InvalidCastException for any other type.
		AnimNode idleNode = ((BlockerOpponent)CombatAction.GetInstance()._CurOpponent).CombatSequenceNodePack.GetNodeForBaseAction(BaseAction.ActionType.IdleAgressiveAnim);
		// With no current event or anim node, the opponent always advances. Otherwise it advances
		// only when the aggressive idle clip is not playing and the node does not ask to go into
		// idle.
		if (CombatAction.GetInstance()._CurOpponent.GetCurrentEvent() == null || CombatAction.GetInstance()._CurOpponent.GetCurrentEvent().GetAnimNode() == null)
		{
			CombatAction.GetInstance()._CurOpponent.SetNextState();
		}
		else if (!CombatAction.GetInstance()._CurOpponent.lzAnim.IsPlaying(idleNode.AttackClip.itemName) && !CombatAction.GetInstance()._CurOpponent.GetCurrentEvent().GetAnimNode().ShouldGoIntoIdle())
		{
			CombatAction.GetInstance()._CurOpponent.SetNextState();	
		}
	}

	private void PlayDemonRoar()
	{
		// Each Play* handler plays its effect at the world origin with 0 as the last argument, so
		// nothing depends on this object's position.
		Singleton<EffectManager>.GetInstance.PlayEffect(EffectEnum.DemonRoar, new Vector3(0, 0, 0), 0);
	}

	private void PlayDemonTakeOff()
	{
		Singleton<EffectManager>.GetInstance.PlayEffect(EffectEnum.DemonTakeOff, new Vector3(0, 0, 0), 0);
	}

	private void PlayBlockerSpecialHit()
	{
		Singleton<EffectManager>.GetInstance.PlayEffect(EffectEnum.BlockerSpecialHit, new Vector3(0, 0, 0), 0);
	}

	private void PlayBlockerMagicSpecialHit()
	{
		Singleton<EffectManager>.GetInstance.PlayEffect(EffectEnum.BlockerMagicSpecialHit, new Vector3(0, 0, 0), 0);
	}

	private void PlayBlockerMagicSpecialCharge()
	{
		Singleton<EffectManager>.GetInstance.PlayEffect(EffectEnum.BlockerMagicSpecialCharge, new Vector3(0, 0, 0), 0);
	}

	private void PlayDemonLand()
	{
		Singleton<EffectManager>.GetInstance.PlayEffect(EffectEnum.DemonLand, new Vector3(0, 0, 0), 0);
	}

	private void OnSlowMotionStart()
	{
		string animation = Singleton<DorteVan.Utility.OftenUsedObjectsCache>.GetInstance.GetPlayingAnimation(gameObject);
		// 0.05 runs the currently playing clip at one twentieth of normal speed until
		// OnSlowMotionEnd sets it back to 1.
		gameObject.GetComponent<Animation>()[animation].speed = 0.05f;
	}

	private void OnSlowMotionEnd()
	{
		string animation = Singleton<DorteVan.Utility.OftenUsedObjectsCache>.GetInstance.GetPlayingAnimation(gameObject);
		gameObject.GetComponent<Animation>()[animation].speed = 1;
	}

	private void OnStepLeft()
	{
		// The hero's "LeftFoot" bone is looked up, and the footstep effect plays only when both
		// the bone and a physic material under it are found.
		GameObject bone = Seltalio.data.Hero.boneList.GetBone(Seltalio.data.Hero.ingameModel, "LeftFoot");
		if (bone != null)
		{
			Transform boneTransform = bone.transform;
			PhysicMaterial physicMaterial = PhysicsTools.GetPhysicMaterial(boneTransform, new Vector3(0, 0.4f, 0), Vector3.down, 0.9f);

			if (physicMaterial != null)
			{
				Singleton<EffectManager>.GetInstance.PhysicsMaterialEffect(physicMaterial, boneTransform, false);
			}
		}
	}
	
	private void ShatterTargetUrn()
	{
		Singleton<SoundManager>.GetInstance.Play(SoundType.SHATTER_URN, false, false);

		GameInterface.ShatterTargetUrn();
	}

	private void OnStepRight()
	{
		GameObject bone = Seltalio.data.Hero.boneList.GetBone(Seltalio.data.Hero.ingameModel, "RightFoot");
		if (bone != null)
		{
			Transform boneTransform = bone.transform;
			PhysicMaterial physicMaterial = PhysicsTools.GetPhysicMaterial(boneTransform, new Vector3(0, 0.4f, 0), Vector3.down, 0.9f);

			if (physicMaterial != null)
			{
				Singleton<EffectManager>.GetInstance.PhysicsMaterialEffect(physicMaterial, boneTransform, false);
			}
		}
	}

	private void onShowAngelSpecialSliceTrail()
	{
		// Transform.FindChild returns null for a missing child, so a renamed "Joint_Sword" or
		// trail child makes this chain throw NullReferenceException.
		Seltalio.data.Hero.ingameModel.transform.FindChild("Joint_Sword").FindChild("WeaponTrailFireOneshot").GetComponent<ParticleSystem>().Play();
	}

	private void onHitGroundCave()
	{
		Seltalio.data.Hero.ingameModel.transform.FindChild("Joint_Sword").FindChild("Hero Combo GroundHit (Cave)").GetComponent<ParticleSystem>().Play();
	}

	private void onHitGroundSnow()
	{
		Seltalio.data.Hero.ingameModel.transform.FindChild("Joint_Sword").FindChild("Hero Combo GroundHit (Snow)").GetComponent<ParticleSystem>().Play();
	}

	/// <summary>
	/// The four handlers that follow are empty, so their event names are accepted, return true and
	/// do nothing.
	/// </summary>
	private void onShowBrokenGlass()
	{
	}

	private void OnCameraBigShakeTrigger()
	{
	}

	private void OnCameraSmalShakeTrigger()
	{
	}

	private void OnWingsIdleFrameJumpBack()
	{
	}

	public void EnemyKickbackDone(object aObject)
	{
		// The list is expected to hold [0] the destination AnimNode, [1] an int frame count, [2]
		// and [3] floats, and [4] an int of extra frames. Unboxing needs exactly int or float, so
		// any other numeric type throws.
		List<object> kickbackArgs = (List<object>)aObject;
		string destinationClip = ((AnimNode)kickbackArgs[0]).AttackClip.itemName;

		// When no combat instance exists, this object's own LazyAnimationList is driven directly
		// and index 4 is never read.
		if (CombatAction.GetInstance() == null)
		{
			LazyAnimationList lazyAnims = gameObject.GetComponent<LazyAnimationList>();
			// 0.041666668 is 1/24, which turns a frame count into seconds at 24 fps; for example,
			// 12 frames start the clip at 0.5 s.
			lazyAnims[destinationClip].time = (0.041666668f * (int)kickbackArgs[1]);
			lazyAnims.CrossFade(destinationClip, 0.3f, false);
			lazyAnims.SlowDownAnimationForTime(destinationClip, 0.1f, (float)kickbackArgs[2], (float)kickbackArgs[3]);
		}
		else
		{
			int extraFrames = (int)kickbackArgs[4];
			// With extra frames the opponent holds its aggressive idle first. For example, 6
			// frames wait 6 × 1/24 = 0.25 s before WaitAndSetNewState runs.
			if (extraFrames > 0)
			{
				AnimNode idleNode = ((BlockerOpponent)CombatAction.GetInstance()._CurOpponent).CombatSequenceNodePack.GetNodeForBaseAction(BaseAction.ActionType.IdleAgressiveAnim);
				CombatAction.GetInstance()._CurOpponent.lzAnim.CrossFade(idleNode.AttackClip.itemName, idleNode.KeyFrameEvents, 0.3f, false);
				
				float waitTime = extraFrames * 0.041666668f;
				StartCoroutine(WaitAndSetNewState(waitTime));
			}
			else
			{
				// With no extra frames the opponent advances at once and receives the blend time
				// in seconds (frames × 1/24) along with the two slowdown floats.
				CombatAction.GetInstance()._CurOpponent.SetNextState();
				CombatAction.GetInstance()._CurOpponent.TimeToBlendIntoNextAttack = (0.041666668f * (int)kickbackArgs[1]);
				CombatAction.GetInstance()._CurOpponent.TimeToSlowDownNextAttack  = (float)kickbackArgs[2];
				CombatAction.GetInstance()._CurOpponent.TimeToOffsetSlowdownCurve = (float)kickbackArgs[3];
			}
		}
	}

	private IEnumerator WaitAndSetNewState(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);

		AnimNode idleNode = ((BlockerOpponent)CombatAction.GetInstance()._CurOpponent).CombatSequenceNodePack.GetNodeForBaseAction(BaseAction.ActionType.IdleAgressiveAnim);
    
		// The state is advanced only if the idle clip is still playing after the wait, so an
		// animation that took over during the wait is left alone.
		if (((BlockerOpponent)CombatAction.GetInstance()._CurOpponent).lzAnim.IsPlaying(idleNode.AttackClip.itemName))
		{
        	CombatAction.GetInstance()._CurOpponent.SetNextState();
    	}
	}
	
	private void ShowCombatUI()
	{
		UIInterface.ShowCombatUI();
	}

	private void SwitchSwordToBeOnBack()
	{
		Seltalio.data.Hero.ingameController.SetSwordPositionHand(false);
	}

	private void SwitchSwordToBeOnHand()
	{
		Seltalio.data.Hero.ingameController.SetSwordPositionHand(true);
	}

	private void SpawnRiftInNemesisCombat()
	{
		// The nemesis object and the current enemy life are stored before ForceEndCombatRiftSpawn
		// ends the combat at the bottom of this method.
		GameInterface.CurrentNemesisGO				= CombatAction.GetInstance()._CurOpponent.GetGameObject();
		GameInterface.NemesisHealthWhenRiftActive	= Seltalio.data.CombatManager.currentEnemyLife;

		GameObject riftGO					= (GameObject) Resources.Load("DorteVan/Prefabs/Minions/Rift");
		// The rift is placed 4.5 units ahead of the hero model and turned to face the same way as
		// the hero.
		GameObject newRift					= GameObject.Instantiate(riftGO, Seltalio.data.Hero.ingameModel.transform.position + (Seltalio.data.Hero.ingameModel.transform.forward * 4.5f), Quaternion.identity);
					newRift.transform.forward = Seltalio.data.Hero.ingameModel.transform.forward;

		RiftController riftController		= newRift.GetComponent<RiftController>();
					   // FakeStart runs before riftEnemies is edited. The last two entries are
					   // then removed and one NemesisCorruptedState3 enemy is appended, so
					   // RemoveAt throws if the list holds fewer than two entries.
					   riftController.FakeStart();
					   riftController.QuickSpawnOfDemon = true;
					   riftController.riftEnemies.RemoveAt(riftController.riftEnemies.Count - 1);
					   riftController.riftEnemies.RemoveAt(riftController.riftEnemies.Count - 1);	// Remove it again :(

		Rift minionRift						= new Rift();
						
						minionRift.location				= new Location(Seltalio.data.Zone.ZoneId.Anywhere, Seltalio.data.Zone.RegionId.Anywhere);
						minionRift.tribe				= Seltalio.data.EnemyData.Tribe.Fury;
						minionRift.riftGameObject		= newRift;
						minionRift.corruptionState		= 1;
						
							minionRift.Setup();

		RiftController.RiftEnemy enemy	= new RiftController.RiftEnemy();
								enemy.enemyType		= Seltalio.data.EnemyData.EnemyType.None;
								enemy.uniqueType	= Seltalio.data.EnemyData.UniqueEnemyIdentifier.NemesisCorruptedState3;
		
		riftController.riftEnemies.Add(enemy);

		// The aggro range is given a delay of 0 and updated by hand straight away, before
		// ActiveRift is set and combat is ended.
		newRift.GetComponent<AggroRange>().SetDelayedStart(0);
        newRift.GetComponent<AggroRange>().Update();
		
		GameInterface.ActiveRift = riftController;
		Seltalio.data.CombatManager.ForceEndCombatRiftSpawn();
	}

	public void SetNemesisCamera()
	{
		// The CombatController singleton's object must carry a CombatCameraAction, or the call on
		// the next line throws NullReferenceException.
		CombatCameraAction combatCameraActions =  SingletonMono<CombatController>.GetInstance().GetComponent<CombatCameraAction>();
		combatCameraActions.NemesisSettings();
	}
}
