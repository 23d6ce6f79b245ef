/*
 * Runs a one-on-one sword fight between the hero and the current combat enemy, turning screen
 * swipes into hero attacks or parries and applying each side's blows. PreInit must create _Hero
 * before Run sets up the hero's attacks, a fresh BlockerOpponent with level-dependent parry
 * windows, the swipe listener and the CombatManager death and loss handlers. Swipes flow from
 * HandleSwipeMessage through the swipe stack into HandleSwipe. The OnParryStart, OnParryEnd,
 * OnHit, OnAnimationEnd and OnShowSliceEffect callbacks open and close the parry window, land
 * blows and grade the swipe. Update drives both state machines each frame and, once the fight is
 * over, invokes the stored death callback.
 */
using DorteVan.Utility;
using System;
using UnityEngine;
using Seltalio.data;
using DorteVan;
using Seltalio.Common.Extensions;
using Seltalio;

public class CombatAction : BaseAction
{
	/// <summary>
	/// Cached result of GetInstance, filled lazily from the CombatAction component on the
	/// CombatController object; once filled it is not refetched here, even if
	/// CombatController.GetInstance() later returns another object.
	/// </summary>
	private static CombatAction instance;
	/// <summary>
	/// Queue of incoming swipes; HandleSwipe pops one per call, and the stack is cleared at Run,
	/// after a swipe meets an open parry window, and by Update once no swipe has arrived for
	/// TimeUntilDropSwipe seconds.
	/// </summary>
	private SwipeStackController _SwipeStack = new SwipeStackController();
	public GameObject Enemy;
	public EnemyController EnemyControllerScript;
	/// <summary>
	/// Direction of the last swipe HandleSwipe fully processed; it is written only at the very end,
	/// so swipes rejected by an early return or made while the hero is stunned leave it unchanged.
	/// </summary>
	public GlobalSwipeDirHelper.SwipeDir _LastSwipeDir;
	/// <summary>
	/// Perfect-parry direction of the enemy attack that the last successful parry answered;
	/// PlayParryEffect reads it to place the spark and slice effects and to choose which way the
	/// camera is pushed.
	/// </summary>
	public GlobalSwipeDirHelper.SwipeDir _SwipeDirWhenParry;
	public HeroController _Hero;
	public Vector3 testVector = new Vector3(0, 0, 0);
	public bool ShowDebugParms  = true;
	public bool DebugTurnOffWrath = false;
	/// <summary>
	/// True while the enemy's parry window is open, from OnParryStart until OnParryEnd, OnHit,
	/// ResetParryValues or HandleSwipe (when there is no current attack) clears it; HandleSwipe
	/// only accepts a swipe as a parry while it is set, and GetParryWindowOpened exposes it.
	/// </summary>
	private bool _ParryOn = false;
	/// <summary>
	/// Set by HandleSwipe for each accepted parry: true when the swipe's angle was below
	/// AngelForPerfectParry. OnParryEnd passes it to GameInterface.Parry and PlayParryEffect uses
	/// it to pick the perfect-parry effect.
	/// </summary>
	public bool _WasPerfectParry = false;
	/// <summary>
	/// Set by OnParryEnd once the window closes; while set, a swipe in the correct direction is
	/// graded Late instead of Early. OnHit and ResetParryValues clear it.
	/// </summary>
	private bool _ParryToLateWindow;
	
	private bool _CurrentParryTextBeenHandled = false;
	public CombatOpponent _CurOpponent;
	
	/// <summary>
	/// Seconds since the last swipe message in TimeHandler time; HandleSwipeMessage resets it and
	/// Update adds each frame's DeltaTime.
	/// </summary>
	private float _TimeSinceLastSwipe;
	/// <summary>
	/// Any swipe still waiting in the stack is dropped by Update once more than this many seconds
	/// have passed since the last swipe arrived, so with 0.2 a stale swipe never fires late.
	/// </summary>
	public float TimeUntilDropSwipe = 0.2f;
	
	/// <summary>
	/// Time since HandleSwipe last ran to its end; a swipe arriving within 0.6 s of the previous
	/// one sets SpamingDirection to its own direction, otherwise SpamingDirection falls back to
	/// SWIPE_DOWN.
	/// </summary>
	private float SpawmingDirectionTimer = 0f;
	public GlobalSwipeDirHelper.SwipeDir SpamingDirection = GlobalSwipeDirHelper.SwipeDir.SWIPE_DOWN;
	private bool IsAllowedToAbortSwipe = false;
	
	/// <summary>
	/// When true, the next OnShowSliceEffect call spawns no slice; OnShowSliceEffect and
	/// HandleSwipe both reset it to false, except when OnShowSliceEffect returns early.
	/// </summary>
	public bool SwipeWasParrySoDontPlaySliceEffect = false;
	
	/// <summary>
	/// Frame countdown for the parry spark: -1 is idle and OnParryEnd sets 1. Update turns 1 into 0
	/// on the next frame and calls PlayParryEffect when it sees 0 on the frame after, so the effect
	/// appears two Update calls after the parry.
	/// </summary>
	public int PlayParryEffectNextFrame = -1;
	public GameObject ScreenEfectControllerPrefab;
	/// <summary>
	/// Created once in Run as a child of the UI root from ScreenEfectControllerPrefab;
	/// CheckForOpponentHeroDamage drives its directional hit overlays.
	/// </summary>
	Seltalio.UI.ScreenEffectController _ScreenEffectController;
	public float AmountOfFramesToBlockNewAttack = 19;
	
	
	/// <summary>
	/// Set through SetAttackAborted and cleared in OnParryStart; while true, an enemy OnHit for a
	/// blockable attack returns before any damage, grading or parry reset.
	/// </summary>
	private bool _AttackIsAborted = false;
	/// <summary>
	/// Active parry window half-width in degrees used by ResetAttacks; ResetAttacks overwrites it
	/// and AngelForPerfectParry from the Easy, Medium or Hard pair on each call when an enemy is
	/// set.
	/// </summary>
	public float radiusForParry = 90.0f;
	/// <summary>
	/// Swipes whose angle from CheckIfSwipeIsBetweenAngels is below this count as perfect parries.
	/// As initialised all three tiers hold 90 and 45, so difficulty only changes the windows when
	/// those public values are edited.
	/// </summary>
	public float AngelForPerfectParry = 45.0f;
	//Easy
	public float EasyRadiusForParry = 90.0f;
	public float EasyAngelForPerfectParry = 45.0f;
	//Medium
	public float MediumRadiusForParry = 90.0f;
	public float MediumAngelForPerfectParry = 45.0f;
	//Hard	
	public float HardRadiusForParry = 90.0f;
	public float HardAngelForPerfectParry = 45.0f;
	
	/// <summary>
	/// Clip name and speed saved by OnParryStart when it slows the tutorial nemesis attack, so
	/// OnParryEnd or a parry in HandleSwipe can put the original speed back.
	/// </summary>
	private string _CurrentParryAnimationName = string.Empty;
	private float _OriginalBeforeParryWindowSpeed;
	public bool ShouldDoParrySlowdown = false;
	/// <summary>
	/// Animation speed used for that slowdown; the tutorial swing sounds are queued with 0.4 / this
	/// value, which is 4 with the default 0.1.
	/// </summary>
	public float ParrySlowDownSpeedForDemon = .1f;
	
	/// <summary>
	/// Seconds during which HandleSwipe ignores swipes; Update counts it down and parks it at -1
	/// when it runs out.
	/// </summary>
	public float DisableAttackingForTime = -1;
	/// <summary>
	/// When true, Update only keeps the enemy's aggressive idle clip looping and skips the rest of
	/// the combat loop.
	/// </summary>
	public bool CombatIdleOveride = false;
	/// <summary>
	/// Set by EnemyDiedEvent when the enemy dies while GetIsWrathActive is true; Run clears it for
	/// each new fight.
	/// </summary>
	public bool DiedDuringWrath = false;
	
	/// <summary>
	/// Extra slice-effect offsets per enemy kind: OnShowSliceEffect adds
	/// SwipeHitEffectOffsetBlocker for ShardKeeper enemies and SwipeHitEffectOffsetNemesis for the
	/// tutorial nemesis and any unlisted kind.
	/// </summary>
	public Vector3 SwipeHitEffectOffsetWanderer = new Vector3(.4f, -.4f, 0f);
	public Vector3 SwipeHitEffectOffsetBlocker = Vector3.zero;
	public Vector3 SwipeHitEffectOffsetNemesis = Vector3.zero;
	
	/// <summary>
	/// Offset added to the slice position; OnShowSliceEffect reassigns it from the hero's current
	/// animation only after the position is computed, so each slice uses the value left by the
	/// previous call.
	/// </summary>
	public Vector3 SliceOffestPosition = Vector3.zero;
	
	/// <summary>
	/// Perfect-parry direction of the last enemy attack that hit the hero, recorded by
	/// CheckForOpponentHeroDamage.
	/// </summary>
	public GlobalSwipeDirHelper.SwipeDir LastSwipeDirThatHitThePlayer = GlobalSwipeDirHelper.SwipeDir.SWIPE_NONE;
	
	/// <summary>
	/// Parry spark offsets per parry direction, read in hero space: x along the hero's right, y
	/// along world up and z along the hero's forward. PlayParryEffect overwrites these five with
	/// the Wanderer or ShardKeeper set for those enemy kinds, and the copied values then stay for
	/// later parries.
	/// </summary>
	public Vector3 RightParry = new Vector3(1.0f, 1.7f, 1.5f);
	public Vector3 LeftParry = new Vector3(-.9f, 1.8f, 1.5f);
	public Vector3 UpParry = new Vector3(-0.15f, 2.5f, 1.5f);
	public Vector3 UpLeftParry = new Vector3(-0.5f, 2.2f, 2.0f);
	public Vector3 UpRightParry = new Vector3(0.3f, 2.6f, 1.5f);
	
	public Vector3 RightParryWanderer = new Vector3(0.8f, 2.0f, 1.2f);
	public Vector3 LeftParryWanderer = new Vector3(-1.1f, 1.55f, 1.5f);
	public Vector3 UpParryWanderer = new Vector3(-0.15f, 2.5f, 1.5f);
	public Vector3 UpLeftParryWanderer = new Vector3(0.05f, 1.9f, 0.2f);
	public Vector3 UpRightParryWanderer = new Vector3(0.3f, 2.6f, 1.5f);
	
	public Vector3 RightParryShardKeeper = new Vector3(1.0f, 2.15f, 1f);
	public Vector3 LeftParryShardKeeper = new Vector3(-0.6f, 2.15f, 1.2f);
	public Vector3 UpParryShardKeeper = new Vector3(-0.15f, 2.5f, 1.5f);
	public Vector3 UpLeftParryShardKeeper = new Vector3(0f, 1.9f, 0.2f);
	public Vector3 UpRightParryShardKeeper = new Vector3(1, 2.5f, 0.5f);
	/// <summary>
	/// Animation speeds saved by FreezeCombat; -1 means not frozen, and while either is set Update
	/// only waits for the fight to end to fire the death callback.
	/// </summary>
	private float _tempEnemySpeedWhenFrozen = -1;
	private float _tempHeroSpeedWhenFrozen = -1;
	/// <summary>
	/// Death-completion callback stored by EnemyDiedEvent outside rifts; Update invokes it once the
	/// enemy's death clip stops, or at once for a nemesis without an early dissolve, and then sets
	/// it to null so it runs once.
	/// </summary>
	public static Action EventToPlayWhenDeathDone;
	
	/// <summary>
	/// Grade of the first swipe made against the current enemy attack; an enemy OnHit shows it and
	/// then puts it back to Successful, so an attack met with no graded swipe reports Successful.
	/// </summary>
	private CombatManager.ParryEvaluation _LastSwipeEvaluation;
	
	/// <summary>
	/// Returns null while no CombatController exists; otherwise returns the cached component.
	/// </summary>
	public static CombatAction GetInstance() 
	{
		if (CombatController.GetInstance() == null)
			return null;
		
		if (instance == null)
		{
			instance = CombatController.GetInstance().GetComponent<CombatAction>();
		}
		return instance;
	}
	
	public GameObject Hero
	{
		get
		{
			return Seltalio.data.Hero.ingameModel;
		}
	}
	
	private LazyAnimationList _heroLazyAnim;
	/// <summary>
	/// Found on the hero model at first use and cached; it is not refetched if the hero model is
	/// replaced.
	/// </summary>
	public LazyAnimationList heroLazyAnim
	{
		get
		{
			if(_heroLazyAnim == null)
			{
				_heroLazyAnim = (Hero.gameObject.GetComponent<LazyAnimationList>());
			}
			return(_heroLazyAnim);
		}
	}

	private LazyAnimationList _enemyLazyAnim;
	public LazyAnimationList enemyLazyAnim
	{
		get
		{
			CombatController currentCombatController = CombatController.GetInstance();
			// && binds tighter than ||, so the list is fetched again either when none is cached
			// and CombatController has an enemy, or when the cached list sits on a different
			// object than the current enemy, which keeps it in step as enemies change.
			if(_enemyLazyAnim == null && currentCombatController.Enemy != null || _enemyLazyAnim.gameObject != currentCombatController.Enemy)
			{
				_enemyLazyAnim = (currentCombatController.Enemy.GetComponent<LazyAnimationList>());
			}
			return(_enemyLazyAnim);
		}
	}
	
	public override ActionType GetActionType()
	{	
		return ActionType.Combat;
	}
	
	
	/// <summary>
	/// Must run before Run, which resets, fills and updates this HeroController.
	/// </summary>
	public void PreInit()
	{
		_Hero = new HeroController();
	}
	
	int SliceCounterForRandomValue = 0;
	
	/// <summary>
	/// Starts a fight against CombatController's current enemy. Enemy and EnemyControllerScript
	/// must be set before InitBlocker, which builds the opponent from them, and ResetParryValues
	/// and the cleared stack remove parry state and swipes left from an earlier fight before
	/// _Running is set.
	/// </summary>
	public override void Run()
	{
		if(_ScreenEffectController == null)
		{
			GameObject effectGo = NGUITools.AddChild(UIController.instance.uiRoot.gameObject, ScreenEfectControllerPrefab);
			_ScreenEffectController = effectGo.GetComponent<Seltalio.UI.ScreenEffectController>();
		}
		Enemy = CombatController.GetInstance().Enemy;
		EnemyControllerScript = Enemy.GetComponent<EnemyController>();
		
		_Hero.Reset();
		_Hero.Init();
		// All thirteen hero attacks use SWIPE_NONE and the range 0 to 180, so they carry no parry
		// window of their own; only AngelAttackRight passes false as the second argument.
		_Hero.AddAttack(new CombatAttack(BaseAction.ActionType.AngelAttackDown, true, GlobalSwipeDirHelper.SwipeDir.SWIPE_NONE, 0.0f, 180.0f));
 		_Hero.AddAttack(new CombatAttack(BaseAction.ActionType.AngelAttackRight, false, GlobalSwipeDirHelper.SwipeDir.SWIPE_NONE, 0.0f, 180.0f));
		_Hero.AddAttack(new CombatAttack(BaseAction.ActionType.AngelAttackLeft, true, GlobalSwipeDirHelper.SwipeDir.SWIPE_NONE, 0.0f, 180.0f));
		_Hero.AddAttack(new CombatAttack(BaseAction.ActionType.AngelAttackUp, true, GlobalSwipeDirHelper.SwipeDir.SWIPE_NONE, 0.0f, 180.0f));
		_Hero.AddAttack(new CombatAttack(BaseAction.ActionType.AngelAttackLeftCombo, true, GlobalSwipeDirHelper.SwipeDir.SWIPE_NONE, 0.0f, 180.0f));
		_Hero.AddAttack(new CombatAttack(BaseAction.ActionType.AngelAttackRightCombo, true, GlobalSwipeDirHelper.SwipeDir.SWIPE_NONE, 0.0f, 180.0f));
		_Hero.AddAttack(new CombatAttack(BaseAction.ActionType.AngelAttackLeftPivot, true, GlobalSwipeDirHelper.SwipeDir.SWIPE_NONE, 0.0f, 180.0f));
		_Hero.AddAttack(new CombatAttack(BaseAction.ActionType.AngelAttackRightPivot, true, GlobalSwipeDirHelper.SwipeDir.SWIPE_NONE, 0.0f, 180.0f));
		_Hero.AddAttack(new CombatAttack(BaseAction.ActionType.AngelAttackRightDown, true, GlobalSwipeDirHelper.SwipeDir.SWIPE_NONE, 0.0f, 180.0f));
		_Hero.AddAttack(new CombatAttack(BaseAction.ActionType.AngelAttackRightUp, true, GlobalSwipeDirHelper.SwipeDir.SWIPE_NONE, 0.0f, 180.0f));
		_Hero.AddAttack(new CombatAttack(BaseAction.ActionType.AngelAttackLeftDown, true, GlobalSwipeDirHelper.SwipeDir.SWIPE_NONE,0.0f, 180.0f));
		_Hero.AddAttack(new CombatAttack(BaseAction.ActionType.AngelAttackLeftUp, true, GlobalSwipeDirHelper.SwipeDir.SWIPE_NONE, 0.0f, 180.0f));
		_Hero.AddAttack(new CombatAttack(BaseAction.ActionType.AngelAttackHardHitUpCombo, true, GlobalSwipeDirHelper.SwipeDir.SWIPE_NONE, 0.0f, 180.0f));
		
		// Removing before adding keeps a repeated Run from registering HandleSwipeMessage twice;
		// OnDisable removes it again.
		Messenger<Vector2, Vector2>.RemoveListener(Messenger.MessageType.SWIPE, HandleSwipeMessage);
		Messenger<Vector2, Vector2>.AddListener(Messenger.MessageType.SWIPE,  HandleSwipeMessage);
		
		InitBlocker();
		GetInstance().DiedDuringWrath = false;
		_SwipeStack.Clear();
		ResetParryValues();
		_Running = true;
		
		// Turns the hero to face the enemy along the straight line between their positions,
		// including any height difference.
		this.Hero.transform.forward = (this.Enemy.transform.position - this.Hero.transform.position).normalized;
		
		// The death handler is only attached when CombatManager reports none attached yet;
		// EnemyDiedEvent detaches itself when it fires.
		if(CombatManager.CheckIfNullOnAnimateEnemyDeath())
			CombatManager.onAnimateEnemyDeath += EnemyDiedEvent;
		// These two are attached on every Run; VictoryScreenClosesDoDisolveEvent removes both when
		// it fires and HandleOnLoseCombat removes all three handlers.
		CombatManager.onDissolveEnemy += VictoryScreenClosesDoDisolveEvent;
		
		CombatManager.onLoseCombat += HandleOnLoseCombat;
		EffectManager.GetInstance.DemonDeathEffect(new Vector3(0, 0, 0), Quaternion.identity);
	}

	/// <summary>
	/// Called when the fight is lost: detaches the victory-side handlers so a later death or
	/// dissolve event does not run them for this fight.
	/// </summary>
	void HandleOnLoseCombat()
	{
		CombatManager.onAnimateEnemyDeath -= EnemyDiedEvent;
		CombatManager.onDissolveEnemy -= VictoryScreenClosesDoDisolveEvent;
		CombatManager.onLoseCombat -= HandleOnLoseCombat;
	}
	
	/// <summary>
	/// Runs after victory: corrupted nemesis states 0, 05, 1, 15, 2 and 3 go straight to
	/// OnEnemyReadyToRecycle, every other enemy is dissolved, and KillEnemy follows in both cases.
	/// </summary>
	void VictoryScreenClosesDoDisolveEvent()
	{
		CombatManager.onDissolveEnemy -= VictoryScreenClosesDoDisolveEvent;
		CombatManager.onLoseCombat -= HandleOnLoseCombat;
		if (GetInstance().EnemyControllerScript.enemy.uniqueID != EnemyData.UniqueEnemyIdentifier.NemesisCorruptedState0 &&
		    GetInstance().EnemyControllerScript.enemy.uniqueID != EnemyData.UniqueEnemyIdentifier.NemesisCorruptedState1 &&
		    GetInstance().EnemyControllerScript.enemy.uniqueID != EnemyData.UniqueEnemyIdentifier.NemesisCorruptedState2 && 
		    GetInstance().EnemyControllerScript.enemy.uniqueID != EnemyData.UniqueEnemyIdentifier.NemesisCorruptedState05 &&
		    GetInstance().EnemyControllerScript.enemy.uniqueID != EnemyData.UniqueEnemyIdentifier.NemesisCorruptedState15 &&
		    GetInstance().EnemyControllerScript.enemy.uniqueID != EnemyData.UniqueEnemyIdentifier.NemesisCorruptedState3)
			GetInstance().EnemyControllerScript.DissolveEnemy(null, true, false);
		else
			GetInstance().EnemyControllerScript.OnEnemyReadyToRecycle();
		GetInstance().EnemyControllerScript.KillEnemy();
	}


	/// <summary>
	/// Static handler for CombatManager.onAnimateEnemyDeath, receiving the action to run after the
	/// death animation. It records wrath, detaches itself, stops the trail, pushes STATE_DIE then
	/// STATE_STUN_END onto the opponent, plays the kill blood effect and marks the enemy dead.
	/// </summary>
	static void EnemyDiedEvent(System.Action aFunctionToCallAfterDeathAnimation)
	{
		if (GetInstance().GetIsWrathActive())
			GetInstance().DiedDuringWrath = true;
	
		CombatManager.onAnimateEnemyDeath -= EnemyDiedEvent;
		GetInstance()._Hero.NextHit = null;	//dont let the hero have a pending hit when the opponent dies as this hit wont register
	
		if (GetInstance().EnemyControllerScript != null)
		{
			GetInstance().EnemyControllerScript.SetTrailEffect(false);
		}

		GetInstance()._CurOpponent.SetNextState();
		GetInstance()._CurOpponent.PushEvent(new ActionState(CombatOpponent.STATE_DIE, true));
		GetInstance()._CurOpponent.PushEvent(new ActionState(CombatOpponent.STATE_STUN_END, false));
	
		// The kill blood effect is skipped for enemies whose type is Any or None.
		if (GetInstance().EnemyControllerScript.EnemyType != EnemyData.EnemyType.Any && GetInstance().EnemyControllerScript.EnemyType != EnemyData.EnemyType.None)
		{
			EffectManager.GetInstance.StartBloodEffectOnEnemy(GetInstance()._Hero.GetLastAttackState(), null, null, "KillingEffect");
		}	

		GetInstance().EnemyControllerScript.SetDead();
		
		// Inside an active rift the death animation and callback run right away, except for
		// NemesisCorruptedState3 where neither runs here, and nothing is left for Update; outside
		// a rift the callback waits in EventToPlayWhenDeathDone and rift activation is allowed
		// again.
		if(GameInterface.ActiveRift != null)
		{
			if (GetInstance().EnemyControllerScript.enemy.uniqueID != EnemyData.UniqueEnemyIdentifier.NemesisCorruptedState3)
			{
				((BlockerOpponent)GetInstance()._CurOpponent).PlayDeathAnimation();
				( aFunctionToCallAfterDeathAnimation).SafeInvoke();
			}
			EventToPlayWhenDeathDone = null;
		}
		else
		{
			EventToPlayWhenDeathDone = aFunctionToCallAfterDeathAnimation;
			GameInterface.isAllowedToActivateRift = true;
		}
	}
	
	
	/// <summary>
	/// Builds a fresh BlockerOpponent for each fight so no opponent state carries over; the node
	/// pack is copied before Reset and Enable, and ResetAttacks and UpdateSpeeds need _CurOpponent
	/// already assigned.
	/// </summary>
	private void InitBlocker()
	{
		_CurOpponent = new BlockerOpponent(Enemy);
		((BlockerOpponent)_CurOpponent).CombatSequenceNodePack = EnemyControllerScript.CombatSequenceNodePack;
		_CurOpponent.Reset();
		_CurOpponent.Enable(true);	
		ResetAttacks();
		
		UpdateSpeeds();
	}
	
	/// <summary>
	/// Chooses the parry tier from enemy level minus hero level and rebuilds the opponent's attack
	/// list with those windows. Negative is Easy, 0 to 3 Medium, above 3 Hard: enemy 12 against
	/// hero 10 gives 2, Medium. With no current enemy it returns and the old list stays.
	/// </summary>
	public void ResetAttacks()
	{
		if (CombatManager.currentEnemy == null)
			return;
		int levelDifference = CombatManager.currentEnemy.level - Seltalio.data.Hero.level;
		if(levelDifference < 0)
		{
			radiusForParry = EasyRadiusForParry;
			AngelForPerfectParry = EasyAngelForPerfectParry;
		}
		else if(levelDifference <= 3)
		{
			radiusForParry = MediumRadiusForParry;
			AngelForPerfectParry = MediumAngelForPerfectParry;	
		}
		else
		{
			radiusForParry = HardRadiusForParry;
			AngelForPerfectParry = HardAngelForPerfectParry;	
		}


		
		// Each window is centred on the angle of its perfect-parry direction: left at 0 (wrapping
		// from 360 - r to r), left-up at 45, up at 90, right-up at 135, right at 180. With r = 90,
		// right covers 90 to 270 and up covers 0 to 180.
		_CurOpponent.ClearAttacks();

		// Widens only DemonAttackLeftDown and DemonAttackRightDown by 10 degrees on each side;
		// with r = 90 left-down spans -55 to 145, while the AttackParry diagonals keep the plain
		// range.
		float moveFactorUp = 10;

		
		_CurOpponent.AddAttack(new CombatAttack(BaseAction.ActionType.DemonAttackLeft, true, GlobalSwipeDirHelper.SwipeDir.SWIPE_LEFT, 360.0f - radiusForParry, radiusForParry ));
		_CurOpponent.AddAttack(new CombatAttack(BaseAction.ActionType.DemonAttackRight, true, GlobalSwipeDirHelper.SwipeDir.SWIPE_RIGHT, 180.0f - radiusForParry, 180.0f + radiusForParry ));
		// This entry and AttackBlockPushBackAction are the only ones with SWIPE_NONE, the fixed
		// range 0 to 180 and false in second place.
		_CurOpponent.AddAttack(new CombatAttack(BaseAction.ActionType.DemonUnblockableAttack, false, GlobalSwipeDirHelper.SwipeDir.SWIPE_NONE, 0.0f , 180.0f ));
		_CurOpponent.AddAttack(new CombatAttack(BaseAction.ActionType.DemonAttackDown, true,  GlobalSwipeDirHelper.SwipeDir.SWIPE_UP, 90.0f - radiusForParry, 90.0f + radiusForParry, true));
		_CurOpponent.AddAttack(new CombatAttack(BaseAction.ActionType.DemonAttackLeftDown, true,  GlobalSwipeDirHelper.SwipeDir.SWIPE_LEFT_UP, 45.0f - radiusForParry - moveFactorUp, 45.0f + radiusForParry + moveFactorUp, true ));
		_CurOpponent.AddAttack(new CombatAttack(BaseAction.ActionType.DemonAttackRightDown, true,  GlobalSwipeDirHelper.SwipeDir.SWIPE_RIGHT_UP, 135.0f - radiusForParry - moveFactorUp, 135.0f + radiusForParry + moveFactorUp, true ));
		_CurOpponent.AddAttack(new CombatAttack(BaseAction.ActionType.AttackParryLeftToRightAction, true,  GlobalSwipeDirHelper.SwipeDir.SWIPE_RIGHT, 180.0f - radiusForParry, 180.0f + radiusForParry ));
		_CurOpponent.AddAttack(new CombatAttack(BaseAction.ActionType.AttackParryRightToLeftAction, true,  GlobalSwipeDirHelper.SwipeDir.SWIPE_LEFT, 360.0f - radiusForParry, radiusForParry ));
		_CurOpponent.AddAttack(new CombatAttack(BaseAction.ActionType.AttackParryMidToLeftAction, true,  GlobalSwipeDirHelper.SwipeDir.SWIPE_LEFT, 360.0f - radiusForParry, radiusForParry ));
		_CurOpponent.AddAttack(new CombatAttack(BaseAction.ActionType.AttackParryLeftToMidAction, true,  GlobalSwipeDirHelper.SwipeDir.SWIPE_UP, 90.0f - radiusForParry, 90.0f + radiusForParry, true));
		_CurOpponent.AddAttack(new CombatAttack(BaseAction.ActionType.AttackParryLeftToLeftAction, true,  GlobalSwipeDirHelper.SwipeDir.SWIPE_LEFT, 360.0f - radiusForParry, radiusForParry));
		_CurOpponent.AddAttack(new CombatAttack(BaseAction.ActionType.AttackBlockPushBackAction, false,  GlobalSwipeDirHelper.SwipeDir.SWIPE_NONE, 0.0f , 180.0f));
		_CurOpponent.AddAttack(new CombatAttack(BaseAction.ActionType.AttackParryMidToRightDownAction, true,  GlobalSwipeDirHelper.SwipeDir.SWIPE_RIGHT_UP, 135.0f - radiusForParry, 135.0f + radiusForParry, true ));
		_CurOpponent.AddAttack(new CombatAttack(BaseAction.ActionType.AttackParryRightDownToLeftDownAction, true,  GlobalSwipeDirHelper.SwipeDir.SWIPE_LEFT_UP, 45.0f - radiusForParry, 45.0f + radiusForParry, true ));
		_CurOpponent.AddAttack(new CombatAttack(BaseAction.ActionType.AttackParryLeftDownToRightDownAction, true,  GlobalSwipeDirHelper.SwipeDir.SWIPE_RIGHT_UP, 135.0f - radiusForParry, 135.0f + radiusForParry, true ));
		_CurOpponent.AddAttack(new CombatAttack(BaseAction.ActionType.AttackParryRightToMidAction, true,  GlobalSwipeDirHelper.SwipeDir.SWIPE_UP, 90.0f - radiusForParry, 90.0f + radiusForParry, true));
		_CurOpponent.AddAttack(new CombatAttack(BaseAction.ActionType.AttackParryRightToRightAction, true,  GlobalSwipeDirHelper.SwipeDir.SWIPE_RIGHT, 180.0f - radiusForParry, 180.0f + radiusForParry));
	}
	
	
	/// <summary>
	/// Uses ProtectiveDemonAttackSpeed from combat data as the animation speed factor.
	/// </summary>
	public void UpdateSpeeds()
	{
		UpdateSpeeds(CombatManager.GetCombatData().GetFloat("ProtectiveDemonAttackSpeed"));
	}
	
	/// <summary>
	/// Scales the opponent's animation speeds by aValue and loads its three frame-gap settings from
	/// combat data; the int casts truncate, so 12.7 becomes 12.
	/// </summary>
	public void UpdateSpeeds(float aValue)
	{
		((BlockerOpponent)_CurOpponent).UpdateSpeedOnAnimations(1 * aValue);
		
		((BlockerOpponent)_CurOpponent).FrameBetweenAttackGlobal = (int)CombatManager.GetCombatData().GetFloat("FrameBetweenAttackGlobal");
		((BlockerOpponent)_CurOpponent).FrameBetweenSequenceGlobal = (int)CombatManager.GetCombatData().GetFloat("FrameBetweenSequenceGlobal");
		((BlockerOpponent)_CurOpponent).FrameBetweenFinishedAttacksGlobal = (int)CombatManager.GetCombatData().GetFloat("FrameBetweenFinishedAttacksGlobal");

	}
	
	
	public override string GetActionName()
	{
		return "MainCombatAction";
	}
	
	/// <summary>
	/// Unity calls this when the component is disabled; detaching here keeps swipes from reaching a
	/// disabled action, and Run attaches again.
	/// </summary>
	void OnDisable()
	{
		Messenger<Vector2, Vector2>.RemoveListener(Messenger.MessageType.SWIPE, HandleSwipeMessage);
	}
	
	/// <summary>
	/// Opens the enemy's parry window: enables the weapon trail, plays the swing sounds, sets
	/// _ParryOn, clears the abort flag and any parry queued for the parry frame. For the tutorial
	/// nemesis it also signals the tutorial and, when ShouldDoParrySlowdown is on, slows the
	/// current attack clip.
	/// </summary>
	public void OnParryStart(GameObject aCaller)
	{
		GetInstance().EnemyControllerScript.SetTrailEffect(true);

		if (GetInstance().EnemyControllerScript.enemy.isNemesis)
		{
			// In the tutorial with slowdown, the swing sounds are queued with 0.4 /
			// ParrySlowDownSpeedForDemon instead of played, in step with the slowed clip;
			// OnParryEnd removes them when a parry is carried out at the parry frame.
			if (Seltalio.data.Hero.playerProfile != null && !Seltalio.data.Hero.playerProfile.isTutorialOver && ShouldDoParrySlowdown)
			{
				SoundManager.GetInstance.AddDelayedSound(false, false, 0.0f, (0.4f / ParrySlowDownSpeedForDemon), SoundType.XARIEL_ATTACK_SWING);
				SoundManager.GetInstance.AddDelayedSound(false, false, 0.0f, (0.4f / ParrySlowDownSpeedForDemon), SoundType.XARIEL_ATTACK_SWING_VOICE);
			}
			else
			{
				SoundManager.GetInstance.Play(SoundType.XARIEL_ATTACK_SWING, false, false);
				SoundManager.GetInstance.Play(SoundType.XARIEL_ATTACK_SWING_VOICE, false, false);
			}
		}
		else
		{
			SoundManager.GetInstance.Play(SoundType.BLOCKER_ATTACK_SWING, false, false);
			SoundManager.GetInstance.Play(SoundType.BLOCKER_ATTACK_SWING_VOICE, false, false);
		}
		

		_ParryOn = true;
		_AttackIsAborted = false;
		_CurOpponent.WhenOnParryFrameDoParry = false;
	
		if (EnemyControllerScript.enemy.uniqueID == EnemyData.UniqueEnemyIdentifier.NemesisNonCorruptedTutorial)
		{
			EnemyControllerScript.TutorialParryWindowOpened();
			// Saves the clip name and speed first so the slowdown can be undone; without a current
			// event nothing is slowed.
			if(ShouldDoParrySlowdown && ((BlockerOpponent)_CurOpponent).GetCurrentEvent() != null)
			{
				_CurrentParryAnimationName = ((BlockerOpponent)_CurOpponent).GetCurrentEvent().GetAnimNode().AttackClip.itemName;
				_OriginalBeforeParryWindowSpeed = ((BlockerOpponent)_CurOpponent).lzAnim[_CurrentParryAnimationName].speed;
				((BlockerOpponent)_CurOpponent).lzAnim[_CurrentParryAnimationName].speed = ParrySlowDownSpeedForDemon;
			}
		}
	}
	
	/// <summary>
	/// Closes the parry window and opens the late window. Does nothing while the opponent has no
	/// current attack.
	/// </summary>
	public void OnParryEnd(GameObject aCaller)
	{
		if (_CurOpponent.GetCurrentAttack() == null)
			return;
		
		_ParryOn = false;
		_ParryToLateWindow = true;
		
		// When a parry is waiting for the parry frame it is carried out here: tracking, trail off,
		// delayed tutorial sounds dropped, the opponent's parry triggered, GameInterface told
		// whether it was perfect and from which side, and the spark scheduled for two Update calls
		// later. The flag is then cleared so it fires once.
		if (_CurOpponent.WhenOnParryFrameDoParry)
		{
			string enemyName = EnemyControllerScript.enemy.type.ToString() + EnemyControllerScript.enemy.tribe.ToString();
			ParryTracking.GetInstance.Add(enemyName, enemyLazyAnim.LastPlayedAnimation, false, false);
			ParryTracking.GetInstance.SeltalioTracking(_CurOpponent.GetCurrentAttack().GetSwipeToPerfectParry(), false, false);
			GetInstance().EnemyControllerScript.SetTrailEffect(false);

			if (GetInstance().EnemyControllerScript.enemy.isNemesis)
			{
				if (Seltalio.data.Hero.playerProfile != null && !Seltalio.data.Hero.playerProfile.isTutorialOver && ShouldDoParrySlowdown)
				{
					SoundManager.GetInstance.RemoveDelayedSound(SoundType.XARIEL_ATTACK_SWING);
					SoundManager.GetInstance.RemoveDelayedSound(SoundType.XARIEL_ATTACK_SWING_VOICE);
				}
			}

			_CurOpponent.TriggerParryAtParryFrame();
			
			Seltalio.data.CombatManager.Parry parry = new Seltalio.data.CombatManager.Parry();
			if (_CurOpponent.GetCurrentAttack() != null)
				parry.SetDirection(_CurOpponent.GetCurrentAttack().GetSwipeToPerfectParry());
			GameInterface.Parry(_WasPerfectParry, parry);
			PlayParryEffectNextFrame = 1;
			_CurOpponent.WhenOnParryFrameDoParry = false;
		}
		
		// Puts back the tutorial attack clip's speed saved in OnParryStart.
		if (EnemyControllerScript.enemy.uniqueID == EnemyData.UniqueEnemyIdentifier.NemesisNonCorruptedTutorial)
		{
			EnemyControllerScript.TutorialParryWindowClosed();
			if(ShouldDoParrySlowdown && ((BlockerOpponent)_CurOpponent).GetCurrentEvent() != null)
			{
				((BlockerOpponent)_CurOpponent).lzAnim[_CurrentParryAnimationName].speed = _OriginalBeforeParryWindowSpeed;
			}
		}
	}
	
	/// <summary>
	/// Animation ends on the hero model are ignored; any other caller is taken as the enemy
	/// finishing a clip, which advances the opponent and drops a parry left queued for that clip's
	/// parry frame.
	/// </summary>
	public void OnAnimationEnd(GameObject aCaller)
	{
		if (aCaller == Seltalio.data.Hero.ingameModel)
		{
			
		}		
		else
		{
			_CurOpponent.OnAnimationDone();
			_CurOpponent.WhenOnParryFrameDoParry = false;
		}
	}
	
	/// <summary>
	/// A "Flying" node name marks an airborne attack; OnHit and OnShowSliceEffect treat those
	/// specially and CheckForOpponentHeroDamage keeps the parry attack for them.
	/// </summary>
	public bool IsFlying()
	{
		if (_CurOpponent.GetCurrentEvent() != null && _CurOpponent.GetCurrentEvent().GetAnimNode() != null && _CurOpponent.GetCurrentEvent().GetAnimNode().name.Contains("Flying"))
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Spawns the hero's slice effect on the enemy, positioned by enemy kind and turned by the
	/// hero's current attack animation; finalBlow forces the wrath-ending slice.
	/// </summary>
	public void OnShowSliceEffect(GameObject aCaller, bool finalBlow = false)
	{
		// Against a flying attack the slice only shows once the landing clip land_v019 is past
		// 35/21 ≈ 1.67 s, the same check OnHit uses before dealing damage.
		if (_CurOpponent.GetCurrentEvent() != null && _CurOpponent.GetCurrentEvent().GetAnimNode() != null && _CurOpponent.GetCurrentEvent().GetAnimNode().name.Contains("Flying"))
		{
			if (_CurOpponent.lzAnim.IsPlaying("land_v019") && _CurOpponent.lzAnim["land_v019"].time > (35f/21f))
			{
				
			}
			else
			{
				return;
			}
		}
		
		// No slice during attackDownCombo; this return also skips the reset of
		// SwipeWasParrySoDontPlaySliceEffect at the end.
		if (heroLazyAnim.IsPlaying("attackDownCombo"))
		{
			return;
		}

		if (SwipeWasParrySoDontPlaySliceEffect == false && Enemy != null)
		{
			// The base position is the enemy origin raised and pushed along the enemy's forward:
			// Wanderer 1.4 up and 0.6 forward, Blocker and ShardKeeper 1.8 and 1.2, the tutorial
			// nemesis also 1 along world x.
			Vector3 pos = Enemy.transform.position;
			//If its wanderer
			if (EnemyControllerScript.EnemyType == EnemyData.EnemyType.Wanderer)
			{
				pos += new Vector3(0, 1.4f, 0) + Enemy.transform.forward * 0.6f + SliceOffestPosition;
			}
			else if (EnemyControllerScript.EnemyType == EnemyData.EnemyType.Blocker)//else if its blocker
			{
				pos += new Vector3(0, 1.8f, 0) + Enemy.transform.forward * 1.2f + SliceOffestPosition;
			}
			else if (EnemyControllerScript.EnemyType == EnemyData.EnemyType.ShardKeeper)//else if its ShardKeeper
			{
				pos += new Vector3(0, 1.8f, 0) + Enemy.transform.forward * 1.2f + SliceOffestPosition;
				pos += SwipeHitEffectOffsetBlocker;
			}
			else if (GetInstance().EnemyControllerScript.enemy.uniqueID == EnemyData.UniqueEnemyIdentifier.NemesisNonCorruptedTutorial)
			{
				pos += new Vector3(1.0f, 1.8f, 0) + Enemy.transform.forward * 1.0f + SliceOffestPosition;
				pos += SwipeHitEffectOffsetNemesis;
			}
			else
			{
				pos += new Vector3(0, 1.8f, 0) + Enemy.transform.forward * 1f + SliceOffestPosition;
				pos += SwipeHitEffectOffsetNemesis;
			}

			// The checks run in order and each match overwrites angle, so when several clips are
			// active the last matching check wins. The SliceOffestPosition values set here only
			// apply from the next slice on.
			float angle = 0f;
			
			if (heroLazyAnim["attackDown"].enabled == true)
			{
				SliceOffestPosition = new Vector3(0.2f, 0.3f, 0);
				angle = 40;
			}
			if (heroLazyAnim["attackRight"].enabled == true)
			{
				SliceOffestPosition = new Vector3(0.1f, 0.1f, 0);
				angle = 0.08f;
			}
			if (heroLazyAnim.IsPlaying("attackRightCombo"))
			{
				angle = 0.08f;
			}
			if (heroLazyAnim.IsPlaying("attackLeftCombo"))
			{
				angle = 92f;
			}
			if (heroLazyAnim.IsPlaying("attackLeft"))
			{
				SliceOffestPosition = new Vector3(0.1f, 0.1f, 0);
				angle = 92f;
			}
			if (heroLazyAnim["attackUp"] && heroLazyAnim.IsPlaying("attackUp"))
			{
				SliceOffestPosition = new Vector3(0.2f, 0.1f, 0);
				angle = -40f;
			} 
			if (heroLazyAnim["attackLeftDown"] && heroLazyAnim.IsPlaying("attackLeftDown"))
			{
				SliceOffestPosition = new Vector3(0.3f, 0.2f, 0);
				angle = 72f;
			} 
			if (heroLazyAnim["attackLeftDown2"] && heroLazyAnim.IsPlaying("attackLeftDown2"))
			{
				angle = 72f;
			}
			// Two checks use the hero's state name rather than a clip, so they match whatever clip
			// that state is playing.
			if (_Hero.GetCurrentEvent().GetName() == HeroController.STATE_ATTACK_RIGHT_UP)
			{
				angle = -17.4f;
			}
			if (heroLazyAnim["attackLeftUp"] && heroLazyAnim.IsPlaying("attackLeftUp"))
			{
				SliceOffestPosition = new Vector3(0.1f, 0.2f, 0);
				angle = -70f;
			} 
			if (heroLazyAnim["attackLeftUp2"] && heroLazyAnim.IsPlaying("attackLeftUp2"))
			{
				angle = -70f;
			}
			if (heroLazyAnim.IsPlaying("attackRightUp"))
			{
				SliceOffestPosition = new Vector3(0.3f, 0.2f, 0);
				angle = -20f;
			}
			if (heroLazyAnim.IsPlaying("attackRightUp2"))
			{
				angle = -20f;
			}
			if (_Hero.GetCurrentEvent().GetName() == HeroController.STATE_ATTACK_LEFT_UP)
			{
				angle = -20f;
			}
			if (heroLazyAnim["attackRightDown"] && heroLazyAnim.IsPlaying("attackRightDown"))
			{
				angle = 17f;
			}
			if (heroLazyAnim["attackRightDown2"] && heroLazyAnim.IsPlaying("attackRightDown2"))
			{
				angle = 17f;
			}
			
			bool finishingBlow = false;
			
			if (_CurOpponent.FinishingTimer > 0.0f)
			{
				finishingBlow = true;
			}
			else
			{
				finishingBlow = false;
			}
			SliceCounterForRandomValue++;
			if (SliceCounterForRandomValue > 4)
				SliceCounterForRandomValue = 0;
			
			// Effect size: the wrath-ending slice when finalBlow is set or the hero is waiting for
			// a wrath finishing hit (not -1), the big slice while the opponent's FinishingTimer or
			// StunTimer is above zero, the normal slice otherwise.
			if (finalBlow || _Hero.ListenForWrathFinishingHit != -1)
			{
				EffectManager.GetInstance.PlayEffect(EffectEnum.SliceEndWrath, pos, angle);
			}
			else if (finishingBlow || _CurOpponent.StunTimer > 0.0f)
			{
				EffectManager.GetInstance.PlayEffect(EffectEnum.SliceBig, pos, angle);
			}
			else
			{
				EffectManager.GetInstance.PlayEffect(EffectEnum.Slice, pos, angle);
			}
		}
		
		SwipeWasParrySoDontPlaySliceEffect = false;
	}
	
	/// <summary>
	/// Resolves a landing blow, and only while player status is Combat. A hero caller means the
	/// hero's strike connected; any other caller means the enemy's strike landed on the hero.
	/// </summary>
	public void OnHit(GameObject aCaller)
	{
		if(PlayerStatus.GetInstance().Status != StatusEnum.Combat)
			return;

		if (aCaller == Seltalio.data.Hero.ingameModel)
		{
			// Flying enemies only take the hit after the landing clip passes the same 35/21 s
			// point as the slice effect; earlier hero blows do nothing.
			if (_CurOpponent.GetCurrentEvent() != null && _CurOpponent.GetCurrentEvent().GetAnimNode() != null && _CurOpponent.GetCurrentEvent().GetAnimNode().name.Contains("Flying"))
			{
				if (_CurOpponent.lzAnim.IsPlaying("land_v019") && _CurOpponent.lzAnim["land_v019"].time > (35f/21f))
				{
					CheckForHeroOpponentDamage();
				}
			}
			else if (_Hero.GetCurrentEvent().GetName() != HeroController.STATE_PARRY || (_Hero.NextHit != null && _Hero.NextHit.killingBlow))
			{
				// Damage applies unless the hero is in the parry state, but a pending killing blow
				// gets through even then.
				CheckForHeroOpponentDamage();

				//Don't show flash effect if the enemy still have a barrier
				if(((BlockerOpponent)_CurOpponent).isBarrierAcitve == false && ((BlockerOpponent)_CurOpponent).DestroyBarrierAfterWrath == false && ((BlockerOpponent)GetInstance()._CurOpponent).isBarrierDissolvingAcitve == false)
				{
					// Flash colour marks wrath (yellow, 0.4) against a normal hit (red, 0.3); no
					// flash while a barrier is up, marked for destruction after wrath, or
					// dissolving.
					if (GetIsWrathActive())
						FlashEffectMesh.AddFlashEffectToRenderers(GetInstance().Enemy, Color.yellow, 0.4f, 0.85f);
					else
						FlashEffectMesh.AddFlashEffectToRenderers(GetInstance().Enemy, Color.red, 0.3f, 0.85f);
				}

				// Armored variations have their gear damaged by the pending hit, using the enemy's
				// current life and the hit's direction converted to a swipe direction.
				EnemyVariation ev = GetInstance().Enemy.GetComponent<EnemyVariation>();
				if (ev != null && _Hero != null && _Hero.NextHit != null && ev.HasArmor())
				{
					//iOS-Check for null on HeroController _Hero var
					ev.activeGear.DamageGear(_Hero.NextHit.damage, CombatManager.currentEnemyLife, CombatManager.Hit.GetSwipeDirFromDirection(_Hero.NextHit.direction));
				}
			}
		}
		else
		{
			GetInstance().EnemyControllerScript.SetTrailEffect(false, 0.05f);

			// Attacks that cannot be blocked land even if the attack was flagged aborted.
			if (_CurOpponent.GetCurrentAttack() != null && _CurOpponent.GetCurrentAttack().CanBeBlocked() == false)
			{
				_AttackIsAborted = false;
			}
			
			// An aborted attack returns before the parry state is reset, so the window and grade
			// stay as they are.
			if (_AttackIsAborted) 
				return;

			CheckForOpponentHeroDamage();
		
			// Shows the grade of the first swipe against this attack, then records it for
			// tracking; only wrong-direction, early or late grades also go to SeltalioTracking.
			UIInterface.TriggerParryEvaluation(_LastSwipeEvaluation);
			
			if(_CurOpponent.GetCurrentAttack() != null)
			{
				string enemyName = EnemyControllerScript.enemy.type.ToString() + EnemyControllerScript.enemy.tribe.ToString();
				bool wrongDirection = false;
				if (_LastSwipeEvaluation == CombatManager.ParryEvaluation.WrongDirection)
					wrongDirection = true;
				bool earlyOrLate = false;
				if (_LastSwipeEvaluation == CombatManager.ParryEvaluation.Early || _LastSwipeEvaluation == CombatManager.ParryEvaluation.Late)
					earlyOrLate = true;
			
				ParryTracking.GetInstance.Add(enemyName, enemyLazyAnim.LastPlayedAnimation, earlyOrLate, wrongDirection);
				if (wrongDirection || earlyOrLate)
					ParryTracking.GetInstance.SeltalioTracking(_CurOpponent.GetCurrentAttack().GetSwipeToPerfectParry(), earlyOrLate, wrongDirection);
			}
			// Resets the grade and the parry window state so the next enemy attack starts
			// ungraded.
			_LastSwipeEvaluation = CombatManager.ParryEvaluation.Successful;
			
			_ParryOn = false;
			_ParryToLateWindow = false;
			_CurrentParryTextBeenHandled = false;
		}
	}
	
	
	/// <summary>
	/// Entry point for SWIPE messages. Swipes are ignored while paused, before Run or while the
	/// player is not in combat; otherwise the swipe is stacked and handled at once, and the drop
	/// timer restarts.
	/// </summary>
	public void HandleSwipeMessage(Vector2 aSwipeDirection, Vector2 aSwipeStartingPosition)
	{
		if(TimeHandler.GetInstance().isPause == true)
			return;

		if (_Running == false)
			return;
		if(PlayerStatus.GetInstance().Status != StatusEnum.Combat)
			return;
		
		_SwipeStack.Push(aSwipeDirection, aSwipeStartingPosition);
	
		HandleSwipe();

		_TimeSinceLastSwipe = 0;
	}

	public CombatOpponent SelectPlayerTarget()
	{
		if (_CurOpponent == null)
			return null;
		
		return _CurOpponent;
	}

	/// <summary>
	/// Reports the fight as over when not running or when either side's current state is its die
	/// state. On the first such call it pushes a win state to the survivor (the hero also
	/// unsubscribes); the checks against an existing win state keep the calls each frame from
	/// pushing it again.
	/// </summary>
	private bool IsCombatOver()
	{
		if (_Running == false)
			return true;
		
		bool opponentIsDead = (_CurOpponent.GetCurrentEvent() != null && _CurOpponent.GetCurrentEvent().GetName() == CombatOpponent.STATE_DIE);
		bool heroIsDead = (_Hero.GetCurrentEvent() != null && _Hero.GetCurrentEvent().GetName() == HeroController.STATE_DIE);

		if (opponentIsDead || heroIsDead)
		{
			if (_Hero.GetCurrentEvent().GetName() != HeroController.STATE_WIN)
			{
				if (opponentIsDead)
				{
					_Hero.PushEvent(new ActionState(HeroController.STATE_WIN, true));
					_Hero.Update();
					_Hero.UnSubscribe();
				}
			}
			
			if (_CurOpponent != null && _CurOpponent.GetCurrentEvent() != null && _CurOpponent.GetCurrentEvent().GetName() != CombatOpponent.STATE_WIN)
			{
				if (heroIsDead)
				{
					_CurOpponent.PushEvent(new ActionState(HeroController.STATE_WIN, true));
					_CurOpponent.Update();
				}
			}
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Applies a landed enemy strike to the hero, returning when there is no opponent, no current
	/// attack or the opponent is idle. The overlay and hit reaction follow the attack's
	/// perfect-parry direction, mirrored: a left-side direction plays STATE_HIT_RIGHT, a right-side
	/// one STATE_HIT_LEFT, and the enum's zero value STATE_HIT_UP.
	/// </summary>
	private void CheckForOpponentHeroDamage()
	{					
		CombatOpponent opponent = _CurOpponent;
		
		if (opponent == null) 
			return;
		
		ActionState opponentEvent = opponent.GetCurrentEvent();
		
		if(opponent.GetCurrentAttack() == null || opponentEvent == null || opponentEvent.GetName() == CombatOpponent.STATE_IDLE)
		{
			return;
		}
		
		// The tutorial nemesis has its queued states cleared before the hit is applied.
		if (GetInstance().EnemyControllerScript.enemy.uniqueID == EnemyData.UniqueEnemyIdentifier.NemesisNonCorruptedTutorial)
		{
			((BlockerOpponent)(opponent)).ClearStates();
		}

			if (opponent.GetCurrentAttack() != null)
			{
					float damageMultiplier = 1.0f;

				// During attackDownCombo the hero gets no overlay or hit reaction and
				// LastSwipeDirThatHitThePlayer is left unchanged; the hit still completes below.
				if (heroLazyAnim.IsPlaying("attackDownCombo") == false)
				{
				

					if (opponent.GetCurrentAttack().GetSwipeToPerfectParry() == 0)
						_ScreenEffectController.Up(damageMultiplier);
					if(opponent.GetCurrentAttack().GetSwipeToPerfectParry() == GlobalSwipeDirHelper.SwipeDir.SWIPE_LEFT_UP)
						_ScreenEffectController.UpLeft(damageMultiplier);
					if(opponent.GetCurrentAttack().GetSwipeToPerfectParry() == GlobalSwipeDirHelper.SwipeDir.SWIPE_RIGHT_UP)
						_ScreenEffectController.UpRight(damageMultiplier);
					if(opponent.GetCurrentAttack().GetSwipeToPerfectParry() == GlobalSwipeDirHelper.SwipeDir.SWIPE_LEFT)
						_ScreenEffectController.Left(damageMultiplier);
					if(opponent.GetCurrentAttack().GetSwipeToPerfectParry() == GlobalSwipeDirHelper.SwipeDir.SWIPE_RIGHT)
						_ScreenEffectController.Right(damageMultiplier);
				
					
					if(opponent.GetCurrentAttack().GetSwipeToPerfectParry() == GlobalSwipeDirHelper.SwipeDir.SWIPE_LEFT || opponent.GetCurrentAttack().GetSwipeToPerfectParry() == GlobalSwipeDirHelper.SwipeDir.SWIPE_LEFT_UP || opponent.GetCurrentAttack().GetSwipeToPerfectParry() == GlobalSwipeDirHelper.SwipeDir.SWIPE_LEFT_DOWN)
					{
						// The damage value passed in the state parameters is 0.0 here.
						_Hero.PushEvent(new ActionState(HeroController.STATE_HIT_RIGHT, true, new ActionStateParms(CombatOpponent.EVENT_DAMAGE_VALUE, 0.0f, CombatOpponent.ATTACK_DIRECTION_VALUE, opponent.GetCurrentAttack().GetSwipeToPerfectParry())));
					}
					else if(opponent.GetCurrentAttack().GetSwipeToPerfectParry() == GlobalSwipeDirHelper.SwipeDir.SWIPE_RIGHT || opponent.GetCurrentAttack().GetSwipeToPerfectParry() == GlobalSwipeDirHelper.SwipeDir.SWIPE_RIGHT_UP || opponent.GetCurrentAttack().GetSwipeToPerfectParry() == GlobalSwipeDirHelper.SwipeDir.SWIPE_RIGHT_DOWN)
					{
						_Hero.PushEvent(new ActionState(HeroController.STATE_HIT_LEFT, true, new ActionStateParms(CombatOpponent.EVENT_DAMAGE_VALUE, 0.0f, CombatOpponent.ATTACK_DIRECTION_VALUE, opponent.GetCurrentAttack().GetSwipeToPerfectParry())));
					}
					else if(opponent.GetCurrentAttack().GetSwipeToPerfectParry() == 0)
					{
						_Hero.PushEvent(new ActionState(HeroController.STATE_HIT_UP, true, new ActionStateParms(CombatOpponent.EVENT_DAMAGE_VALUE, 0.0f, CombatOpponent.ATTACK_DIRECTION_VALUE, opponent.GetCurrentAttack().GetSwipeToPerfectParry())));
					}
					
					LastSwipeDirThatHitThePlayer = opponent.GetCurrentAttack().GetSwipeToPerfectParry();
				}
				
				// Outside flying attacks a parry attack is swapped for a normal attack once it has
				// landed.
				if (!IsFlying())
				{			
					((BlockerOpponent)opponent).RemoveParryAttackIfExistsAndDoNormalAttack();
				}
			}
	
		// The hero is updated so the pushed reaction starts now, then the opponent is told its
		// attack finished.
		_Hero.Update();
		opponent.OnAttackDone(Hero);
	}
	
	/// <summary>
	/// Applies a hero strike to the opponent: pushes STATE_HIT, reusing the opponent's current
	/// animation node when it has an event, advances the state and updates at once, then closes the
	/// hero's attack.
	/// </summary>
	private void CheckForHeroOpponentDamage()
	{
		IsAllowedToAbortSwipe = true;
		
		bool opponentIsAttacking = SelectPlayerTarget().GetCurrentEvent() != null ? SelectPlayerTarget().GetCurrentEvent().GetParms().GetBool(CombatOpponent.EVENT_IS_ATTACKING) : false;
		
		
		if (SelectPlayerTarget().GetCurrentEvent() != null)
		{
			NodeSys.AnimNode node = SelectPlayerTarget().GetCurrentEvent().GetAnimNode();
			SelectPlayerTarget().PushEvent(new ActionState(CombatOpponent.STATE_HIT, node, false, new ActionStateParms()));
		}
		else
		{
			SelectPlayerTarget().PushEvent(new ActionState(CombatOpponent.STATE_HIT, false, new ActionStateParms()));		
		}
		
		SelectPlayerTarget().SetNextState();
		SelectPlayerTarget().Update();

		_Hero.OnAttackDone(false);
		_Hero.Update();
	}
	
	/// <summary>
	/// Wrath counts only once the feature with this id is unlocked. It is then true while
	/// CombatManager reports wrath, while either hero wrath timer is not -1, or while the opponent
	/// is stunned, so a stun alone reads as wrath.
	/// </summary>
	public bool GetIsWrathActive()
	{
		if(FeatureUnlockSystem.IsGameFeatureUnlocked("9c369787-49dc-4ea9-91e8-625a5cab71fd"))
		{
		
			if (CombatManager.IsWrathActive() || GetInstance()._Hero.ListenForWrathFinishingHit != -1.0f || GetInstance()._Hero._TimerToPushEndWrathStateToDemon != -1.0f || _CurOpponent.GetIsStunned())
			{
				return true;
			}
		}
		return false;
	}
	
	
	/// <summary>
	/// Swipes that fail CheckIfAllowedDirection against this are the first ones HandleSwipe drops.
	/// </summary>
	private CombatManager.DirectionEnum _AllowedDirection;
	public void SetAllowedDirection(CombatManager.DirectionEnum aDirection)
	{
		_AllowedDirection = aDirection;
	}
	
	/// <summary>
	/// Last swipe that got past the guards in HandleSwipe, the same one handed to ComboManager.
	/// </summary>
	public SwipeEntry CurrentSwipe;
	
	/// <summary>
	/// Pops one swipe and turns it into a parry, an attack or nothing. Guards come first, in this
	/// order: direction filter, attack lock, a parry already queued for the parry frame, no enemy,
	/// enemy life at zero or below.
	/// </summary>
	private void HandleSwipe()
	{
		SwipeEntry newSwipe = _SwipeStack.Pop();
		
		
		if(newSwipe.CheckIfAllowedDirection(_AllowedDirection) == false)
		{

			return;
		}
		

		
		// Returning here or above leaves SwipeWasParrySoDontPlaySliceEffect as it was; the reset
		// just below only happens past the attack lock.
		if (DisableAttackingForTime > 0)
			return; 

		SwipeWasParrySoDontPlaySliceEffect = false;
		
		if(_CurOpponent.WhenOnParryFrameDoParry)
			return;

		
		if (Enemy == null)
			return;
		if (CombatManager.currentEnemyLife <= 0.0f)
			return;
		if (_Hero.NextHit != null && _Hero.NextHit.killingBlow && CombatManager.currentEnemyLife <= 0.0f)
			return;
		
		// opponentIsAttacking comes from the opponent state's EVENT_IS_ATTACKING parameter; isHit
		// stays true unless the opponent has a state that is neither attacking nor STATE_HIT, so
		// with no state at all isHit is true.
		bool opponentIsAttacking = SelectPlayerTarget().GetCurrentEvent() != null ? SelectPlayerTarget().GetCurrentEvent().GetParms().GetBool(CombatOpponent.EVENT_IS_ATTACKING) : false;
		
		// With no current attack the parry window is treated as closed.
		if(SelectPlayerTarget().GetCurrentAttack() == null)
			_ParryOn = false;
		
		bool isHit = true;
		if (opponentIsAttacking == false && SelectPlayerTarget().GetCurrentEvent() != null && SelectPlayerTarget().GetCurrentEvent().GetName() != CombatOpponent.STATE_HIT)
		{
			isHit = false;
		}
		
		// An animation that blocks swipes drops the swipe here, after the window flag above may
		// already have been cleared.
		if (_Hero.IsAnimationBlockingSwipe())
			return;
		
		bool wasRegularParry = false;
		bool wasFoundInList = false;
		
		ComboManager.GetInstance().SwipePerformed(newSwipe);
		
		CurrentSwipe = newSwipe;

		// Only while the parry window is open can the swipe parry. It must fall inside the
		// attack's angle range; an angle below AngelForPerfectParry makes it perfect, so with 45
		// an angle of 30 is perfect and 60 a regular parry.
		if ((opponentIsAttacking || isHit))
		{
			if (this._ParryOn)
			{
				if (this._ParryOn || isHit)
				{
					ActionState currentEvent = SelectPlayerTarget().GetCurrentEvent();

					float angle = 0;
					if (SelectPlayerTarget().GetCurrentAttack() != null)
					{	
						if (GlobalSwipeDirHelper.CheckIfSwipeIsBetweenAngels(newSwipe, SelectPlayerTarget().GetCurrentAttack().GetLowAngle(), SelectPlayerTarget().GetCurrentAttack().GetHighAngle(), SelectPlayerTarget().GetCurrentAttack().GetSwipeIsDown(), out angle))
						{
							if (angle < AngelForPerfectParry)
							{
								_WasPerfectParry = true;
								if (Seltalio.data.Hero.sword != null && Seltalio.data.PlayerData.dataSource != null)
								{
									// Previews the counter damage of a perfect parry as the
									// sword's minimum attack times
									// fullParryReturnDamageMultiplier; with 10 and 1.5 that is 15,
									// so an enemy at 12 life triggers the final-blow sound.
									// Previews of 0.5 or less are ignored.
									float finalBlowPreview = Seltalio.data.Hero.sword.attack.min * Seltalio.data.PlayerData.dataSource.fullParryReturnDamageMultiplier;
									if (finalBlowPreview > 0.5f)	//0.5 to work as float rounding space
										if (Seltalio.data.CombatManager.currentEnemyLife <= finalBlowPreview)
											SoundManager.GetInstance.Play(SoundType.ANGEL_DEALS_FINAL_BLOW);
								}
							}
							else
							{
								_WasPerfectParry = false;
							}
							
							wasRegularParry = true;
							
							if(_CurOpponent.GetCurrentAttack() != null)
							{
								_SwipeDirWhenParry = _CurOpponent.GetCurrentAttack().GetSwipeToPerfectParry();
							}
						}
					}
					
					
					// The stack is cleared whenever a swipe meets an open window, whether or not
					// it parried.
					_SwipeStack.Clear();
				}
			}
		}
		
		
		// Only the first swipe against each enemy attack is graded. The flag is reset when the
		// blow lands (OnHit), when it is parried or dropped (ResetParryValues) and for a new fight.
		if(_CurrentParryTextBeenHandled == false)
		{
			// A swipe outside the attack's range is WrongDirection; one inside is Late after the
			// window closed and Early otherwise. With no current attack nothing is out of range,
			// so the swipe is graded Early or Late.
			if(isHit)
			{
				ActionState currentEvent = SelectPlayerTarget().GetCurrentEvent();
			
				bool wrongDirectionParry = false;
				float angle = 0;
				if (SelectPlayerTarget().GetCurrentAttack() != null)
				{
					if (GlobalSwipeDirHelper.CheckIfSwipeIsBetweenAngels(newSwipe, SelectPlayerTarget().GetCurrentAttack().GetLowAngle(), SelectPlayerTarget().GetCurrentAttack().GetHighAngle(), SelectPlayerTarget().GetCurrentAttack().GetSwipeIsDown(), out angle))
						wrongDirectionParry = false;
					else
					{
						wrongDirectionParry = true;
					}
				}
				
				if (wrongDirectionParry == true)
				{
					_LastSwipeEvaluation = CombatManager.ParryEvaluation.WrongDirection;
				}
				else
				{
					if(_ParryToLateWindow)
					{
						_LastSwipeEvaluation = CombatManager.ParryEvaluation.Late;
					}
					else
					{
						_LastSwipeEvaluation = CombatManager.ParryEvaluation.Early;
					}
				}
	
				_CurrentParryTextBeenHandled = true;
			}
		}

		// The hero acts when free to start a new attack or when the swipe parried. A parry makes
		// the hero parry toward the attack's direction and restores any tutorial slowdown;
		// otherwise GameInterface.CalculateHit decides the strike and a null result means no
		// attack.
		bool allowedToDoAnewAttack = _Hero.GetAllowedToDoNewAttack();
		if (allowedToDoAnewAttack || wasRegularParry || wasFoundInList)
		{
			if (wasRegularParry || wasFoundInList)
			{
				_Hero.DoParryAgainstSide(_CurOpponent.GetCurrentAttack().GetSwipeToPerfectParry());
				
				//Return the speed of original animation before we did a slowdown in parry
				if(ShouldDoParrySlowdown && ((BlockerOpponent)_CurOpponent).GetCurrentEvent() != null)
				{
					((BlockerOpponent)_CurOpponent).lzAnim[_CurrentParryAnimationName].speed = _OriginalBeforeParryWindowSpeed;
				}
			}
			else
			{
				_Hero.NextHit = GameInterface.CalculateHit();
				
				
				if (_Hero.NextHit != null)
				{
					// The hit takes the swipe's direction before the attack starts; a killing blow
					// also runs PlayKillingSound, which picks the hero clip from
					// NextHit.direction.
					_Hero.NextHit.SetDirection(newSwipe.SwipeDir);
					
					if (_Hero.NextHit.killingBlow)
					{
						_Hero.DoAttack(_Hero.NextHit.damage, newSwipe.SwipeDir);
						PlayKillingSound();
					}
					else
					{
						_Hero.DoAttack(_Hero.NextHit.damage, newSwipe.SwipeDir);
					}
				}
			}
			
			_Hero.Update();
		}

		// A stunned hero skips the bookkeeping below, so neither the direction-repeat timer nor
		// _LastSwipeDir changes.
		if (_Hero.IsHeroStunned())
			return;
		
		// Within 0.6 s of the previous handled swipe the new direction becomes SpamingDirection;
		// after a longer pause it falls back to SWIPE_DOWN. Swipes at 0.0 and 0.4 s keep the
		// second direction; a third at 1.2 s, 0.8 s later, resets it.
		if (SpawmingDirectionTimer < 0.6f)
		{
			SpamingDirection = newSwipe.SwipeDir;
		}
		else
		{
			SpamingDirection = GlobalSwipeDirHelper.SwipeDir.SWIPE_DOWN;
		}
		SpawmingDirectionTimer = 0;
		IsAllowedToAbortSwipe = false;
		
		_LastSwipeDir = newSwipe.SwipeDir;
	}
	
	public void DoNormalParryAfterTime(float aTime)
	{
		ActionStateParms parms = new ActionStateParms(HeroController.EVENT_DAMAGE_VALUE, 1);			// 1 is freebie damage effect that we just don't want to use for now
		parms.SetParm(HeroController.EVENT_WAS_PARRY, true);
		
		
		// Puts the opponent into STATE_HIT marked as a parry; the state is advanced before the
		// push and the opponent updated right after.
		SelectPlayerTarget().SetNextState();
		SelectPlayerTarget().PushEvent(new ActionState(CombatOpponent.STATE_HIT, false, parms));	
		SelectPlayerTarget().Update();
	}
	
	

	// Update is called once per frame
	void Update () 
	{
		// Nothing runs until an enemy exists and its object has more than three children.
		if(Enemy == null || Enemy.transform.childCount <= 3)
			return;
		
		// While frozen, the loop only waits for the fight to end and the death clip to stop, then
		// runs the stored death callback once.
		if (_tempEnemySpeedWhenFrozen != -1 || _tempHeroSpeedWhenFrozen != -1)
		{
			if (IsCombatOver() && _CurOpponent.lzAnim.IsPlaying("death") == false)
			{
				if(EventToPlayWhenDeathDone != null)
				{
					(EventToPlayWhenDeathDone).SafeInvoke();
					EventToPlayWhenDeathDone = null;
				}
				return;
			}
			return;
		}
		if (DisableAttackingForTime > 0)
		{
			// Counted in unscaled time, so slow motion does not lengthen the lock.
			DisableAttackingForTime -= Time.unscaledDeltaTime;
			if (DisableAttackingForTime <= 0)
				DisableAttackingForTime = -1;
		}

		//Has set this through inspector log
		if (CombatIdleOveride)
		{
			BlockerOpponent blockerOpponent =  (BlockerOpponent)GetInstance()._CurOpponent;
			NodeSys.AnimNode node = blockerOpponent.CombatSequenceNodePack.GetNodeForBaseAction(BaseAction.ActionType.IdleAgressiveAnim);
			// Crossfades only when the clip is not already playing, so it is not restarted each
			// frame.
			if (blockerOpponent.lzAnim.IsPlaying(node.AttackClip.itemName) == false)
			{
				blockerOpponent.lzAnim.CrossFade(node.AttackClip.itemName);
			}
			return;
		}
		//Last of a three battle
		if (GameInterface.ActiveRift != null && EnemyControllerScript.enemy.uniqueID == EnemyData.UniqueEnemyIdentifier.NemesisCorruptedState3)
		{
			// Keeps the airborne idle clip looping and skips the rest of the loop.
			BlockerOpponent blockerOpponent =  (BlockerOpponent)GetInstance()._CurOpponent;
			if (blockerOpponent.lzAnim.IsPlaying("combatidle_airborne_v037") == false)
			{
				blockerOpponent.lzAnim.CrossFade("combatidle_airborne_v037");
			}
			return;
		}
		
		
		// Parry spark countdown set by OnParryEnd: 1 becomes 0 this frame, and at 0 the next frame
		// plays the effect and parks it at -1.
		if(PlayParryEffectNextFrame == 0)
		{
			PlayParryEffectNextFrame = -1;
			PlayParryEffect();
		}
		if(PlayParryEffectNextFrame > -1)
		{
			PlayParryEffectNextFrame--;
		}
	
		// The parry effect countdown above runs even when the action is not running.
		if (!_Running)
			return;

		if (IsCombatOver()) 
		{
			// A nemesis that has not started its early dissolve gets the death callback right away
			// instead of after the death clip.
			if (GetInstance().EnemyControllerScript.enemy.isNemesis && ((BlockerOpponent)_CurOpponent).HaveStartedEarlyDissolveForNemesis == false)
			{
				(EventToPlayWhenDeathDone).SafeInvoke();
				EventToPlayWhenDeathDone = null;
			}

			
			// Other enemies get it once the death clip has stopped; a ShardKeeper death first
			// moves the sound player to the GUI category and volume.
			if (_CurOpponent.lzAnim.IsPlaying("death") == false)
			{
				if(EventToPlayWhenDeathDone != null)
				{
					if(EnemyControllerScript.enemy.type == EnemyData.EnemyType.ShardKeeper && SoundManager.GetInstance.GetSoundPlayer() != null)
					{
						SoundManager.GetInstance.GetSoundPlayer().SetSoundCategory(SoundCategory.CATEGORY_GUI);
						SoundManager.GetInstance.SetVolume(SoundValues.SOUND_VALUE_NAMES.UI_Volume);
					}
					
					(EventToPlayWhenDeathDone).SafeInvoke();
					EventToPlayWhenDeathDone = null;
				}
				return;
			}
			return;
		}
		
		// A disabled opponent only runs its idle update.
		if (_CurOpponent.IsEnabled())
		{
			_CurOpponent.Update();
		}
		else
		{
			_CurOpponent.IdleUpdate();
		}
		
		_Hero.Update();

		// Uses TimeHandler time, unlike the unscaled attack lock.
		_TimeSinceLastSwipe += TimeHandler.GetInstance().DeltaTime;
		
		if (_TimeSinceLastSwipe > TimeUntilDropSwipe)
		{
			_SwipeStack.Clear();
		}
		
		if (_TimeSinceLastSwipe > 0.5f)
		{
			SliceCounterForRandomValue = 0;
		}
		
		// A swipe still in the stack is handled here, one per frame.
		if(_SwipeStack.PendingSwipe())
		{
			HandleSwipe();
		}				
		
		// The special attack timer counts down without clamping, so it can end slightly below
		// zero.
		if(_CurOpponent.CurrentSpecialAttackTimer > 0.0f)
		{
			_CurOpponent.CurrentSpecialAttackTimer -= TimeHandler.GetInstance().DeltaTime; 
		}
		
		SpawmingDirectionTimer += TimeHandler.GetInstance().DeltaTime;
	}

	/// <summary>
	/// Plays the parry spark beside the hero, a slice on the enemy and a camera push away from the
	/// parried side, all keyed on _SwipeDirWhenParry; OnParryEnd schedules it through
	/// PlayParryEffectNextFrame.
	/// </summary>
	public void PlayParryEffect()
	{
		// Spawn parry effects
		Vector3 parryEffectPosition = Seltalio.data.Hero.ingameModel.transform.position;
		GameObject parryPosObj = OftenUsedObjectsCache.GetInstance.RecursiveFindChildNotCache(Enemy, "ParryPosition");

	
		//Check if its wanderer
		if(EnemyControllerScript.EnemyType == EnemyData.EnemyType.Wanderer)
		{
			RightParry = RightParryWanderer;			
			LeftParry = LeftParryWanderer;			
			UpParry = UpParryWanderer;			
			UpLeftParry = UpLeftParryWanderer;			
			UpRightParry = UpRightParryWanderer;			
		}
		
		if (EnemyControllerScript.EnemyType == EnemyData.EnemyType.ShardKeeper)
		{
			RightParry = RightParryShardKeeper;			
			LeftParry = LeftParryShardKeeper;			
			UpParry = UpParryShardKeeper;			
			UpLeftParry = UpLeftParryShardKeeper;
			UpRightParry = UpRightParryShardKeeper;
		}

		// The offset is applied in hero space as position + forward·z + right·x + world up·y; with
		// LeftParry (-0.9, 1.8, 1.5) the spark sits 0.9 to the hero's left, 1.8 up and 1.5 in
		// front.
		if(_SwipeDirWhenParry == GlobalSwipeDirHelper.SwipeDir.SWIPE_LEFT)
		{
			parryEffectPosition = Hero.transform.position 
				  + Hero.transform.forward * LeftParry.z
				  + Hero.transform.right * LeftParry.x
				  + Vector3.up * LeftParry.y;
		}
		if(_SwipeDirWhenParry == GlobalSwipeDirHelper.SwipeDir.SWIPE_RIGHT)
		{
			parryEffectPosition = Hero.transform.position 
				  + Hero.transform.forward * RightParry.z
				  + Hero.transform.right * RightParry.x
				  + Vector3.up * RightParry.y ;
		}
		//Default
		if(_SwipeDirWhenParry == 0 || _SwipeDirWhenParry == GlobalSwipeDirHelper.SwipeDir.SWIPE_DOWN)
		{
			parryEffectPosition = Hero.transform.position 
				  + Hero.transform.forward * UpParry.z
				  + Hero.transform.right * UpParry.x
				  + Vector3.up * UpParry.y;
		}
		if(_SwipeDirWhenParry == GlobalSwipeDirHelper.SwipeDir.SWIPE_LEFT_DOWN || _SwipeDirWhenParry == GlobalSwipeDirHelper.SwipeDir.SWIPE_LEFT_UP)
		{
			parryEffectPosition = Hero.transform.position 
				  + Hero.transform.forward * UpLeftParry.z
				  + Hero.transform.right * UpLeftParry.x
				  + Vector3.up * UpLeftParry.y;
		}
		if(_SwipeDirWhenParry == GlobalSwipeDirHelper.SwipeDir.SWIPE_RIGHT_DOWN || _SwipeDirWhenParry == GlobalSwipeDirHelper.SwipeDir.SWIPE_RIGHT_UP)
		{
			parryEffectPosition = Hero.transform.position 
				  + Hero.transform.forward * UpRightParry.z
				  + Hero.transform.right * UpRightParry.x
				  + Vector3.up * UpRightParry.y;
		}

		if(_WasPerfectParry)
		{
			// Perfect parries get ParryPerfect; otherwise a level gap above 1 either way gives
			// ParryDamage (hero 10 against enemy 12) and a gap of 0 or 1 gives Parry.
			EffectManager.GetInstance.PlayEffect(EffectEnum.ParryPerfect, parryEffectPosition, 0.0f);
		}
		else if(Mathf.Abs(Seltalio.data.Hero.level - CombatManager.currentEnemy.level) > 1) //levels are different
		{
			EffectManager.GetInstance.PlayEffect(EffectEnum.ParryDamage, parryEffectPosition, 0.0f);
		}else
		{
			EffectManager.GetInstance.PlayEffect(EffectEnum.Parry, parryEffectPosition, 0.0f);	
		}
		
		
	
			
		// Spark rotation from the hero's enabled clips; later checks overwrite earlier ones.
		float angle = 0f;
		
		if (heroLazyAnim["attackRight"].enabled == true)
		{
			angle = 3.82f;
		}	
		if (heroLazyAnim["attackLeft"].enabled == true)
		{
			angle = 3.31f;
		}
		if (heroLazyAnim["attackUp"].enabled == true)
		{
			angle = 2.3f;
		}	
		
		
		// Left-side parries place the slice 0.3 toward the enemy's right, right-side ones 0.7
		// toward its left and centred ones on its axis, all 1.7 up and 1.5 along its forward.
		Vector3 sliceEffectPosition = Enemy.transform.position;
		if (_SwipeDirWhenParry == GlobalSwipeDirHelper.SwipeDir.SWIPE_LEFT || _SwipeDirWhenParry == GlobalSwipeDirHelper.SwipeDir.SWIPE_LEFT_DOWN || _SwipeDirWhenParry == GlobalSwipeDirHelper.SwipeDir.SWIPE_LEFT_UP)
		{
			sliceEffectPosition += new Vector3(0, 1.7f, 0) + Enemy.transform.forward * 1.5f + Enemy.transform.right * 0.3f;
		}
		if (_SwipeDirWhenParry == GlobalSwipeDirHelper.SwipeDir.SWIPE_RIGHT || _SwipeDirWhenParry == GlobalSwipeDirHelper.SwipeDir.SWIPE_RIGHT_DOWN || _SwipeDirWhenParry == GlobalSwipeDirHelper.SwipeDir.SWIPE_RIGHT_UP)
		{
			sliceEffectPosition += new Vector3(0, 1.7f, 0) + Enemy.transform.forward * 1.5f - Enemy.transform.right * 0.7f;
		}
		if (_SwipeDirWhenParry == 0 || _SwipeDirWhenParry == GlobalSwipeDirHelper.SwipeDir.SWIPE_DOWN)
		{
			sliceEffectPosition += new Vector3(0, 1.7f, 0) + Enemy.transform.forward * 1.5f - Enemy.transform.right * 0.0f;
		}
		EffectManager.GetInstance.PlayEffect(EffectEnum.SliceParry, sliceEffectPosition, angle);
	
		// Repel Hero
		Vector3 screenSpaceOffset = new Vector3(0, 0, 0);
		
		if (_SwipeDirWhenParry == GlobalSwipeDirHelper.SwipeDir.SWIPE_LEFT || _SwipeDirWhenParry == GlobalSwipeDirHelper.SwipeDir.SWIPE_LEFT_DOWN || _SwipeDirWhenParry == GlobalSwipeDirHelper.SwipeDir.SWIPE_LEFT_UP)
		{
			screenSpaceOffset = -Camera.main.transform.right;
		}
		if (_SwipeDirWhenParry == GlobalSwipeDirHelper.SwipeDir.SWIPE_RIGHT || _SwipeDirWhenParry == GlobalSwipeDirHelper.SwipeDir.SWIPE_RIGHT_DOWN || _SwipeDirWhenParry == GlobalSwipeDirHelper.SwipeDir.SWIPE_RIGHT_UP)
		{
			screenSpaceOffset = Camera.main.transform.right;
		}
		if (_SwipeDirWhenParry == 0 || _SwipeDirWhenParry == GlobalSwipeDirHelper.SwipeDir.SWIPE_DOWN)
		{
			screenSpaceOffset = -Camera.main.transform.up;
		}
		// The camera moves along its forward plus half the sideways or downward shift, normalised
		// and scaled by 0.5 × 0.75 = 0.375; a right-side parry moves it 0.375 along (forward +
		// right/2) normalised.
		_Hero.CameraMoveTo(((Camera.main.transform.forward + screenSpaceOffset / 2)).normalized * 0.5f * 0.75f, 1.0f);
		
		
	}
	
	/// <summary>
	/// Pauses both fighters by setting their last played clip's speed to 0 and saving the old
	/// speeds; a second freeze without an unfreeze is refused so the saved speeds are not replaced
	/// by 0.
	/// </summary>
	public void FreezeCombat()
	{
		if (_tempEnemySpeedWhenFrozen != -1 || _tempHeroSpeedWhenFrozen != -1)
		{
			Debug.Log("You need to Unpause the combat before Pausing");
			return;
		}
		
		//Freeze Enemy
		BlockerOpponent opponent = ((BlockerOpponent)_CurOpponent);
		
		AnimationState enemyState = opponent.lzAnim[opponent.lzAnim.LastPlayedAnimation];
		_tempEnemySpeedWhenFrozen = enemyState.speed;
		enemyState.speed = 0;
		
		AnimationState heroState = heroLazyAnim[heroLazyAnim.LastPlayedAnimation];
		_tempHeroSpeedWhenFrozen = heroState.speed;
		heroState.speed = 0;
	}
	
	public void UnFreezeCombat()
	{
		// Refuses unless frozen; restores both saved speeds to the clips that are now last played
		// and resets the sentinels to -1.
		if (_tempEnemySpeedWhenFrozen == -1 || _tempHeroSpeedWhenFrozen == -1)
		{
			Debug.Log("You need to pause the combat before unpausing");
			return;
		}
		
		BlockerOpponent opponent = ((BlockerOpponent)_CurOpponent);
		
		AnimationState enemyState = opponent.lzAnim[opponent.lzAnim.LastPlayedAnimation];
		enemyState.speed = _tempEnemySpeedWhenFrozen;
		
		AnimationState heroState = heroLazyAnim[heroLazyAnim.LastPlayedAnimation];
		heroState.speed = _tempHeroSpeedWhenFrozen;
		
		_tempEnemySpeedWhenFrozen = -1;
		_tempHeroSpeedWhenFrozen = -1;
	}
	
	public void SetAttackAborted(bool aValue)
	{
		_AttackIsAborted = aValue;
	}
	
	public void HealthPotionKickback()
	{
		// Only a living enemy is knocked back.
		if (GetInstance().EnemyControllerScript.IsDead == false)
		{
			((BlockerOpponent)_CurOpponent).HealthPotionKickback();	
		}
	}

	/// <summary>
	/// Clears the parry window, late window, grade latch and grade so the next attack starts fresh.
	/// </summary>
	public void ResetParryValues()
	{
		_ParryOn = false;
		_ParryToLateWindow = false;
		_CurrentParryTextBeenHandled = false;
		_LastSwipeEvaluation = CombatManager.ParryEvaluation.Successful;
	}
	//Used to check from Wrath system
	public bool GetParryWindowOpened()
	{
		return this._ParryOn;
	}
	
	/// <summary>
	/// Decides whether a killing blow plays the final-blow sound. When the parry window is open it
	/// computes the time left until the enemy's OnHit key frame and the time to the hero's own
	/// OnHit frame for the hit's direction, both at 24 frames per second, and plays the sound only
	/// if the hero lands first.
	/// </summary>
	void PlayKillingSound()
	{
		bool opponentIsAttacking = SelectPlayerTarget().GetCurrentEvent() != null ? SelectPlayerTarget().GetCurrentEvent().GetParms().GetBool(CombatOpponent.EVENT_IS_ATTACKING) : false;
		
		bool isHit = true;
		if (opponentIsAttacking == false && SelectPlayerTarget().GetCurrentEvent() != null && SelectPlayerTarget().GetCurrentEvent().GetName() != CombatOpponent.STATE_HIT)
		{
			isHit = false;
		}
		
		if (_Hero.IsHeroStunned() == false)
		{
			float timeBeforeParryFrameOfEnemy = -1;
			float FrameWhereOnHitEventFiredInHeroResult = -1f;
			if ((opponentIsAttacking || isHit))
			{
				if (this._ParryOn)
				{
					if (this._ParryOn || isHit)
					{
						ActionState currentEvent = SelectPlayerTarget().GetCurrentEvent();
			
						if (SelectPlayerTarget().GetCurrentAttack() != null)
						{	
							CombatAttack currentAttack = SelectPlayerTarget().GetCurrentAttack();
							
							// Finds the OnHit frame in the enemy attack's key-frame events; with
							// several, the last one found is used. Frame 36 is 1.5 s, so with the
							// enemy clip at 1.0 s, 0.5 s remain.
							for (int k = 0; k < currentAttack.AnimNode.KeyFrameEvents.Count; k++)
							{
								for (int j = 0; j < currentAttack.AnimNode.KeyFrameEvents[k].ComandAndValue.Count; j++)
								{
									if (currentAttack.AnimNode.KeyFrameEvents[k].ComandAndValue[j] == "OnHit")
									{
										FrameWhereOnHitEventFiredInHeroResult = currentAttack.AnimNode.KeyFrameEvents[k].Frame;
										// Reads the cached _enemyLazyAnim field, not the property,
										// so if it was never fetched the time stays -1.
										if (_enemyLazyAnim != null && _enemyLazyAnim[_enemyLazyAnim.LastPlayedAnimation] != null)
										{
											timeBeforeParryFrameOfEnemy = FrameWhereOnHitEventFiredInHeroResult / 24f - _enemyLazyAnim[_enemyLazyAnim.LastPlayedAnimation].time;
										}	
									}
								}
							}
						}
					}
				}
			}
			
			float timeBetweenNowAndHit = -1.0f;
			
			NodeSys.AnimNode selectedNodeForTest = null;
			// The hero attack node is chosen from NextHit's direction; its time is the OnHit frame
			// counted from the clip's start, so frame 9 is 0.375 s, which beats 0.5 s and plays
			// the sound.
			CombatSequenceLoader combatSequenceLoader = GetInstance()._Hero.GetCombatSequenceLoader();
			if (combatSequenceLoader != null)
			{
				if (_Hero.NextHit.direction == CombatManager.DirectionEnum.Down)
				{
					selectedNodeForTest = combatSequenceLoader.GetNodeForBaseAction(BaseAction.ActionType.AngelAttackDown);
				}
				if (_Hero.NextHit.direction == CombatManager.DirectionEnum.DownLeft)
				{
					selectedNodeForTest = combatSequenceLoader.GetNodeForBaseAction(BaseAction.ActionType.AngelAttackLeftDown);
				}
				if (_Hero.NextHit.direction == CombatManager.DirectionEnum.DownRight)
				{
					selectedNodeForTest = combatSequenceLoader.GetNodeForBaseAction(BaseAction.ActionType.AngelAttackRightDown);
				}
				if (_Hero.NextHit.direction == CombatManager.DirectionEnum.Left)
				{
					selectedNodeForTest = combatSequenceLoader.GetNodeForBaseAction(BaseAction.ActionType.AngelAttackLeft);
				}
				if (_Hero.NextHit.direction == CombatManager.DirectionEnum.Right)
				{
					selectedNodeForTest = combatSequenceLoader.GetNodeForBaseAction(BaseAction.ActionType.AngelAttackRight);
				}
				if (_Hero.NextHit.direction == CombatManager.DirectionEnum.Up)
				{
					selectedNodeForTest = combatSequenceLoader.GetNodeForBaseAction(BaseAction.ActionType.AngelAttackUp);
				}
				if (_Hero.NextHit.direction == CombatManager.DirectionEnum.UpLeft)
				{
					selectedNodeForTest = combatSequenceLoader.GetNodeForBaseAction(BaseAction.ActionType.AngelAttackLeftUp);
				}
				if (_Hero.NextHit.direction == CombatManager.DirectionEnum.UpRight)
				{
					selectedNodeForTest = combatSequenceLoader.GetNodeForBaseAction(BaseAction.ActionType.AngelAttackRightUp);
				}
			
			
				if (selectedNodeForTest != null)
				{
					for (int i = 0; i < selectedNodeForTest.KeyFrameEvents.Count; i++)
					{
						for (int j = 0; j < selectedNodeForTest.KeyFrameEvents[i].ComandAndValue.Count; j++)
						{
							if (selectedNodeForTest.KeyFrameEvents[i].ComandAndValue[j] == "OnHit")
							{
								float frame = selectedNodeForTest.KeyFrameEvents[i].Frame;
								// This break leaves only the inner loop, so a later key frame with
								// OnHit still overwrites the time.
								timeBetweenNowAndHit = frame /24;
								break;
							}
						}
					}
				}
			}
			
			// Any negative enemy time, the -1 default or an OnHit already passed, plays the sound
			// unconditionally; without a hero node the -1 hero time also lets it play.
			if(timeBeforeParryFrameOfEnemy >= 0)
			{
				if (timeBetweenNowAndHit < timeBeforeParryFrameOfEnemy)
				{
					SoundManager.GetInstance.Play(SoundType.ANGEL_DEALS_FINAL_BLOW);
				}
			}
			else
			{
				SoundManager.GetInstance.Play(SoundType.ANGEL_DEALS_FINAL_BLOW);
			}
		}
	}
	
	/// <summary>
	/// True while a swipe waits in the stack for Update to hand it to HandleSwipe.
	/// </summary>
	public bool HasPendingSwipe()
	{
		return _SwipeStack.PendingSwipe();
	}
}
