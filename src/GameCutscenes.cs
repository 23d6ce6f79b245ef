/*
 * Builds, positions and starts cinematic cutscene players for story beats, boss intros, relic
 * placement and scene-entry sequences. Most Play methods follow one path: request cinematic state,
 * create a CutsceneObject from a resource path, bind named GameObjects (usually the game camera)
 * into a fresh SceneData, set an anchor and transform, call Init, then call Play and AddSkipButton
 * from the completion callback of FadeBeforeCutscene. SetupGenericStuff and PlayGenericCutscene
 * wrap that path for callers that pass only a locator or a list of named objects. Shared static
 * state is small: savedNpcScreen caches the dialog screen whose render layer the Calamity scene
 * switches, fadeCallback caches a music fade-in delegate, and setToCinematicMode carries a
 * decision from PlayPotentialSceneIntro to SceneLoadedAfterExploreSet, so those two must run in
 * that order after a scene loads.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using Seltalio.data;
using Seltalio.Common.Extensions;
using Cinematics;
using Seltalio.UI;
using Random = UnityEngine.Random;
using ZoneSystem.Spawn;
using data = Seltalio.data;

/// <summary>
/// All fields and methods declared here are static, so callers use the class name and need no
/// instance of this MonoBehaviour; the Destroy and Instantiate calls below resolve to the static
/// UnityEngine.Object methods inherited through MonoBehaviour.
/// </summary>
public class GameCutscenes : MonoBehaviour
{
	/// <summary>
	/// Resource paths handed to Cutscene.CreateCutscenePlayer. PresetUp compares its location
	/// argument with LoseFirstCombatToXariel and DailyDemonArena by string equality, so
	/// PlayGenericCutscene applies that extra setup only when the caller passes exactly the same
	/// path text.
	/// </summary>
	public static readonly string InnerSanctumDoor 			= "Cutscenes/InnersanctumDoor";
	public static readonly string DialogType1 				= "Cutscenes/DialogType1";
	public static readonly string DailyDemonArena 			= "Cutscenes/DailyDemonArena";
	public static readonly string LoseFirstCombatToXariel 	= "Cutscenes/YouLoseYourFirstCombatToXariel_cutscene";
	public static readonly string EnterPortalToTowerYard 	= "Cutscenes/EnterPortalToTowerYard";
	public static readonly string Calamity 					= "Cutscenes/Calamity";
	public static readonly string Empty 					= "Cutscenes/Empty";


	/// <summary>
	/// Length in seconds of the fade to black that FadeBeforeCutscene starts before a cutscene, and
	/// of the fades from black used after scene loads and after Xariel's defeat scene.
	/// </summary>
	public static readonly float FadeDuration		= 0.15f;
	public static readonly float FadeOutDuration 	= 0.3f;

	/// <summary>
	/// Skeleton ids compared with string equality against SkeletonThroneController.skeletonId and
	/// the hero's relic skeletonId, so matching is ordinal and case-sensitive. LOMOR also selects
	/// the energy lines that the Calamity scene switches on and later off.
	/// </summary>
	private const string LOMOR   = "bf8c3d18-0440-4a7f-a05b-5784fbd76721";
	private const string ARDON   = "8f3bcdaa-ee5d-4086-b390-7c18c5ec7406";
	private const string SILMAR  = "a23b77dd-de9a-4c7b-8023-606e9c24f81c";
	private const string THRANDO = "e764255f-f077-4720-970d-3f0ae98e7b0f";
	private const string VIKION  = "132ed6e4-9a6f-405f-a82a-0ed86946aa28";
	private const string ESSIL 	 = "ad60fc21-351d-43eb-a90e-36e3edf841fd";

	/// <summary>
	/// Dialog screen whose layer SetDialogScreenTop and SetDialogScreenBot change. It is filled
	/// lazily from the UI's top screen and cleared at the end of the Calamity scene, so the next
	/// lookup reads whatever screen is on top then.
	/// </summary>
	private static Seltalio.UI.NpcDialogScreen savedNpcScreen;
	/// <summary>
	/// Music fade-in delegate built on first need by PlayPotentialSceneIntro and reused on later
	/// calls; nothing in this class clears it.
	/// </summary>
	private static Action fadeCallback;

	/// <summary>
	/// Pass-through getters over GameWrapper's fields; nothing is cached here, so each read returns
	/// what GameWrapper holds at that moment, null included.
	/// </summary>
	public static GameObject HeroObject
	{
		get { return GameWrapper.heroGameObject; }
	}

	public static GameObject NemesisObject
	{
		get { return GameWrapper.nemesisGameObject; }
	}

	public static GameObject NpcObject
	{
		get { return GameWrapper.npcGameObject; }
	}

	/// <summary>
	/// Anchors the boss-fight intro at the Xariel object passed in. The player is created, placed
	/// and initialised before this returns, while Play and the dialog start are handed to
	/// FadeBeforeCutscene as its completion callback. Logs an error and returns null when the
	/// locator resolves to null, before any player is created.
	/// </summary>
	public static CutsceneObject PlayFirstCombatWithXariel(GameObject xariel, Action callbackOnCutsceneEnd = null, Action onDialogAdvance = null, NpcDialogData.Category category = NpcDialogData.Category.Any, Action dialogFinishAction = null, string dialogKey = "", bool autoDialog = true)
	{
		// Cinematic state is requested first, so it is in effect while the player is built and
		// while the fade runs; most Play methods below open the same way.
		data.GameController.gameStateManager.TryCinematic(true);

		GameObject introToXarielLocator = xariel.gameObject;
		if (introToXarielLocator == null)
		{
			Debug.LogError("GameCutscenes.PlayFirstCombatWithXariel(): IntroToXarielLocator Locator not found.");
			return null;
		}

		CutsceneObject co 	  = Cutscene.CreateCutscenePlayer("Cutscenes/IntroToXarielBossFightCutScene");
		co.sceneData 		  = new Cinematics.SceneData();
		// Binds the live game camera under the name GameCamera, the same binding most Play methods
		// here add to their SceneData.
		co.sceneData.SetGameObject("GameCamera", DorteVan.GameCamera.gameObject);
		// The anchor is the player's own transform, so copying the locator's position and rotation
		// onto it on the next lines moves the whole scene there; Init runs only after that
		// placement.
		co.sceneData.anchor   = co.transform;
		co.transform.position = introToXarielLocator.transform.position;
		co.transform.rotation = introToXarielLocator.transform.rotation;
		co.Init();
		co.SetDialogDelegates(onDialogAdvance);

		// Play and AddSkipButton are deferred to the fade's completion callback, so the scene
		// starts once the screen has faded to black rather than at once.
		FadeBeforeCutscene(delegate
		{
			co.Play(delegate
			{
				if(callbackOnCutsceneEnd != null)   
				{
					callbackOnCutsceneEnd();
				}
			});
			// Opens the NPC dialog tied to this player. When the cutscene carries its own dialog,
			// AddSkipButton swaps in that dialog's category and id for the ones passed here, so
			// these arguments act as defaults.
			AddSkipButton(co, 
				category,
				dialogFinishAction, 
				dialogKey, 
				autoDialog);
		});
		return co;
	}
	/// <summary>
	/// Same flow as PlayFirstCombatWithXariel, except the anchor is an active scene object named
	/// YouLoseYourFirstCombatToXariel looked up by name, and the dialog-advance delegate is set
	/// before Init.
	/// </summary>
	public static CutsceneObject PlayYouLoseYourFirstCombatToXariel(GameObject nemesis, Action callbackOnCutsceneEnd = null, Action onDialogAdvance = null, NpcDialogData.Category category = NpcDialogData.Category.Any, Action dialogFinishAction = null, string dialogKey = "", bool autoDialog = true)
	{
		data.GameController.gameStateManager.TryCinematic(true);

		// GameObject.Find returns active objects only, so an inactive locator is reported as
		// missing and no cutscene player is created.
		GameObject youLoseYourFirstCombatToXariel = GameObject.Find("YouLoseYourFirstCombatToXariel");
		if (youLoseYourFirstCombatToXariel == null)
		{
			Debug.LogError("GameCutscenes.PlayYouLoseYourFirstCombatToXariel(): YouLoseYourFirstCombatToXariel Locator not found.");
			return null;
		}

		CutsceneObject co 			 = Cutscene.CreateCutscenePlayer("Cutscenes/YouLoseYourFirstCombatToXariel_cutscene");
		co.sceneData 		  	 	 = new Cinematics.SceneData();
		co.sceneData.SetGameObject("GameCamera", DorteVan.GameCamera.gameObject);
		co.sceneData.anchor        	 = co.transform;
		co.transform.position 	 	 = youLoseYourFirstCombatToXariel.transform.position;
		co.transform.rotation 	 	 = youLoseYourFirstCombatToXariel.transform.rotation;
		co.SetDialogDelegates(onDialogAdvance);
		co.Init();

		FadeBeforeCutscene(delegate
		{
			co.Play(delegate
			{
				if(callbackOnCutsceneEnd != null)
                {
                    callbackOnCutsceneEnd();
                }
			});
			AddSkipButton(co, 
				category,
				dialogFinishAction, 
				dialogKey, 
				autoDialog);
		});
		// Set after FadeBeforeCutscene is called; whenever the fade finishes after that call
		// returns, the deferred Play already sees this flag.
		co.placeCameraBehindHero = true;
		return co;
	}
	/// <summary>
	/// Unlike the locator-checked variants, a missing IntroToLastTimeFaceXariel object does not
	/// stop the scene: the player keeps the transform CreateCutscenePlayer gave it and plays from
	/// there.
	/// </summary>
	public static CutsceneObject PlayIntroToLastTimeFaceXariel(Action callbackOnCutsceneEnd = null, Action onDialogAdvance = null, NpcDialogData.Category category = NpcDialogData.Category.Any, Action dialogFinishAction = null, string dialogKey = "", bool autoDialog = true)
	{
		data.GameController.gameStateManager.TryCinematic(true);

		GameObject introToLastTimeFaceXariel = GameObject.Find("IntroToLastTimeFaceXariel");

		CutsceneObject co 				= Cutscene.CreateCutscenePlayer("Cutscenes/IntroToLastTimeFaceXariel-cutscene");
		co.sceneData 		  	 		= new Cinematics.SceneData();
		co.sceneData.SetGameObject("GameCamera", DorteVan.GameCamera.gameObject);
		co.sceneData.anchor        		= co.transform;
		if (introToLastTimeFaceXariel != null)
		{
			co.transform.position 	 		= introToLastTimeFaceXariel.transform.position;
			co.transform.rotation 	 		= introToLastTimeFaceXariel.transform.rotation;
		}
		co.Init();
		co.SetDialogDelegates(onDialogAdvance);

		FadeBeforeCutscene(delegate
		{
			co.Play(delegate
			{
				if(callbackOnCutsceneEnd != null)
                {
                    callbackOnCutsceneEnd();
                }
			});
			AddSkipButton(co, 
				category,
				dialogFinishAction, 
				dialogKey, 
				autoDialog);
		});
		co.placeCameraBehindHero = true;
		return co;
	}
	/// <summary>
	/// Same soft-locator flow as PlayIntroToLastTimeFaceXariel, anchored at an active object named
	/// XarielDies when one exists and otherwise left where the player was created.
	/// </summary>
	public static CutsceneObject PlayXarielDies(Action callbackOnCutsceneEnd = null, Action onDialogAdvance = null, NpcDialogData.Category category = NpcDialogData.Category.Any, Action dialogFinishAction = null, string dialogKey = "", bool autoDialog = true)
	{
		data.GameController.gameStateManager.TryCinematic(true);

		GameObject xarielDies = GameObject.Find("XarielDies");

		CutsceneObject co 				= Cutscene.CreateCutscenePlayer("Cutscenes/xarielDies-cutscene");
		co.sceneData 		  	 		= new Cinematics.SceneData();
		co.sceneData.SetGameObject("GameCamera", DorteVan.GameCamera.gameObject);
		co.sceneData.anchor        		= co.transform;
		if (xarielDies != null)
		{
			co.transform.position 	 		= xarielDies.transform.position;
			co.transform.rotation 	 		= xarielDies.transform.rotation;
		}
		co.Init();
		co.SetDialogDelegates(onDialogAdvance);

		FadeBeforeCutscene(delegate
		{
			co.Play(delegate
			{
				if(callbackOnCutsceneEnd != null)
                {
                    callbackOnCutsceneEnd();
                }
			});
			AddSkipButton(co, 
				category,
				dialogFinishAction, 
				dialogKey, 
				autoDialog);
		});
		co.placeCameraBehindHero = true;
		return co;
	}

	/// <summary>
	/// Plays the Aros meeting with the demon bound under the name Fury Wanderer, anchored at an
	/// active MeetingAros locator. This method makes no TryCinematic request and sets no
	/// dialog-advance delegate.
	/// </summary>
	public static CutsceneObject PlayNPCTutorialMeetingAros(GameObject demon, Action callbackOnCutsceneEnd = null, NpcDialogData.Category category = NpcDialogData.Category.Any, Action dialogFinishAction = null, string dialogKey = "", bool autoDialog = true)
	{
		GameObject NPCTutorialMeetingAros = GameObject.Find("MeetingAros");
		if (NPCTutorialMeetingAros == null)
		{
			Debug.LogError("GameCutscenes.PlayNPCTutorialMeetingAros(): MeetingAros Locator not found.");
			return null;
		}

		CutsceneObject co 			= Cutscene.CreateCutscenePlayer("Cutscenes/NPCTutorial-FirstDemon-MeetingAros");
		co.sceneData 		  	 	= new Cinematics.SceneData();
		co.sceneData.SetGameObject("Fury Wanderer",demon);
		co.sceneData.SetGameObject("GameCamera", DorteVan.GameCamera.gameObject);
		co.sceneData.anchor        	= co.transform;
		co.transform.position 	 	= NPCTutorialMeetingAros.transform.position;
		co.transform.rotation 	 	= NPCTutorialMeetingAros.transform.rotation;
		co.Init();
		FadeBeforeCutscene(delegate
		{
			co.Play(delegate
			{   
				if(callbackOnCutsceneEnd != null)
                {
                    callbackOnCutsceneEnd();
                }
			});
			AddSkipButton(co, 
				category,
				dialogFinishAction, 
				dialogKey, 
				autoDialog);
		});
		return co;
	}
	
	/// <summary>
	/// Anchored at an active YouSavedAros locator; when it is missing the method logs and returns
	/// null before a player is created or cinematic state is requested.
	/// </summary>
	public static CutsceneObject PlayNPCTutorialSavedAros(Action callbackOnCutsceneEnd = null, Action onDialogAdvance = null, NpcDialogData.Category category = NpcDialogData.Category.Any, Action dialogFinishAction = null, string dialogKey = "", bool autoDialog = true)
	{
		GameObject NPCTutorialSavedAros = GameObject.Find("YouSavedAros");
		if (NPCTutorialSavedAros == null)
		{
			Debug.LogError("GameCutscenes.PlayNPCTutorialSavedAros(): YouSavedAros Locator not found.");
			return null;
		}

		CutsceneObject co 			= Cutscene.CreateCutscenePlayer("Cutscenes/NPCTurorial-YouSavedAros");
		co.sceneData 		  	 	= new Cinematics.SceneData();
		co.sceneData.SetGameObject("GameCamera", DorteVan.GameCamera.gameObject);
		co.sceneData.anchor        	= co.transform;
		co.transform.position 	 	= NPCTutorialSavedAros.transform.position;
		co.transform.rotation 	 	= NPCTutorialSavedAros.transform.rotation;
		co.Init();
		co.SetDialogDelegates(onDialogAdvance);
		FadeBeforeCutscene(delegate
		{
			co.Play(delegate
			{   
				if(callbackOnCutsceneEnd != null)
                {
                    callbackOnCutsceneEnd();
                }
			});
			AddSkipButton(co, 
				category,
				dialogFinishAction, 
				dialogKey, 
				autoDialog);
		});
		return co;
	}

	/// <summary>
	/// Picks the intro from the demon's EnemyController data. A Fury Wanderer keeps
	/// Cutscenes/IntroToDailyDemon and a Fury Blocker switches to Cutscenes/IntroToBlocker; a Fury
	/// demon of another type or a demon without controller data keeps the default, and a non-Fury
	/// tribe logs an error but still plays the default.
	/// </summary>
	public static CutsceneObject PlayDailyDemonIntro(GameObject dailyDemon, Action callbackOnCutsceneEnd = null, Action onDialogAdvance = null, NpcDialogData.Category category = NpcDialogData.Category.Any, Action dialogFinishAction = null, string dialogKey = "", bool autoDialog = true)
	{
		data.GameController.gameStateManager.TryCinematic(true);

		
		GameObject spawnPoint = dailyDemon;
		
		//This Could be done better by making a ScriptabaleObject and use it in the SpawnPoint
		string cutsceneName = "Cutscenes/IntroToDailyDemon"; //Default

		if(dailyDemon != null)
		{
			EnemyController controller = dailyDemon.GetComponent<EnemyController>();
			if(controller != null && controller.enemy != null)
			{
				if(controller.enemy.tribe == EnemyData.Tribe.Fury)
				{
					if(controller.enemy.type == EnemyData.EnemyType.Wanderer)
						cutsceneName = "Cutscenes/IntroToDailyDemon";
					if(controller.enemy.type == EnemyData.EnemyType.Blocker)
						cutsceneName = "Cutscenes/IntroToBlocker";
				}
				else
				{
					Debug.LogError("There is no avalable PlayDailyDemonIntro cutscene for enemy of tribe:"+controller.enemy.tribe+" and type: "+controller.enemy.type+" Please informe QV so that one can be added", dailyDemon);
				}
			}
		}
		
		
		CutsceneObject co 			= Cutscene.CreateCutscenePlayer(cutsceneName);
		co.sceneData 		  	 	= new Cinematics.SceneData();
		co.sceneData.SetGameObject("Demon",dailyDemon);
		co.sceneData.SetGameObject("GameCamera", DorteVan.GameCamera.gameObject);
		co.sceneData.anchor        	= co.transform;
		// Only the position comes from the demon; the rotation stays as the player was created.
		co.transform.position 	 	= spawnPoint.transform.position;
		co.Init();
		co.SetDialogDelegates(onDialogAdvance);

		FadeBeforeCutscene(delegate
		{
			co.Play(delegate
			{
				if(callbackOnCutsceneEnd != null)
                {
                    callbackOnCutsceneEnd();
                }
			});
			AddSkipButton(co, 
				category,
				dialogFinishAction, 
				dialogKey, 
				autoDialog);
		});
		co.placeCameraBehindHero = true;
		return co;
	}
	/// <summary>
	/// Same scene choice as PlayDailyDemonIntro, but the lookup, creation and placement all happen
	/// inside the fade callback, so nothing exists until the fade completes and no player is handed
	/// back. The scene is also turned to face the hero.
	/// </summary>
	public static void PlayDailyDemonIntroRotatedToPlayer(GameObject dailyDemon, Action callbackOnCutsceneEnd = null, Action onDialogAdvance = null, NpcDialogData.Category category = NpcDialogData.Category.Any, Action dialogFinishAction = null, string dialogKey = "", bool autoDialog = true)
	{
		data.GameController.gameStateManager.TryCinematic(true);

		FadeBeforeCutscene(delegate
		{
			GameObject spawnPoint = dailyDemon;
		
			//This Could be done better by making a ScriptabaleObject and use it in the SpawnPoint
			string cutsceneName = "Cutscenes/IntroToDailyDemon"; //Default

			EnemyController controller = dailyDemon.GetComponent<EnemyController>();
			if(controller != null && controller.enemy != null)
			{
				if(controller.enemy.tribe == EnemyData.Tribe.Fury)
				{
					if(controller.enemy.type == EnemyData.EnemyType.Wanderer)
						cutsceneName = "Cutscenes/IntroToDailyDemon";
					if(controller.enemy.type == EnemyData.EnemyType.Blocker)
						cutsceneName = "Cutscenes/IntroToBlocker";
				}
				else
				{
					Debug.LogError("There is no avalable PlayDailyDemonIntroRotatedToPlayer cutscene for enemy of tribe:"+controller.enemy.tribe+" and type: "+controller.enemy.type+" Please informe QV so that one can be added", dailyDemon);
				}
			}
			
			CutsceneObject co 			= Cutscene.CreateCutscenePlayer(cutsceneName);
			co.sceneData 		  	 	= new Cinematics.SceneData();
			co.sceneData.SetGameObject("Demon",dailyDemon);
			co.sceneData.SetGameObject("GameCamera", DorteVan.GameCamera.gameObject);
			co.sceneData.anchor        	= co.transform;
			co.transform.position 	 	= spawnPoint.transform.position;
			// LookRotation gives the yaw of the demon-to-hero direction, and the premultiplied
			// Euler(0,-78,0) turns that by -78 degrees about world Y. Example: hero straight along
			// +Z from the demon gives yaw 0, so the final yaw is -78, shown as 282.
			co.transform.rotation 		= Quaternion.Euler(new Vector3(0,-78, 0)) * Quaternion.LookRotation((Hero.ingameModel.transform.position - dailyDemon.transform.position).normalized);
			co.Init();
			co.SetDialogDelegates(onDialogAdvance);

			co.Play(delegate
			{
				if(callbackOnCutsceneEnd != null)
				{
					callbackOnCutsceneEnd();
				}
			});
			AddSkipButton(co, 
				category,
				dialogFinishAction, 
				dialogKey, 
				autoDialog);
			co.placeCameraBehindHero = true;
		});
	}
	/// <summary>
	/// Plays TutAreaCloses with the rubble bound as EarthQuake_Archway_B. The old archway is hidden
	/// at once, before the fade starts; when the scene ends, the rubble is posed at its animation's
	/// last frame and the nemesis is hidden.
	/// </summary>
	public static CutsceneObject PlayEarthquake(GameObject largeRubble, GameObject oldArchWay, Action callbackOnCutsceneEnd = null, Action onDialogAdvance = null, NpcDialogData.Category category = NpcDialogData.Category.Any, Action dialogFinishAction = null, string dialogKey = "", bool autoDialog = true)
	{
		data.GameController.gameStateManager.TryCinematic(true);

		if(oldArchWay != null)
		{
			oldArchWay.gameObject.SetActive(false);		
		}
		else {
			Debug.LogError("The oldArchWay has not been set");
		}

		CutsceneObject co 			= Cutscene.CreateCutscenePlayer("Cutscenes/TutAreaCloses");
		co.sceneData 		  	 	= new Cinematics.SceneData();
		co.sceneData.SetGameObject("GameCamera", DorteVan.GameCamera.gameObject);
		co.sceneData.SetGameObject("EarthQuake_Archway_B",largeRubble);
		co.sceneData.anchor        	= co.transform;

		//Hack to make sure that the dissolve effect on the rift creature "/3/SC_Critter_1/SC_Critter_1" 
		//is finished before it can reach the second site with the demons
		List<EnemySpawnPoint> spawnPoints = data.GameController.world.currentZone.enemySpawnManager.GetSpawnPoints();
		// Finishes the dissolve on the first in-use spawn point holding a daily enemy, then stops,
		// so later daily enemies in the list keep their dissolve. This runs before Init and before
		// the fade.
		for(int i = 0; i < spawnPoints.Count; i++)
        {
            if(spawnPoints[i].inUse && spawnPoints[i].enemy.isDaily)
            {
                spawnPoints[i].enemy.enemyController.FinishFadeInDissolve();
                break;
            }
        }
		
		co.Init();
		co.SetDialogDelegates(onDialogAdvance);

		FadeBeforeCutscene(delegate
		{
			co.Play(delegate
			{
				if(callbackOnCutsceneEnd != null)
                {
                    callbackOnCutsceneEnd();
                }

				// Setting the default clip's state to normalizedTime 1 and sampling poses the
				// rubble at the clip's final frame immediately; the state is looked up by the
				// clip's own name. A rubble object without an Animation is left untouched.
				Animation ani = largeRubble.GetComponent<Animation>();
				if(ani != null)
				{
					ani[ani.clip.name].normalizedTime = 1;
					ani.Sample();
				}

				// The nemesis is hidden only after the caller's end callback has run.
				GameObject nemesis = NemesisData.GetNemesis();
				if(nemesis != null)
 				{
					nemesis.SetActive(false);
	 			}
			});
			AddSkipButton(co, 
				category,
				dialogFinishAction, 
				dialogKey, 
				autoDialog);

		});

		co.placeCameraBehindHero = true;
		return co;
	}
	/// <summary>
	/// Creation of the player waits for the first fade. SetupGenericStuff gets useAnyFaid false so
	/// no second fade is queued, and the null locator leaves the player at its creation transform.
	/// </summary>
	public static void PlayFindWaypoints(Action callbackOnCutsceneEnd = null, Action onDialogAdvance = null, NpcDialogData.Category category = NpcDialogData.Category.Any, Action dialogFinishAction = null, string dialogKey = "", bool autoDialog = true)
	{
		data.GameController.gameStateManager.TryCinematic(true);

		FadeBeforeCutscene(delegate
		{
			GameObject waypointsArrow = null;

			CutsceneObject co 		= Cutscene.CreateCutscenePlayer("Cutscenes/FindWaypoints");
			co.sceneData 		  	= new Cinematics.SceneData();
			co.sceneData.SetGameObject("GameCamera", DorteVan.GameCamera.gameObject);
			SetupGenericStuff(co, waypointsArrow, callbackOnCutsceneEnd, onDialogAdvance, category, dialogFinishAction, dialogKey, autoDialog, false, false);
			co.placeCameraBehindHero = true;
		});
	}
	/// <summary>
	/// Calamity scene: activates Lomor's energy line and fills the other skeletons with a set list
	/// of pieces, hiding Lomor's skeleton for the scene. When the scene ends it locks three
	/// features, shows Lomor again, strips every piece from the other skeletons, deactivates the
	/// line and moves the dialog back to the bottom layer. Without Lomor's throne in
	/// InnerSanctumRoom1 the scene plays with nothing to hide.
	/// </summary>
	public static void PlayXarielCalamity(Action callbackOnCutsceneEnd = null, Action onDialogAdvance = null, Action callbackOnFaded = null)
	{
		data.GameController.gameStateManager.TryCinematic(true);

		FadeBeforeCutscene(delegate
		{
			// Runs once the screen is black and before the Calamity player is created, so the
			// caller can change the world while it is hidden.
			if(callbackOnFaded != null)
			{
				callbackOnFaded();
			}

			GameObject waypointsArrow = null;

			CutsceneObject co 							= Cutscene.CreateCutscenePlayer("Cutscenes/Calamity");
			co.sceneData 		  	 					= new Cinematics.SceneData();
			co.sceneData.SetGameObject("GameCamera", DorteVan.GameCamera.gameObject);
			
			if(EnergyLinesController.instance != null)
			{
				// Lomor's line is switched on before the scene and switched off again in the end
				// callback.
				EnergyLinesController.instance.ActivateLine(LOMOR);
			}

			SkeletonThroneController LomorControler = null;
			foreach(Region r in data.GameController.world.currentZone.regions)
			{
				// Only regions with the InnerSanctumRoom1 id are searched; a region with that id
				// that is not a SkeletonRoom is passed over by the as-cast below.
				if(r.regionId != Zone.RegionId.InnerSanctumRoom1)
					continue;
				
				SkeletonRoom skeletonRegion = r as SkeletonRoom;
				if(skeletonRegion != null)
				{
					foreach(SkeletonThroneController controller in skeletonRegion.skeletonThroneControllers)
					{
						// Lomor's throne is remembered rather than filled; its skeleton is hidden
						// for the scene and shown again at the end.
						if(controller.skeletonId == LOMOR)
						{
							LomorControler = controller;
							continue;
						}
						if(controller.skeletonId.Equals(LOMOR))
							continue;

						// Fixed fills per skeleton: ARDON gets five pieces, SILMAR three, THRANDO
						// one and VIKION two; any other id gets none.
						if(controller.skeletonId == ARDON)
						{
							controller.skeletonController.InsertPiece(Relic.Piece.Torso);
							controller.skeletonController.InsertPiece(Relic.Piece.RightLeg);
							controller.skeletonController.InsertPiece(Relic.Piece.LeftArm);
							controller.skeletonController.InsertPiece(Relic.Piece.RightArm);
							controller.skeletonController.InsertPiece(Relic.Piece.Weapon);
						}
						else if(controller.skeletonId == SILMAR)
						{
							controller.skeletonController.InsertPiece(Relic.Piece.Torso);
							controller.skeletonController.InsertPiece(Relic.Piece.LeftLeg);
							controller.skeletonController.InsertPiece(Relic.Piece.LeftArm);
						}
						else if(controller.skeletonId == THRANDO)
						{
							controller.skeletonController.InsertPiece(Relic.Piece.Torso);
						}
						else if(controller.skeletonId == VIKION)
						{
							controller.skeletonController.InsertPiece(Relic.Piece.LeftLeg);
							controller.skeletonController.InsertPiece(Relic.Piece.Weapon);
						}
					}
				}
			}
			if(LomorControler != null && LomorControler.skeletonController != null)
			{

				LomorControler.skeletonController.gameObject.SetActive(false);
			}

			//Adding names to lines for better Message sending
			if(EnergyLinesController.instance != null)
			{
				// Each of Lomor's lines is renamed EnergyLine and registered as a message listener
				// of this cutscene; a null or empty list registers nothing.
				List<EnergyLines> LomorEngeryLines = EnergyLinesController.instance.GetLines(LOMOR);
				if(LomorEngeryLines != null && LomorEngeryLines.Count > 0)
				{
					for(int i = 0; i <LomorEngeryLines.Count; i++)
					{
						LomorEngeryLines[i].gameObject.name = "EnergyLine";
						co.cutscene.messageListeners.Add(LomorEngeryLines[i].gameObject);
					}
				}
			}

			// With useAnyFaid false there is no second fade, and the scene starts right after the
			// first. The Unique category and fixed key take effect only when the Calamity cutscene
			// has no dialog of its own, because AddSkipButton otherwise takes the cutscene's
			// settings.
			SetupGenericStuff(co, waypointsArrow, 
				delegate
				{
					// Three feature flags are locked when the scene ends; the first is the id
					// PlayRelicPlacementThrone unlocks before the room-complete scene.
					FeatureUnlockSystem.LockFeature("6ce296e4-2631-4ad2-a450-076c74c325c2");
					FeatureUnlockSystem.LockFeature("7e874dc5-6baf-4353-85f1-d977c11471ad");
					FeatureUnlockSystem.LockFeature("c469b89c-f67a-4dfb-9023-4481f02ed228");
					if(callbackOnCutsceneEnd != null)
					{
						callbackOnCutsceneEnd();
					}
					// Lomor's skeleton is shown again only after the caller's end callback has
					// run.
					if(LomorControler != null && LomorControler.skeletonController != null)
					{
						LomorControler.skeletonController.gameObject.SetActive(true);
					}
					//Resetting the endpoints in the relic so that Vision is back in the start of story
					foreach(Region r in data.GameController.world.currentZone.regions)
					{
						if(r.regionId != Zone.RegionId.InnerSanctumRoom1)
							continue;
						
						SkeletonRoom skeletonRegion = r as SkeletonRoom;
						if(skeletonRegion != null)
						{
							foreach(SkeletonThroneController controller in skeletonRegion.skeletonThroneControllers)
							{
								if(controller.skeletonId == LOMOR)
									continue;

								// All seven piece kinds are removed from each non-Lomor skeleton,
								// not just those inserted at the start, so these skeletons end
								// with none of these pieces.
								controller.skeletonController.RemovePiece(Relic.Piece.LeftArm);
								controller.skeletonController.RemovePiece(Relic.Piece.RightArm);
								controller.skeletonController.RemovePiece(Relic.Piece.LeftLeg);
								controller.skeletonController.RemovePiece(Relic.Piece.RightLeg);
								controller.skeletonController.RemovePiece(Relic.Piece.Skull);
								controller.skeletonController.RemovePiece(Relic.Piece.Weapon);
								controller.skeletonController.RemovePiece(Relic.Piece.Torso);
							}
						}
					}
					if(EnergyLinesController.instance != null)
					{
						EnergyLinesController.instance.DeactivateLine(LOMOR);
					}

					//Change Dialog boosys ordering
					SetDialogScreenBot();
					// Clearing the cache after moving the screen back to layer 27 makes the next
					// SetDialogScreenTop or SetDialogScreenBot call look up whichever screen is on
					// top at that time.
					savedNpcScreen = null;
				},
				onDialogAdvance,
				NpcDialogData.Category.Unique,
				null,
				"NPCTutorial:YouMeetAros",
				true,
				false,
				false);

			//Invoke delay to set dialog text higher ontop
			InvokeBouncer.GetInstance().InvokeDelayed(1, delegate
			{
				// Runs one second after SetupGenericStuff has started the dialog. If the top
				// screen is not an NpcDialogScreen by then, the cast gives null, nothing is cached
				// and no layer changes.
				SetDialogScreenTop();
			});
		});
	}

	/// <summary>
	/// Moves the cached NPC dialog screen and its children to layer 31, caching the UI's top screen
	/// on first use. If the top screen is another type, the as-cast yields null and the call does
	/// nothing.
	/// </summary>
	public static void SetDialogScreenTop()
	{
		if(savedNpcScreen == null)
		{
			savedNpcScreen = UIController.instance.GetTopScreen() as Seltalio.UI.NpcDialogScreen;
		}
		if(savedNpcScreen != null)
		{
			savedNpcScreen.gameObject.SetLayerRecursively(31/*"UI"*/);
		}
	}
	/// <summary>
	/// Counterpart of SetDialogScreenTop using layer 27. It reuses the cached screen, so after a
	/// Top call the same object is moved back even if a different screen is now on top.
	/// </summary>
	public static void SetDialogScreenBot()
	{
		if(savedNpcScreen == null)
		{
			savedNpcScreen = UIController.instance.GetTopScreen() as Seltalio.UI.NpcDialogScreen;
		}
		if(savedNpcScreen != null)
		{
			savedNpcScreen.gameObject.SetLayerRecursively(27/*"UiCutscene"*/);
		}
	}
	/// <summary>
	/// Placement, Init and Play all happen inside SetupGenericStuff's fade callback; the null
	/// locator leaves the player at its creation transform.
	/// </summary>
	public static CutsceneObject PlayMeetAros(Action callbackOnCutsceneEnd = null, Action onDialogAdvance = null, NpcDialogData.Category category = NpcDialogData.Category.Any, Action dialogFinishAction = null, string dialogKey = "", bool autoDialog = true)
	{
		data.GameController.gameStateManager.TryCinematic(true);
		
		GameObject innerSanctumMountainTopArrow = null;

		CutsceneObject co 			= Cutscene.CreateCutscenePlayer("Cutscenes/MeetAros");

		co.sceneData 		  	 	= new Cinematics.SceneData();
		co.sceneData.SetGameObject("GameCamera", DorteVan.GameCamera.gameObject);
		SetupGenericStuff(co, innerSanctumMountainTopArrow, callbackOnCutsceneEnd, onDialogAdvance, category, dialogFinishAction, dialogKey, autoDialog, false, true);
		return co;
	}
	/// <summary>
	/// Anchored at an active RelicBossIntroLocator found through FindLocator, which logs when it is
	/// missing; the shard keeper is bound as ShardKeeper. Placement, Init and Play run inside
	/// SetupGenericStuff's fade callback.
	/// </summary>
	public static CutsceneObject PlayRelicBossIntro(GameObject shardKeeper, Action callbackOnCutsceneEnd = null, Action onDialogAdvance = null, NpcDialogData.Category category = NpcDialogData.Category.Any, Action dialogFinishAction = null, string dialogKey = "", bool autoDialog = true)
	{
		data.GameController.gameStateManager.TryCinematic(true);

		GameObject relicBossIntroLocator = FindLocator("PlayRelicBossIntro","RelicBossIntroLocator");
		if(relicBossIntroLocator == null)
		{
			return null;
		}

		CutsceneObject co 		  	= Cutscene.CreateCutscenePlayer("Cutscenes/IntroToRelicBoss");
		co.sceneData 		  	 	= new Cinematics.SceneData();
		co.sceneData.SetGameObject("ShardKeeper",shardKeeper);
		co.sceneData.SetGameObject("GameCamera", DorteVan.GameCamera.gameObject);
		SetupGenericStuff(co, relicBossIntroLocator, callbackOnCutsceneEnd, onDialogAdvance, category, dialogFinishAction, dialogKey, autoDialog, false, true);

		co.placeCameraBehindHero = true;
		return co;
	}
	/// <summary>
	/// The urn is both the Kyoob binding and the locator, so the scene takes the urn's position and
	/// rotation.
	/// </summary>
	public static CutsceneObject PlayUrn(GameObject urn, Action callbackOnCutsceneEnd = null, Action onDialogAdvance = null, NpcDialogData.Category category = NpcDialogData.Category.Any, Action dialogFinishAction = null, string dialogKey = "", bool autoDialog = true)
	{
		data.GameController.gameStateManager.TryCinematic(true);

		GameObject relicBossIntroLocator = urn;
			

		CutsceneObject co 		  	= Cutscene.CreateCutscenePlayer("Cutscenes/urn");
		co.sceneData 		  	 	= new Cinematics.SceneData();
		co.sceneData.SetGameObject("Kyoob",urn);
		co.sceneData.SetGameObject("GameCamera", DorteVan.GameCamera.gameObject);
		SetupGenericStuff(co, relicBossIntroLocator, callbackOnCutsceneEnd, onDialogAdvance, category, dialogFinishAction, dialogKey, autoDialog, false, true);
		co.placeCameraBehindHero = true;
		return co;
	}
	/// <summary>
	/// playBig picks the large or small door scene; the transform is derived from the entrance
	/// rather than from a locator.
	/// </summary>
	public static CutsceneObject PlayGenericDungeonDoor(bool playBig, GameObject dungeonEntrance, Action callbackOnCutsceneEnd = null, Action onDialogAdvance = null, NpcDialogData.Category category = NpcDialogData.Category.Any, Action dialogFinishAction = null, string dialogKey = "", bool autoDialog = true)
	{
		data.GameController.gameStateManager.TryCinematic(true);

		GameObject genericDungeonDoor = dungeonEntrance;

		CutsceneObject co 			= null;
		if(playBig)
		{
			co 						= Cutscene.CreateCutscenePlayer("Cutscenes/DungeonEntranceOpens-Large");
		}
		else
		{
			co 						= Cutscene.CreateCutscenePlayer("Cutscenes/DungeonEntranceOpens-Small");
		}
		co.sceneData 		  	 	= new Cinematics.SceneData();
		co.sceneData.SetGameObject("GameCamera", DorteVan.GameCamera.gameObject);

		// Post-multiplying turns the entrance rotation -90 degrees about its own Y, and the
		// position drops 1 unit. Example: an entrance at (10, 5, 0) with yaw 90 gives a player at
		// (10, 4, 0) with yaw 0.
		co.transform.rotation 	 	= genericDungeonDoor.transform.rotation * Quaternion.Euler(0,-90,0);
		co.transform.position 	 	= genericDungeonDoor.transform.position + new Vector3(0, -1f ,0);

		// The null locator keeps the transform set above; SetupGenericStuff writes position and
		// rotation only from a non-null locator.
		SetupGenericStuff(co, null, callbackOnCutsceneEnd, onDialogAdvance, category, dialogFinishAction, dialogKey, autoDialog);
		co.placeCameraBehindHero = true;
		return co;
	}

	/// <summary>
	/// Places the blocker intro at the demon, facing along the gate-to-demon direction, then turned
	/// -90 degrees about its own Y.
	/// </summary>
	public static CutsceneObject PlayGateKeeperForest(GameObject demon, GameObject gate, Action callbackOnCutsceneEnd = null, Action onDialogAdvance = null, NpcDialogData.Category category = NpcDialogData.Category.Any, Action dialogFinishAction = null, string dialogKey = "", bool autoDialog = true)
	{
		data.GameController.gameStateManager.TryCinematic(true);

		CutsceneObject co 			= Cutscene.CreateCutscenePlayer("Cutscenes/IntroToBlocker");

		co.sceneData 		  	 	= new Cinematics.SceneData();
		if(demon != null)
		{
			co.sceneData.SetGameObject("Demon",demon);
		}
		co.sceneData.SetGameObject("GameCamera", DorteVan.GameCamera.gameObject);

		// SetupGenericStuff is called before the transform lines below. With a null locator it
		// writes no position or rotation, and its Init and Play run in the fade callback, so the
		// lines below still decide the placement whenever that fade finishes after this method
		// returns.
		SetupGenericStuff(co, null, callbackOnCutsceneEnd, onDialogAdvance, category, dialogFinishAction, dialogKey, autoDialog);
		co.transform.position 	 	= demon.transform.position;
		// Example: gate at the origin and demon at (0, 0, 10) gives direction +Z, LookRotation yaw
		// 0, and a final yaw of -90.
		co.transform.rotation 	 	= Quaternion.LookRotation((demon.transform.position - gate.transform.position).normalized, Vector3.up) * Quaternion.Euler(0,-90,0);

		co.placeCameraBehindHero = true;
		return co;
	}
	/// <summary>
	/// Same as PlayGateKeeperForest except for the Reaver blocker scene and a -100 rather than -90
	/// degree local yaw offset.
	/// </summary>
	public static CutsceneObject PlayGateKeeperMountain(GameObject demon, GameObject gate, Action callbackOnCutsceneEnd = null, Action onDialogAdvance = null, NpcDialogData.Category category = NpcDialogData.Category.Any, Action dialogFinishAction = null, string dialogKey = "", bool autoDialog = true)
	{
		data.GameController.gameStateManager.TryCinematic(true);

		CutsceneObject co 			= Cutscene.CreateCutscenePlayer("Cutscenes/IntroToBlockerReaver"); //Unique case!

		co.sceneData 		  	 	= new Cinematics.SceneData();
		if(demon != null)
		{
			co.sceneData.SetGameObject("Demon",demon);
		}
		co.sceneData.SetGameObject("GameCamera", DorteVan.GameCamera.gameObject);

		SetupGenericStuff(co, null, callbackOnCutsceneEnd, onDialogAdvance, category, dialogFinishAction, dialogKey, autoDialog);
		co.transform.position 	 	= demon.transform.position;
		co.transform.rotation 	 	= Quaternion.LookRotation((demon.transform.position - gate.transform.position).normalized, Vector3.up) * Quaternion.Euler(0,-100,0);

		co.placeCameraBehindHero = true;
		return co;
	}
	/// <summary>
	/// Same scene and -90 degree offset as PlayGateKeeperForest.
	/// </summary>
	public static CutsceneObject PlayGateKeeperSwamp(GameObject demon, GameObject gate, Action callbackOnCutsceneEnd = null, Action onDialogAdvance = null, NpcDialogData.Category category = NpcDialogData.Category.Any, Action dialogFinishAction = null, string dialogKey = "", bool autoDialog = true)
	{
		data.GameController.gameStateManager.TryCinematic(true);

		CutsceneObject co 			= Cutscene.CreateCutscenePlayer("Cutscenes/IntroToBlocker");

		co.sceneData 		  	 	= new Cinematics.SceneData();
		if(demon != null)
		{
			co.sceneData.SetGameObject("Demon",demon);
		}
		co.sceneData.SetGameObject("GameCamera", DorteVan.GameCamera.gameObject);

		SetupGenericStuff(co, null, callbackOnCutsceneEnd, onDialogAdvance, category, dialogFinishAction, dialogKey, autoDialog);
		co.transform.position 	 	= demon.transform.position;
		co.transform.rotation 	 	= Quaternion.LookRotation((demon.transform.position - gate.transform.position).normalized, Vector3.up) * Quaternion.Euler(0,-90,0);

		co.placeCameraBehindHero = true;
		return co;
	}
	/// <summary>
	/// Binds the chest as Kyoob and builds the player after the first fade; SetupGenericStuff gets
	/// useAnyFaid false, so the scene starts without a second fade.
	/// </summary>
	public static void PlayShowChest(GameObject chest, Action callbackOnCutsceneEnd = null, Action onDialogAdvance = null, NpcDialogData.Category category = NpcDialogData.Category.Any, Action dialogFinishAction = null, string dialogKey = "", bool autoDialog = true)
	{
		data.GameController.gameStateManager.TryCinematic(true);

		FadeBeforeCutscene(delegate
		{
			GameObject introToLastTimeFaceXariel = null;

			CutsceneObject co 							= Cutscene.CreateCutscenePlayer("Cutscenes/ChestInOuterSanctum");
			co.sceneData 		  	 					= new Cinematics.SceneData();
			co.sceneData.SetGameObject("Kyoob",chest);
			co.sceneData.SetGameObject("GameCamera", DorteVan.GameCamera.gameObject);

			SetupGenericStuff(co, introToLastTimeFaceXariel, callbackOnCutsceneEnd, onDialogAdvance, category, dialogFinishAction, dialogKey, autoDialog, false, false);
			co.placeCameraBehindHero = true;
		});
	}

	/// <summary>
	/// After the portal scene ends and the caller's callback has run, despawns each spawn point
	/// whose enemy is a nemesis, searching the current dungeon's spawn manager when a dungeon is
	/// loaded and the zone's otherwise.
	/// </summary>
	public static void PlayXarielEntersTowerPortal(GameObject portal, Action callbackOnCutsceneEnd = null, Action onDialogAdvance = null, NpcDialogData.Category category = NpcDialogData.Category.Any, Action dialogFinishAction = null, string dialogKey = "", bool autoDialog = true)
	{
		data.GameController.gameStateManager.TryCinematic(true);

		FadeBeforeCutscene(delegate
		{
			GameObject XarielTowerPortal = null;

			CutsceneObject co 							= Cutscene.CreateCutscenePlayer("Cutscenes/XarielTowerPortal");
			co.sceneData 		  	 					= new Cinematics.SceneData();
			co.sceneData.SetGameObject("GameCamera", DorteVan.GameCamera.gameObject);

			SetupGenericStuff(co, XarielTowerPortal, 
				delegate
				{
					if(callbackOnCutsceneEnd != null)
					{
						callbackOnCutsceneEnd();
					}
					if (data.GameController.world != null) 
					{
						// The dungeon's manager replaces the zone's when a dungeon is current, so
						// only the active set of spawn points is searched.
						EnemySpawnManager spawnManager = data.GameController.world.currentZone.enemySpawnManager;
						if (data.GameController.world.currentZone.currentDungeon != null)
						{
							spawnManager = data.GameController.world.currentZone.currentDungeon.enemySpawnManager;
						}
						if (spawnManager != null)
						{
							// GetSpawnPoints is read on every pass of the loop; null entries are
							// logged and skipped.
							for (int i = 0; i < spawnManager.GetSpawnPoints().Count; i++)
							{
								EnemySpawnPoint spawnPoint = spawnManager.GetSpawnPoints()[i];
								if (spawnPoint == null)
								{
									Debug.LogError("spawnPoint was null");
									continue;
								}
								if (spawnPoint.enemy != null && spawnPoint.enemy.isNemesis)
								{
									spawnPoint.Despawn();
								}
							}
						}
					}
				}, onDialogAdvance, category, dialogFinishAction, dialogKey, autoDialog, false, false);
			co.placeCameraBehindHero = true;
		});
	}
	/// <summary>
	/// Binds the portal as TowerPortal4000. When the scene ends, ZonePortals leading to
	/// InnerSanctum are reset to unit scale and moved before the caller's callback runs.
	/// </summary>
	public static CutsceneObject PlayTowerPortalOpens(GameObject portal, Action callbackOnCutsceneEnd = null, Action onDialogAdvance = null, NpcDialogData.Category category = NpcDialogData.Category.Any, Action dialogFinishAction = null, string dialogKey = "", bool autoDialog = true)
	{
		data.GameController.gameStateManager.TryCinematic(true);

		GameObject XarielTowerPortal = null;
			
		CutsceneObject co 							= Cutscene.CreateCutscenePlayer("Cutscenes/TowerPortalOpens");
		co.sceneData 		  	 					= new Cinematics.SceneData();
		co.sceneData.SetGameObject("TowerPortal4000",portal);
		co.sceneData.SetGameObject("GameCamera", DorteVan.GameCamera.gameObject);

		SetupGenericStuff(co, XarielTowerPortal, 
			delegate
			{
				DorteVan.ZonePortal[] portals;
				// FindObjectsOfType returns active objects only, so an inactive portal is not
				// moved.
				portals = GameObject.FindObjectsOfType<DorteVan.ZonePortal>();
			
				for(int i = 0; i < portals.Length; i++)
				{
					if(portals[i].zone == data.Zone.ZoneId.InnerSanctum)
					{
						portals[i].transform.localScale = Vector3.one;

						// Fixed world position; each matching portal is moved to the same point.
						portals[i].transform.position = new Vector3 (26.98999f, 14.12f, 143.19f);
					}
				}

				if(callbackOnCutsceneEnd != null)
				{
					callbackOnCutsceneEnd();
				}
			}, 
			onDialogAdvance, category, dialogFinishAction, dialogKey, autoDialog);
		co.placeCameraBehindHero = true;
		return co;
	}

	/// <summary>
	/// Binds the portal as TownPortal 1; placement, Init and Play run in SetupGenericStuff's fade
	/// callback with the player at its creation transform.
	/// </summary>
	public static CutsceneObject PlayEnterPortalToTowerYard(GameObject portal, Action callbackOnCutsceneEnd = null, Action onDialogAdvance = null, NpcDialogData.Category category = NpcDialogData.Category.Any, Action dialogFinishAction = null, string dialogKey = "", bool autoDialog = true)
	{
		data.GameController.gameStateManager.TryCinematic(true);

		GameObject enterPortalToTowerYard = null;
			
		CutsceneObject co 							= Cutscene.CreateCutscenePlayer("Cutscenes/EnterPortalToTowerYard");
		co.sceneData 		  	 					= new Cinematics.SceneData();
		co.sceneData.SetGameObject("TownPortal 1",portal);
		co.sceneData.SetGameObject("GameCamera", DorteVan.GameCamera.gameObject);

		SetupGenericStuff(co, enterPortalToTowerYard, callbackOnCutsceneEnd, onDialogAdvance, category, dialogFinishAction, dialogKey, autoDialog);
		co.placeCameraBehindHero = true;
		return co;
	}
	/// <summary>
	/// After the fade, prepares the dungeon entrance, plays 1stLairOpens with the demon bound as
	/// FuryBlocker, and turns the entrance effect back on when the scene ends.
	/// </summary>
	public static void PlayFirstLairOpens(GameObject dungeon, GameObject demon, Action callbackOnCutsceneEnd = null, Action onDialogAdvance = null, NpcDialogData.Category category = NpcDialogData.Category.Any, Action dialogFinishAction = null, string dialogKey = "", bool autoDialog = true)
	{
		data.GameController.gameStateManager.TryCinematic(true);

		FadeBeforeCutscene(delegate
		{
			DungeonEntranceController entrance = null;
			if(dungeon != null)
			{
				entrance = dungeon.GetComponent<DungeonEntranceController>();
			}
			if(dungeon != null && entrance != null)
			{
				// Only a small dungeon gets IntroduceDungeons here; an entrance of another size
				// skips that call.
				if(entrance.entrance.GetDungeonSize() == DungeonData.DungeonSize.Small)
				{
					entrance.IntroduceDungeons(null);
				}
			}


			GameObject firstLairOpens = null;

			CutsceneObject co 							= Cutscene.CreateCutscenePlayer("Cutscenes/1stLairOpens");
			co.sceneData 		  	 					= new Cinematics.SceneData();
			if(demon != null)
			{
				co.sceneData.SetGameObject("FuryBlocker",demon);
			}

			if(entrance != null)
			{
				// The entrance effect stays off for the scene and is re-enabled after the caller's
				// end callback.
				entrance.EnableEffect(false);
			}

			SetupGenericStuff(co, firstLairOpens, 
				delegate
				{
					if(callbackOnCutsceneEnd != null)
					{
						callbackOnCutsceneEnd();
					}
					if(entrance != null)
					{
						entrance.EnableEffect(true);
					}
				}, onDialogAdvance, category, dialogFinishAction, dialogKey, autoDialog, false, false);
			//this is sad but i didn't want to add a new property to the cutscene, This was checking
			//if we were in the same place when the cutscene reached && would not trigger enter dungeon
			//now it will be ok.
			dungeon.name = "DungeonEntrance"; 
			// Registered after SetupGenericStuff has already called Play, so the dungeon object,
			// under its new name, receives this cutscene's messages.
			co.GetPlayer().cutscene.messageListeners.Add(dungeon);
			co.placeCameraBehindHero = true;
		});
	}
	/// <summary>
	/// Anchored at an active TowerTutorialFirstQuest locator; logs and returns null when it is
	/// missing, after cinematic state has already been requested.
	/// </summary>
	public static CutsceneObject PlayTutorialFirstQuest(Action callbackOnCutsceneEnd = null, Action onDialogAdvance = null, NpcDialogData.Category category = NpcDialogData.Category.Any, Action dialogFinishAction = null, string dialogKey = "", bool autoDialog = true)
	{
		data.GameController.gameStateManager.TryCinematic(true);

		GameObject towerTutorialFirstQuest = GameObject.Find("TowerTutorialFirstQuest");
		if (towerTutorialFirstQuest == null)
		{
			Debug.LogError("GameCutscenes.PlayTutorialFirstQuest(): TowerTutorialFirstQuest Locator not found.");
			return null;
		}

		CutsceneObject co 			= Cutscene.CreateCutscenePlayer("Cutscenes/TowerTutorial-FirstQuest");
		co.sceneData 		  	 	= new Cinematics.SceneData();
		co.sceneData.SetGameObject("GameCamera", DorteVan.GameCamera.gameObject);
		co.sceneData.anchor        	= co.transform;
		co.transform.position 	 	= towerTutorialFirstQuest.transform.position;
		co.transform.rotation 	 	= towerTutorialFirstQuest.transform.rotation;
		co.Init();
		co.SetDialogDelegates(onDialogAdvance);

		FadeBeforeCutscene(delegate
		{
			co.Play(delegate
			{
				if(callbackOnCutsceneEnd != null)
				{
					callbackOnCutsceneEnd();
				}
			});
			AddSkipButton(co, 
				category,
				dialogFinishAction, 
				dialogKey, 
				autoDialog);
		});
		co.placeCameraBehindHero = true;
		return co;
	}

	/// <summary>
	/// Anchored at an active RelicIntro locator; this variant sets no dialog-advance delegate.
	/// </summary>
	public static CutsceneObject PlayRelicIntro(Action callbackOnCutsceneEnd = null, NpcDialogData.Category category = NpcDialogData.Category.Any, Action dialogFinishAction = null, string dialogKey = "", bool autoDialog = true)
	{
		data.GameController.gameStateManager.TryCinematic(true);

		GameObject relicIntro = GameObject.Find("RelicIntro");
		if (relicIntro == null)
		{
			Debug.LogError("GameCutscenes.PlayRelicIntro(): RelicIntro Locator not found.");
			return null;
		}

		CutsceneObject co 			= Cutscene.CreateCutscenePlayer("Cutscenes/RelicIntro");
		co.sceneData 		  	 	= new Cinematics.SceneData();
		co.sceneData.SetGameObject("GameCamera", DorteVan.GameCamera.gameObject);
		co.sceneData.anchor        	= co.transform;
		co.transform.position 	 	= relicIntro.transform.position;
		co.transform.rotation 	 	= relicIntro.transform.rotation;
		co.Init();

		FadeBeforeCutscene(delegate
		{
			co.Play(delegate
			{
				if(callbackOnCutsceneEnd != null)   
				{
					callbackOnCutsceneEnd();
				}
			});
			AddSkipButton(co, 
				category,
				dialogFinishAction, 
				dialogKey, 
				autoDialog);
		});
		co.placeCameraBehindHero = true;
		return co;
	}

	/// <summary>
	/// Anchored at an active TowerTutorialTowerIntro locator; like PlayRelicIntro, it sets no
	/// dialog-advance delegate.
	/// </summary>
	public static CutsceneObject PlayTowerTutorialTowerIntro(Action callbackOnCutsceneEnd = null, NpcDialogData.Category category = NpcDialogData.Category.Any, Action dialogFinishAction = null, string dialogKey = "", bool autoDialog = true)
	{
		data.GameController.gameStateManager.TryCinematic(true);

		GameObject relicIntro = GameObject.Find("TowerTutorialTowerIntro");
		if (relicIntro == null)
		{
			Debug.LogError("GameCutscenes.PlayTowerTutorialTowerIntro(): TowerTutorialTowerIntro Locator not found.");
			return null;
		}

		CutsceneObject co 			= Cutscene.CreateCutscenePlayer("Cutscenes/TowerTutorial-TowerIntro");
		co.sceneData 		  	 	= new Cinematics.SceneData();
		co.sceneData.SetGameObject("GameCamera", DorteVan.GameCamera.gameObject);
		co.sceneData.anchor        	= co.transform;
		co.transform.position 	 	= relicIntro.transform.position;
		co.transform.rotation 	 	= relicIntro.transform.rotation;
		co.Init();

		FadeBeforeCutscene(delegate
		{
			co.Play(delegate
			{
				if(callbackOnCutsceneEnd != null)   
				{
					callbackOnCutsceneEnd();
				}
			});
			AddSkipButton(co, 
				category,
				dialogFinishAction, 
				dialogKey, 
				autoDialog);
		});
		co.placeCameraBehindHero = true;
		return co;
	}
	public static CutsceneObject PlayTutorialReachingTheTower(Action callbackOnCutsceneEnd = null, Action onDialogAdvance = null, NpcDialogData.Category category = NpcDialogData.Category.Any, Action dialogFinishAction = null, string dialogKey = "", bool autoDialog = true)
	{
		data.GameController.gameStateManager.TryCinematic(true);

		GameObject reachingTheTower = GameObject.Find("ReachingTheTower");
		if (reachingTheTower == null)
		{
			Debug.LogError("GameCutscenes.PlayTutorialReachingTheTower(): ReachingTheTower Locator not found.");
			return null;
		}
		GameObject rocks = GameObject.Find("TutorialToTowerRocks");

		Debug.Log("Rocks",rocks);
		GameObject demon = GameObject.Find("CutSceneShardkeeperFury");

		CutsceneObject co 			= Cutscene.CreateCutscenePlayer("Cutscenes/TowerTutorial-ReachingTheTower");
		co.sceneData 		  	 	= new Cinematics.SceneData();
		co.sceneData.SetGameObject("GameCamera", DorteVan.GameCamera.gameObject);
		co.sceneData.SetGameObject("Rocks",rocks);
		co.sceneData.SetGameObject("Demon",demon);
		co.sceneData.anchor        	= co.transform;
		co.transform.position 	 	= reachingTheTower.transform.position;
		co.transform.rotation 	 	= reachingTheTower.transform.rotation;
		co.Init();
		co.SetDialogDelegates(onDialogAdvance);

		FadeBeforeCutscene(delegate
		{
			co.Play(delegate
			{
				// Destroy removes the demon at the end of the current frame, before the caller's
				// callback would see it gone in a later frame.
				if(demon != null)
				{
					Destroy(demon);
				}
				if(callbackOnCutsceneEnd != null)
				{
					callbackOnCutsceneEnd();
				}
			});

			AddSkipButton(co, 
				category,
				dialogFinishAction, 
				dialogKey, 
				autoDialog);
		});
		co.placeCameraBehindHero = true;
		return co;
	}
	/// <summary>
	/// Plays RiftCutScene at the enemy's position with the enemy bound as Demon; rotation is left
	/// as created and nothing is returned.
	/// </summary>
	public static void PlayTutorial(GameObject aEnemy, 
		Action callbackOnCutsceneEnd = null, 
		NpcDialogData.Category category = NpcDialogData.Category.Any, 
		Action dialogFinishAction = null, 
		string dialogKey = "", bool autoDialog = true)
	{
		data.GameController.gameStateManager.TryCinematic(true);
		
		CutsceneObject co = Cutscene.CreateCutscenePlayer("Cutscenes/RiftCutScene");
		co.transform.position     = aEnemy.transform.position;
		co.sceneData 		  	  = new Cinematics.SceneData();
		co.sceneData.anchor        	    = co.transform;
		co.sceneData.SetGameObject("Demon",aEnemy);
		co.sceneData.SetGameObject("GameCamera", DorteVan.GameCamera.gameObject);

		co.Init();

		FadeBeforeCutscene(delegate
		{
			co.Play(delegate
			{
				if(callbackOnCutsceneEnd != null)
				{
					callbackOnCutsceneEnd();
				}
			});
			AddSkipButton(co, 
				category,
				dialogFinishAction, 
				dialogKey, 
				autoDialog);
		});
		co.placeCameraBehindHero = true;
	}

	/// <summary>
	/// Same setup as PlayTutorial, but the end of the scene notifies RiftController.OnCuSceneDone
	/// instead of a caller callback.
	/// </summary>
	public static void PlayRiftIntro(GameObject aEnemy, NpcDialogData.Category category = NpcDialogData.Category.Any, Action dialogFinishAction = null, string dialogKey = "", bool autoDialog = true)
	{
		data.GameController.gameStateManager.TryCinematic(true);
		
		CutsceneObject co = Cutscene.CreateCutscenePlayer("Cutscenes/RiftCutScene");
		co.transform.position = aEnemy.transform.position;
		co.sceneData = new Cinematics.SceneData();
		co.sceneData.anchor = co.transform;
		co.sceneData.SetGameObject("Demon", aEnemy);

		co.sceneData.SetGameObject("GameCamera", DorteVan.GameCamera.gameObject);
		co.Init();

		FadeBeforeCutscene(delegate
		{
			co.Play(delegate
			{
				RiftController.OnCuSceneDone();
			});

			AddSkipButton(co, 
				category,
				dialogFinishAction, 
				dialogKey, 
				autoDialog);
		});
		co.placeCameraBehindHero = true;
	}

	/// <summary>
	/// Same as PlayRiftIntro with RiftCutSceneBetween, but it makes no TryCinematic request and
	/// does not move the player, so the scene plays at the player's creation transform.
	/// </summary>
	public static void PlayRiftInbetween(GameObject aEnemy, NpcDialogData.Category category = NpcDialogData.Category.Any, Action dialogFinishAction = null, string dialogKey = "", bool autoDialog = true)
	{
		CutsceneObject co = Cutscene.CreateCutscenePlayer("Cutscenes/RiftCutSceneBetween");
		co.sceneData = new Cinematics.SceneData();
		co.sceneData.anchor = co.transform;
		co.sceneData.SetGameObject("Demon", aEnemy);

		co.sceneData.SetGameObject("GameCamera", DorteVan.GameCamera.gameObject);
		co.Init();

		FadeBeforeCutscene(delegate
		{
			co.Play(delegate
			{
				RiftController.OnCuSceneDone();
			});

			AddSkipButton(co, 
				category,
				dialogFinishAction, 
				dialogKey, 
				autoDialog);
		});
		co.placeCameraBehindHero = true;
	}

	/// <summary>
	/// Picks the boss intro for the current dungeon, falling back to the zone's spawn points when
	/// there is no dungeon. A Xariel (nemesis) spawn point returns at once: the first time its flag
	/// is still highlighted it plays the matching reveal scene and marks the flag used, and after
	/// that it plays the regular combat intro. Otherwise the last ShardKeeper found chooses a
	/// cutscene by tribe. usedDialog is always set to empty. When nothing matches, no skip button
	/// is shown and null is returned.
	/// </summary>
	public static CutsceneObject PlayDungeonBossCutScene(ref string usedDialog, NpcDialogData.Category category = NpcDialogData.Category.Any, Action dialogFinishAction = null, string dialogKey = "", bool autoDialog = true)
	{
		data.GameController.gameStateManager.TryCinematic(true);
		
		usedDialog = string.Empty;

		CutsceneObject co = null;
		
		EnemySpawnPoint spawnPoint = null;
		List<EnemySpawnPoint> spawnPoints = null;
		// The current dungeon's spawn points are used when a dungeon is loaded; the zone's list is
		// the fallback, including when the dungeon's manager returns null.
		if(data.GameController.world.currentZone.currentDungeon != null)
		{
			spawnPoints = data.GameController.world.currentZone.currentDungeon.enemySpawnManager.GetSpawnPoints();
		}

		if(spawnPoints == null)
		{
			spawnPoints = data.GameController.world.currentZone.enemySpawnManager.GetSpawnPoints();
		}

		// A ShardKeeper point only overwrites spawnPoint, so the last one in the list is kept,
		// while the first Xariel state in list order returns at once.
		foreach(EnemySpawnPoint point in spawnPoints)
		{
			if(point == null || point.enemy == null)
				continue;

			if(point.enemy.type == EnemyData.EnemyType.ShardKeeper)
			{
				spawnPoint = point;
			}
			if(point.enemy.uniqueID == EnemyData.UniqueEnemyIdentifier.NemesisCorruptedState0 ||
				point.enemy.uniqueID == EnemyData.UniqueEnemyIdentifier.NemesisCorruptedState05 ||
				point.enemy.uniqueID == EnemyData.UniqueEnemyIdentifier.NemesisCorruptedState15)
			{
				// A highlighted flag counts as not yet seen. Example: first visit with the flag
				// highlighted plays the armour reveal and then marks it used; a later visit plays
				// the regular combat intro.
				bool seen = !FeatureUnlockSystem.IsGameFeatureHighlighted(new string[] { "8a85d51d-4860-4994-b3a3-41eeeab5354c" });

				if (seen == false)
				{
					co = PlayXarielCorruptedArmor(null, null, NpcDialogData.Category.Any, null, string.Empty, true);
					FeatureUnlockSystem.UseFeature("8a85d51d-4860-4994-b3a3-41eeeab5354c");
				}
				else
				{
					co = PlayXarielCombatIntro(point.enemy.enemyGo, null, NpcDialogData.Category.Any, null, string.Empty, true);
				}

				// The skip button uses the XarielQuest category and the chapter's intro key with
				// overrideDialog set. If the scene method returned null, for instance with no
				// active XarielCorruptedArmor locator, AddSkipButton returns at once and null is
				// returned.
				AddSkipButton(co, 
					NpcDialogData.Category.XarielQuest,
					dialogFinishAction, 
					NpcDialogData.datasource.GetKeyForXarielIntro(Hero.questManager.mainQuest.chapter),
					autoDialog,
					true);

				return co;
			}
			//First Arm Unlocked
			else if(point.enemy.uniqueID == EnemyData.UniqueEnemyIdentifier.NemesisCorruptedState1)
			{
				bool seen = !FeatureUnlockSystem.IsGameFeatureHighlighted(new string[] { "563e7e18-130d-4dcd-9102-6a29111563af" });

				if (seen == false)
				{
					co = PlayXarielBigCorruptedArm(null, null, NpcDialogData.Category.Any, null, string.Empty, true);
					FeatureUnlockSystem.UseFeature("563e7e18-130d-4dcd-9102-6a29111563af");
				}
				else
				{
					co = PlayXarielCombatIntro(point.enemy.enemyGo, null, NpcDialogData.Category.Any, null, string.Empty, true);
				}
				AddSkipButton(co, 
					NpcDialogData.Category.XarielQuest,
					dialogFinishAction, 
					NpcDialogData.datasource.GetKeyForXarielIntro(Hero.questManager.mainQuest.chapter),
					autoDialog,
					true);

				return co;
			}
			else if(point.enemy.uniqueID == EnemyData.UniqueEnemyIdentifier.NemesisCorruptedState2 ||
				point.enemy.uniqueID == EnemyData.UniqueEnemyIdentifier.NemesisCorruptedState3)
			{
				bool seen = !FeatureUnlockSystem.IsGameFeatureHighlighted(new string[] { "d8b05955-8c00-4540-8edc-c03b55538171" });

				if (seen == false)
				{
					co = PlayXarielFlameWings(null, null, NpcDialogData.Category.Any, null, string.Empty, true);
					FeatureUnlockSystem.UseFeature("d8b05955-8c00-4540-8edc-c03b55538171");
				}
				else
				{
					co = PlayXarielCombatIntro(point.enemy.enemyGo, null, NpcDialogData.Category.Any, null, string.Empty, true);
				}

				AddSkipButton(co, 
					NpcDialogData.Category.XarielQuest,
					dialogFinishAction, 
					NpcDialogData.datasource.GetKeyForXarielIntro(Hero.questManager.mainQuest.chapter),
					autoDialog,
					true);

				return co;
			}
		}

		if(spawnPoint == null)
		{
			AddSkipButton(co, 
				category,
				dialogFinishAction, 
				dialogKey, 
				autoDialog);

			return co;
		}
		
		// Filled by the switch below: Fury and Skulk spawn-point tribes map directly, other tribes
		// fall back to text matching on the enemy controller's names, lower-cased.
		string cutsceneName = "-1";
		
		//This Could be done better by making a ScriptabaleObject and use it in the SpawnPoint
		switch(spawnPoint.tribe)
		{
			case EnemyData.Tribe.Fury:
				cutsceneName = "Cutscenes/IntroToBossFightCutSceneFury";
				break;
			case EnemyData.Tribe.Skulk:
				cutsceneName = "Cutscenes/IntroToBossFightCutSceneSkulk";
				break;

			// The first test reads the controller's object name, the later ones its CharacterName.
			// Example: CharacterName Reaver Lord with no fury in either name gives
			// IntroToBossFightCutSceneReaver.
			default:
				
				if(spawnPoint.enemy.enemyController.name.ToLower().Contains("fury"))
				{
					cutsceneName = "Cutscenes/IntroToBossFightCutSceneFury";
				}
				else if(spawnPoint.enemy.enemyController.CharacterName.ToLower().Contains("skulk"))
				{
					cutsceneName = "Cutscenes/IntroToBossFightCutSceneSkulk";
				}
				else if(spawnPoint.enemy.enemyController.CharacterName.ToLower().Contains("reaver"))
				{
					cutsceneName = "Cutscenes/IntroToBossFightCutSceneReaver";
				}
				//For older shardkeepers
				else if(spawnPoint.enemy.enemyController.CharacterName.ToLower().Contains("skulk"))
				{
					cutsceneName = "Cutscenes/IntroToBossFightCutSceneSkulk";
				}
				else if(spawnPoint.enemy.enemyController.CharacterName.ToLower().Contains("fury"))
				{
					cutsceneName = "Cutscenes/IntroToBossFightCutSceneFury";
				}
				else
				{
					// No name match: logs the tribe and name, and returns null because co is still
					// unset here.
					Debug.LogError("Cutscene not handled for "+spawnPoint.tribe + spawnPoint.enemy.enemyController.CharacterName);
					AddSkipButton(co, 
						category,
						dialogFinishAction, 
						dialogKey, 
						autoDialog);

					return co;
				}
				break;
		}

		if(string.IsNullOrEmpty(cutsceneName))
		{
			AddSkipButton(co, 
						category,
						dialogFinishAction, 
						dialogKey, 
						autoDialog);

			return co;
		}

		// The scene is anchored at the enemy's tile when it has an InsideTile with a tile, and at
		// the enemy object otherwise.
		InsideTile insideTile = spawnPoint.enemy.enemyGo.GetComponent<InsideTile>();
		GameObject starterTile = null;
		if(insideTile != null && insideTile.Tile != null)
		{
			starterTile = insideTile.Tile;
		}
		else
		{
			starterTile = spawnPoint.enemy.enemyGo;
		}
		
		co 							  	= Cutscene.CreateCutscenePlayer(cutsceneName);
		// Starts 0.5 units above the tile; the dungeon cases below lower it again.
		co.transform.position 	 	  	= starterTile.transform.position + new Vector3(0, 0.5f ,0);

		// InnerSanctum lowers each of the three boss scenes by 0.6 and a Ruin theme lowers by 0.4
		// more. Example: a Fury boss in a Ruin dungeon of InnerSanctum ends at 0.5 - 0.6 - 0.4 =
		// -0.5 relative to the tile.
		if(data.GameController.world.currentZone.currentDungeon != null)
		{
			//Hard coded because we can't use the same cutscene in Innersanctum as the rest of the dungeons
			if(data.GameController.world.currentZone.zoneId == Zone.ZoneId.InnerSanctum)
			{
				if(cutsceneName.Contains("IntroToBossFightCutSceneFury"))
				{
					co.transform.position 	 	  	+= new Vector3(0, -0.6f ,0);
				}
				else if(cutsceneName.Contains("IntroToBossFightCutSceneSkulk"))
				{
					co.transform.position 	 	  	+= new Vector3(0, -0.6f ,0);			
				}
				else if(cutsceneName.Contains("IntroToBossFightCutSceneReaver"))
				{
					co.transform.position 	 	  	+= new Vector3(0, -0.6f ,0);
				}
				// Transform.Rotate works in local space by default, so the scene takes the tile's
				// rotation turned -90 degrees about its own Y.
				co.transform.rotation = starterTile.transform.rotation;
				co.transform.Rotate(new Vector3(0,-90,0));
			}
			//Because of them being a Corrupted version we lower the level to make sure thay move better on location evene if they do not have the right animations
			if(data.GameController.world.currentZone.currentDungeon != null && data.GameController.world.currentZone.currentDungeon.theme == DungeonData.DungeonTheme.Ruin)
			{
				// The Ruin case repeats the same rotation, so when both cases apply the result is
				// one -90 turn from the tile, not two.
				co.transform.rotation = starterTile.transform.rotation;
				co.transform.Rotate(new Vector3(0,-90,0));
				co.transform.position 	 	  	+= new Vector3(0, -0.4f ,0);
			}
		}

		co.sceneData 		  	 				= new Cinematics.SceneData();
		co.sceneData.anchor        				= co.transform;
		co.sceneData.SetGameObject("Demon",spawnPoint.enemy.enemyGo);
		co.sceneData.SetGameObject("GameCamera", DorteVan.GameCamera.gameObject);

		co.Init();
		// Plays at once, with no fade and no end callback, unlike most Play methods.
		co.Play(true, true);

		AddSkipButton(co, 
				category,
				dialogFinishAction, 
				dialogKey, 
				autoDialog);
		
		return co;
	}

	/// <summary>
	/// Plays the armour reveal at once, without a fade, anchored at an active XarielCorruptedArmor
	/// locator. The skip button uses the XarielQuest category and the chapter's intro key, with
	/// overrideDialog set so the cutscene's own dialog settings do not replace them.
	/// </summary>
	public static CutsceneObject PlayXarielCorruptedArmor(Action callbackOnCutsceneEnd = null, Action onDialogAdvance = null, NpcDialogData.Category category = NpcDialogData.Category.Any, Action dialogFinishAction = null, string dialogKey = "", bool autoDialog = true)
	{
		data.GameController.gameStateManager.TryCinematic(true);

		GameObject xarielCorruptedArmor = GameObject.Find("XarielCorruptedArmor");
		if (xarielCorruptedArmor == null)
		{
			Debug.LogError("GameCutscenes.PlayXarielCorruptedAmor(): XarielCorruptedArmor Locator not found.");
			return null;
		}

		CutsceneObject co 			= Cutscene.CreateCutscenePlayer("Cutscenes/Xariel1-CorruptedArmor");
		
		co.sceneData 		  	 	= new Cinematics.SceneData();
		co.sceneData.SetGameObject("GameCamera", DorteVan.GameCamera.gameObject);
		co.sceneData.anchor        	= co.transform;
		co.transform.position 	 	= xarielCorruptedArmor.transform.position;
		co.transform.rotation 	 	= xarielCorruptedArmor.transform.rotation;

		co.Init();
		co.SetDialogDelegates(onDialogAdvance);

		co.Play(callbackOnCutsceneEnd: delegate
			{
				if(callbackOnCutsceneEnd != null)
				{
					callbackOnCutsceneEnd();
				}
			});
		AddSkipButton(co, 
				NpcDialogData.Category.XarielQuest,
				dialogFinishAction, 
				NpcDialogData.datasource.GetKeyForXarielIntro(Hero.questManager.mainQuest.chapter),
				autoDialog,
				true);

		co.placeCameraBehindHero = true;
		return co;
	}
	/// <summary>
	/// Same flow as PlayXarielCorruptedArmor with the Xariel2 scene, anchored at the same
	/// XarielCorruptedArmor locator.
	/// </summary>
	public static CutsceneObject PlayXarielBigCorruptedArm(Action callbackOnCutsceneEnd = null, Action onDialogAdvance = null, NpcDialogData.Category category = NpcDialogData.Category.Any, Action dialogFinishAction = null, string dialogKey = "", bool autoDialog = true)
	{
		data.GameController.gameStateManager.TryCinematic(true);

		GameObject xarielCorruptedArmor = GameObject.Find("XarielCorruptedArmor");
		if (xarielCorruptedArmor == null)
		{
			Debug.LogError("GameCutscenes.PlayXarielBigCorruptedArm(): XarielCorruptedArmor Locator not found.");
			return null;
		}

		CutsceneObject co 			= Cutscene.CreateCutscenePlayer("Cutscenes/Xariel2-BigCorruptedArm");
		
		co.sceneData 		  	 	= new Cinematics.SceneData();
		co.sceneData.SetGameObject("GameCamera", DorteVan.GameCamera.gameObject);
		co.sceneData.anchor        	= co.transform;
		co.transform.position 	 	= xarielCorruptedArmor.transform.position;
		co.transform.rotation 	 	= xarielCorruptedArmor.transform.rotation;

		co.Init();
		co.SetDialogDelegates(onDialogAdvance);

		co.Play(callbackOnCutsceneEnd: delegate
		{
			if(callbackOnCutsceneEnd != null)
			{
				callbackOnCutsceneEnd();
			}
		});

		AddSkipButton(co, 
				NpcDialogData.Category.XarielQuest,
				dialogFinishAction, 
				NpcDialogData.datasource.GetKeyForXarielIntro(Hero.questManager.mainQuest.chapter),
				autoDialog,
				true);
		
		co.placeCameraBehindHero = true;
		return co;
	}
	/// <summary>
	/// Same flow as PlayXarielCorruptedArmor with the Xariel3 scene, again anchored at the
	/// XarielCorruptedArmor locator.
	/// </summary>
	public static CutsceneObject PlayXarielFlameWings(Action callbackOnCutsceneEnd = null, Action onDialogAdvance = null, NpcDialogData.Category category = NpcDialogData.Category.Any, Action dialogFinishAction = null, string dialogKey = "", bool autoDialog = true)
	{
		data.GameController.gameStateManager.TryCinematic(true);

		GameObject xarielCorruptedArmor = GameObject.Find("XarielCorruptedArmor");
		if (xarielCorruptedArmor == null)
		{
			Debug.LogError("GameCutscenes.PlayXarielFlameWings(): XarielCorruptedArmor Locator not found.");
			return null;
		}

		CutsceneObject co 			= Cutscene.CreateCutscenePlayer("Cutscenes/Xariel3-FlameWings");
		
		co.sceneData 		  	 	= new Cinematics.SceneData();
		co.sceneData.SetGameObject("GameCamera", DorteVan.GameCamera.gameObject);
		co.sceneData.anchor        	= co.transform;
		co.transform.position 	 	= xarielCorruptedArmor.transform.position;
		co.transform.rotation 	 	= xarielCorruptedArmor.transform.rotation;

		co.Init();
		co.SetDialogDelegates(onDialogAdvance);


		co.Play(callbackOnCutsceneEnd: delegate
		{
			if(callbackOnCutsceneEnd != null)
			{
				callbackOnCutsceneEnd();
			}
		});
		
		AddSkipButton(co, 
				NpcDialogData.Category.XarielQuest,
				dialogFinishAction, 
				NpcDialogData.datasource.GetKeyForXarielIntro(Hero.questManager.mainQuest.chapter),
				autoDialog,
				true);

		co.placeCameraBehindHero = true;
		return co;
	}
	/// <summary>
	/// Runs after the fade. It places the defeat scene at the current combat enemy, or at the
	/// XarielCorruptedArmor object when there is none, and hands over to PlayEndOfAct1 the first
	/// time Inner Sanctum is viewed.
	/// </summary>
	public static void PlayXarielDissapearsAfterLosing(Action callbackOnCutsceneEnd = null, Action onDialogAdvance = null, NpcDialogData.Category category = NpcDialogData.Category.Any, Action dialogFinishAction = null, string dialogKey = "", bool autoDialog = true)
	{
		data.GameController.gameStateManager.TryCinematic(true);

		FadeBeforeCutscene(delegate
		{
			GameObject xarielCorruptedArmor = CombatAction.GetInstance().Enemy;
			if (xarielCorruptedArmor == null)
			{
				xarielCorruptedArmor = GameObject.Find("XarielCorruptedArmor");
			}
			if (xarielCorruptedArmor == null)
			{
				Debug.LogError("GameCutscenes.PlayXarielDissapearsAfterLosing(): XarielCorruptedArmor Locator not found.");
				// Without an anchor, fades from the current colour to transparent so the screen is
				// not left black, and plays nothing.
				FadeFromCurrentColor(new Color(0, 0, 0, 0), FadeDuration);
				return;
			}

			CutsceneObject co = null;
			// True only when the first flag is unlocked, the second is not, and the current scene
			// is of type INNER_SANCTUM.
			bool viewingInnerSanctumFirstTime = FeatureUnlockSystem.IsGameFeatureUnlocked("c4a80fbb-545c-4124-98ac-893939593e96") && !FeatureUnlockSystem.IsGameFeatureUnlocked("ccbf3736-59b2-432c-88da-bf5477834094") && SceneLoader.currentScene.type == ZoneType.INNER_SANCTUM;
			if(viewingInnerSanctumFirstTime)
			{
				// PlayEndOfAct1 starts its own fade and runs with its default arguments.
				PlayEndOfAct1();
				return;
			}
			// Either of the first two flags selects XarielDefeatedArm; otherwise XarielDefeated
			// plays.
			if (FeatureUnlockSystem.IsGameFeatureUnlocked("d8b05955-8c00-4540-8edc-c03b55538171"))
			{
				co = Cutscene.CreateCutscenePlayer("Cutscenes/XarielDefeatedArm");
			}
			else if (FeatureUnlockSystem.IsGameFeatureUnlocked("563e7e18-130d-4dcd-9102-6a29111563af"))
			{
				co = Cutscene.CreateCutscenePlayer("Cutscenes/XarielDefeatedArm");
			}
			else if (FeatureUnlockSystem.IsGameFeatureUnlocked("8a85d51d-4860-4994-b3a3-41eeeab5354c"))
			{
				co = Cutscene.CreateCutscenePlayer("Cutscenes/XarielDefeated");
			}
			else
			{
				co = Cutscene.CreateCutscenePlayer("Cutscenes/XarielDefeated");
			}

			co.sceneData = new Cinematics.SceneData();
			co.sceneData.SetGameObject("GameCamera", DorteVan.GameCamera.gameObject);
			co.sceneData.anchor = co.transform;
			co.transform.position = xarielCorruptedArmor.transform.position;
			co.transform.rotation = xarielCorruptedArmor.transform.rotation;

			co.Init();
			co.SetDialogDelegates(onDialogAdvance);

			co.Play(callbackOnCutsceneEnd: delegate
			{
				if(callbackOnCutsceneEnd != null)
				{
					callbackOnCutsceneEnd();
				}
                // Half a second after the scene ends, starts a FadeDuration fade from the current
                // colour to fully transparent, with input blocked during the fade.
                FadeFromCurrentColorDelayed(new Color(0, 0, 0, 0), FadeDuration, true, null, 0.5f);
			});
			// Set after Play is called: the player does not return to explore and skips its own
			// end fade-out, leaving the delayed fade above to clear the screen.
			co.GetPlayer().cutscene.goToExploreWhenDone = false;
			co.GetPlayer().useEndFadeOut = false;
			AddSkipButton(co, 
				NpcDialogData.Category.XarielQuest,
				dialogFinishAction, 
				NpcDialogData.datasource.GetKeyForXarielOutro(Hero.questManager.mainQuest.chapter),
				autoDialog,
				true);
			
			co.placeCameraBehindHero = true;
		});
	}

	/// <summary>
	/// Picks the armour intro unless either of two later flags is unlocked, places it at the
	/// XarielCorruptedArmor locator turned -90 degrees about its own Y, and plays at once without a
	/// fade or a GameCamera binding.
	/// </summary>
	public static CutsceneObject PlayXarielCombatIntro(GameObject xariel, Action callbackOnCutsceneEnd = null, NpcDialogData.Category category = NpcDialogData.Category.Any, Action dialogFinishAction = null, string dialogKey = "", bool autoDialog = true)
	{
		data.GameController.gameStateManager.TryCinematic(true);

		GameObject xarielCorruptedArmor = GameObject.Find("XarielCorruptedArmor");
		if (xarielCorruptedArmor == null)
		{
			Debug.LogError("GameCutscenes.PlayXarielCombatIntro(): XarielCorruptedArmor Locator not found.");
			return null;
		}

		CutsceneObject co = null;
		if(FeatureUnlockSystem.IsGameFeatureUnlocked("d8b05955-8c00-4540-8edc-c03b55538171"))
		{
			co = Cutscene.CreateCutscenePlayer("Cutscenes/IntroToXarielBossFightCutScene");
		}
		else if(FeatureUnlockSystem.IsGameFeatureUnlocked("563e7e18-130d-4dcd-9102-6a29111563af"))
		{
			co = Cutscene.CreateCutscenePlayer("Cutscenes/IntroToXarielBossFightCutScene");
		}
		else if(FeatureUnlockSystem.IsGameFeatureUnlocked("8a85d51d-4860-4994-b3a3-41eeeab5354c"))
		{
			co = Cutscene.CreateCutscenePlayer("Cutscenes/IntroToXarielBossFightCutSceneArmor");
		}
		else
		{
			co = Cutscene.CreateCutscenePlayer("Cutscenes/IntroToXarielBossFightCutSceneArmor");
		}

		co.sceneData 		  	= new Cinematics.SceneData();
		co.sceneData.anchor        	= co.transform;
		co.transform.position 	 	= xarielCorruptedArmor.transform.position;
		co.transform.rotation 	 	= xarielCorruptedArmor.transform.rotation;
		co.transform.rotation *= Quaternion.Euler(0f, -90f, 0f);

		co.Init();

		co.Play(callbackOnCutsceneEnd: delegate
		{
			if(callbackOnCutsceneEnd != null)
			{
				callbackOnCutsceneEnd();
			}
		});
		AddSkipButton(co, 
				NpcDialogData.Category.XarielQuest,
				dialogFinishAction, 
				NpcDialogData.datasource.GetKeyForXarielIntro(Hero.questManager.mainQuest.chapter),
				autoDialog,
				true);

		co.placeCameraBehindHero = true;
		return co;
	}

	/// <summary>
	/// Builds and plays EndOfAct1Intro after the fade, with no camera binding and no placement; the
	/// camera is not moved behind the hero and transforms are not matched when the scene exits.
	/// </summary>
	public static void PlayEndOfAct1Intro(Action callbackOnCutsceneEnd = null, NpcDialogData.Category category = NpcDialogData.Category.Any, Action dialogFinishAction = null, string dialogKey = "", bool autoDialog = true)
	{
		data.GameController.gameStateManager.TryCinematic(true);

		FadeBeforeCutscene(delegate
		{
			CutsceneObject co = Cutscene.CreateCutscenePlayer("Cutscenes/EndOfAct1Intro");
			co.sceneData = new Cinematics.SceneData();
			co.sceneData.anchor = co.transform;
			co.Init();

			co.Play(callbackOnCutsceneEnd: delegate
			{
				if(callbackOnCutsceneEnd != null)
				{
					callbackOnCutsceneEnd();
				}
			});
			AddSkipButton(co, 
				NpcDialogData.Category.XarielQuest,
				dialogFinishAction, 
				string.Empty,
				true);

			co.placeCameraBehindHero = false;
			co.cutscene.MatchTransformsOnExit = false;
		});
	}

	/// <summary>
	/// The player is built and initialised before the fade; the nemesis is hidden once the screen
	/// is black, and the orbit camera is reset after the caller's end callback.
	/// </summary>
	public static CutsceneObject PlayEndOfAct1(Action callbackOnCutsceneEnd = null, NpcDialogData.Category category = NpcDialogData.Category.Any, Action dialogFinishAction = null, string dialogKey = "", bool autoDialog = true)
	{
		data.GameController.gameStateManager.TryCinematic(true);

		CutsceneObject co = Cutscene.CreateCutscenePlayer("Cutscenes/EndOfAct1");
		co.sceneData = new Cinematics.SceneData();
		co.sceneData.anchor = co.transform;
		co.Init();

		FadeBeforeCutscene(delegate
		{
			GameObject nemesis = NemesisData.GetNemesis();
			if (nemesis != null)
			{
				nemesis.SetActive(false);
			}

			co.Play(callbackOnCutsceneEnd: delegate
			{
				if(callbackOnCutsceneEnd != null)
				{
					callbackOnCutsceneEnd();
				}
				if(MouseOrbit.GetInstance() != null)
				{
					MouseOrbit.GetInstance().InstantCameraReset();
					MouseOrbit.GetInstance().InstantCameraPositionReset();
				}

			});
			AddSkipButton(co, 
				NpcDialogData.Category.XarielQuest,
				dialogFinishAction, 
				string.Empty,
				true);
		});

		co.placeCameraBehindHero = true;

		// Hero placement is switched off immediately, before the fade completes and Play runs.
		co.GetPlayer().cutscene.placeHeroWhenDone = false;
		return co;
	}

	/// <summary>
	/// The three known stage ids all use TowerCompletion1_cutscene. When the scene ends,
	/// OuterSanctumTowerToggler.instance is told the stage first, then the caller's callback runs.
	/// </summary>
	public static void PlayTowerCompleted(string towerStage, Action callbackOnCutsceneEnd = null, NpcDialogData.Category category = NpcDialogData.Category.Any, Action dialogFinishAction = null, string dialogKey = "", bool autoDialog = true)
	{
		data.GameController.gameStateManager.TryCinematic(true);

		FadeBeforeCutscene(delegate
		{

			CutsceneObject co = null;
			if (towerStage == "1a25bcb1-86f4-4319-a32d-7d6acd4c9b4e")
			{
				co = Cutscene.CreateCutscenePlayer("Cutscenes/TowerCompletion1_cutscene");
			}
			else if (towerStage == "32ffe5d9-017e-4d16-bab0-d61ca524ec19")
			{
				co = Cutscene.CreateCutscenePlayer("Cutscenes/TowerCompletion1_cutscene");
			}
			else if (towerStage == "076273c2-ffcf-4ebc-93f0-5a13697fc0b7")
			{
				co = Cutscene.CreateCutscenePlayer("Cutscenes/TowerCompletion1_cutscene");
			}

			co.sceneData = new Cinematics.SceneData();
			co.sceneData.SetGameObject("GameCamera", DorteVan.GameCamera.gameObject);
			co.sceneData.anchor = co.transform;
			co.Init();

			co.Play(callbackOnCutsceneEnd: delegate
			{
				OuterSanctumTowerToggler towerToggler = OuterSanctumTowerToggler.instance;
				if(towerToggler != null)
				{
					towerToggler.CutsceneForTowerPartComplete(towerStage);
				}

				if(callbackOnCutsceneEnd != null)
				{
					callbackOnCutsceneEnd();
				}
			});
			AddSkipButton(co, 
				category,
				dialogFinishAction, 
				dialogKey, 
				autoDialog);
			
			co.placeCameraBehindHero = true;
		});
	}

	/// <summary>
	/// Plays DestroyedTower after the fade; hero placement is switched off after Play so the target
	/// transforms are not applied.
	/// </summary>
	public static void PlayDestroyedTower(Action callbackOnCutsceneEnd = null, NpcDialogData.Category category = NpcDialogData.Category.Any, Action dialogFinishAction = null, string dialogKey = "", bool autoDialog = true)
	{
		data.GameController.gameStateManager.TryCinematic(true);

		FadeBeforeCutscene(delegate
		{
			CutsceneObject co = null;
			co = Cutscene.CreateCutscenePlayer("Cutscenes/DestroyedTower");
			co.sceneData = new Cinematics.SceneData();
			co.sceneData.anchor = co.transform;
			co.Init();

			co.Play(callbackOnCutsceneEnd: delegate
			{
				if(callbackOnCutsceneEnd != null)
				{
					callbackOnCutsceneEnd();
				}
			});

			//reset the cutscene to not run the target transforms.
			co.GetPlayer().cutscene.placeHeroWhenDone = false;

			AddSkipButton(co, 
				category,
				dialogFinishAction, 
				dialogKey, 
				autoDialog);
			
			co.placeCameraBehindHero = true;
		});
	}

	/// <summary>
	/// Binds the other character as Other and places the dialog scene at the given position,
	/// keeping only the yaw of the given rotation.
	/// </summary>
	public static CutsceneObject PlayDialogType1(GameObject otherCharacter, Vector3 position,Quaternion rotation , Action callbackOnCutsceneEnd = null,  NpcDialogData.Category category = NpcDialogData.Category.Any, Action dialogFinishAction = null, string dialogKey = "", bool autoDialog = true)
	{
		data.GameController.gameStateManager.TryCinematic(true);

		CutsceneObject co 			= Cutscene.CreateCutscenePlayer("Cutscenes/DialogType1");
		co.sceneData 		  	 	= new Cinematics.SceneData();
		co.sceneData.anchor        	= co.transform;
		co.sceneData.SetGameObject("Other",otherCharacter);
		co.sceneData.SetGameObject("GameCamera", DorteVan.GameCamera.gameObject);
		co.transform.position 	 	= position;
		// Example: a rotation with pitch 30 and yaw 120 becomes Euler(0, 120, 0), so the scene
		// stays level.
		co.transform.rotation 	 	= Quaternion.Euler (0,rotation.eulerAngles.y,0);

		co.Init();

		FadeBeforeCutscene(delegate
		{
			co.Play(delegate 
			{
				if(callbackOnCutsceneEnd != null)
				{
					callbackOnCutsceneEnd();
				}
			});
			// After Play starts, the player jumps straight to the Init label.
			co.GotoLabel("Init", true, true);
			AddSkipButton(co, 
				category,
				dialogFinishAction, 
				dialogKey, 
				autoDialog);
		});
		return co;
	}

	/// <summary>
	/// Adds a glitter prefab matching the item's pose slot and a rim-light material to the placed
	/// relic item.
	/// </summary>
	private static void ActivateRelicEffect(Relic.Piece relicPice, GameObject relicItem)
	{
		//Instantiate rune effect on the relic item
		GameObject runeEffect = null;
		if (relicItem.transform.parent != null)
		{
			for (int i = 0; i < 3; i++)
			{
				// The slot comes from the parent's name. Example: piece Torso under a parent named
				// Throne_pose02 loads Art/Effects/RelicPiceGlitter/FX_relicGlitterTorsopose02,
				// since the enum value converts to its name.
				string placement = "pose0" + (i + 1);
				if (relicItem.transform.parent.name.Contains(placement)) //Do this check better later on
				{
					string runeItem = "Art/Effects/RelicPiceGlitter/FX_relicGlitter" + relicPice + placement;
					runeEffect = Instantiate(Resources.Load<GameObject>(runeItem));
				}
			}
		}
		else
		{
			Debug.LogError("No parent on delivered relic pice");
		}
		if(runeEffect != null)
		{
			// The effect is parented to the item and reset to unit scale and zero local position,
			// with identity world rotation.
			runeEffect.transform.parent 		= relicItem.transform;
			runeEffect.transform.localScale 	= Vector3.one;
	 		runeEffect.transform.localPosition 	= Vector3.zero;
	 		runeEffect.transform.rotation 		= new Quaternion();
		}
		//Simple Glow Shader on own object
 		MaterialSwapper matSwap = relicItem.AddComponent<MaterialSwapper>();
		// The new list copies the old materials and adds the rim light as one extra slot, then
		// swaps to it; a null renderer skips the swap.
		if(matSwap.renderer != null)
		{
			matSwap.oldMaterials.Clear();
	 		for(int i = 0; i < matSwap.renderer.sharedMaterials.Length; i++)
			{
	 			matSwap.oldMaterials.Add(matSwap.renderer.sharedMaterials[i]);
	 		}
			matSwap.newMaterials = new List<Material>(matSwap.oldMaterials);
			Material newMat = Resources.Load<Material>("Art/Effects/Materials/FX_RelicRimLight");
			matSwap.newMaterials.Add(newMat);
			matSwap.SwapToNew(false);
		}
	}

	/// <summary>
	/// Returns true unless the hero's guardian room is InnerSanctumRoom1 and some skeleton there
	/// with a controller is incomplete; for any other room both filters skip every region and the
	/// result stays true.
	/// </summary>
	private static bool ShouldPlayRoomComplete(Relic relicPice)
	{
		bool hasCompletedAllSkeletons = true;
		GuardianData.Guardian guardian = GuardianData.datasource.Find(Hero.inventory.relic.skeletonId);
		foreach(Region r in GameController.world.currentZone.regions)
		{
			if(r.regionId != guardian.roomRegionId)
				continue;

			if(r.regionId != Zone.RegionId.InnerSanctumRoom1)
				continue;
			
			SkeletonRoom skeletonRegion = r as SkeletonRoom;
			if(skeletonRegion != null)
			{
				foreach(SkeletonThroneController targetSkeletonThroneController in skeletonRegion.skeletonThroneControllers)
				{
					if(targetSkeletonThroneController.skeletonController == null)
						continue;

					if(!targetSkeletonThroneController.SkeletonComplete(relicPice))
					{
						hasCompletedAllSkeletons = false;
					}
				}
			}
		}
		return hasCompletedAllSkeletons;
	}
	/// <summary>
	/// After the fade, poses the hero's relic skeleton at a fixed spot on its throne and plays
	/// either a skull-completion chain or a plain placement scene, restoring the skeleton's pose
	/// when the scene ends.
	/// </summary>
	public static void PlayRelicPlacementThrone(Relic.Piece relicPice, GameObject relicItem, bool hasCompletedAllSkeletons,Vector3 position,Quaternion rotation,  Action callbackOnCutsceneEnd = null, NpcDialogData.Category category = NpcDialogData.Category.Any, Action dialogFinishAction = null, string dialogKey = "", bool autoDialog = true)
	{
		// The next NPC fade-in is skipped when an NPC exists.
		if(NPCData.NpcExist())
		{
			NpcController npcController = NPCData.GetNpc().GetComponent<NpcController>();
			npcController.skipNextFadeIn = true;
		}
		data.GameController.gameStateManager.TryCinematic(true);

		FadeBeforeCutscene(delegate
		{
			//keep ESSIL Silent
			if(relicPice == Relic.Piece.Skull && hasCompletedAllSkeletons && Hero.inventory.relic.skeletonId == ESSIL)
			{
				// Skull plus all skeletons complete for the ESSIL skeleton: no scene is built; the
				// dialog-finish action and then the end callback run right after the fade.
				if (dialogFinishAction != null)
					dialogFinishAction();
				if(callbackOnCutsceneEnd != null)
					callbackOnCutsceneEnd();
				return;
			}

			position.y -= 0.040257f;

			// Lowers the yaw by a small fixed amount and then snaps it to a multiple of 45; the
			// +0.2 lets a yaw up to 9 degrees below a multiple reach it. With Floor rounding down,
			// yaw 100 gives 98.54/45 + 0.2 = 2.39, floor 2, so 90; yaw 130 gives 3.056, floor 3,
			// so 135.
			Vector3 rot 			  = rotation.eulerAngles;
			rot.y 					 -= 1.457484f;
			rot.y 					  = (45 * ((rot.y/45) + 0.2f).Floor());
			SkeletonThroneController  targetSkeletonThroneController = null;
			GuardianData.Guardian guardian = GuardianData.datasource.Find(Hero.inventory.relic.skeletonId);
			// Finds the throne for the hero's relic skeleton in the guardian's room; thrones
			// without a skeleton controller are skipped.
			foreach(Region r in GameController.world.currentZone.regions)
			{
				if(r.regionId != guardian.roomRegionId)
					continue;

				SkeletonRoom skeletonRegion = r as SkeletonRoom;
				if(skeletonRegion != null)
				{
					foreach(SkeletonThroneController controller in skeletonRegion.skeletonThroneControllers)
					{
						if(controller.skeletonController == null)
							continue;


						if(controller.skeletonId.Equals(Hero.inventory.relic.skeletonId))
						{
							// Added after the 45-degree snap: Room2 adds 30 and Room3 adds 15.
							// Example: a snapped 90 in Room2 becomes 120.
							if(skeletonRegion.regionId == Zone.RegionId.InnerSanctumRoom2)
							{
								rot.y += 30;
							}
							else if(skeletonRegion.regionId == Zone.RegionId.InnerSanctumRoom3)
							{
								rot.y += 15;
							}
							targetSkeletonThroneController = controller;
							break;
						}
					}
				}
			}

			rotation.eulerAngles = rot;
			Quaternion skeltonRotation = targetSkeletonThroneController.transform.rotation;
			Vector3 skeltonRotationAngles = skeltonRotation.eulerAngles;

			//Record old pos. this is realy stupis. Is there a better way?
			Vector3 originalPosition = targetSkeletonThroneController.skeletonController.transform.position;
			Vector3	originalRotation = targetSkeletonThroneController.skeletonController.transform.rotation.eulerAngles;
			Vector3 originalScale 	 = targetSkeletonThroneController.skeletonController.transform.localScale;
			Transform originalParent = targetSkeletonThroneController.skeletonController.transform.parent;
			// Temporary parenting makes the fixed localPosition below relative to the throne; each
			// branch then restores the original parent, keeping the new world pose.
			targetSkeletonThroneController.skeletonController.transform.parent = targetSkeletonThroneController.transform;

			//Edge cases for the three skulls
			int skeletonNr = 1;
			// The number comes from the skeleton object's name; 03 is tested last, so a name
			// holding both ends as 3, and a name with neither stays 1. One of the three branches
			// below therefore always runs and the original parent is always restored.
			if(targetSkeletonThroneController.skeletonController.gameObject.name.Contains("02"))
			{
				skeletonNr = 2;
			}
			if(targetSkeletonThroneController.skeletonController.gameObject.name.Contains("03"))
			{
				skeletonNr = 3;
			}

			// Rotation is the throne's world angles plus a fixed per-skeleton offset applied in
			// world space, and scale grows from 1.1 to 1.2 across the three skeletons.
			if(skeletonNr == 1)
			{
				//Edge case to set the exact placement
				targetSkeletonThroneController.skeletonController.transform.localPosition = new Vector3(-0.4801168f, 1.134743f, -18.03477f);		
				Quaternion rotationEdge = new Quaternion();
				rotationEdge.eulerAngles = skeltonRotationAngles + new Vector3(-6.224365f, -1.742401f, -0.631897f);
				targetSkeletonThroneController.skeletonController.transform.rotation = rotationEdge;
				targetSkeletonThroneController.skeletonController.transform.localScale = new Vector3(1.1f,1.1f,1.1f);
				targetSkeletonThroneController.skeletonController.transform.parent = originalParent;
			}
			else if(skeletonNr == 2)
			{
				//Edge case to set the exact placement
				targetSkeletonThroneController.skeletonController.transform.localPosition = new Vector3(-0.4399758f, 1.008743f, -17.63702f);		
				Quaternion rotationEdge = new Quaternion();
				rotationEdge.eulerAngles = skeltonRotationAngles + new Vector3(-7.930634f, 0.06836554f, -0.9704285f);
				targetSkeletonThroneController.skeletonController.transform.rotation = rotationEdge;
				targetSkeletonThroneController.skeletonController.transform.localScale = new Vector3(1.15f,1.15f,1.15f);
				targetSkeletonThroneController.skeletonController.transform.parent = originalParent;
			}
			else if(skeletonNr == 3)
			{
				//Edge case to set the exact placement
				targetSkeletonThroneController.skeletonController.transform.localPosition = new Vector3(-0.477768f, 1.028748f, -17.4804f);		
				Quaternion rotationEdge = new Quaternion();
				rotationEdge.eulerAngles = skeltonRotationAngles + new Vector3(-8.921326f, 11.99079f, 2.933066f);
				targetSkeletonThroneController.skeletonController.transform.rotation = rotationEdge;
				targetSkeletonThroneController.skeletonController.transform.localScale = new Vector3(1.2f,1.2f,1.2f);
				targetSkeletonThroneController.skeletonController.transform.parent = originalParent;		
			}

			if(relicPice == Relic.Piece.Skull) //Then rune should by placed..
			{
				string	cutsceneName = "Cutscenes/SkeletonComplete_1_Thrando-Lomor";
				if(targetSkeletonThroneController.skeletonController.gameObject.name.Contains("02"))
				{
					cutsceneName = "Cutscenes/SkeletonComplete_2_Vikon-Ardon";
				}
				if(targetSkeletonThroneController.skeletonController.gameObject.name.Contains("03"))
				{
					cutsceneName = "Cutscenes/SkeletonComplete_3_Emas-Silmar";
				}
				// A -90 degree local yaw is applied for the skull scene; the callbacks below undo
				// or extend it.
				rotation = rotation * Quaternion.Euler(new Vector3(0, -90, 0));

				CutsceneObject co = Cutscene.CreateCutscenePlayer(cutsceneName);
				co.sceneData 		  	 	= new Cinematics.SceneData();
				co.sceneData.SetGameObject("RelicItem",relicItem);
				co.sceneData.SetGameObject("GameCamera", DorteVan.GameCamera.gameObject);
				co.sceneData.anchor        	= co.transform;
				co.transform.position 	 	= position;
				co.transform.rotation 	 	= rotation;

				// Taken before Init and Play, so the room-complete decision reflects the skeletons
				// as they are when this scene starts.
				bool playRoomComplete = ShouldPlayRoomComplete(Hero.inventory.relic);
				co.Init();
				
				// Lines are fetched for the hero's relic skeleton, renamed EnergyLine and added as
				// message listeners; null entries are skipped.
				List<EnergyLines> LomorEngeryLines = EnergyLinesController.instance.GetLines(Hero.inventory.relic.skeletonId);

				//Adding names to lines for better Message sending
				if(LomorEngeryLines != null)
				{	
					for(int i = 0; i < LomorEngeryLines.Count; i++)
					{
						if(LomorEngeryLines[i] != null)
						{
							LomorEngeryLines[i].gameObject.name = "EnergyLine";
							co.GetPlayer().cutscene.messageListeners.Add(LomorEngeryLines[i].gameObject);
						}
					}
				}

				// While this flag is still locked, the skull scene hands over to PlayWrathGet;
				// once it is unlocked, the scene can lead into the room-complete scene instead.
				if(!FeatureUnlockSystem.IsGameFeatureUnlocked("9c369787-49dc-4ea9-91e8-625a5cab71fd"))
				{
					ActivateRelicEffect(relicPice, relicItem);

					co.Play(delegate
					{
						// +90 cancels the earlier -90, and PlayWrathGet applies -90 again, so the
						// wings scene faces the same way as the skull scene.
						rotation = rotation * Quaternion.Euler(new Vector3(0, 90, 0));
						GameCutscenes.PlayWrathGet(position, rotation, callbackOnCutsceneEnd);
						relicItem.SetActive(true);
						// The world position, rotation and scale recorded before the edge-case
						// pose are put back; the parent was already restored.
						targetSkeletonThroneController.skeletonController.transform.position = originalPosition;
						Quaternion skeletonLocalRotation = new Quaternion();
						skeletonLocalRotation.eulerAngles = originalRotation;
						targetSkeletonThroneController.skeletonController.transform.rotation = skeletonLocalRotation;
						targetSkeletonThroneController.skeletonController.transform.localScale = originalScale;
						if(EnergyLinesController.instance != null)
						{
							EnergyLinesController.instance.ActivateLine(Hero.inventory.relic.skeletonId);
						}
					}, true, true);
					// End fade-out is off on this path, which moves straight into PlayWrathGet and
					// its own fade; the other skull path keeps it on.
					co.GetPlayer().useEndFadeOut = false;
					AddSkipButton(co, 
						category,
						dialogFinishAction, 
						dialogKey, 
						autoDialog);
				}
				else
				{
					ActivateRelicEffect(relicPice, relicItem);

					co.Play(delegate
					{
						relicItem.SetActive(true);
						targetSkeletonThroneController.skeletonController.transform.position = originalPosition;
						Quaternion skeletonLocalRotation = new Quaternion();
						skeletonLocalRotation.eulerAngles = originalRotation;
						targetSkeletonThroneController.skeletonController.transform.rotation = skeletonLocalRotation;
						targetSkeletonThroneController.skeletonController.transform.localScale = originalScale;
						if(EnergyLinesController.instance != null)
						{
							EnergyLinesController.instance.ActivateLine(Hero.inventory.relic.skeletonId);
						}

						if(playRoomComplete)
						{
							FeatureUnlockSystem.UnlockFeature("6ce296e4-2631-4ad2-a450-076c74c325c2");
							// The rotation already carries -90, and PlayRelicCompleteRoom adds
							// -270, a full turn in total, so the room scene faces the snapped yaw
							// computed above.
							PlayRelicCompleteRoom(position, rotation, callbackOnCutsceneEnd, category, dialogFinishAction, dialogKey, autoDialog);
						}
						else
						{
							if(callbackOnCutsceneEnd != null)
								callbackOnCutsceneEnd();
						}
					}, true, true);
					co.GetPlayer().useEndFadeOut = true;
					AddSkipButton(co, 
						category,
						dialogFinishAction, 
						dialogKey, 
						autoDialog);
				}
				co.placeCameraBehindHero = true;
			}
			else //The cutscene placement just makes a placement
			{
				// Non-skull pieces play the plain RelicPlacement scene with the same -90 turn.
				rotation = rotation * Quaternion.Euler(new Vector3(0, -90, 0));

				CutsceneObject co = Cutscene.CreateCutscenePlayer("Cutscenes/RelicPlacement");
				co.sceneData 		  	 	= new Cinematics.SceneData();
				co.sceneData.SetGameObject("RelicItem",relicItem);
				co.sceneData.SetGameObject("GameCamera", DorteVan.GameCamera.gameObject);
				co.sceneData.anchor        	= co.transform;
				co.transform.position 	 	= position;
				co.transform.rotation 	 	= rotation;

				co.Init();
				ActivateRelicEffect(relicPice, relicItem);
				// The caller's callback runs before the skeleton is restored and the relic
				// reactivated, so code in it still sees the placement pose.
				co.Play(delegate 
				{
					if(callbackOnCutsceneEnd != null)
	                {
	                    callbackOnCutsceneEnd();
	                }
					targetSkeletonThroneController.skeletonController.transform.position = originalPosition;
					Quaternion skeletonLocalRotation = new Quaternion();
					skeletonLocalRotation.eulerAngles = originalRotation;
					targetSkeletonThroneController.skeletonController.transform.rotation = skeletonLocalRotation;
					targetSkeletonThroneController.skeletonController.transform.localScale = originalScale;
					relicItem.SetActive(true);
				},true, true);
				AddSkipButton(co, 
					category,
					dialogFinishAction, 
					dialogKey, 
					autoDialog);
				co.placeCameraBehindHero = true;
			}
		}, true, false);
	}
	public static CutsceneObject PlayRelicCompleteRoom(Vector3 position,Quaternion rotation, Action callbackOnCutsceneEnd = null, NpcDialogData.Category category = NpcDialogData.Category.Any, Action dialogFinishAction = null, string dialogKey = "", bool autoDialog = true)
	{
		data.GameController.gameStateManager.TryCinematic(true);
		

		// -270 about local Y equals +90; combined with the -90 that PlayRelicPlacementThrone has
		// already applied, the net turn is zero.
		rotation = rotation * Quaternion.Euler(new Vector3(0, -270, 0));

		CutsceneObject co 						= Cutscene.CreateCutscenePlayer("Cutscenes/RelicRoomCompleteCutScene");
		co.sceneData 		  	 				= new Cinematics.SceneData();
		co.sceneData.SetGameObject("GameCamera", DorteVan.GameCamera.gameObject);
		co.sceneData.anchor        				= co.transform;
		co.transform.position 	 				= position;
		co.transform.rotation 	 				= rotation;

		co.Init();

		FadeBeforeCutscene(delegate
		{
			co.Play(delegate 
			{
				if(callbackOnCutsceneEnd != null)
                {
                    callbackOnCutsceneEnd();
                }
			});
			AddSkipButton(co, 
				category,
				dialogFinishAction, 
				dialogKey, 
				autoDialog);
		});
		co.placeCameraBehindHero = true;
		return co;
	}

	public static void PlayWrathGet(Vector3 position,Quaternion rotation, Action callbackOnCutsceneEnd = null, NpcDialogData.Category category = NpcDialogData.Category.Any, Action dialogFinishAction = null, string dialogKey = "", bool autoDialog = true)
	{
		data.GameController.gameStateManager.TryCinematic(true);


		FadeBeforeCutscene(delegate
		{
			// The -90 turn is applied inside the fade callback, after PlayRelicPlacementThrone has
			// added +90 back.
			rotation = rotation * Quaternion.Euler(new Vector3(0, -90, 0));

			CutsceneObject co 						= Cutscene.CreateCutscenePlayer("Cutscenes/YouGetWings");
			co.sceneData 		  	 				= new Cinematics.SceneData();
			co.sceneData.SetGameObject("GameCamera", DorteVan.GameCamera.gameObject);
			co.sceneData.anchor        				= co.transform;
			co.transform.position 	 				= position;
			co.transform.rotation 	 				= rotation;

			co.Init();

			co.Play(delegate {
				if(callbackOnCutsceneEnd != null)
                {
                    callbackOnCutsceneEnd();
                }
			});
			AddSkipButton(co, 
				category,
				dialogFinishAction, 
				dialogKey, 
				autoDialog);
			co.placeCameraBehindHero = true;
		});
	}

	public static CutsceneObject PlayRelicPlacementNpcTalk(GameObject npc,Vector3 position,Quaternion rotation,  Action callbackOnCutsceneEnd = null, NpcDialogData.Category category = NpcDialogData.Category.Any, Action dialogFinishAction = null, string dialogKey = "", bool autoDialog = true)
	{	
		data.GameController.gameStateManager.TryCinematic(true);

		NpcController controller = npc.GetComponent<NpcController>();

		if(controller != null)
		{
			controller.playDuringCutscene = false;
		}
		// playDuringCutscene is cleared again when the dialog scene ends; only the end callback is
		// forwarded, so PlayDialogType1 uses its defaults for the dialog arguments.
		return PlayDialogType1(npc, position,rotation, delegate {
			if(controller != null)
			{
				controller.playDuringCutscene = false;
			}
			if(callbackOnCutsceneEnd != null)
                {
                    callbackOnCutsceneEnd();
                }
			});
	}

	public static CutsceneObject PlayEarthlordWingCompleted(GameObject relicItem,Vector3 position,Quaternion rotation,  Action callbackOnCutsceneEnd = null, NpcDialogData.Category category = NpcDialogData.Category.Any, Action dialogFinishAction = null, string dialogKey = "", bool autoDialog = true)
	{	
		data.GameController.gameStateManager.TryCinematic(true);

		GameObject locator = GameObject.Find("EarthLordWingComplete");
		// The position and rotation arguments are replaced by the transform of the active
		// EarthLordWingComplete locator.
		position 	 	= locator.transform.position;
		rotation 	 	= locator.transform.rotation;

		CutsceneObject co 						= Cutscene.CreateCutscenePlayer("Cutscenes/EarthlordWingComplete_cutscene");
		co.sceneData 		  	 				= new Cinematics.SceneData();
		co.sceneData.SetGameObject("RelicItem",relicItem);
		co.sceneData.SetGameObject("GameCamera", DorteVan.GameCamera.gameObject);
		co.sceneData.anchor        				= co.transform;
		co.transform.position 	 				= position;
		co.transform.rotation 	 				= rotation;

		co.Init();

		FadeBeforeCutscene(delegate
		{
			co.Play(delegate {
				if(callbackOnCutsceneEnd != null)
				{
					callbackOnCutsceneEnd();
				}
			});
			AddSkipButton(co, 
				category,
				dialogFinishAction, 
				dialogKey, 
				autoDialog);
		});
		co.placeCameraBehindHero = true;
		return co;
	}

	public static void PlayLootCorpseCutscene(Transform anchor, Action callbackOnCutsceneEnd = null, NpcDialogData.Category category = NpcDialogData.Category.Any, Action dialogFinishAction = null, string dialogKey = "", bool autoDialog = true)
	{

		data.GameController.gameStateManager.TryCinematic(true);

		FadeBeforeCutscene(delegate
		{

			CutsceneObject co = Cutscene.CreateCutscenePlayer("Cutscenes/LootCorpseCutscene");
			co.sceneData = new Cinematics.SceneData();
			co.sceneData.SetGameObject("GameCamera", DorteVan.GameCamera.gameObject);
			// The given transform is the anchor itself; the player object is not moved.
			co.sceneData.anchor = anchor;

			co.Init();

			co.Play(delegate
			{
				if(callbackOnCutsceneEnd != null)
				{
					callbackOnCutsceneEnd();
				}
			});
			AddSkipButton(co,
				category,
				dialogFinishAction,
				dialogKey,
				autoDialog);
		});
	}

	public static void PlayOpenChestCutscene(Transform anchor, GameObject chest, Action callbackOnCutsceneEnd = null, NpcDialogData.Category category = NpcDialogData.Category.Any, Action dialogFinishAction = null, string dialogKey = "", bool autoDialog = true)
	{

		data.GameController.gameStateManager.TryCinematic(true);

		FadeBeforeCutscene(delegate
		{

			CutsceneObject co = Cutscene.CreateCutscenePlayer("Cutscenes/OpenChestCutscene");
			co.sceneData = new Cinematics.SceneData();
			co.sceneData.SetGameObject("GameCamera", DorteVan.GameCamera.gameObject);
			co.sceneData.SetGameObject("Chest", chest);
			co.sceneData.anchor = anchor;

			co.Init();

			co.Play(delegate
			{
				if(callbackOnCutsceneEnd != null)
				{
					callbackOnCutsceneEnd();
				}
			});
			// Hero placement, return to explore and the end fade-out are switched off for this
			// scene, after Play has been called.
			co.GetPlayer().cutscene.placeHeroWhenDone = false;
			co.GetPlayer().cutscene.goToExploreWhenDone = false;
			co.GetPlayer().useEndFadeOut = false;
			co.placeCameraBehindHero = true;

			AddSkipButton(co,
				category,
				dialogFinishAction,
				dialogKey,
				autoDialog);
		});
	}

	/// <summary>
	/// Starts scene-entry cinematics keyed on feature flags that are unlocked but not yet used, and
	/// arms setToCinematicMode for first entries to Forest1 or Mountain1. Returns false when it
	/// started the destroyed-tower or tower-completion scene, true otherwise.
	/// </summary>
	public static bool PlayPotentialSceneIntro()
	{
		bool sceneLoadedMethodReturnValue = true;
		// Reset on each call so a decision from an earlier scene load does not carry over.
		setToCinematicMode = false;
		//this is kinda of hacky to fake ZoneFlight right after changing scene
		Scene activeScene = SceneManager.GetActiveScene();
        if (activeScene.name != Zone.GetZoneInternalName(Zone.ZoneId.InnerSanctum))
        {
	        // The flag is marked used before the scene starts, so a later call does not replay it.
	        if (FeatureUnlockSystem.IsGameFeatureUnlocked("3a7ad82e-57cd-4c37-8919-3405bc481902") && !FeatureUnlockSystem.IsGameFeatureUsed("3a7ad82e-57cd-4c37-8919-3405bc481902"))
			{
				FeatureUnlockSystem.UseFeature("3a7ad82e-57cd-4c37-8919-3405bc481902");

				UIInterface.FadeFromColor(Color.black, FadeDuration);
			
				Singleton<SoundManager>.GetInstance.FadeOutMusic();


				// Built once and reused across calls, so repeated scene loads do not allocate a
				// new delegate.
				if(fadeCallback == null)
				{
					fadeCallback = delegate
					{
						Singleton<SoundManager>.GetInstance.FadeInMusic();
					};
				}
				PlayDestroyedTower(fadeCallback);

				sceneLoadedMethodReturnValue = false;
			}

			if (SceneManager.GetActiveScene().name == Zone.GetZoneInternalName(Zone.ZoneId.OuterSanctum))
			{
				if (FeatureUnlockSystem.IsGameFeatureUnlocked("1a25bcb1-86f4-4319-a32d-7d6acd4c9b4e") && !FeatureUnlockSystem.IsGameFeatureUsed("1a25bcb1-86f4-4319-a32d-7d6acd4c9b4e"))
				{
					FeatureUnlockSystem.UseFeature("1a25bcb1-86f4-4319-a32d-7d6acd4c9b4e");
					UIInterface.FadeFromColor(Color.black, FadeDuration);
					OuterSanctumTowerToggler towerToggler = UnityEngine.Object.FindObjectOfType<OuterSanctumTowerToggler>();

					Singleton<SoundManager>.GetInstance.FadeOutMusic();

					// When the scene ends, PlayTowerCompleted first informs the toggler instance,
					// then this callback toggles the section and fades the music back in.
					PlayTowerCompleted("1a25bcb1-86f4-4319-a32d-7d6acd4c9b4e", ()=> 
					{
						if(towerToggler != null)
						{
							towerToggler.ToggleSection("1a25bcb1-86f4-4319-a32d-7d6acd4c9b4e");
						}

						Singleton<SoundManager>.GetInstance.FadeInMusic();
					});
					// Marked as in progress right after PlayTowerCompleted returns, which is
					// before its fade callback and scene run.
					if(towerToggler != null)
					{
						towerToggler.ToggleChangeInProgress("1a25bcb1-86f4-4319-a32d-7d6acd4c9b4e");
					}

					sceneLoadedMethodReturnValue = false;
				}
			}
		}
		
		// Only sets the flag here; the feature is not marked used, so SceneLoadedAfterExploreSet
		// re-checks the same condition and consumes it.
		if(SceneManager.GetActiveScene().name == Zone.GetZoneInternalName(Zone.ZoneId.Forest1) && FeatureUnlockSystem.IsGameFeatureUnlocked("76675328-3cec-4b53-94df-8e53ea7e1145") && !FeatureUnlockSystem.IsGameFeatureUsed("76675328-3cec-4b53-94df-8e53ea7e1145"))
		{
			setToCinematicMode = true;
		}

		if(SceneManager.GetActiveScene().name == Zone.GetZoneInternalName(Zone.ZoneId.Mountain1) && FeatureUnlockSystem.IsGameFeatureUnlocked("10ff37bb-28f8-4c0e-b4ef-4670b12d033e") && !FeatureUnlockSystem.IsGameFeatureUsed("10ff37bb-28f8-4c0e-b4ef-4670b12d033e"))
		{
			setToCinematicMode = true;
		}
		return sceneLoadedMethodReturnValue;
	}

	/// <summary>
	/// Carries the Forest1 or Mountain1 decision from PlayPotentialSceneIntro to
	/// SceneLoadedAfterExploreSet.
	/// </summary>
	private static bool setToCinematicMode;
	/// <summary>
	/// Acts only when PlayPotentialSceneIntro armed the flag; it re-checks the scene and feature,
	/// marks the feature used, fades from black, starts the zone flight and disables LiMov2.
	/// </summary>
	public static void SceneLoadedAfterExploreSet()
	{
		if (setToCinematicMode)
		{
			if(SceneManager.GetActiveScene().name == Zone.GetZoneInternalName(Zone.ZoneId.Forest1) && FeatureUnlockSystem.IsGameFeatureUnlocked("76675328-3cec-4b53-94df-8e53ea7e1145") && !FeatureUnlockSystem.IsGameFeatureUsed("76675328-3cec-4b53-94df-8e53ea7e1145"))
			{
				FeatureUnlockSystem.UseFeature("76675328-3cec-4b53-94df-8e53ea7e1145");
				UIInterface.FadeFromColor(Color.black, FadeDuration);
				ZoneFlight.BeginZoneFlight(SceneManager.GetActiveScene().name, true, true);
				LiMov2.GetInstance().enabled = false;
			}


			if(SceneManager.GetActiveScene().name == Zone.GetZoneInternalName(Zone.ZoneId.Mountain1) && FeatureUnlockSystem.IsGameFeatureUnlocked("10ff37bb-28f8-4c0e-b4ef-4670b12d033e") && !FeatureUnlockSystem.IsGameFeatureUsed("10ff37bb-28f8-4c0e-b4ef-4670b12d033e"))
			{
				FeatureUnlockSystem.UseFeature("10ff37bb-28f8-4c0e-b4ef-4670b12d033e");
				UIInterface.FadeFromColor(Color.black, FadeDuration);
				ZoneFlight.BeginZoneFlight(SceneManager.GetActiveScene().name, true, true);
				LiMov2.GetInstance().enabled = false;

			}
		}
	}

	/// <summary>
	/// Binds both doors and uses the given transform as anchor, with no camera binding.
	/// </summary>
	public static CutsceneObject PlayInnersanctumDoor(Transform anchor, GameObject leftDoor, GameObject rightDoor, Action callbackOnCutsceneEnd = null, NpcDialogData.Category category = NpcDialogData.Category.Any, Action dialogFinishAction = null, string dialogKey = "", bool autoDialog = true)
	{
		data.GameController.gameStateManager.TryCinematic(true);
		CutsceneObject co 						= Cutscene.CreateCutscenePlayer("Cutscenes/InnersanctumDoor");
		co.sceneData 		  	 				= new Cinematics.SceneData();
		co.sceneData.SetGameObject("DoorLeft",leftDoor);
		co.sceneData.SetGameObject("DoorRight",rightDoor);
		co.sceneData.anchor        				= anchor;
		co.Init();

		// With useStartFade false, FadeBeforeCutscene executes the callback immediately, so Play
		// and the dialog start before this method returns.
		FadeBeforeCutscene(delegate
		{
			co.Play(delegate
			{
				if(callbackOnCutsceneEnd != null)
				{
					callbackOnCutsceneEnd();
				}
			},false,false);
			AddSkipButton(co, 
				category,
				dialogFinishAction, 
				dialogKey, 
				autoDialog);
		}, false, false);
		return co;
	}


	/// <summary>
	/// Camera-only variant of PlayInnersanctumDoor with the normal fade; the scene is anchored at
	/// the given transform.
	/// </summary>
	public static CutsceneObject PlayInnersanctumDoorCamera(Transform anchor, Action callbackOnCutsceneEnd = null, NpcDialogData.Category category = NpcDialogData.Category.Any, Action dialogFinishAction = null, string dialogKey = "", bool autoDialog = true)
	{
		data.GameController.gameStateManager.TryCinematic(true);
		CutsceneObject co 						= Cutscene.CreateCutscenePlayer("Cutscenes/InnersanctumDoorCamera");
		co.sceneData 		  	 				= new Cinematics.SceneData();
		co.sceneData.anchor        				= anchor;
		co.Init();
		
		FadeBeforeCutscene(delegate
		{
			co.Play(delegate
			{
				if(callbackOnCutsceneEnd != null)
				{
					callbackOnCutsceneEnd();
				}
			});
			AddSkipButton(co, 
				category,
				dialogFinishAction, 
				dialogKey, 
				autoDialog);
		});
		co.placeCameraBehindHero = true;
		 
		return co;
	}
	/// <summary>
	/// Location-specific setup applied before Init in PlayGenericCutscene; co is passed by ref but
	/// is not reassigned here.
	/// </summary>
	public static void PresetUp(string location, ref Action callbackOnCutsceneEnd, ref CutsceneObject co)
	{
		if (location == LoseFirstCombatToXariel)
		{
			// Lambdas cannot capture ref parameters, so the old delegate is copied to a local; the
			// new callback spawns the jumper demon first, then calls it.
			Action originalCallback = callbackOnCutsceneEnd;
			callbackOnCutsceneEnd = () =>
            {
                if (ArenaController.ourInstance != null)
                {
                    ArenaController.ourInstance.SpawnJumperDemon();
                }

                if (originalCallback != null)
                {
                    originalCallback();
                }
            };
		}
		else if(location == DailyDemonArena)
		{
			// The active Arena object, if found, receives this cutscene's messages.
			GameObject arena = GameObject.Find("Arena");
			if(arena != null)
			{
				// This could be done for all, but some might need it disabled still. Change if needed
				co.GetPlayer().cutscene.messageListeners.Add(arena);
			}
		}
	}

	/// <summary>
	/// A name-to-object pair that PlayGenericCutscene turns into a SceneData binding.
	/// </summary>
	public class CutsceneObjectSeter
	{
		public string objectName;
		public GameObject gameObject;
	};

	/// <summary>
	/// General entry point: binds the given objects, applies PresetUp, initialises, then plays
	/// after a fade, or at once when fadeIn is false. betweenFadeCallback runs after Play and the
	/// dialog start.
	/// </summary>
	public static CutsceneObject PlayGenericCutscene(string cutsceneLocation, List<CutsceneObjectSeter> objects = null, Transform anchor = null, Action callbackOnCutsceneEnd = null, NpcDialogData.Category category = NpcDialogData.Category.Any, DialogCompleteCallback dialogFinishAction = null, string dialogKey = "", bool autoDialog = true, NpcDialog dialogOverrider = null, Action betweenFadeCallback = null, bool goToInit = false, bool fadeSoundDelayed = false, bool fadeIn = true)
	{
		data.GameController.gameStateManager.TryCinematic(true);

		CutsceneObject co 							= Cutscene.CreateCutscenePlayer(cutsceneLocation);
		co.sceneData 		  	 					= new Cinematics.SceneData();
		if (objects != null)
		{
			for (int i = 0; i < objects.Count; i++)
			{
				co.sceneData.SetGameObject(objects[i].objectName, objects[i].gameObject);
			}
		}
		if (anchor != null)
		{
			co.sceneData.anchor        				= anchor;
		}
		PresetUp(cutsceneLocation, ref callbackOnCutsceneEnd, ref co);
		co.Init();

		EventDelegate.Callback fadeCallBack = delegate
		{
			// A non-empty dialogKey argument wins over the cutscene's own dialogKey, which wins
			// over empty. Example: cutscene key A with an empty argument gives A, and argument B
			// gives B; AddSkipButton still replaces both when the cutscene is usingDialog.
			string key = string.Empty;
			if(co.cutscene.dialogKey != string.Empty)
			{
				key = co.cutscene.dialogKey;
			}
			if (dialogKey != null && dialogKey != string.Empty)
			{
				key = dialogKey;
			}
			co.Play(delegate {
				if(callbackOnCutsceneEnd != null)
				{
					callbackOnCutsceneEnd();
				}
			}, true, true, fadeSoundDelayed);
			// Jumps to the Init label after Play when goToInit is set.
			if(goToInit)
			{
				co.GotoLabel("Init", true, true);
			}
			AddSkipButton(co, 	
			category, dialogFinishAction,
			key, autoDialog, 
			dialogOverrider);

			if (betweenFadeCallback != null)
			{
				betweenFadeCallback();
			}
		};

		// fadeIn true fades to black first; false runs the callback at once, before this method
		// returns.
		if (fadeIn)
			FadeBeforeCutscene(fadeCallBack, true);
		else
			fadeCallBack();
		return co;
	}

	/// <summary>
	/// An empty name returns null without logging; a name with no active object logs using
	/// functionName and returns null.
	/// </summary>
	private static GameObject FindLocator(string functionName, string locatorName)
	{
		GameObject sceneLocator = null;
		if (locatorName != string.Empty)
		{
			sceneLocator = GameObject.Find(locatorName);
			if (sceneLocator == null)
			{
				Debug.LogError(functionName + "(): " + locatorName + " Locator not found.");
				return null;
			}
		}
		return sceneLocator;
	}

	/// <summary>
	/// Anchors the player to its own transform, copies a non-null locator's position and rotation,
	/// then runs Init, Play and AddSkipButton; useAnyFaid chooses whether this happens after a fade
	/// to black or immediately.
	/// </summary>
	private static void SetupGenericStuff(CutsceneObject co, GameObject sceneLocator, Action callbackOnCutsceneEnd, Action onDialogAdvance, NpcDialogData.Category category = NpcDialogData.Category.Any, Action dialogFinishAction = null, string dialogKey = "", bool autoDialog = true, bool useEndFade = false, bool useAnyFaid = true)
	{
		if (useAnyFaid)
		{
			FadeBeforeCutscene(delegate
			{
				co.sceneData.anchor = co.transform;
				if (sceneLocator != null)
				{
					co.transform.position = sceneLocator.transform.position;
					co.transform.rotation = sceneLocator.transform.rotation;
				}
				co.Init();
				co.SetDialogDelegates(onDialogAdvance);

				co.Play(delegate
				{
					if (callbackOnCutsceneEnd != null)
					{
						callbackOnCutsceneEnd();
					}
				}, true, true);
				AddSkipButton(co,
					category,
					dialogFinishAction,
					dialogKey,
					autoDialog);
			});
		}
		else
		{
			co.sceneData.anchor = co.transform;
			if (sceneLocator != null)
			{
				co.transform.position = sceneLocator.transform.position;
				co.transform.rotation = sceneLocator.transform.rotation;
			}
			co.Init();
			co.SetDialogDelegates(onDialogAdvance);

			co.Play(delegate
			{
				if (callbackOnCutsceneEnd != null)
				{
					callbackOnCutsceneEnd();
				}
			}, true, true);
			AddSkipButton(co,
				category,
				dialogFinishAction,
				dialogKey,
				autoDialog);
		}
	}
	/// <summary>
	/// Stops the hero, then runs the callback either when the fade to black completes or
	/// immediately when useStartFade is false.
	/// </summary>
	public static void FadeBeforeCutscene(EventDelegate.Callback callbackOnComplete, bool useStartFade = true, bool useEndFade = true)
	{
		GameInterface.StopHero();
		EventDelegate goToInitialize = new EventDelegate(delegate {
			if(callbackOnComplete != null)
			{
				callbackOnComplete();
			}
		});
		// oneShot keeps the wrapped callback from firing more than once from the same delegate.
		goToInitialize.oneShot = true;
		
		if(useStartFade)
		{
			FadeFromCurrentColor(Color.black, FadeDuration, true, goToInitialize);
		}
		else if(goToInitialize != null)
		{
			goToInitialize.Execute();
		}
	}
    
	/// <summary>
	/// Returns at once for a null player. When the cutscene carries its own dialog and
	/// overrideDialog is false, its category and dialog id replace the arguments before
	/// StartNpcDialog opens the dialog tied to the player.
	/// </summary>
	private static void AddSkipButton(CutsceneObject co, NpcDialogData.Category category = NpcDialogData.Category.Any, Action dialogFinishAction = null, string dialogKey = "", bool autoDialog = true, bool overrideDialog = false)
	{
		if (co == null)
		{
			return;
		}
		if (co.cutscene.usingDialog && !overrideDialog)
		{
			category = co.cutscene.dialogCategory;
			dialogKey = co.cutscene.GetDialogId();
		}

		UIController.instance.StartNpcDialog(category, delegate
        {
			if(dialogFinishAction != null)
			{
				dialogFinishAction();
			}
		}, co, dialogKey, autoDialog, null, true);
	}	
	/// <summary>
	/// Lets a dialog-finish handler receive the cutscene player it belongs to.
	/// </summary>
	public delegate void DialogCompleteCallback(CutsceneObject dialogCutsceneObject);
	/// <summary>
	/// Overload used by PlayGenericCutscene: it forwards dialogOverrider and passes the player to
	/// the finish handler.
	/// </summary>
	private static void AddSkipButton(CutsceneObject co, NpcDialogData.Category category = NpcDialogData.Category.Any, DialogCompleteCallback dialogFinishAction = null, string dialogKey = "", bool autoDialog = true, NpcDialog dialogOverrider = null, bool overrideDialog = false)
	{
		if (co.cutscene.usingDialog && !overrideDialog)
		{
			category = co.cutscene.dialogCategory;
			dialogKey = co.cutscene.GetDialogId();
		}

		UIController.instance.StartNpcDialog(category, delegate
		{
			if (dialogFinishAction != null)
			{
				dialogFinishAction(co);
			}
		}, co, dialogKey, autoDialog, dialogOverrider, true);
	}
	/// <summary>
	/// A zero or negative duration starts the UI fade without a delegate and then runs the delegate
	/// here, before returning; a positive duration hands the delegate to the UI fade. Example:
	/// duration 0 runs the callback synchronously.
	/// </summary>
	public static void FadeFromCurrentColor(Color toColor, float fadeDuration, bool blockInput = true, EventDelegate deligate = null)
	{
		if (fadeDuration <= 0)
		{
			UIInterface.FadeFromCurrentColor(toColor, fadeDuration, blockInput);
			if (deligate != null)
			{
				List<EventDelegate> eventDelegates = new List<EventDelegate>();
				eventDelegates.Add(deligate);
				EventDelegate.Execute(eventDelegates);
			}
		}
		else
		{
			UIInterface.FadeFromCurrentColor(toColor, fadeDuration, blockInput, deligate);
		}
	}

	/// <summary>
	/// Waits delay seconds through InvokeBouncer, then calls FadeFromCurrentColor;
	/// PlayXarielDissapearsAfterLosing passes 0.5.
	/// </summary>
	public static void FadeFromCurrentColorDelayed(Color toColor, float fadeDuration, bool blockInput = true, EventDelegate deligate = null, float delay = 1f)
	{
		InvokeBouncer.GetInstance().InvokeDelayed(delay, delegate
		{
			FadeFromCurrentColor(toColor, fadeDuration, blockInput, deligate);
		});
	}
}
