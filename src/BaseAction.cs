/*
 * Drives the animation and combat sound for the hero and enemy models, and gives scripted actions
 * a minimal running and done lifecycle. A caller passes a GameObject that carries a
 * LazyAnimationList. It also passes either a sequence node or an ActionType. A node's clip name
 * and key frame events are cross-faded directly. An ActionType goes through a large switch that
 * maps it to fixed clip names, speeds, blend times and sounds. Angel cases take their key frame
 * events from the hero's combat sequence loader, which is cached in a static field. Global state
 * read here decides which branch runs: the CombatAction singleton, the hero's in-game model,
 * combat data and the active rift.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pairs a frame number with a list of strings and a list of extra values. It is marked
/// Serializable so Unity can store it inside other serialized fields.
/// </summary>
[Serializable]
public class LzAnimationEvent
{
	/// <summary>
	/// Replaces both lists with new empty ones, then fills ComandAndValue in a fixed order: index 0
	/// is aFunc and index 1 is aCommand. Example: (12, "Hit", "left") gives Frame 12 and
	/// ComandAndValue ["Hit", "left"], with otherValues empty.
	/// </summary>
	public LzAnimationEvent (int aFrame, string aFunc, string aCommand)
	{
		this.ComandAndValue = new List<string> ();
		this.otherValues = new List<object> ();
		this.Frame = aFrame;
		this.ComandAndValue.Add (aFunc);
		this.ComandAndValue.Add (aCommand);
	}

	/// <summary>
	/// The constructor always overwrites this default with aFrame.
	/// </summary>
	public int Frame = 4;
	public List<string> ComandAndValue = new List<string>();
	public List<object> otherValues = new List<object>();
}

/// <summary>
/// Base of scripted actions. As a component it holds start flags and a running state that
/// subclasses drive through Run and Stop. The static StopAnim and PlayAnim helpers need no
/// instance.
/// </summary>
public class BaseAction : MonoBehaviour
{
    /// <summary>
    /// The numbers are explicit and grouped. Values below 100 are shared steps, 101 to 129 are
    /// demon moves and parries, and 200 to 231 are angel moves plus the urn actions; 8 has no
    /// member. Keep existing numbers when adding entries, because any enum stored as an integer
    /// would map to a different member after renumbering.
    /// </summary>
    public enum ActionType
    {
        Generic = 0,
        CombatInit = 1,
        CombatBegin = 2,
        Combat = 3,
        Concussion = 4,
        IdleAnim = 5,
        Death = 6,
        Win = 7,

        DisableGlowAction = 9,

		DamageAnim1 = 10,
		DamageAnim2 = 11,

        DemonWalk1 = 101,
        DemonTakeDamageLeft = 102,
        DemonTakeDamageRight = 103,
        DemonAttackLeft = 104,
        DemonAttackDown = 105,
        DemonAttackRight = 106,
        DemonAttackLeftDown = 107,
        DemonAttackRightDown = 108,
        AttackParryLeftToLeftAction = 109,
        AttackParryMidToRightDownAction = 110,
        AttackParryLeftDownToRightDownAction = 111,
        AttackParryRightDownToLeftDownAction = 112,
        AttackParryRightToMidAction = 113,
        AttackBlockPushBackAction = 114,
        AttackParryRightToRightAction = 115,
        AttackParryLeftToRightAction = 116,
        AttackParryRightToLeftAction = 117,
        AttackParryMidToLeftAction = 118,
        AttackParryLeftToMidAction = 119,
        AttackParryMidToRightAction = 120,
        DemonUnblockableAttack = 121,
        DemonAttackCanon = 122,
        DemonFury = 123,
        ConcussionEnd = 124,
        ConcussionStart = 125,
        DemonDeath = 126,
        DeathGrabCharge = 127,
		IdleAgressiveAnim = 128,
        HealthBarrierAnim = 129,

        AngelIdleSwordAnim = 200,
        AngelAttackDown = 201,
        AngelAttackRight = 202,
        AngelAttackLeft = 203,
        AngelAttackUp = 204,
        AngelKickBack = 205,
        AngelAttackRightCombo = 206,
        AngelAttackLeftCombo = 207,
        AngelAttackLeftPivot = 208,
        AngelAttackRightPivot = 209,
        AngelAttackRightDown = 210,
        AngelAttackRightUp = 211,
        AngelAttackLeftDown = 212,
        AngelAttackLeftUp = 213,
        AngelAttackHardHitUpCombo = 214,
        AngelSideStepLeftHit = 215,
        AngelSideStepRightHit = 216,
        AngelTakeHitMiddle = 217,
        AngelAttackDownLoop = 218,
        AngelAttackRightLoop = 219,
        AngelAttackLeftLoop = 220,
        AngelAttackUpLoop = 221,
        AngelAttackRightDownLoop = 222,
        AngelAttackRightUpLoop = 223,
        AngelAttackLeftDownLoop = 224,
        AngelAttackLeftUpLoop = 225,
        AngelRun = 226,
        AngelDamageLeftSmal = 227,
        AngelDamageRightSmal = 228,
        AngelUnshetWeapon = 229,

        DestroyUrn = 230,
        DestroyUrnStill = 231,
    }

    /// <summary>
    /// Read by callers through ShouldWaitForCompletion; the class itself does not branch on it.
    /// </summary>
    public bool WaitForCompletion = true;
    /// <summary>
    /// When true, Start calls Run as soon as Unity starts the component.
    /// </summary>
    public bool RunNow = true;
    /// <summary>
    /// Returned by GetActionName unless a subclass overrides that method.
    /// </summary>
    private string Name = "<Optional>";

    /// <summary>
    /// True between Run and Stop; IsDone reports its inverse.
    /// </summary>
    protected bool _Running = false;
    /// <summary>
    /// Stays Generic unless a subclass assigns it or overrides GetActionType.
    /// </summary>
    protected ActionType _ActionType = ActionType.Generic;

    /// <summary>
    /// Shared by every instance but read only by the ActionType overload of PlayAnim. It is filled
    /// once and never refreshed, so it keeps the loader of whichever hero was present at the first
    /// successful lookup.
    /// </summary>
    private static CombatSequenceLoader angelSeqLoader;

    /// <summary>
    /// Stops every clip on the object's LazyAnimationList and always returns true. The object must
    /// carry that component.
    /// </summary>
    public static bool StopAnim(GameObject gameObject)
    {
        LazyAnimationList laneAnimator = gameObject.GetComponent<LazyAnimationList>();
        laneAnimator.StopAll();
        return true;
    }

    /// <summary>
    /// Plays one sequence node's clip with its key frame events and always returns true, even when
    /// the clip is missing and only an error is logged. Blend time resolves in this order: first
    /// aBlendTime, then 0.5 if aSkipBeginingOfNextAttack is set, then 0.3 with a start offset if
    /// aTimeToBlendIntoNextAttack is non-zero. Example: skip true and offset 0.25 start the clip at
    /// 0.25 s with a 0.3 s cross-fade.
    /// </summary>
    public static bool PlayAnim(GameObject gameObject, NodeSys.AnimNode aSequence, bool aSkipBeginingOfNextAttack = false, float aBlendTime = 0f, float aTimeToBlendIntoNextAttack = 0.0f)
    {
        LazyAnimationList laneAnimator = gameObject.GetComponent<LazyAnimationList>();

        AnimationState animState = laneAnimator[aSequence.AttackClip.itemName];

        if (animState == null)
        {
			Debug.LogError("Missing animation " + aSequence.AttackClip.itemName, gameObject);
        }
        else
        {
            // Rewinds the clip so it starts from its first frame unless the offset below moves it.
            animState.time = 0;
            float blendTime = aBlendTime;
            if (aSkipBeginingOfNextAttack)
            {
                blendTime = 0.5f;
            }
            // This check comes after the skip flag, so a non-zero offset overrides the skip flag's
            // 0.5 s blend.
            if(aTimeToBlendIntoNextAttack != 0.0f)
            {
                animState.time = aTimeToBlendIntoNextAttack;
                blendTime = 0.3f;
            }
		
		// Every case cross-fades the same clip with the same blend. The push-back and unblockable
		// attacks also play a sound chosen by whether the current enemy is the nemesis, so they
		// need CombatAction's enemy controller to be set.
		switch (aSequence.AnimationType) {
		case ActionType.AttackBlockPushBackAction:
                laneAnimator.CrossFade(aSequence.AttackClip.itemName, aSequence.KeyFrameEvents, blendTime);

                if (CombatAction.GetInstance().EnemyControllerScript.enemy.isNemesis)
                {
                    Singleton<SoundManager>.GetInstance.Play(SoundType.XARIEL_BITCHSLAP);
                }
                else
                {
                    Singleton<SoundManager>.GetInstance.Play(SoundType.BLOCKER_BITCHSLAP);
                }
			break;
		case ActionType.DemonUnblockableAttack:
                laneAnimator.CrossFade(aSequence.AttackClip.itemName, aSequence.KeyFrameEvents, blendTime);

                if (CombatAction.GetInstance().EnemyControllerScript.enemy.isNemesis)
                {
                    Singleton<SoundManager>.GetInstance.Play(SoundType.XARIEL_SPECIAL_ATTACK);
                }
                else
                {
                    Singleton<SoundManager>.GetInstance.Play(SoundType.BLOCKER_SPECIAL_ATTACK);
                }
			break;
		default:
                laneAnimator.CrossFade(aSequence.AttackClip.itemName, aSequence.KeyFrameEvents, blendTime);
                break;
        }
        }

        return true;
    }
    
    /// <summary>
    /// Maps an ActionType to fixed clips, speeds and sounds. Returns false only for types that have
    /// no case. Every handled type returns true, even when a branch plays nothing because a clip is
    /// absent or a guard fails.
    /// </summary>
    public static bool PlayAnim(GameObject gameObject, ActionType aType)
    {
        LazyAnimationList laneAnimator = gameObject.GetComponent<LazyAnimationList>();

        // Caches the hero's angel sequence loader the first time CombatAction and its hero both
        // exist. Cases that call angelSeqLoader.GetNodeForBaseAction need this cache to be filled
        // by then, or the call hits a null reference.
        if (angelSeqLoader == null && CombatAction.GetInstance() != null && CombatAction.GetInstance()._Hero != null)
        {
            angelSeqLoader = CombatAction.GetInstance()._Hero.CombatSequenceLoaderAngel;
        }

        switch (aType)
        {
            // ANGEL ANIMATIONS
            case ActionType.AngelIdleSwordAnim:
            // Leaves a running unsheath animation alone, so idle never cuts it short.
            if (laneAnimator.IsPlaying("unsheathWeapon"))
            {
                    break;
            }
            // Idle starts only when no death clip and no idleWeapon is already playing, so
            // repeated idle requests don't rewind an idle that is running.
            if (!laneAnimator.IsPlaying("deathLeft") &&
                !laneAnimator.IsPlaying("deathRight") && 
                !laneAnimator.IsPlaying("idleWeapon"))
            {
                if (CombatAction.GetInstance()._Hero.GetLastAttackState() == "parryRightAttack" ||
                        CombatAction.GetInstance()._Hero.GetLastAttackState() == "parryUpperRightAttack" ||
                        CombatAction.GetInstance()._Hero.GetLastAttackState() == HeroController.STATE_ATTACK_RIGHT ||
                        CombatAction.GetInstance()._Hero.GetLastAttackState() == HeroController.STATE_ATTACK_RIGHT_COMBO ||
                        CombatAction.GetInstance()._Hero.GetLastAttackState() == HeroController.STATE_ATTACK_RIGHT_DOWN ||
                        CombatAction.GetInstance()._Hero.GetLastAttackState() == HeroController.STATE_ATTACK_LEFT ||
                        CombatAction.GetInstance()._Hero.GetLastAttackState() == HeroController.STATE_ATTACK_LEFT_COMBO ||
                        CombatAction.GetInstance()._Hero.GetLastAttackState() == HeroController.STATE_ATTACK_LEFT_DOWN ||
                        CombatAction.GetInstance()._Hero.GetLastAttackState() == HeroController.STATE_ATTACK_LEFT_UP ||
                        CombatAction.GetInstance()._Hero.GetLastAttackState() == HeroController.STATE_ATTACK_LEFT_PIVOT ||
                        CombatAction.GetInstance()._Hero.GetLastAttackState() == HeroController.STATE_ATTACK_RIGHT_PIVOT ||
                        CombatAction.GetInstance()._Hero.GetLastAttackState() == HeroController.STATE_ATTACK_RIGHT_UP ||
                        CombatAction.GetInstance()._Hero.GetLastAttackState() == "parryMiddleAttack" ||
                        CombatAction.GetInstance()._Hero.GetLastAttackState() == "parryUpperLeftAttack" || 
                        CombatAction.GetInstance()._Hero.GetLastAttackState() == "parryLeftAttack" )
                {
                        laneAnimator["idleWeapon"].time = 0;
                    laneAnimator.Play("idleWeapon");
                }
                else
                {
                        laneAnimator["idleWeapon"].time = 0;
                        laneAnimator.Play("idleWeapon");
                }

                    // Clears the hero's recorded last attack state; this is skipped whenever a
                    // guard above blocked idle.
                    CombatAction.GetInstance()._Hero.ResetLastAttackState();
                    
            }

            break;
            case ActionType.AngelAttackDown:
                // Speed comes from the combat data's PlayerAttackSpeed value, and key frame events
                // come from the loader node for the same action.
                laneAnimator["attackDown"].speed = Seltalio.data.CombatManager.GetCombatData().GetFloat("PlayerAttackSpeed");
                laneAnimator.Play("attackDown",angelSeqLoader.GetNodeForBaseAction(ActionType.AngelAttackDown).KeyFrameEvents);
            break;
            case ActionType.AngelAttackRight:
                // Setting time to 0 makes the clip play from its first frame each time this attack
                // is requested.
                laneAnimator["attackRight"].time = 0;
                laneAnimator["attackRight"].speed = Seltalio.data.CombatManager.GetCombatData().GetFloat("PlayerAttackSpeed");
                laneAnimator.Play("attackRight",angelSeqLoader.GetNodeForBaseAction(ActionType.AngelAttackRight).KeyFrameEvents);
            break;
            case ActionType.AngelAttackLeft:
                laneAnimator["attackLeft"].time = 0;
                laneAnimator["attackLeft"].speed = Seltalio.data.CombatManager.GetCombatData().GetFloat("PlayerAttackSpeed");
                laneAnimator.Play("attackLeft",angelSeqLoader.GetNodeForBaseAction(ActionType.AngelAttackLeft).KeyFrameEvents);
            break;
            case ActionType.AngelAttackUp:
                // Only the hero's in-game model plays this; any other object skips it, and the
                // method still returns true.
                if ( gameObject == Seltalio.data.Hero.ingameModel)
                {
                    laneAnimator["attackUp"].speed = Seltalio.data.CombatManager.GetCombatData().GetFloat("PlayerAttackSpeed");
                    laneAnimator.Play("attackUp",angelSeqLoader.GetNodeForBaseAction(ActionType.AngelAttackUp).KeyFrameEvents);
                }
            break;
            case ActionType.AngelDamageRightSmal:
				laneAnimator["takeHitRightSmall"].time = 0;
				laneAnimator.Play("takeHitRightSmall");
            break;
            case ActionType.AngelDamageLeftSmal:
				laneAnimator["takeHitLeftSmall"].time = 0;
				laneAnimator.Play("takeHitLeftSmall");
            break;
            case ActionType.AngelTakeHitMiddle:
                laneAnimator["takeHitMiddle"].speed = 0.65f;
                laneAnimator["takeHitMiddle"].speed = 0.6f;

                // Starts from frame zero at speed 0.6, the later of the two speed assignments
                // above.
                laneAnimator["takeHitMiddle"].time = 0f;
                laneAnimator.Play("takeHitMiddle");

                break;
            case ActionType.AngelKickBack:
				// Models without a PushedBack clip fall back to takeHitLeft.
				if(laneAnimator.Exists("PushedBack")) {
					laneAnimator.Play("PushedBack");
				} else {
					laneAnimator.Play("takeHitLeft");
				}
            break;
            case ActionType.AngelAttackRightCombo:
                if (gameObject == Seltalio.data.Hero.ingameModel)
                {
                    laneAnimator["attackRightCombo"].speed = Seltalio.data.CombatManager.GetCombatData().GetFloat("PlayerAttackSpeed");
                    laneAnimator.Play("attackRightCombo",angelSeqLoader.GetNodeForBaseAction(ActionType.AngelAttackRightCombo).KeyFrameEvents);
                }
            break;
            case ActionType.AngelAttackLeftCombo:
                if (gameObject == Seltalio.data.Hero.ingameModel)
                {
                    laneAnimator["attackLeftCombo"].speed = Seltalio.data.CombatManager.GetCombatData().GetFloat("PlayerAttackSpeed");
                    laneAnimator.Play("attackLeftCombo",angelSeqLoader.GetNodeForBaseAction(ActionType.AngelAttackLeftCombo).KeyFrameEvents);
                }
            break;
            case ActionType.AngelAttackLeftPivot:
                if (gameObject == Seltalio.data.Hero.ingameModel)
                {
                    // The pivot attacks use the scaled attack speed but pass no key frame events.
                    laneAnimator["attackPivotLeft"].speed = Seltalio.data.CombatManager.GetCombatData().GetFloat("PlayerAttackSpeed");
                    laneAnimator.Play("attackPivotLeft");
                }
            break;
            case ActionType.AngelAttackRightPivot:
                if (gameObject == Seltalio.data.Hero.ingameModel)
                {
                    laneAnimator["attackPivotRight"].speed = Seltalio.data.CombatManager.GetCombatData().GetFloat("PlayerAttackSpeed");
                    laneAnimator.Play("attackPivotRight");
                }
            break;
            case ActionType.AngelAttackRightDown:
				// Right-down plays the attackLeftDown clip with events from the
				// AngelAttackLeftDown node. The right-up, left-down and left-up cases below pair
				// each action with the opposite side's clip and node in the same way.
				laneAnimator["attackLeftDown"].time = 0;
				laneAnimator["attackLeftDown"].speed = Seltalio.data.CombatManager.GetCombatData().GetFloat("PlayerAttackSpeed");
				laneAnimator.Play("attackLeftDown",angelSeqLoader.GetNodeForBaseAction(ActionType.AngelAttackLeftDown).KeyFrameEvents);
            break;
		case ActionType.AngelRun:
				// The run speed is reset on the linked target object's own Animation component,
				// not through the LazyAnimationList, and only when a target is set.
				if (laneAnimator._TargetGameObject != null) {
					laneAnimator._TargetGameObject.GetComponent<Animation>()["run"].speed = 1;
				}
				// Cross-fades only when run is not already playing, so calling this every frame
				// keeps the loop going instead of restarting it.
				if(!laneAnimator.IsPlaying("run")) {
					laneAnimator.CrossFade("run", angelSeqLoader.GetNodeForBaseAction(ActionType.AngelRun).KeyFrameEvents, 0.1f);
				}
            break;
            case ActionType.DestroyUrn:
				// The moving urn hit blends over 0.4 s; the standing variant below uses 0.1 s.
				laneAnimator.CrossFade("HitUrn",angelSeqLoader.GetNodeForBaseAction(ActionType.DestroyUrn).KeyFrameEvents, 0.4f);
            break;
            case ActionType.DestroyUrnStill:
				laneAnimator.CrossFade("HitUrnStandStill",angelSeqLoader.GetNodeForBaseAction(ActionType.DestroyUrnStill).KeyFrameEvents, 0.1f);
            break;
            case ActionType.AngelUnshetWeapon:
				// Speed is reset to 1 on every call, but the cross-fade only starts when the clip
				// is not already playing.
				laneAnimator["unsheathWeapon"].speed = 1;
				if(!laneAnimator.IsPlaying("unsheathWeapon")) {
					laneAnimator.CrossFade("unsheathWeapon", angelSeqLoader.GetNodeForBaseAction(ActionType.AngelUnshetWeapon).KeyFrameEvents, 0.1f);
				}
			
            break;
            case ActionType.AngelAttackRightUp:

				laneAnimator["attackLeftUp"].time = 0;
				laneAnimator["attackLeftUp"].speed = Seltalio.data.CombatManager.GetCombatData().GetFloat("PlayerAttackSpeed");
				laneAnimator.Play("attackLeftUp",angelSeqLoader.GetNodeForBaseAction(ActionType.AngelAttackLeftUp).KeyFrameEvents);
            break;
            case ActionType.AngelAttackLeftDown:

				laneAnimator["attackRightDown"].time = 0;
				laneAnimator["attackRightDown"].speed = Seltalio.data.CombatManager.GetCombatData().GetFloat("PlayerAttackSpeed");
				laneAnimator.Play("attackRightDown",angelSeqLoader.GetNodeForBaseAction(ActionType.AngelAttackRightDown).KeyFrameEvents);
            break;
            case ActionType.AngelAttackLeftUp:

				laneAnimator["attackRightUp"].time = 0;
				laneAnimator["attackRightUp"].speed = Seltalio.data.CombatManager.GetCombatData().GetFloat("PlayerAttackSpeed");
				laneAnimator.Play("attackRightUp",angelSeqLoader.GetNodeForBaseAction(ActionType.AngelAttackRightUp).KeyFrameEvents);
            break;
            case ActionType.AngelAttackHardHitUpCombo:
                if (gameObject == Seltalio.data.Hero.ingameModel)
                {
                    
                }
            break;
            case ActionType.AngelSideStepLeftHit:
                // Side-step hits use the component's default cross-fade and pass no key frame
                // events.
                laneAnimator.CrossFade("takeHit_Sidestep_Left");
            break;
            case ActionType.AngelSideStepRightHit:
                laneAnimator.CrossFade("takeHit_Sidestep_Right");
            break;






            //DEMON ANIMATIONS
            case ActionType.DemonWalk1:
				// The two walk clip names are checked independently, so a model with both receives
				// two Play calls, walk_v027 last.
				if(laneAnimator.Exists("walk")) {
					laneAnimator.Play("walk");
				}
                if (laneAnimator.Exists("walk_v027"))
                {
                    laneAnimator.Play("walk_v027");
                }
            break;
            case ActionType.DemonTakeDamageLeft:

			break;
            case ActionType.DemonTakeDamageRight:
                // The hit is ignored while parried_left_to_stunned is playing with more than 0.2 s
                // left. Example: with length 1.5 s and time 1.0 s, 1.0 < 1.3, so nothing plays; at
                // time 1.4 the hit goes through.
                if (laneAnimator.IsPlaying("parried_left_to_stunned") && laneAnimator["parried_left_to_stunned"].time < laneAnimator["parried_left_to_stunned"].length - 0.2f)
                {
                }
                else
                {
                    // A model with the stunned hit clip plays it plus the stunned sound and voice.
                    // The takehit_right check that follows is separate, so a model with both clips
                    // gets both Play calls.
                    if(laneAnimator.Exists("stunned_takeHit_Right")) {
                        laneAnimator["stunned_takeHit_Right"].time = 0;
                        laneAnimator.Play("stunned_takeHit_Right");

                        if (CombatAction.GetInstance().EnemyControllerScript.enemy.isNemesis)
                        {
                            Singleton<SoundManager>.GetInstance.Play(SoundType.XARIEL_TAKEDAMAGE_STUNNED);
                            Singleton<SoundManager>.GetInstance.Play(SoundType.XARIEL_TAKEDAMAGE_STUNNED_VOICE);
                        }
                        else
                        {
                            Singleton<SoundManager>.GetInstance.Play(SoundType.BLOCKER_TAKEDAMAGE_STUNNED);
                            Singleton<SoundManager>.GetInstance.Play(SoundType.BLOCKER_TAKEDAMAGE_STUNNED_VOICE);
                        }
				}
                    if (laneAnimator.Exists("takehit_right")) {
                        laneAnimator["takehit_right"].time = 0;
                        laneAnimator.Play("takehit_right");
                    }
                }

			break;
            case ActionType.DeathGrabCharge:
                // Models without the deathgrapCharge clip skip this action silently.
                if (laneAnimator.Exists("deathgrapCharge"))
                {
                    laneAnimator.CrossFade("deathgrapCharge");
                }
                break;
			case ActionType.DemonAttackCanon:
				// Assumes the model has canon_attack, because no existence check is made. The clip
				// always runs at 1.2 speed.
				laneAnimator["canon_attack"].speed = 1.2f;
				laneAnimator.CrossFade("canon_attack");
			break;
			case ActionType.DamageAnim2:
				// Both generic damage animations restart from zero at 0.6 speed; DamageAnim1 uses
				// the left clip and DamageAnim2 the right.
				laneAnimator["takeHitRight"].speed = 0.6f;
				laneAnimator["takeHitRight"].time = 0f;
				laneAnimator.Play("takeHitRight");
			break;
			case ActionType.DamageAnim1:
				laneAnimator["takeHitLeft"].speed = 0.6f;
				laneAnimator["takeHitLeft"].time = 0f;
				laneAnimator.Play("takeHitLeft");
			break;
            case ActionType.Concussion:
                // Both stun starts are skipped when the model lacks the clip, so the same action
                // type works for demon models that only have one of them.
                if (laneAnimator.Exists("stunned"))
                {
				    laneAnimator.CrossFade("stunned");
                }
			break;
            case ActionType.ConcussionStart:
                if (laneAnimator.Exists("wrathStunned"))
                    laneAnimator.CrossFade("wrathStunned");
			break;
            case ActionType.ConcussionEnd:
                // The speed is set only after the existence check, so a model without
                // wrathStunnedEnd skips the clip.
                if (laneAnimator.Exists("wrathStunnedEnd"))
                {
                    laneAnimator["wrathStunnedEnd"].speed = 1.25f;
                    laneAnimator.Play("wrathStunnedEnd");
                }
			break;
            case ActionType.DemonFury:
                // Rewinds and cross-fades only when fury exists and isn't already playing, so
                // repeated requests don't restart it.
                if(laneAnimator.Exists("fury") && !laneAnimator.IsPlaying("fury"))
                {
					laneAnimator["fury"].time = 0;
				    laneAnimator.CrossFade("fury");
                }

			break;
            case ActionType.IdleAnim:
                // Idle waits while the chest-opening or soul-release clip plays and needs an idle
                // clip. It is suppressed entirely while a rift is active.
                if (!laneAnimator.IsPlaying("openChest") && 
                    !laneAnimator.IsPlaying("releaseSoul") && 
                    laneAnimator["idle"] != null &&
                    GameInterface.ActiveRift == null)
                {
					laneAnimator.CrossFade("idle");
                }
                break;

            case ActionType.Death:
                // A hero death also ends the combat music before the death clip starts.
                if (gameObject == Seltalio.data.Hero.ingameModel)
                {
                    // musicFadeDelay below is the value Play returns for the sting minus the fade
                    // duration. Example: 4 s returned and a 1.5 s fade give 2.5 s.
                    float overlappingTime = 0;
                    float fadeDuration = Singleton<SoundManager>.GetInstance.GetSoundPlayer().m_soundValues.GetValue(SoundValues.SOUND_VALUE_NAMES.Fade_Duration);

                    // Fights against a ShardKeeper use the large sting; every other enemy type
                    // uses the normal one.
                    if(Seltalio.data.CombatManager.currentEnemy.type == Seltalio.data.EnemyData.EnemyType.ShardKeeper)
                        overlappingTime = Singleton<SoundManager>.GetInstance.Play(SoundType.COMBAT_LOSE_MUSICSTING_LARGE);
                    else
                        overlappingTime = Singleton<SoundManager>.GetInstance.Play(SoundType.COMBAT_LOSE_MUSICSTING);
                    
                    Singleton<SoundManager>.GetInstance.FadeOut(SoundType.COMBAT_AMBIENT, fadeDuration, SoundCategory.CATEGORY_MUSIC);
                    Singleton<SoundManager>.GetInstance.FadeOut(SoundType.COMBAT_AMBIENT_LARGE, fadeDuration, SoundCategory.CATEGORY_MUSIC);
                    ExploreState.musicFadeDelay = overlappingTime - fadeDuration;

                    // FadeInMusic gets a fixed 10 s argument regardless of the sting length.
                    Singleton<SoundManager>.GetInstance.FadeInMusic(10f);

					if(laneAnimator.Exists("death")) {
						laneAnimator["death"].speed = 1;
                        laneAnimator.CrossFade("death");
					}
                    // Switches the hero to its exploration setup once the death clip has been
                    // requested, even if the model had no death clip.
                    Seltalio.data.Hero.SetExplorationHero();
                }
                else
                {
                    // An enemy death blocks touch input first, even if the model has no death
                    // clip. The die sound plays only together with the clip.
                    UIInterface.TouchAvailable = false;
					if(laneAnimator.Exists("death")) {
						laneAnimator["death"].speed = 1;
                        laneAnimator.CrossFade("death");

                        if (CombatAction.GetInstance().EnemyControllerScript.enemy.isNemesis)
                        {
                            Singleton<SoundManager>.GetInstance.Play(SoundType.XARIEL_DIE);
                        }
                        else
                        {
                            Singleton<SoundManager>.GetInstance.Play(SoundType.BLOCKER_DIE);
                        }
                    }
                }
                break;

            case ActionType.Win:
                // A hero win reuses the CombatBegin sequence node's clip with a 0.3 s blend, but
                // only when the loader returns a node for it.
                if (gameObject == Seltalio.data.Hero.ingameModel)
                {
                    var sequence = CombatAction.GetInstance()._Hero.CombatSequenceLoaderAngel.GetNodeForBaseAction(ActionType.CombatBegin);

                    if (sequence != null)
                    {
                        laneAnimator.CrossFade(sequence.AttackClip.itemName, sequence.KeyFrameEvents, 0.3f);
                    }

                    // Without an active rift, the win sting replaces the combat ambience the same
                    // way as on death, including the same delay calculation.
                    if (GameInterface.ActiveRift == null)
                    {
                        float overlappingTime = 0;
                        float fadeDuration = Singleton<SoundManager>.GetInstance.GetSoundPlayer().m_soundValues.GetValue(SoundValues.SOUND_VALUE_NAMES.Fade_Duration);

                        if (Seltalio.data.CombatManager.currentEnemy.type == Seltalio.data.EnemyData.EnemyType.ShardKeeper)
                            overlappingTime = Singleton<SoundManager>.GetInstance.Play(SoundType.COMBAT_WIN_MUSICSTING_LARGE);
                        else
                            overlappingTime = Singleton<SoundManager>.GetInstance.Play(SoundType.COMBAT_WIN_MUSICSTING);

                        Singleton<SoundManager>.GetInstance.FadeOut(SoundType.COMBAT_AMBIENT, fadeDuration, SoundCategory.CATEGORY_MUSIC);
                        Singleton<SoundManager>.GetInstance.FadeOut(SoundType.COMBAT_AMBIENT_LARGE, fadeDuration, SoundCategory.CATEGORY_MUSIC);

                        Singleton<SoundManager>.GetInstance.FadeInMusic(10f);
                        ExploreState.musicFadeDelay = overlappingTime - fadeDuration;
                    }

                    // Queues a cross-fade on the target's own Animation component so the idle
                    // follows the win clip: plain idle outside a rift, idleWeapon inside one. A
                    // target object must be linked here.
                    if (GameInterface.ActiveRift == null)
                    {
                        laneAnimator._TargetGameObject.GetComponent<Animation>().CrossFadeQueued("idle");
                    }
                    else
                    {
                        laneAnimator._TargetGameObject.GetComponent<Animation>().CrossFadeQueued("idleWeapon");
                    }
                    // Hands the camera state from combat over to the orbit camera.
                    DorteVan.GameCamera.gameObject.GetComponent<MouseOrbit>().CopyValuesFromCombatCamera();
                }
                else
                {
                    // An enemy win roars and restarts fury from zero; no existence check is made
                    // for fury here.
                    if (CombatAction.GetInstance().EnemyControllerScript.enemy.isNemesis)
                    {
                        Singleton<SoundManager>.GetInstance.Play(SoundType.XARIEL_ROAR);
                    }
                    else
                    {
                        Singleton<SoundManager>.GetInstance.Play(SoundType.BLOCKER_ROAR);
                    }

                    laneAnimator["fury"].time = 0f;
                    laneAnimator.CrossFade("fury");
                }
            break;
            case ActionType.DemonUnblockableAttack:
                // Matches the node overload's unblockable case but uses the fixed clip name
                // special_attack and the component's default blend.
                laneAnimator.CrossFade("special_attack");

                if (CombatAction.GetInstance().EnemyControllerScript.enemy.isNemesis)
                {
                    Singleton<SoundManager>.GetInstance.Play(SoundType.XARIEL_SPECIAL_ATTACK);
                }
                else
                {
                    Singleton<SoundManager>.GetInstance.Play(SoundType.BLOCKER_SPECIAL_ATTACK);
                }
                break;
            case ActionType.AttackParryMidToRightAction: 
				laneAnimator.Play("parry_mid_to_attack_right");
            break;
			// Types with no case return false, for example Generic, Combat, the loop attacks and
			// most parry actions.
			default:
			return false;
        }

        return true;
    }

    /// <summary>
    /// Base Run only marks the action as running. An override that skips base.Run leaves _Running
    /// false, so IsDone reports true at once.
    /// </summary>
    public virtual void Run()
    {
        _Running = true;
    }

    /// <summary>
    /// The base answer is always true; subclasses can override it to return false.
    /// </summary>
    public virtual bool CachingAllowed()
    {
        return true;
    }

    /// <summary>
    /// Clears the running flag, which makes IsDone return true.
    /// </summary>
    public void Stop()
    {
        _Running = false;
    }

    /// <summary>
    /// A newly created action reports done until Run has been called.
    /// </summary>
    public bool IsDone()
    {
        return !_Running;
    }

    public bool ShouldWaitForCompletion()
    {
        return WaitForCompletion;
    }

    /// <summary>
    /// Virtual, so a subclass can report a type without assigning _ActionType.
    /// </summary>
    public virtual ActionType GetActionType()
    {
        return _ActionType;
    }

    public virtual string GetActionName()
    {
        return Name;
    }

    /// <summary>
    /// Unity calls Start once before the component's first frame. With RunNow true the action
    /// begins then; otherwise a caller must call Run.
    /// </summary>
    public void Start()
    {
        if (RunNow)
        {
            Run();
        }
    }
}
