/*
 * Base class for a combat enemy. It holds the enemy's GameObject, a list of attacks, an
 * ActionStateController stack of pending states, the current state and attack, and a flag telling
 * that the next state should be taken. PushEvent and Reset both raise that flag, and Reset also
 * empties the attacks and the stack. SetIsAttacking plays a start sound picked from the enemy that
 * CombatAction currently holds. Most timing and update hooks are virtual; their base versions do
 * nothing or return -1, 0 or false, and subclasses supply the real behaviour.
 */
using System.Collections.Generic;
using UnityEngine;
using NodeSys;

public class CombatOpponent
{
	protected bool _IsEnabled;
	protected string _Name = string.Empty;
	protected GameObject _GameObject;
	protected LazyAnimationList _lzAnim;
	protected List<CombatAttack> _Attacks = new List<CombatAttack>();
	protected ActionStateController _EventStack = new ActionStateController();
	protected ActionState _CurrentState;
	protected CombatAttack _CurrentAttack;
	/// <summary>
	/// Raised by SetNextState, PushEvent with a cancelling state, and Reset; cleared only by
	/// DonSetNextState.
	/// </summary>
	protected bool _NextState;
	public float StunTimer = -1;
	public bool WhenOnParryFrameDoParry;
	public float FinishingTimer;
	public bool DebugStunState;

	protected string _CurrentAnimName = "No animation";

	protected List<NodeSys.AnimSequence> _SeqList = new List<NodeSys.AnimSequence>();

	protected string CurrentSequenceName = string.Empty;

	public float CurrentSpecialAttackTimer;

	public bool PlayWrathEffectAfterWrath;
	public bool DestroyBarrierAfterWrath;

	/// <summary>
	/// These names and event keys are static fields, not constants, so any code can reassign them
	/// at runtime.
	/// </summary>
	public static string STATE_IDLE = "Idle";
	public static string STATE_HIT = "Hit";
	public static string STATE_DIE = "Die";
	public static string STATE_WIN = "Win";
	public static string STATE_STUN = "Stun";
	public static string STATE_ROAR = "StateRoar";
	public static string STATE_ATTACK = "AttackState";
    public static string STATE_PARRY = "Parry";
	public static string STATE_TAKE_DAMAGE_LEFT = "stunned_takeHit_Right";
	public static string STATE_TAKE_DAMAGE_RIGHT = "stunned_takeHit_Left";
	public static string STATE_FINISHING = "FinishingState";
	public static string STATE_STUN_END = "StunEnd";
	public static string STATE_ANIMATION = "AnimationState";
	public static int EVENT_DAMAGE_VALUE = 2;
	public static int EVENT_IS_UNBLOCKABLE = 3;
	public static int EVENT_CAN_PARRY_PERFECT_NOW = 4;
	public static int EVENT_CAN_PARRY_NORMAL_NOW = 5;
	public static int ATTACK_DIRECTION_VALUE = 99;
	public static int EVENT_IS_ATTACKING = 0;

	public CombatOpponent(GameObject aGameObject)
	{
		_GameObject = aGameObject;

		PlayWrathEffectAfterWrath = false;
	}

	/// <summary>
	/// Fetches the component on first access; it stays null and is fetched again on later calls
	/// while there is no GameObject or no component.
	/// </summary>
	public LazyAnimationList lzAnim
	{
		get
		{
			if (_lzAnim == null && _GameObject != null)
			{
				_lzAnim = _GameObject.GetComponent<LazyAnimationList>();
			}

			return _lzAnim;
		}
	}

	/// <summary>
	/// Unlike Reset, this also empties the sequence list but keeps the attacks and leaves
	/// _NextState untouched.
	/// </summary>
	public void ClearStackList()
	{
		_SeqList.Clear();
		_EventStack.Clear();
	}

	public ActionStateController GetEventStack()
	{
		return _EventStack;
	}

	public int GetStackCount()
	{
		return _EventStack.GetList().Length;
	}

	public List<NodeSys.AnimSequence> GetSeqList()
	{
		return _SeqList;
	}

	/// <summary>
	/// Uses IMGUI labels, so it only draws when called from an OnGUI pass. The state block sits at
	/// aY, the stack header at aY + 70, and stack entry i at aY + 90 + 20·i, so entry 2 lands at aY
	/// + 130.
	/// </summary>
	public void ShowDebugView(float aX, float aY)
	{
		if (_CurrentState != null)
		{
			string _CurrentEventName = "No state";
			bool _CanBeBlocked = false;
			if (_CurrentAttack != null)
			{
				_CanBeBlocked = _CurrentAttack.CanBeBlocked();
			}
			if (_CurrentState != null)
			{
				_CurrentEventName = _CurrentState.GetName();
			}
			string _CurrentAnimationName = string.Empty;

			if (_CurrentState.GetAnimNode() != null)
			{
				_CurrentAnimationName = _CurrentState.GetAnimNode().AnimationType.ToString();
			}

			GUI.Label(new Rect(aX, aY,
				600, 100),
				"[Opponent]\n" +
				"Current State: " + _CurrentState.GetName() + "\n" +
				"Current animation: " + _CurrentAnimationName + "\n" +
				"Can be blocked: " + _CanBeBlocked);
		}

		GUI.Label(new Rect(aX, aY + 70,
			600, 300),
			"Enemy States Stack:Seq Name:" + CurrentSequenceName);



		if (_EventStack.GetList() != null)
		{
			for (int i = 0; i < _EventStack.GetList().Length; i++)
			{
				string _EventName = string.Empty;

				if (_EventStack.GetList()[i].GetAnimNode() != null)
				{
					_EventName += _EventStack.GetList()[i].GetAnimNode().AnimationType.ToString();
				}

				GUI.Label(new Rect(aX + 10, aY + 90 + i * 20, 600, 300), i + ": " + _EventStack.GetList()[i].GetName() + ": " + _EventName);
			}
		}
	}

	public CombatAttack GetCurrentAttack()
	{
		return _CurrentAttack;
	}

	/// <summary>
	/// Leaves _SeqList in place and ends by raising _NextState so that a fresh state is picked.
	/// </summary>
	public virtual void Reset()
	{
		_Attacks.Clear();
		_EventStack.Clear();
		SetNextState();
	}

	public void SetNextState()
	{
		_NextState = true;
	}

	public void DonSetNextState()
	{
		_NextState = false;
	}

	public void SetName(string aName)
	{
		_Name = aName;
	}

	public string GetName()
	{
		return _Name;
	}

	public virtual void Enable(bool aEnable)
	{
		_IsEnabled = aEnable;
	}

	public bool IsEnabled()
	{
		return _IsEnabled;
	}

	public void AddAttack(CombatAttack aAttack)
	{
		_Attacks.Add(aAttack);
	}

	public void ClearAttacks()
	{
		_Attacks.Clear();
	}

	/// <summary>
	/// Returns the first attack added with that action type, or null if there is none.
	/// </summary>
	public CombatAttack GetAttackFromActionType(BaseAction.ActionType aActionType)
	{
		for (int i = 0; i < _Attacks.Count; i++)
		{
			if (_Attacks[i].GetActionType() == aActionType)
			{
				return _Attacks[i];
			}
		}

		return null;
	}

	public void PushEvent(ActionState aNewState)
	{
		_EventStack.Push(aNewState);

		// A state that cancels everything raises _NextState, so the current state gives way
		// straight away rather than when it finishes.
		if (aNewState.CancelAll())
		{
			SetNextState();
		}
	}

	public void RemoveNextParryKickback()
	{
		// Pops whatever entry is on top of the stack without checking its type.
		_EventStack.Pop();
	}

	public ActionState GetCurrentEvent()
	{
		return _CurrentState;
	}

	public GameObject GetGameObject()
	{
		return _GameObject;
	}

	protected void PlayAnim(BaseAction.ActionType aBaseAnimAction, bool aDoBlend = true)
	{
		// Forwards to BaseAction.PlayAnim with this opponent's GameObject; aDoBlend is not passed
		// on.
		BaseAction.PlayAnim(_GameObject, aBaseAnimAction);
	}


	public bool GetIsAttacking()
	{
		return _isAttacking;
	}

	bool _isAttacking;
	public void SetIsAttacking(bool aIsAttacking)
	{
		if (aIsAttacking)
		{
			// The sound depends on the enemy that CombatAction holds, not on this opponent, and it
			// plays on every call with true, even when the opponent is already attacking.
			if (CombatAction.GetInstance().EnemyControllerScript.enemy.isNemesis)
			{
				SoundManager.GetInstance.Play(SoundType.XARIEL_ATTACK_START);
			}
			else
			{
				SoundManager.GetInstance.Play(SoundType.BLOCKER_ATTACK_START);
			}
		}

		_isAttacking = aIsAttacking;
	}


	bool _IsStunned;
	public bool GetIsStunned()
	{
		return _IsStunned;
	}

	public void SetIsStunned(bool aIsStunned)
	{
		_IsStunned = aIsStunned;
	}

	public virtual void OnAttackDone(GameObject aOpponent = null)
	{
	}

	public virtual void OnAnimationDone()
	{
	}

	public virtual void Update()
	{
	}

	public virtual void IdleUpdate()
	{
	}

	/// <summary>
	/// Base versions return -1, 0.0 or false; subclasses override them to give real frame and time
	/// values.
	/// </summary>
	public virtual float GetCurrentAttackParryFrame()
	{
		return -1;
	}

	public virtual float GetCurrentAttackTotalTime()
	{
		return -1;
	}

	public virtual void TriggerParryAtParryFrame()
	{
	}

	int UpdateAgressivenesCounter;

	public virtual void SpawnSlicerDemo()
	{
	}

	public virtual bool GetIsSpecialAttackAttacking()
	{
		return false;
	}

	public virtual float GetFrameToPlayFromWhenDashAttackingRight()
	{
		return 0.0f;
	}

	public virtual float GetFrameToPlayFromWhenDashAttackingLeft()
	{
		return 0.0f;
	}

	public virtual bool SetToAttackParryFrameMinusTime(float aTimeToSkip)
	{
		return false;
	}

	public float TimeToBlendIntoNextAttack;

	public float TimeToSlowDownNextAttack;

	public float TimeToOffsetSlowdownCurve;
}
