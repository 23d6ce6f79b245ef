/*
 * Runs the scripted tutorial chain as a static list of Tutorial quests, with one reference held as
 * the current tutorial and moved forward by quest events. Initialize hooks game start and zone
 * entry, and HandleStartGame picks the starting tutorial from the list or from the saved profile.
 * StartTutorial swaps the current tutorial: it moves the completion, objective-completed and
 * objective-activated subscriptions to the new one, then runs per-tutorial scene setup in
 * InitializeTutorial. Completion flows into HandleTutorialCompletion, which writes the next
 * tutorial id into the player profile, saves it and often starts that tutorial. Objective
 * completion flows into HandleTutorialObjectiveLoot, which builds loot and runs follow-up steps
 * once the loot UI finishes, while combat objectives also steer the enemy's attack sequences and
 * the hero's allowed swipe direction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Seltalio.Common.Extensions;
using Seltalio.Common.Timer;
using UnityEngine;
using Seltalio.data;
using Seltalio.data.strings;
using Seltalio.UI;
using ZoneSystem.Spawn;
using EnemyData = Seltalio.data.EnemyData;

/// <summary>
/// All state is static and lasts for the whole process; ResetTutorialManager clears only the
/// current reference, never the list or the public event fields.
/// </summary>
public static class TutorialManager
{
	/// <summary>
	/// These values are matched against Tutorial.tutorialId and written to the player profile as
	/// saved progress; None maps to no zone in GetZoneForTutorial.
	/// </summary>
	public enum TutorialId
	{
		Combat,
		DailyDemon,
		Running,
		SwordCrafting,
		EnterInnerSanctumPortal,
		Destructible,
		EnterThroneRoom,
		FindTheKeys,
		NpcRelicTalk,
		PlaceRelicPiece,
		RunToTheTower,
		StartMainQuestLine,
		None,
		NemesisInFyr
	}

	/// <summary>
	/// Looked up by id with List.Find, so the first entry with a given id wins and a missing id
	/// yields null; HandleStartGame expects a starting entry and a Destructible entry to be
	/// present.
	/// </summary>
	public static List<Tutorial> tutorials = new List<Tutorial>();
	private static Tutorial _currentTutorial;
	/// <summary>
	/// Decides whether HandleStartGame starts any tutorial; it is set to false when PlaceRelicPiece
	/// completes, and nothing in this class sets it back to true.
	/// </summary>
	public static bool tutorialsOn = true;
	/// <summary>
	/// Raised by HandleTutorialObjectiveLoot before any loot is built, once for each objective
	/// passed to it.
	/// </summary>
	public static Action objectiveCompleted;
	/// <summary>
	/// Raised by StartTutorial after the new tutorial is activated and subscribed but before
	/// InitializeTutorial sets up its scene.
	/// </summary>
	public static Action<Tutorial> tutorialStarted;
	/// <summary>
	/// Raised at the end of every HandleTutorialCompletion call; it receives null when the
	/// completed quest is not a Tutorial.
	/// </summary>
	public static Action<Tutorial> tutorialCompleted;
	/// <summary>
	/// Forwarded from OnQuestObjectiveActivated for every activation, after any combat handling has
	/// run.
	/// </summary>
	public static Action<Quest, QuestObjectiveAbs> tutorialObjectiveActivated;
	/// <summary>
	/// Combined with isTutorialOver, this decides whether ShowTutorialMesages pushes a message or
	/// clears it; every assignment in this class sets it to true.
	/// </summary>
	public static bool showExploreTutorialText = true;
	private static bool _playPortalCutscene = false;

	/// <summary>
	///   Current tutorial being run. At most one of these can be active.
	/// </summary>
	public static Tutorial currentTutorial { get { return _currentTutorial; } }

	/// <summary>
	///   The only time this should be called is if the scene is being reset, ie, GameController.ResetGame() being called.
	///   Otherwise, some spooky bugs can occur because systems are being reset too frequently.
	///   Example: Hero resets the tutorial data and creates fresh tutorial quest objects. However, this doesn't update
	///   the objects that were copied from the old data in the TutorialManager because TutorialManager.Start() is never called.
	/// </summary>
	private static void ResetTutorialManager()
	{
		// Only the reference is dropped; the handlers that StartTutorial attached to the old
		// Tutorial object stay attached to it.
		_currentTutorial = null;
	}

	/// <summary>
	///   Called by GameController in Start(). Please do not  call directly.
	/// </summary>
	public static void Initialize()
	{
		// Both hooks use +=, so calling Initialize a second time would run each handler twice per
		// event; GameController.world must already exist when this runs.
		GameInterface.onStartGame += HandleStartGame;
		GameController.world.onEnterZone += HandleEnterZone;
	}

	/// <summary>
	///   Specific handler for when a new game start (at the menu), this handles
	///   spawning in the tutorial by calling StartTutorial() and setting the hero's position to the tutorial hero start position
	///   If new game is false, it will continue on from our save game'd tutorial ID
	/// </summary>
	private static void HandleStartGame()
	{
		// Cleared first so that StartTutorial below finds no previous tutorial to deactivate or
		// unsubscribe.
		ResetTutorialManager();

		showExploreTutorialText = true;

		// This picks the first entry flagged isStartingQuest; its id is used only for a fresh
		// game, because a saved game replaces it with the profile value.
		Tutorial startingQuest = tutorials.Find(tutorial => tutorial.isStartingQuest);
		TutorialId startingTutorial = startingQuest.tutorialId;

		//If we are not loading the player from a previous save game, set the currentTutorialID to the starting quest tutorial ID.
		if (Hero.playerProfile.shouldLoadFromSavedGame == false)
		{
			Hero.playerProfile.currentTutorialId = startingTutorial;
		}
		else
		{
			//Otherwise, load the player's current tutorial ID
			startingTutorial = Hero.playerProfile.currentTutorialId;
		}

		// With tutorials off, the Destructible setup below is skipped and no tutorial becomes
		// current.
		if (tutorialsOn)
		{
			// make the destructibles available when already in the game
			// the quest must be etablished for it to work
			Tutorial destructibles = tutorials.Find(tutorial => tutorial.tutorialId == TutorialId.Destructible);
			// The order Activate, MakeObjectiveTargetsAvailable, Deactivate is kept, and
			// Destructible is never assigned to _currentTutorial, so none of its events reach the
			// handlers here.
			destructibles.Activate();
			destructibles.currentObjective.MakeObjectiveTargetsAvailable();
			destructibles.Deactivate();
			
			// When saving is allowed, a finished chain starts nothing. When saving is off, the
			// starting tutorial runs even if isTutorialOver is set.
			if (Hero.playerProfile.allowSaveGame == true)
			{
				if (Hero.playerProfile.isTutorialOver == true)
				{
					_currentTutorial = null;
				}
				else
				{
					StartTutorial(startingTutorial);
				}
			}
			else
			{
				//Start starting tutorial
				StartTutorial(startingTutorial);
			}
		}
		else
		{
			//No tutorials turned on
			_currentTutorial = null;
		}
	}

	/// <summary>
	/// Runs on every zone entry but acts only when the hero arrives in InnerSanctum while
	/// EnterInnerSanctumPortal is current; then it starts EnterThroneRoom and saves that as
	/// progress. Once EnterThroneRoom is current, later entries do nothing.
	/// </summary>
	private static void HandleEnterZone()
	{
		//Handle moving to the middle zone to start the next tutorial
		if ((GameController.world.currentZone.zoneId == Zone.ZoneId.InnerSanctum) &&
		    (currentTutorial != null) && (currentTutorial.tutorialId == TutorialId.EnterInnerSanctumPortal))
		{
			StartTutorial(TutorialId.EnterThroneRoom);
			Hero.playerProfile.currentTutorialId = TutorialId.EnterThroneRoom;
			Hero.UpdateProfile();
		}
	}

	/// <summary>
	/// Maps the six early tutorials to OuterSanctum and EnterThroneRoom to InnerSanctum; every
	/// other id returns ZoneId.None. Example: FindTheKeys and PlaceRelicPiece fall to the default
	/// case.
	/// </summary>
	public static Zone.ZoneId GetZoneForTutorial(TutorialId tutorialId)
	{
		switch (tutorialId)
		{
			case TutorialId.Combat:
			case TutorialId.DailyDemon:
			case TutorialId.Running:
			case TutorialId.SwordCrafting:
			case TutorialId.EnterInnerSanctumPortal:
			case TutorialId.Destructible:
				return Zone.ZoneId.OuterSanctum;
			case TutorialId.EnterThroneRoom:
				return Zone.ZoneId.InnerSanctum;
			default:
				return Zone.ZoneId.None;
		}
	}

	/// <summary>
	///   Begins the given Tutorial by moving it to currentTutorial, subscribing to
	///   delegates, and activating.
	/// </summary>
	/// <param name="tutorialId"> Id for the specific tutorial </param>
	public static void StartTutorial(TutorialId tutorialId)
	{
		// If the id is already current, it takes the same path: the tutorial is deactivated and
		// unsubscribed, then resubscribed and activated again.
		Tutorial newTutorial = tutorials.Find(tutorial => tutorial.tutorialId == tutorialId);

		//Tutorial found
		if (newTutorial != null)
		{
			//Unsubscribe to the current tutorial
			if (_currentTutorial != null)
			{
				// The old tutorial's handlers are removed before the swap so that its later
				// completion or objective events no longer reach this class.
				_currentTutorial.Deactivate();
				_currentTutorial.questObjectiveCompleted -= MainQuestOnQuestObjectiveComplete;
				_currentTutorial.completed -= HandleTutorialCompletion;
				_currentTutorial.questObjectiveActivated -=
					OnQuestObjectiveActivated;
			}

			//Subscribe to completing of the tutorial
			_currentTutorial = newTutorial;
			_currentTutorial.questObjectiveCompleted += MainQuestOnQuestObjectiveComplete;
			_currentTutorial.completed += HandleTutorialCompletion;
			// Activate runs before currentObjective is read. For sequential tutorials, only the
			// first objective is wired and given its targets here; each later objective is wired
			// in HandleTutorialObjectiveLoot as the previous one finishes.
			_currentTutorial.Activate();
			if (_currentTutorial.nonsequentialObjectiveCompletion == false)
			{
				_currentTutorial.currentObjective.questEventArgConsumed += QuestEventArgConsumed;
				_currentTutorial.currentObjective.MakeObjectiveTargetsAvailable();
			}

			// This handler is attached after Activate, so an objective activation raised during
			// Activate does not reach OnQuestObjectiveActivated.
			_currentTutorial.questObjectiveActivated +=
				OnQuestObjectiveActivated;

			tutorialStarted.SafeInvoke(_currentTutorial);

			// Per-tutorial scene setup runs last, after the listeners of tutorialStarted have been
			// told.
			InitializeTutorial(newTutorial);
		}
		else
		{
			// An unknown id leaves the current tutorial and its subscriptions unchanged and only
			// logs an error.
			Debug.LogError(tutorialId.ToString() + "is not defined");
		}
	}

	/// <summary>
	///   Ends the specified tutorial
	/// </summary>
	/// <param name="tutorialId"></param>
	public static void EndTutorial(TutorialId tutorialId)
	{
		// Fake-completes whichever tutorial is current, whatever id is passed in; with no current
		// tutorial, nothing happens.
		if (_currentTutorial != null)
		{
			_currentTutorial.FakeComplete();
		}
	}

	/// <summary>
	/// Extra handling applies only to the Combat tutorial while an enemy is engaged; every
	/// activation is then forwarded to tutorialObjectiveActivated.
	/// </summary>
	private static void OnQuestObjectiveActivated(Quest quest, QuestObjectiveAbs questObjectiveAbs)
	{
		if (currentTutorial != null)
		{
			if (currentTutorial.tutorialId == TutorialId.Combat)
			{
				//Attack sequences for combat tutorial
				if (CombatManager.currentEnemy != null)
				{
					// The first event argument of each combat objective is cast to
					// EnemyQuestEventArgs, so the combat quest must hold that type at index 0 or
					// the cast throws.
					EnemyQuestEventArgs currentObjectiveEnemyQuestEventArgs =
						(EnemyQuestEventArgs) currentTutorial.currentObjective.questEventArgs[0];
					EnemyQuestEventArgs nextObjectiveEnemyQuestEventArgs = null;
					if (currentTutorial.nextObjective != null)
					{
						nextObjectiveEnemyQuestEventArgs =
							(EnemyQuestEventArgs) currentTutorial.nextObjective.questEventArgs[0];
					}

					// For a Parry, the enemy attacks toward the objective's direction and is
					// flagged to end stunned only when the next objective is an Attack. Example:
					// Parry then Attack calls StartEnemyAttackSequence(dir, true), while a final
					// Parry passes false.
					if (currentObjectiveEnemyQuestEventArgs.enemyQuestEventAction ==
					    EnemyQuestEventArgs.EnemyQuestEventAction.Parry)
					{
						if (nextObjectiveEnemyQuestEventArgs != null && 
						    nextObjectiveEnemyQuestEventArgs.enemyQuestEventAction ==
							    EnemyQuestEventArgs.EnemyQuestEventAction.Attack)
						{
							StartEnemyAttackSequence(currentObjectiveEnemyQuestEventArgs.attackParryDirection, true);	
						}
						else
						{
							StartEnemyAttackSequence(currentObjectiveEnemyQuestEventArgs.attackParryDirection);
						}
					}
					else if (currentObjectiveEnemyQuestEventArgs.enemyQuestEventAction ==
					         EnemyQuestEventArgs.EnemyQuestEventAction.Attack)
					{
						// For an Attack, swiping opens in every direction;
						// SetHeroSwipeDirection(Any) repeats the same CombatAction call.
						CombatAction.GetInstance().SetAllowedDirection(CombatManager.DirectionEnum.Any);
						SetHeroSwipeDirection(CombatManager.DirectionEnum.Any);
					}
					else if (currentObjectiveEnemyQuestEventArgs.enemyQuestEventAction ==
					    EnemyQuestEventArgs.EnemyQuestEventAction.AttackParry)
					{
						// AttackParry starts with a taunt, and 7 seconds later runs a sped-up free
						// attack sequence. Its callback fades to white, then to black, and only
						// then fake-completes the tutorial. currentTutorial is read when the fade
						// ends, not when the timer was set.
						StartEnemyAttackSequence(currentObjectiveEnemyQuestEventArgs.attackParryDirection, false, true);
						SetHeroSwipeDirection(CombatManager.DirectionEnum.Any);

						Seltalio.Common.Timer.Timer.ExecuteWithDelay(7, () =>
						{
							CombatManager.currentEnemy.enemyController.StartFreeAttackSequenceWithSpeedup(() =>
							{
								UIController.instance.ClearTutorialMessage();

								UIController.instance.FadeToColor(Color.white, 0.2f, true, new EventDelegate(() =>
								{
									UIController.instance.FadeFromCurrentColor(Color.black, 0.2f, true, new EventDelegate(() =>
									{
										//Force complete
										currentTutorial.FakeComplete();
				
										UIController.instance.ClearTutorialMessage();
									}));
								}));
							});
						});
					}
				}
			}
		}
		
		tutorialObjectiveActivated.SafeInvoke(quest, questObjectiveAbs);
	}

	/// <summary>
	/// Runs when the current sequential objective consumes an event, and for Combat it narrows the
	/// hero's allowed swipes once the required move is done.
	/// </summary>
	private static void QuestEventArgConsumed(QuestObjectiveAbs questObjectiveAbs, QuestEventArgs questEventArgs)
	{
		if (currentTutorial != null)
		{
			if (currentTutorial.tutorialId == TutorialId.Combat)
			{
				EnemyQuestEventArgs currentObjectiveEnemyQuestEventArgs =
					(EnemyQuestEventArgs) currentTutorial.currentObjective.questEventArgs[0];

				// An Attack followed by an AttackParry objective makes the enemy wait for a
				// finishing blow and turns swiping off; an Attack followed by anything else leaves
				// swiping open.
				if (currentObjectiveEnemyQuestEventArgs.enemyQuestEventAction ==
				    EnemyQuestEventArgs.EnemyQuestEventAction.Attack)
				{
					if (currentTutorial.nextObjective != null)
					{
						EnemyQuestEventArgs nextObjectiveEnemyQuestEventArgs =
							(EnemyQuestEventArgs) currentTutorial.nextObjective.questEventArgs[0];
						if (nextObjectiveEnemyQuestEventArgs != null &&
						    nextObjectiveEnemyQuestEventArgs.enemyQuestEventAction ==
						    EnemyQuestEventArgs.EnemyQuestEventAction.AttackParry)
						{
							CombatManager.currentEnemy.enemyController.SetWaitingForFinishingBlowAndAfterDoCombat();
							SetHeroSwipeDirection(CombatManager.DirectionEnum.None);
						}
					}
				}
				else if (currentObjectiveEnemyQuestEventArgs.enemyQuestEventAction ==
				         EnemyQuestEventArgs.EnemyQuestEventAction.Parry)
				{
					// After a Parry is consumed, swiping is turned off; OnQuestObjectiveActivated
					// reopens it for Attack and AttackParry objectives.
					SetHeroSwipeDirection(CombatManager.DirectionEnum.None);
				}
			}
		}
	}

	/// <summary>
	/// Converts the direction the player must parry into the enemy's attack direction: Left and
	/// Right pass through, UpLeft becomes DownLeft and UpRight becomes DownRight. Any passes false
	/// as the last argument, and the other four pass true. Any other value, such as None, throws
	/// ArgumentOutOfRangeException. CombatManager.currentEnemy must be set.
	/// </summary>
	public static void StartEnemyAttackSequence(CombatManager.DirectionEnum playerParryDirection, bool willBeStunned = false, bool startWithTaunt = false)
	{
		switch (playerParryDirection)
		{
			case CombatManager.DirectionEnum.Left:
				CombatManager.currentEnemy.enemyController.StartAttackSequence(CombatManager.DirectionEnum.Left, willBeStunned, startWithTaunt, true);
				break;
			case CombatManager.DirectionEnum.Right:
				CombatManager.currentEnemy.enemyController.StartAttackSequence(CombatManager.DirectionEnum.Right, willBeStunned, startWithTaunt, true);
				break;
			case CombatManager.DirectionEnum.UpLeft:
				CombatManager.currentEnemy.enemyController.StartAttackSequence(CombatManager.DirectionEnum.DownLeft, willBeStunned, startWithTaunt, true);
				break;
			case CombatManager.DirectionEnum.UpRight:
				CombatManager.currentEnemy.enemyController.StartAttackSequence(CombatManager.DirectionEnum.DownRight, willBeStunned, startWithTaunt, true);
				break;
			case CombatManager.DirectionEnum.Any:
				CombatManager.currentEnemy.enemyController.StartAttackSequence(CombatManager.DirectionEnum.Any, willBeStunned, startWithTaunt, false);
				break;
			default:
				throw new ArgumentOutOfRangeException("playerParryDirection");
		}
	}

	/// <summary>
	/// Passes the six listed directions to CombatAction unchanged; any other value matches no case,
	/// so the allowed direction stays as it was instead of throwing as StartEnemyAttackSequence
	/// does.
	/// </summary>
	public static void SetHeroSwipeDirection(CombatManager.DirectionEnum playerParryDirection)
	{
		switch (playerParryDirection)
		{
			case CombatManager.DirectionEnum.Left:
				CombatAction.GetInstance().SetAllowedDirection(CombatManager.DirectionEnum.Left);
				break;
			case CombatManager.DirectionEnum.Right:
				CombatAction.GetInstance().SetAllowedDirection(CombatManager.DirectionEnum.Right);
				break;
			case CombatManager.DirectionEnum.UpLeft:
				CombatAction.GetInstance().SetAllowedDirection(CombatManager.DirectionEnum.UpLeft);
				break;
			case CombatManager.DirectionEnum.UpRight:
				CombatAction.GetInstance().SetAllowedDirection(CombatManager.DirectionEnum.UpRight);
				break;
			case CombatManager.DirectionEnum.Any:
				CombatAction.GetInstance().SetAllowedDirection(CombatManager.DirectionEnum.Any);
				break;
			case CombatManager.DirectionEnum.None:
				CombatAction.GetInstance().SetAllowedDirection(CombatManager.DirectionEnum.None);
				break;
		}
	}

	/// <summary>
	/// A predicate that matches an occupied spawn point holding the tutorial nemesis; inUse is
	/// checked first so that enemy is not read on an empty spawn.
	/// </summary>
	private static bool HandleRunTutorial(EnemySpawnPoint spawn)
	{
		if (spawn.inUse == true && spawn.enemy.uniqueID == EnemyData.UniqueEnemyIdentifier.NemesisNonCorruptedTutorial)
		{
			return true;			
		}
		
		return false;
	}
	
	/// <summary>
	///   Sets up the relative variables needed for every different tutorial
	///   Called when the tutorial is beginning.
	/// </summary>
	private static void InitializeTutorial(Tutorial tutorial)
	{
		EnemySpawnPoint nemesisSpawnPoint = null;
		// Looked up on every call because the Running and DailyDemon cases activate the combat
		// tutorial to make its targets available without making it current.
		Tutorial combatTutorial = tutorials.Find(t => t.tutorialId == TutorialId.Combat);
		
		// Ids without a case, such as SwordCrafting, FindTheKeys or PlaceRelicPiece, need no scene
		// setup and leave the switch untouched.
		switch (tutorial.tutorialId)
		{
			//If we are in the combat tutorial, force hero to be in combat
			case TutorialId.Combat:
				// Damage stays off for the whole combat tutorial and is turned back on in
				// HandleTutorialCompletion; swiping starts blocked until an objective activation
				// opens it.
				CombatManager.damageDisabled = true;
				CombatAction.GetInstance().SetAllowedDirection(CombatManager.DirectionEnum.None);

				List<EnemySpawnPoint> spawnPoints = GameController.world.currentZone.enemySpawnManager.GetSpawnPoints();

				// Searches for the first occupied spawn holding the tutorial nemesis; if none is
				// found, the proximity trigger is skipped, whereas the Running and DailyDemon
				// cases use First, which throws.
				foreach (EnemySpawnPoint spawnPoint in spawnPoints)
				{
					if (spawnPoint.inUse == true && spawnPoint.enemy.uniqueID == EnemyData.UniqueEnemyIdentifier.NemesisNonCorruptedTutorial)
					{
						nemesisSpawnPoint = spawnPoint;
						break;
					}
				}

				if (nemesisSpawnPoint != null)
				{
					nemesisSpawnPoint.enemy.enemyController.OnVeryNearProximity();
				}

				break;
			//For the rest of the tutorials, drop nemesis somewhere accessible
			case TutorialId.Running:
				// Runs only when GetNemesis(false) returns null. It activates the combat tutorial
				// and makes its targets available, then expects the nemesis spawn to be in use.
				// The nemesis is frozen in an idle stance with its aggro range and controller
				// disabled, then moved to the CraterOuterRim locator.
				if (NemesisData.GetNemesis(false) == null)
				{
					combatTutorial.Activate();
					combatTutorial.currentObjective.MakeObjectiveTargetsAvailable();
				
					nemesisSpawnPoint = GameController.world.currentZone.enemySpawnManager.
						GetSpawnPoints().
						First(point => point.inUse == true && point.enemy.uniqueID == EnemyData.UniqueEnemyIdentifier.NemesisNonCorruptedTutorial);
					nemesisSpawnPoint.enemy.enemyController.SetIdleStance(true);

					nemesisSpawnPoint.enemy.enemyGo.GetComponent<AggroRange>().enabled = false;
					nemesisSpawnPoint.enemy.enemyController.enabled = false;
					nemesisSpawnPoint.enemy.enemyGo.transform.position = Locator
						.FindSceneLocator("CraterOuterRim").transform.position;
				}

				break;
			case TutorialId.DailyDemon:
				// The hero's start placement switches to the respawn position here; it is set back
				// to AUTO when DailyDemon completes.
				Hero.levelStartPlacement = Hero.LevelStartPlacement.RESPAWN_POSITION;

				if (NemesisData.GetNemesis(false) == null)
				{
					combatTutorial.Activate();
					combatTutorial.currentObjective.MakeObjectiveTargetsAvailable();
					
					nemesisSpawnPoint = GameController.world.currentZone.enemySpawnManager.
						GetSpawnPoints().
						First(point => point.inUse == true && point.enemy.uniqueID == EnemyData.UniqueEnemyIdentifier.NemesisNonCorruptedTutorial);
					nemesisSpawnPoint.enemy.enemyController.SetIdleStance(true);

					nemesisSpawnPoint.enemy.enemyGo.GetComponent<AggroRange>().enabled = false;
					nemesisSpawnPoint.enemy.enemyController.enabled = false;
					// The same freeze as in Running, but the nemesis is placed at fixed
					// coordinates instead of at a locator.
					nemesisSpawnPoint.enemy.enemyGo.transform.position = new Vector3(93.88f, 3.78f, 165.31f);
				}

				// Progress is saved after the nemesis setup; the feature unlock that follows is
				// not part of that save.
				Hero.UpdateProfile();
				showExploreTutorialText = true;
				FeatureUnlockSystem.UnlockFeature("ba8819da-c9cf-40da-98e9-cda921ddff04", true);
				break;

			case TutorialId.EnterInnerSanctumPortal:
				//Nothing to be done here. Waiting on the player to walk to the portal
				break;
			case TutorialId.EnterThroneRoom:
				// This locks the same feature id that the PlaceRelicPiece completion and
				// HandleRelicPlacement unlock again later.
				FeatureUnlockSystem.UnlockFeature("49921ffa-88ea-45a5-b8e0-80054f568f11", true);
				FeatureUnlockSystem.LockFeature("0b4d8945-a36c-4d33-8eb1-237fe8e7e62e");
				break;
			case TutorialId.NpcRelicTalk:
				// The NPC's state and its InnerSanctum position are set through NPCData; the arrow
				// is shown only if the NPC object has an NpcController.
				NPCData.SetNpcState(NpcController.State.IDLE_STANDING);
				NPCData.SetNpcPosition(Zone.ZoneId.InnerSanctum, new Vector3(83.517f, -4.966f, -58.401f), Quaternion.Euler(new Vector3(0, -148.608f, 0)));

				NpcController npc = NPCData.GetNpc().GetComponent<NpcController>();
				
				if (npc != null)
				{
					npc.ShowArrow(true);
				}
				
				//Nothing to do here. Handled when talking with the npc
				break;
		}
	}		

	/// <summary>
	/// Chooses and records the next step when a subscribed tutorial finishes. A quest that is not a
	/// Tutorial skips every branch but still raises tutorialCompleted with null.
	/// </summary>
	private static void HandleTutorialCompletion(Quest quest)
	{
		Tutorial questTutorial = quest as Tutorial;

		if (questTutorial != null)
		{
			if (questTutorial.tutorialId == TutorialId.Combat)
			{
				// Damage comes back on, and the nemesis is frozen before combat is forced to end
				// and cinematic mode starts; First throws if the nemesis spawn is not in use.
				FeatureUnlockSystem.UnlockFeature("a741d8b5-f50c-4e08-9767-6b8854052dcd", true);
				CombatManager.damageDisabled = false;

				EnemySpawnPoint nemesisSpawnPoint = GameController.world.currentZone.enemySpawnManager.
					GetSpawnPoints().
					First(point => point.inUse == true && point.enemy.uniqueID == EnemyData.UniqueEnemyIdentifier.NemesisNonCorruptedTutorial);
				nemesisSpawnPoint.enemy.enemyController.SetIdleStance(true);
				nemesisSpawnPoint.enemy.enemyGo.GetComponent<AggroRange>().enabled = false;
				nemesisSpawnPoint.enemy.enemyController.enabled = false;
				CombatManager.ForceEndCombat();
				GameController.gameStateManager.TryCinematic();
				UIController.instance.ClearTutorialMessage();
				
				// Fetched before the cutscene so that its completion callback can start the
				// nemesis's path run; the callback performs the handover from Combat to Running.
				NemesisController nemesisController = nemesisSpawnPoint.enemy.enemyGo.GetComponent<NemesisController>();
				//Play cutscence, move nemesis, and move hero. Continue on from quest objective
				GameCutscenes.PlayGenericCutscene(GameCutscenes.LoseFirstCombatToXariel, null, 
					GameObject.Find("YouLoseYourFirstCombatToXariel").transform, () =>
				{
					Locator middleSanctumPosition = Locator.FindSceneLocator("CraterCenter");
					
					//Set Nemesis's running path
					nemesisController.ExecTutorialPathRun01();

					//Move Hero
					Hero.ingameModel.transform.rotation = middleSanctumPosition.transform.rotation;
					// The hero's rotation is first taken from the CraterCenter locator, then the
					// hero is teleported to a fixed point, upright in that direction.
					Hero.Teleport(new Vector3(251.267f, 12.252f, 92.618f), Hero.ToUprightRotation(Hero.ingameModel.transform.rotation), 0);

					
					//Move Nemesis
					Locator outerSanctumLocator = Locator.FindSceneLocator("CraterOuterRim");
					// The nemesis is placed at the CraterOuterRim locator with that locator's
					// rotation.
					nemesisSpawnPoint.enemy.enemyGo.transform.position = outerSanctumLocator.transform.position;
					nemesisSpawnPoint.enemy.enemyGo.transform.rotation = outerSanctumLocator.transform.rotation;
					
					// reset nemesis to normal animations and rotations
					NemesisController controller = nemesisSpawnPoint.enemy.enemyGo.GetComponent<NemesisController>();
					if (controller != null)
					{
						controller.animationPlyr.Play(controller.tutorialIdle);
						// Clearing the CombatAction enemy happens only when the NemesisController
						// component is found.
						CombatAction.GetInstance().Enemy = null;
					}
					FeatureUnlockSystem.UnlockFeature("0b65f161-6486-4adf-aea0-115074945910", true);
					FeatureUnlockSystem.UnlockFeature("d0523184-54df-4564-9449-e91619e703f9", true);
					
					//Save to running tutorial after cutscene
					Hero.playerProfile.currentTutorialId = TutorialId.Running;
					// Starting Running replaces Combat as the current tutorial, which unsubscribes
					// this handler from the Combat tutorial.
					TutorialManager.StartTutorial(TutorialId.Running);

					// The saved placement is CraterCenter in OuterSanctum, which is what the next
					// load uses, while the live hero stays at the teleport point above.
					Hero.playerProfile.SetHeroPlacement(
						middleSanctumPosition.transform.position, middleSanctumPosition.transform.rotation,
						Zone.ZoneId.OuterSanctum);

					GameController.gameStateManager.TryExplore();

					Hero.UpdateProfile();

					//Send the player a useful path addition
					UIController.instance.PushTutorialMessage(Strings.Tutorial.RunTutorialTitle, 
						Strings.Tutorial.RunTutorialSubtitle);

					// temporary fix to allow player to move to the objective marker
					LiMov2.GetInstance().canMovePlayer = false;
					// Movement, which was switched off just before, is turned back on one frame
					// later.
					Seltalio.Common.Timer.Timer.ExecuteNextFrame(() => {
						LiMov2.GetInstance().canMovePlayer = true;
					});
				}, NpcDialogData.Category.Unique, null, "YouLoseYourFirstCombatToXariel");

				// This runs right after the cutscene is requested, before its completion callback.
				GameInterface.StopHero();
			}
			else if (questTutorial.tutorialId == TutorialId.DailyDemon)
			{
				// The profile id finally saved here is RunToTheTower; the EnterInnerSanctumPortal
				// value written just before it is overwritten before Hero.UpdateProfile runs.
				showExploreTutorialText = true;
				Hero.levelStartPlacement = Hero.LevelStartPlacement.AUTO;
				Hero.playerProfile.currentTutorialId = TutorialId.EnterInnerSanctumPortal;
				FeatureUnlockSystem.UnlockFeature("49921ffa-88ea-45a5-b8e0-80054f568f11", true);
				
				Hero.playerProfile.currentTutorialId = TutorialId.RunToTheTower;
				StartTutorial(TutorialId.RunToTheTower);
				Hero.playerProfile.SetHeroPlacement(new Vector3(94.492f, 3.7f, 164.5433f), Quaternion.Euler(0, -104.5625f, 0), Zone.ZoneId.OuterSanctum);
				Hero.UpdateProfile();
			}
			else if (questTutorial.tutorialId == TutorialId.SwordCrafting)
			{
				// Records EnterInnerSanctumPortal as saved progress but starts no tutorial here.
				Hero.playerProfile.currentTutorialId = TutorialId.EnterInnerSanctumPortal;
				Hero.UpdateProfile();
			}
			else if (questTutorial.tutorialId == TutorialId.EnterInnerSanctumPortal)
			{
				// This and HandleEnterZone both lead from EnterInnerSanctumPortal to
				// EnterThroneRoom. Whichever runs first replaces the current tutorial and
				// unsubscribes it, so the other path then does nothing.
				Hero.playerProfile.currentTutorialId = TutorialId.EnterThroneRoom;
				FeatureUnlockSystem.LockFeature("0b4d8945-a36c-4d33-8eb1-237fe8e7e62e");
				//Start entering thrown room tutorial
				Hero.UpdateProfile();
				StartTutorial(TutorialId.EnterThroneRoom);
			}
			else if (questTutorial.tutorialId == TutorialId.EnterThroneRoom || questTutorial.tutorialId == TutorialId.FindTheKeys)
			{
				//Nothing to be done here. Wait for the player to interact with the npc
			}
			else if (questTutorial.tutorialId == TutorialId.NpcRelicTalk)
			{
				//Start placing relic piece tutorial
				Hero.playerProfile.currentTutorialId = TutorialId.PlaceRelicPiece;
			}
			else if (questTutorial.tutorialId == TutorialId.PlaceRelicPiece)
			{
				// The relic scene is staged first; then features unlock, the next main quest
				// activates and the tutorial chain is marked over and saved, so a later
				// HandleStartGame with saving allowed starts nothing.
				HandleRelicPlacement();
			 
				FeatureUnlockSystem.UnlockFeature("380d38e7-df9a-44eb-a3e0-6ac19a634231", true); // Review dialog unlocked
				FeatureUnlockSystem.UnlockFeature("291d6d42-e6ff-4e8c-b2eb-d22ac0b336d7", true); // Potion brewery
				FeatureUnlockSystem.UnlockFeature("b51e0a6d-0c4d-4e40-b2b7-fe103e13263d", true); // Quest main
				FeatureUnlockSystem.UnlockFeature("000a8975-f8c9-4f72-8e5b-80f9b0d63de2", true); // Quest side
				FeatureUnlockSystem.UnlockFeature("8a057e5b-9bf2-4a4c-ac3d-0fdbb13db461", true); // Quest record
				FeatureUnlockSystem.UnlockFeature("987541f4-49bb-4fbd-9107-a404b098ef17", true); // Sword Forge
				FeatureUnlockSystem.UnlockFeature("36cceeb7-b199-44d8-88a2-369d71ae8118", true); // Dailies
				FeatureUnlockSystem.UnlockFeature("0b4d8945-a36c-4d33-8eb1-237fe8e7e62e", true); // Town tower
				FeatureUnlockSystem.UnlockFeature("fe15a339-aa93-418c-9454-83fce2845c25", true); // Town Portal

				Hero.questManager.ActivateNextMainQuest();

				tutorialsOn = false;

				Hero.playerProfile.isTutorialOver = true;
				Hero.UpdateProfile();

				GameEventManager.FireGameEvent(GameEventType.MainQuestProgress);
				GameEventManager.FireGameEvent(GameEventType.PotionBrewFinished);
			}
		}

		// Raised for every completed quest that reaches this handler, after any branch has run.
		tutorialCompleted.SafeInvoke(questTutorial);
	}

	/// <summary>
	/// Stages relic placement in the current zone. It finds the guardian room's throne for the held
	/// relic, then plays the throne cutscene, which chains the summary screen, the loot, the NPC
	/// dialog and the portal cutscene. If no uncompleted throne matches the relic's skeleton id,
	/// nothing plays.
	/// </summary>
	public static void HandleRelicPlacement()
	{
		GameObject relicPieceGo = null;
        Vector3 anchorPos = Vector3.zero;
        SkeletonThroneController skeletonThroneController = null;

        // guardian.roomRegionId is read without a null check below, so the held relic must name a
        // skeleton that the guardian datasource knows.
        GuardianData.Guardian guardian = GuardianData.datasource.Find(Hero.inventory.relic.skeletonId);
        
        bool isPositionPlaced = true;
        bool isGuardianActive = true;

        foreach (Region region in GameController.world.currentZone.regions)
        {
	        SkeletonRoom room = region as SkeletonRoom;
	        if (room != null)
	        {
		        foreach (SkeletonThroneController stController in room.skeletonThroneControllers)
		        {
			        if (!stController.isPartOfCompletedRoom && !stController.SkeletonComplete(Hero.inventory.relic))
			        {
				        isGuardianActive = false;
			        }
		        }
	        }
        }
        
        // Only the guardian's own room counts: isPositionPlaced stays true only if each throne
        // there is in a completed room or reports SkeletonComplete for the held relic.
        foreach (Region region in GameController.world.currentZone.regions)
        {
            if (region.regionId == guardian.roomRegionId)
            {
                SkeletonRoom room = region as SkeletonRoom;
                if (room != null)
                {
                    foreach (SkeletonThroneController stController in room.skeletonThroneControllers)
                    {
                        if (!stController.isPartOfCompletedRoom && !stController.SkeletonComplete(Hero.inventory.relic))
                        {
                            isPositionPlaced = false;
                        }
                    }

                    // Takes the first uncompleted throne whose skeletonId equals the relic's;
                    // break leaves only this inner loop.
                    foreach (SkeletonThroneController stController in room.skeletonThroneControllers)
                    {
                        if (!stController.isPartOfCompletedRoom && 
                            stController.skeletonId.Equals(Hero.inventory.relic.skeletonId))
                        {
                            skeletonThroneController = stController;
                            relicPieceGo = stController.skeletonController.GetRelicPieceGo(Hero.inventory.relic);
                            anchorPos = stController.npcAnchor.transform.localPosition;
                            break;
                        }
                    }
                }
            }
        }
        if(skeletonThroneController != null)
        { 
	        // The hero stands 0.01 above the throne and faces the skeleton on a level line.
	        // Example: a throne at (0,0,0) and a skeleton at (0,2,5) give the direction (0,0,5)
	        // once y is zeroed, so the hero faces +Z without tilting.
	        Vector3 npcAnchorPos = skeletonThroneController.transform.position;
	        //NPC should face the skeleton and hero's should face the NPC, so put them on the line of sight of each other.
	        Vector3 vectorToNPCFromHero = (skeletonThroneController.skeletonController.transform.position - skeletonThroneController.transform.position);
	        vectorToNPCFromHero.y = 0;
	
	        Vector3 heroPosition = npcAnchorPos + new Vector3(0, 0.01f, 0);
	        Quaternion heroRotation = Quaternion.LookRotation(vectorToNPCFromHero, Vector3.up);
	        UIController.instance.ClearTutorialMessage();

	        // Runs the NPC dialog in cinematic mode. When the dialog ends, the NPC walks to camp
	        // unless PlaceRelicPiece is still current, and the first portal targeting OuterSanctum
	        // is shown in a cutscene under the object name TownPortal 1.
	        Action npcAction = () =>
	        {
                GameController.gameStateManager.TryCinematic();
                NpcController controller = NPCData.GetNpc().GetComponent<NpcController>();
		        controller.PlayDialogType1(delegate ()
		        {
                    if (TutorialManager.currentTutorial.tutorialId != TutorialId.PlaceRelicPiece)
                    {
                        controller.WalkTo(NpcController.WalkToPlace.WALK_TO_CAMP, NpcController.State.MOVE_ABOUT_CAMP, 1f, 2f);
                    }
                    DorteVan.ZonePortal destinationOuterPortal = null;

                    // If several portals target OuterSanctum, which one is chosen depends on the
                    // order FindObjectsOfType returns them in.
                    var allPortals = UnityEngine.Object.FindObjectsOfType<DorteVan.ZonePortal>().ToList();

                    foreach (
                        DorteVan.ZonePortal portal in allPortals)
                    {
                        if (portal.zone == Zone.ZoneId.OuterSanctum)
                        {
                            destinationOuterPortal = portal;
                            break;
                        }
                    }

                    // Without such a portal, the dialog ends with no cutscene and no TryExplore
                    // call from this action.
                    if (destinationOuterPortal != null)
                    {
                        var entitiesToShowActive = new List<GameCutscenes.CutsceneObjectSeter>();

                        entitiesToShowActive.Add(
                            new GameCutscenes.CutsceneObjectSeter()
                            {
                                gameObject =
                                    destinationOuterPortal.gameObject,
                                objectName = "TownPortal 1"
                            });

                        FeatureUnlockSystem.UnlockFeature("0b4d8945-a36c-4d33-8eb1-237fe8e7e62e", true);
                        
                        GameCutscenes.PlayGenericCutscene(GameCutscenes.EnterPortalToTowerYard, entitiesToShowActive,
                            null, () =>
                            {
                                controller.WalkTo(NpcController.WalkToPlace.WALK_TO_CAMP, NpcController.State.MOVE_ABOUT_CAMP, 1f, 2f);
                                StageHeroCameraPos(TutorialId.StartMainQuestLine);
                                // The main quest notification appears 4 seconds later and reads
                                // the main quest's current objective at that moment.
                                Seltalio.Common.Timer.Timer.ExecuteWithDelay(4, () =>
                                {
                                    QuestObjectiveAbs questObjectiveAbs = Hero.questManager.mainQuest.currentObjective;

                                    string objectiveTitle =
                                        questObjectiveAbs.objectivePresentation.GetTitle();
                                  
                                    UIController.instance.CreateMainQuestNotification(null,
                                    	objectiveTitle,
                                    	questObjectiveAbs.objectivePresentation.targetLocation, String.Empty);
                                });

                                // This runs right away in the cutscene callback, before the
                                // delayed notification.
                                GameController.gameStateManager.TryExplore();
                            }, NpcDialogData.Category.Any);
                    }
                }, false, string.Empty, NpcDialogData.Category.Generic, true, false);
	        };

	        // Hand out the loot of the current objective, then trigger NPC reaction
	        Action lootAction = () =>
	        {
		        GameController.gameStateManager.TryCinematic();
		        // _currentTutorial is read when the summary finishes. npcAction is passed as the
		        // post-fade-in action, so the NPC dialog starts after the major loot fades in;
		        // MainQuestOnQuestObjectiveComplete skips PlaceRelicPiece, so this is the path
		        // that hands out its loot.
		        HandleTutorialObjectiveLoot(_currentTutorial.currentObjective, () =>
		        {
			        UIController.instance.ContinueNpcDialog();
		        }, npcAction);
	        };

	        // Show relic summary, then hand out the loot
	        Action relicSummaryAction = () =>
	        {
		        // finishAction chains into lootAction, so the order is throne cutscene, summary
		        // screen, loot, NPC dialog.
		        UIController.instance.PushScreen<RelicSummaryScreen>(new RelicSummaryScreen.Payload()
		        {
			        guardianName = guardian.localizedName,
			        collectedRelics = guardian.skeletonPieces.Count,
			        totalRelics = 7,
			        finishAction = lootAction
		        });
	        };

            GameController.gameStateManager.TryCinematic();

            // Cinematic mode is requested here and again inside lootAction and npcAction, once at
            // each stage of the chain.
            GameCutscenes.PlayRelicPlacementThrone(Hero.inventory.relic.piece,
		        relicPieceGo, isPositionPlaced,
		        heroPosition, heroRotation, relicSummaryAction, NpcDialogData.Category.Any);
        }
	}

	
	/// <summary>
	///   Returns whether the tutorial is complete
	/// </summary>
	/// <returns> True if the tutorial is complete</returns>
	public static bool IsTutorialCompleted(TutorialId tutorialId)
	{
		// Returns isComplete of the first entry with this id; a null list or an unknown id gives
		// false.
		if (tutorials != null)
		{
			foreach (Tutorial tutorial in tutorials)
			{
				if (tutorial.tutorialId == tutorialId)
				{
					return tutorial.isComplete;
				}
			}
		}
		
		return false;
	}
	
	
	/// <summary>
	/// 	Frequently called on scene changes, used to check if there are specific 
	/// 	tutorial messages for the specific points in the tutorial
	/// </summary>
	public static void ShowTutorialMesages()
	{
		// Chooses the message from the saved profile id, not from currentTutorial. Ids without a
		// branch, such as Combat or SwordCrafting, push nothing and clear nothing.
		if (Hero.playerProfile.isTutorialOver == false && showExploreTutorialText == true)
		{
			if (Hero.playerProfile.currentTutorialId == TutorialId.DailyDemon)
			{
				UIController.instance.PushTutorialMessage(
					StringDB.Translate(StringKeys.Tutorial.DefeatDemonTutorialTitle), 
					StringDB.Translate(StringKeys.Tutorial.DefeatDemonTutorialSubtitle));
			}
			else if (Hero.playerProfile.currentTutorialId == TutorialId.Running)
			{
				UIController.instance.PushTutorialMessage(
					StringDB.Translate(StringKeys.Tutorial.RunTutorialTitle),
					StringDB.Translate(StringKeys.Tutorial.RunTutorialSubtitle));
			}
			else if (Hero.playerProfile.currentTutorialId == TutorialId.RunToTheTower)
			{
				UIController.instance.PushTutorialMessage(
					StringDB.Translate(StringKeys.Tutorial.RunTutorialTitle),
					StringDB.Translate(StringKeys.Tutorial.GoToTowerYard));
			}
			else if (Hero.playerProfile.currentTutorialId == TutorialId.EnterInnerSanctumPortal)
			{
				// Some branches clear before pushing, while DailyDemon, Running, RunToTheTower and
				// NpcRelicTalk push without clearing.
				UIController.instance.ClearTutorialMessage(false);
				
				UIController.instance.PushTutorialMessage(
					StringDB.Translate(StringKeys.Tutorial.EnterTowerTitle),
					StringDB.Translate(StringKeys.Tutorial.EnterTowerSubtitle));
			}
			else if (Hero.playerProfile.currentTutorialId == TutorialId.EnterThroneRoom)
			{
				UIController.instance.ClearTutorialMessage(false);
				
				UIController.instance.PushTutorialMessage(
					StringDB.Translate(StringKeys.Tutorial.GoToThroneDoorTitle),
					StringDB.Translate(StringKeys.Tutorial.GotoThroneDoorSubtitle));
			}
			else if (Hero.playerProfile.currentTutorialId == TutorialId.FindTheKeys)
			{
				// With a different tutorial current, nothing is shown; with none current, a fixed
				// 0/3 count is shown instead.
				if (currentTutorial != null)
				{
					if (currentTutorial.tutorialId == TutorialId.FindTheKeys)
					{
						// Example: 3 objectives with 1 complete append " 1/3" to the subtitle.
						int completedAmount = currentTutorial.questObjectives
							.Count(questObjectiveAbs => questObjectiveAbs.complete);

						UIController.instance.ClearTutorialMessage(false);

						UIController.instance.PushTutorialMessage(
							StringDB.Translate(StringKeys.Tutorial.ArosKeyObjectiveTitle),
							StringDB.Translate(StringKeys.Tutorial.ArosKeyObjectiveSubtitle) + " " + completedAmount +
							"/" + currentTutorial.questObjectives.Count);
					}
				}
				else
				{
					UIController.instance.PushTutorialMessage(
						StringDB.Translate(StringKeys.Tutorial.ArosKeyObjectiveTitle),
						StringDB.Translate(StringKeys.Tutorial.ArosKeyObjectiveSubtitle) + " " + 0 +
						"/" + 3);
				}
			}
			else if (Hero.playerProfile.currentTutorialId == TutorialId.NpcRelicTalk)
			{
				UIController.instance.PushTutorialMessage(
					StringDB.Translate(StringKeys.Tutorial.ReturnChestTitle),
					StringDB.Translate(StringKeys.Tutorial.ReturnChestSubtitle));
			}
			else if (Hero.playerProfile.currentTutorialId == TutorialId.PlaceRelicPiece)
			{
				UIController.instance.ClearTutorialMessage(false);
				
				UIController.instance.PushTutorialMessage(
					StringDB.Translate(StringKeys.Tutorial.DeliverFirstRelicTitle),
					StringDB.Translate(StringKeys.Tutorial.DeliverFirstRelicSubtitle));
			}
		}
		else
		{
			UIController.instance.ClearTutorialMessage();
		}
	}
	
	/// <summary>
	/// Objective loot for PlaceRelicPiece comes from HandleRelicPlacement's lootAction instead;
	/// NpcRelicTalk objectives get no loot handling here.
	/// </summary>
	private static void MainQuestOnQuestObjectiveComplete(QuestObjectiveAbs objective)
	{
		if (_currentTutorial.tutorialId != TutorialId.PlaceRelicPiece && 
		    _currentTutorial.tutorialId != TutorialId.NpcRelicTalk)
		{
			HandleTutorialObjectiveLoot(objective);
		}
	}
	
	/// <summary>
	/// Finishes one objective. It unhooks the objective, wires the next one, converts rewards to
	/// loot, and hands the loot to the loot manager with rewardsAction, which advances the tutorial
	/// chain after looting.
	/// </summary>
	public static void HandleTutorialObjectiveLoot(QuestObjectiveAbs objective, Action onFinishLooting = null, Action majorLootPostFadeInAction = null, Action majorLootPreFadeOutAction = null)
	{
		// Assigning null removes every handler on the finished objective, not only the one this
		// class added, so it no longer reaches QuestEventArgConsumed.
		objective.questEventArgConsumed = null;

		objectiveCompleted.SafeInvoke();

		List<Loot> loots = new List<Loot>();
		if (_currentTutorial.nextObjective != null)
		{
			// Sequential wiring continues here: the next objective gets the consumed handler as
			// the current one finishes.
			_currentTutorial.nextObjective.questEventArgConsumed += QuestEventArgConsumed;

			if (_currentTutorial.tutorialId == TutorialId.DailyDemon)
			{
				// In DailyDemon, the nemesis's found arrow is enabled when a next objective
				// exists; First throws if the nemesis spawn is not in use.
				EnemySpawnPoint nemesisSpawnPoint = GameController.world.currentZone.enemySpawnManager.GetSpawnPoints().First(HandleRunTutorial);
				nemesisSpawnPoint.enemy.enemyController.EnableFoundArrow();
			}
		}

		List<Reward> rewardsList = objective.rewards;

		// Feature rewards unlock immediately and add no loot; every other reward becomes a Major,
		// Generic Loot entry.
		foreach (Reward reward in rewardsList)
		{
			GameFeatureReward gameFeatureReward = reward as GameFeatureReward;
			if (gameFeatureReward != null)
			{
				FeatureUnlockSystem.UnlockFeature(gameFeatureReward.gameFeature.id, true);
			}
			else
			{
				// Reward is a reference type, so these overrides change the objective's own reward
				// objects, not copies.
				Reward r = reward;

				if (reward is RelicKeyReward)
				{
					r.titleOverride = Strings.UI.Celebration_Title_RelicKey;
					r.descriptionOverride = objective.objectivePresentation.GetTitle();
					r.showCheckMark = true;
				
					RelicKeyReward relicKeyReward = reward as RelicKeyReward;

					// A key order outside First, Second and Third leaves contentOverride
					// unchanged.
					switch (relicKeyReward.relicKeyOrder)
					{
						case RelicKeyReward.RelicKeyOrder.First:
							r.contentOverride = Strings.UI.Celebration_SubName_RelicKey_First;
							break;
						case RelicKeyReward.RelicKeyOrder.Second:
							r.contentOverride = Strings.UI.Celebration_SubName_RelicKey_Second;
							break;
						case RelicKeyReward.RelicKeyOrder.Third:
							r.contentOverride = Strings.UI.Celebration_SubName_RelicKey_Third;
							break;
					}
				}
				else if (reward is MaterialReward) {
					r.showCheckMark = false;
				}
                else if (reward is RelicReward)
                {
                    RelicReward relicReward = reward as RelicReward;
                    int totalPieces = 0;

                    GuardianData.Guardian guardian =
                        GuardianData.datasource.Find(relicReward.relicSkeletonId);

                    if (guardian != null)
                    {
                        // Example: a guardian listing 6 skeleton pieces gives 7; an unknown
                        // guardian leaves 0.
                        totalPieces = guardian.skeletonPieces.Count + 1;
                    }

                    r.descriptionOverride = "Find the Relic Keys";
                    r.contentOverride = Strings.UI.Celebration_Info_Relic.Populate(totalPieces);

                    // The flag is set on the objective's reward object before it is wrapped as
                    // loot.
                    relicReward.isInChest = true;
                }

                Loot loot = new Loot(r, Loot.Importance.Major, Loot.Kind.Generic);
				loots.Add(loot);
			}
		}

		Action rewardsAction = () =>
		{
            Seltalio.Common.Extensions.MiscExtensions.SafeInvoke(onFinishLooting);
			
			// Any RelicReward on the objective, whatever else it grants, routes the chain to
			// PlaceRelicPiece below.
			bool isRelicFound = rewardsList.OfType<RelicReward>().Any();

			// Updates the key counter, and when every FindTheKeys objective is complete it starts
			// NpcRelicTalk and pushes the chest message 0.5 seconds later.
			if(currentTutorial != null && currentTutorial.tutorialId == TutorialId.FindTheKeys)
			{
				int completedAmount = currentTutorial.questObjectives
					.Count(questObjectiveAbse => questObjectiveAbse.complete);
				UIController.instance.PushTutorialMessage(StringDB.Translate(StringKeys.Tutorial.ArosKeyObjectiveTitle), StringDB.Translate(StringKeys.Tutorial.ArosKeyObjectiveSubtitle) + " "+ completedAmount + "/" + currentTutorial.questObjectives.Count);

				if(completedAmount == currentTutorial.questObjectives.Count)
				{
					UIController.instance.ClearTutorialMessage(false);
					Hero.playerProfile.currentTutorialId = TutorialId.NpcRelicTalk;
					StartTutorial(TutorialId.NpcRelicTalk);
					
					Seltalio.Common.Timer.Timer.ExecuteWithDelay(0.5f, () =>
					{
						UIController.instance.PushTutorialMessage(StringDB.Translate(StringKeys.Tutorial.ReturnChestTitle), StringDB.Translate(StringKeys.Tutorial.ReturnChestSubtitle));
					});
				}
			}

			//Special action the tutorial will do after special tutorial objectives
			if (isRelicFound)
			{
				// This runs after the FindTheKeys block, so if both apply, PlaceRelicPiece is
				// started last and stays current.
				Hero.playerProfile.currentTutorialId = TutorialId.PlaceRelicPiece;
				StartTutorial(TutorialId.PlaceRelicPiece);
                
				StageHeroCameraPos(TutorialId.PlaceRelicPiece);
				GameController.gameStateManager.TryExplore();
			}
			
			//Special action the tutorial will do after special tutorial objectives
			if (currentTutorial != null && currentTutorial.tutorialId == TutorialId.DailyDemon)
			{
				Seltalio.Common.Timer.Timer.ExecuteNextFrame(() =>
				{
					UIController.instance.ClearTutorialMessage();
					Hero.UpdateProfile();
				});
			}
		};

		// Loot is queued only when the objective asks for it and there is at least one item; an
		// objective with no loot items always goes through LootItems.
		if (loots.Count > 0 && objective.queuedLoot == true)
		{
			Hero.lootManager.QueueLoot(loots, rewardsAction, majorLootPostFadeInAction, majorLootPreFadeOutAction);
		}
		else
		{
			Hero.lootManager.LootItems(loots, rewardsAction, majorLootPostFadeInAction, majorLootPreFadeOutAction);
		}
	}

	/// <summary>
	///   Stages Hero's camera position and rotation given tutorial ID.
	///   Must be called in between scene loads. ie, use this when in an action executed after a scene load.
	/// </summary>
	public static void StageHeroCameraPos(TutorialId tutorialId)
	{
		//Find the position and rotation for our relic placement portion of the tutorial
		TutorialSpawnPointData.TutorialSpawnPoint spawnPoint =
			Hero.tutorialSpawnPoints.Find(point => point.tutorialId == tutorialId);

		// An id with no spawn data changes neither the hero nor the camera.
		if (spawnPoint == null)
		{
			return;
		}

		// The hero is teleported to the pre-tutorial pose, then the camera is overridden; its
		// rotation takes x and y from the spawn data and z from the current camera's
		// localRotation.
		Hero.Teleport(spawnPoint.beforeTutorialStart.heroPosition, Quaternion.Euler(spawnPoint.beforeTutorialStart.heroRotation), 0);

		//Set Camera Position and Rotation
		SingletonMono<MouseOrbit>.GetInstance().OverrideCameraPosAndRot(
			spawnPoint.beforeTutorialStart.gameCameraPosition,
			new Vector3(spawnPoint.beforeTutorialStart.gameCameraRotation.x,
				spawnPoint.beforeTutorialStart.gameCameraRotation.y,
				DorteVan.GameCamera.camera.transform.localRotation.z));
	}
}
