/*
 * Provides on-screen tuning controls for a combat test scene, built with Unity's GUILayout. Start
 * sets default enemy attack speeds, runs the fake startup and caches the camera offsets. In the
 * scene named EnemyTweakScene it also spawns three demons. Update can replay queued swipes and a
 * stream of automatic swipes through the SWIPE message, behind the UIInterface.debugUI and
 * isActive gate. Every panel is built from two NiceButton overloads: a minus/plus stepper that
 * returns the adjusted float, and a toggle that reports a press so the caller flips its own flag.
 * Each panel writes straight into CombatAction, CombatManager data, the camera action or global
 * debug flags.
 */
using UnityEngine;
using System.Collections.Generic;
using Seltalio.data;
using DorteVan.Utility;


using Seltalio;
using DG.Tweening;

using ZoneSystem.Spawn;


using Seltalio.Common.Extensions;

public class DebugUIForCombatTweaks:MonoBehaviour
{
	/// <summary>
	/// Pending swipe delays in seconds. Only the last entry counts down, so entries fire from the
	/// end one after another, and each delay starts when the previous swipe fires.
	/// </summary>
	List<float>			_TimesToSendAttacks	= new List<float>();
	public List<float>	TimesToSendAttacks	= new List<float>();
	
	/// <summary>
	/// X component of each queued swipe; the y component is always 0.
	/// </summary>
	int				SendingDirection = 0;
	bool		isActive	= true;
	
	
	/// <summary>
	/// Direction of automatic swipes, cycled by UpdateAutoSwipe on each mouse release.
	/// </summary>
	Vector2 TempSwipeDir	= new Vector2(1,0);
	public GameObject EnemyPrefab;
	
	public GameObject PlayerPrefab;
	public GameObject AngelSwordTransform;
	GameObject		SeltalioCamera;
	
	/// <summary>
	/// Working copies of the camera offsets, read in Start and edited by CameraTweakUI, which
	/// writes them back on every call.
	/// </summary>
	private float originalCameraOffsetX;
	private float originalCameraOffsetY;
	private float originalTargetOffsetX;
	private float originalTargetOffsetY;
	
	public GameObject 			ParryWindow;
	
	
	public float originalWidth = 640; // define here the original resolution
	public float originalHeight = 400; // you can add more variables for higher resolutions, example: 1024x768 etc.
		
	public GUISkin bighsliderskin;
	
	CombatCameraAction cameraAction;
	
	public CombatAction _CombatAction;
	
	private Enemy level1;
	
	private Enemy level5;
	private Enemy level10;
	
	
	
	
	private Enemy Fury_level1;
	
	private Enemy Fury_level5;
	private Enemy Fury_level10;
	
	
	private Enemy Reaver_level1;
	
	private Enemy Reaver_level5;
	private Enemy Reaver_level10;
	
	
	
	
	
	private Enemy Wanderer_Fury_level1;
	
	private Enemy Wanderer_Fury_level5;
	private Enemy Wanderer_Fury_level10;
	
	private Enemy Wanderer_Reaver_level1;
	
	private Enemy Wanderer_Reaver_level5;
	private Enemy Wanderer_Reaver_level10;
	
	private Enemy Wanderer_Skulk_level1;
	
	private Enemy Wanderer_Skulk_level5;
	private Enemy Wanderer_Skulk_level10;
	
	
	private Enemy Shard_Fury_level1;
	
	private Enemy Shard_Fury_level5;
	private Enemy Shard_Fury_level10;
	
	private Enemy Shard_Skulk_level1;
	
	private Enemy Shard_Skulk_level5;
	private Enemy Shard_Skulk_level10;
	
	private Enemy Nemesis_NotCorrupted;
	private Enemy Nemesis_CorruptedState0;
	private Enemy Nemesis_CorruptedState1;
	private Enemy Nemesis_CorruptedState2;
	private Enemy Nemesis_CorruptedState3;


	/// <summary>
	/// When set, Update runs UpdateAutoSwipe; timer sums seconds between automatic swipes and dir
	/// indexes the eight swipe directions.
	/// </summary>
	private bool AutoSwipe = false;
	private float timer;
	private int dir = 0;
	
	private bool showAngelGUI = false;
	private bool showAngelCutFramesGUI = false;
	private bool showDemonGUI = false;
	
	private bool showCameraWindowGUI = false;
	private bool showParryWindowGUI = false;
	
	Vector3 scale;
	
	/// <summary>
	/// Per-type attack speeds edited in AttackSpeedFactor; Start and the Reset Speed button both
	/// set them to 0.7, 1 and 0.95.
	/// </summary>
	float BlockerAttackSpeed		= 1;
	float WandererAttackSpeed	= 1;
	float ShardKeeperAttackSpeed	= 1;
	
	void Start()
	{		
		BlockerAttackSpeed		= 0.7f;
		WandererAttackSpeed	= 1f;
		ShardKeeperAttackSpeed	= 0.95f;
		StartUp.FakeStartUp();
		isActive					= false;
		// Requires a CombatController that has a CombatCameraAction component; its offsets are
		// copied here, before any tweak can change them.
		cameraAction			= SingletonMono<CombatController>.GetInstance().GetComponent<CombatCameraAction>();

		originalCameraOffsetX	= cameraAction.originalCameraOffset.x;
		originalCameraOffsetY	= cameraAction.originalCameraOffset.y;
		originalTargetOffsetX	= cameraAction.TargetOffset.x;
		originalTargetOffsetY	= cameraAction.TargetOffset.y;
		_CombatAction				= CombatAction.GetInstance();
				
		GameInterface.debugHeroCantDie = false;
		UIInterface.debugUI       = false;
		
		Singleton<OftenUsedObjectsCache>.GetInstance.IsUpperWorld = true;
	
		// Only in the scene named EnemyTweakScene: spawns one level-1 Normal Fury demon of each of
		// three types, 20 units apart along x.
		if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name=="EnemyTweakScene")
		{
			//spawns Protective demons on Spawn platforms
			level1 = EnemySpawnManager.SpawnEnemyAtPos(new Vector3(-25.323806F, 1F, -19.39295F),EnemyData.EnemyType.Blocker,EnemyData.Tribe.Fury,1,EnemyData.Difficulty.Normal,EnemyData.UniqueEnemyIdentifier.NotSet);
			
			Wanderer_Fury_level1 = EnemySpawnManager.SpawnEnemyAtPos(new Vector3(-45.323806F, 1.15F, -19.39295F),EnemyData.EnemyType.Wanderer,EnemyData.Tribe.Fury,1,EnemyData.Difficulty.Normal,EnemyData.UniqueEnemyIdentifier.NotSet);
			
			Shard_Fury_level1 = EnemySpawnManager.SpawnEnemyAtPos(new Vector3(-65.323807F, 1F, -19.39295F),EnemyData.EnemyType.ShardKeeper,EnemyData.Tribe.Fury,1,EnemyData.Difficulty.Normal,EnemyData.UniqueEnemyIdentifier.NotSet);
		}
	
		// Replaces any prefab assigned in the inspector with the hero's in-game model.
		PlayerPrefab = Hero.ingameModel;
		
		SeltalioCamera = GameObject.Find("_ui");

		// The parry window is optional here and is shown at start when assigned.
		if(ParryWindow!=null)
		{
			ParryWindow.SetActive(true);
		}
	}                                                                                
	
	void Update()
	{
		// On release of S, plays the slice effect 3 units in front of the main camera. This runs
		// before the debug gate, so it works even while the tweaks are off.
		if(Input.GetKeyUp(KeyCode.S))
		{
			Singleton<EffectManager>.GetInstance.PlayEffect(EffectEnum.Slice, Camera.main.transform.position + Camera.main.transform.forward*3,1.0f);
		}
		
	
		
		if (!UIInterface.debugUI||!isActive)
		{
			return;
		}
		// Counts down only the last queued delay; when it reaches 0, one swipe goes out from the
		// screen center and the entry is removed. Example: with [0.5, 0.2], a swipe fires 0.2 s
		// later and the next one 0.5 s after that.
		if(_TimesToSendAttacks.Count>0)
		{
			_TimesToSendAttacks[_TimesToSendAttacks.Count-1] = _TimesToSendAttacks[_TimesToSendAttacks.Count-1] - Time.deltaTime;

			if(_TimesToSendAttacks[_TimesToSendAttacks.Count-1]<=0)
			{
				Vector2 _swipeDir	= new Vector2(SendingDirection,0);
				Vector2 _point		= new Vector2(Screen.width/2,Screen.height/2);
				
				Messenger<Vector2, Vector2>.Invoke(Messenger.MessageType.SWIPE, _swipeDir,_point );
				_TimesToSendAttacks.RemoveAt(_TimesToSendAttacks.Count-1);
			}
		}
		if (AutoSwipe)
		{
			UpdateAutoSwipe();
		}
		
	}
	
	public void UpdateAutoSwipe() {

		// Swipes only while the player is in combat. When the summed time exceeds 0.02 s, one
		// swipe is sent and the remainder is dropped, so at 60 frames per second (about 0.0167 s
		// each) a swipe goes out every second frame.
		if (PlayerStatus.GetInstance().Status == StatusEnum.Combat)
		{
			timer += Time.deltaTime;
			if (timer > 0.02f) {
				Messenger<Vector2, Vector2>.Invoke(Messenger.MessageType.SWIPE, TempSwipeDir, new Vector2(200,200));
				timer = 0;
			}
		}


		
		// Each mouse release steps dir from 0 to 7 and wraps back to 0, turning the swipe 45
		// degrees at a time from (1,0) through (0,1) and (-1,0) to (1,-1). The diagonal vectors
		// are not normalized.
		if (Input.GetMouseButtonUp(0))
		{
			dir++;
			if (dir > 7) {
			dir = 0;
		}

		if (dir == 0) {
			TempSwipeDir = new Vector2(1, 0);
		}else if (dir == 1) {
			TempSwipeDir = new Vector2(1, 1);
		}else if (dir == 2) {
			TempSwipeDir = new Vector2(0, 1);
		}else if (dir == 3) {
			TempSwipeDir = new Vector2(-1, 1);
		}else if (dir == 4) {
			TempSwipeDir = new Vector2(-1, 0);
		}else if (dir == 5) {
			TempSwipeDir = new Vector2(-1, -1);
		}else if (dir == 6) {
			TempSwipeDir = new Vector2(0, -1);
		}else if (dir == 7) {
			TempSwipeDir = new Vector2(1, -1);
		}}
	}

		
	void OnGUI ()
	{
	}
	
	void ParryTweaksGui()
	{
		
		float e_Radius = CombatAction.GetInstance().EasyRadiusForParry;
		float e_Angel = CombatAction.GetInstance().EasyAngelForPerfectParry;
		float m_Radius = CombatAction.GetInstance().MediumRadiusForParry;
		float m_Angel = CombatAction.GetInstance().MediumAngelForPerfectParry;
		float h_Radius = CombatAction.GetInstance().HardRadiusForParry;
		float h_Angel = CombatAction.GetInstance().HardAngelForPerfectParry;

		
		GUILayout.TextArea("Demon Level: " + CombatManager.currentEnemy.level,GUILayout.Width (100));
		GUILayout.Space(100);
		GUILayout.BeginHorizontal();
		GUILayout.BeginVertical();
		// Each stepper shows the value doubled and steps it by 5, then halves the result, so the
		// real step is 2.5. Example: a radius of 10 shows as 20, a plus press gives 25, and 12.5
		// is stored.
		CombatAction.GetInstance().EasyRadiusForParry			= NiceButton(0,0,CombatAction.GetInstance().EasyRadiusForParry*2,5,"Easy Parry")/2;
		CombatAction.GetInstance().EasyAngelForPerfectParry	= NiceButton(0,0,CombatAction.GetInstance().EasyAngelForPerfectParry*2,5,"Easy Perfect Parry")/2;
		GUILayout.EndVertical();
		GUILayout.BeginVertical();
		CombatAction.GetInstance().MediumRadiusForParry			= NiceButton(0,0,CombatAction.GetInstance().MediumRadiusForParry*2,5,"Medium Parry")/2;
		CombatAction.GetInstance().MediumAngelForPerfectParry	= NiceButton(0,0,CombatAction.GetInstance().MediumAngelForPerfectParry*2,5,"Medium Perfect Parry")/2;
		GUILayout.EndVertical();
		GUILayout.BeginVertical();
		CombatAction.GetInstance().HardRadiusForParry			= NiceButton(0,0,CombatAction.GetInstance().HardRadiusForParry*2,5,"Hard Parry")/2;
		CombatAction.GetInstance().HardAngelForPerfectParry	= NiceButton(0,0,CombatAction.GetInstance().HardAngelForPerfectParry*2,5,"Hard Perfect Parry")/2;
		GUILayout.EndVertical();
		GUILayout.EndHorizontal();
		
		
		
		// Every level is compared with its own values taken before the buttons, so attacks reset
		// only after a change.
		if(e_Radius != CombatAction.GetInstance().EasyRadiusForParry ||
			e_Angel != CombatAction.GetInstance().EasyAngelForPerfectParry||
			m_Radius != CombatAction.GetInstance().MediumRadiusForParry ||
			m_Angel != CombatAction.GetInstance().MediumAngelForPerfectParry||
			h_Radius != CombatAction.GetInstance().HardRadiusForParry ||
			h_Angel != CombatAction.GetInstance().HardAngelForPerfectParry)
		{
			CombatAction.GetInstance().ResetAttacks();
		}
		 
		 GUILayout.Space(20);
		 // Reads ParryWindow directly, so this panel needs it assigned.
		 if (GUILayout.Button("Parry Window("+ParryWindow.activeSelf+")", GUILayout.Height (75),GUILayout.Width(150)))
		 {
			ParryWindow.SetActive(!ParryWindow.activeSelf);
			
		 }
		 
		 if (GUILayout.Button("Parry Effects("+Singleton<EffectManager>.GetInstance.isActive+")", GUILayout.Height (75),GUILayout.Width(150)))
		 {
			Singleton<EffectManager>.GetInstance.isActive = !Singleton<EffectManager>.GetInstance.isActive;	
		 }
	}
	
	float NiceButton(float aX, float aY, float aValue, float aMargin, string aCaption)
	{
		// Lays out a 350-wide box with 75-pixel minus and plus buttons; a press moves the value by
		// aMargin. The caller must store the returned value, because aValue is a copy.
		GUILayout.BeginHorizontal(GUI.skin.box, GUILayout.Width(350));
		if (GUILayout.Button("-", GUILayout.Height (75),GUILayout.Width(75)))
		{
			aValue -= aMargin;
		}	 
		if (GUILayout.Button("+", GUILayout.Height (75),GUILayout.Width(75)))
		{
			aValue += aMargin;
		}	 
		GUILayout.Label(aCaption + ": " + aValue);
		GUILayout.EndHorizontal();
		
		return aValue;
	}	

	/// <summary>
	/// Returns true only on the frame Toggle is pressed; the caller flips the value. It returns
	/// early, closing the horizontal group first.
	/// </summary>
	bool NiceButton(bool aValue, string aCaption)
	{
		GUILayout.BeginHorizontal(GUI.skin.box, GUILayout.Width(350));
		if (GUILayout.Button("Toggle", GUILayout.Height (75),GUILayout.Width(150)))
		{
			GUILayout.EndHorizontal();
			return true;
		}	 
		GUILayout.Label(aCaption + ": " + aValue);
		GUILayout.EndHorizontal();
		
		return false;
	}	
	
	void DemonTweaksGui()
	{
		
		// Three columns follow: the toggles, then the attack speed steppers, then the attack
		// damage column.
		GUILayout.BeginHorizontal();
		GUILayout.BeginVertical();
		
		GUILayout.Space(100);
		
		// The label shows EnemyAiPaused itself, so true means paused. Resuming sets the opponent's
		// stun timer to -1 before advancing its state; pausing pushes a stun event and then
		// advances the state. Both need _CombatAction from Start and a current opponent.
		if(NiceButton(GameHandler.GetInstance.EnemyAiPaused,"Combat"))
		{
			GameHandler.GetInstance.EnemyAiPaused =! GameHandler.GetInstance.EnemyAiPaused;
			
			if(!GameHandler.GetInstance.EnemyAiPaused)
			{
				_CombatAction._CurOpponent.StunTimer = -1;
				_CombatAction._CurOpponent.SetNextState();
			}
			else
			{

				_CombatAction._CurOpponent.PushEvent(new ActionState(CombatOpponent.STATE_STUN,true, new ActionStateParms()));
				_CombatAction._CurOpponent.SetNextState();
			}
		}
		if( NiceButton(GameInterface.debugEnemyCantDie,"Enemy Cant Die"))
		{
			GameInterface.debugEnemyCantDie = !GameInterface.debugEnemyCantDie;
		}
		GUILayout.EndVertical();
		GUILayout.BeginVertical(); 
		GUILayout.Space(100);
		
		AttackSpeedFactor();
		
		
		GUILayout.EndVertical();
		GUILayout.BeginVertical();
		
		GUILayout.Space(100);
		
		AttackDamageFactor();
		
		
		GUILayout.EndVertical();
		GUILayout.EndHorizontal();
	}
	
	void AttackSpeedFactor()
	{
		// Speeds move in steps of 0.05. Only the speed matching the current enemy's type is
		// written to the shared ProtectiveDemonAttackSpeed key, and UpdateSpeeds runs when the
		// stored value differs from the one before the stepper. Example: facing a Wanderer at
		// speed 1, a plus press stores 1.05 and triggers UpdateSpeeds.
		var moveAmount			= .05f;
		var prevProtectiveSpeed	= BlockerAttackSpeed;

		BlockerAttackSpeed = NiceButton(0,0,BlockerAttackSpeed,moveAmount,"Blocker Speed");

		// Requires a current enemy controller. The other two steppers still change their own
		// fields, which are written to the key whenever the current enemy has their type.
		if(CombatAction.GetInstance().EnemyControllerScript.enemy.type == EnemyData.EnemyType.Blocker)
		{
			CombatManager.GetCombatData().Set("ProtectiveDemonAttackSpeed",BlockerAttackSpeed);
			if(prevProtectiveSpeed != CombatManager.GetCombatData().GetFloat("ProtectiveDemonAttackSpeed"))
			{
				_CombatAction.UpdateSpeeds();
			}
		}
	
		// prevProtectiveSpeed is reused for each type in turn.
		prevProtectiveSpeed	= WandererAttackSpeed;

		WandererAttackSpeed = NiceButton(0,0,WandererAttackSpeed,moveAmount,"Wanderer Speed");
		
		if(CombatAction.GetInstance().EnemyControllerScript.enemy.type == EnemyData.EnemyType.Wanderer)
		{
			CombatManager.GetCombatData().Set("ProtectiveDemonAttackSpeed",WandererAttackSpeed);
			if(prevProtectiveSpeed != CombatManager.GetCombatData().GetFloat("ProtectiveDemonAttackSpeed"))
			{
				_CombatAction.UpdateSpeeds();
			}
		}

		prevProtectiveSpeed		= ShardKeeperAttackSpeed;

		ShardKeeperAttackSpeed = NiceButton(0,0,ShardKeeperAttackSpeed,moveAmount,"ShardKeeper Speed");
		
		if(CombatAction.GetInstance().EnemyControllerScript.enemy.type == EnemyData.EnemyType.ShardKeeper)
		{
			CombatManager.GetCombatData().Set("ProtectiveDemonAttackSpeed",ShardKeeperAttackSpeed);
			if(prevProtectiveSpeed != CombatManager.GetCombatData().GetFloat("ProtectiveDemonAttackSpeed"))
			{
				_CombatAction.UpdateSpeeds();
			}
		}

		// The toggle overload serves as a plain button here, since it returns true on the press
		// whatever value it shows.
		if(NiceButton(false,"Reset Speed"))
		{
			BlockerAttackSpeed		= 0.7f;
			WandererAttackSpeed	= 1f;
			ShardKeeperAttackSpeed	= 0.95f;
		}
	}
	
	void AttackDamageFactor()
	{

	}
	void CameraTweakUI()
	{ 
		GUILayout.Space(100);
		GUILayout.BeginHorizontal(); 
		GUILayout.BeginVertical();
		// Offsets and distance step by 0.25; the offsets change only the cached copies, which are
		// pushed to the camera at the end of this method.
		originalCameraOffsetX = NiceButton(0,0,originalCameraOffsetX,.25f,"Camera X");
		originalCameraOffsetY = NiceButton(0,0,originalCameraOffsetY,.25f,"Camera Y");
		originalTargetOffsetX = NiceButton(0,0,originalTargetOffsetX,.25f,"Rotation X");
		originalTargetOffsetY = NiceButton(0,0,originalTargetOffsetY,.25f,"Rotation Y");
		cameraAction.DistanceForTweaking = NiceButton(0,0,cameraAction.DistanceForTweaking,.25f,"Distance");
		GUILayout.EndVertical();
		GUILayout.BeginVertical();
		
		// The shake powers and CameraAttackSpeed are read, stepped and written back to the combat
		// data on every call, even when unchanged.
		CombatManager.GetCombatData().Set("BigShakePower",NiceButton(0,0,CombatManager.GetCombatData().GetFloat("BigShakePower"),.025f,"Big Hit Shake"));
		CombatManager.GetCombatData().Set("SmalShakePower",NiceButton(0,0,CombatManager.GetCombatData().GetFloat("SmalShakePower"),.025f,"Smal Hit Shake"));
		CombatManager.GetCombatData().Set("CameraAttackSpeed",NiceButton(0,0,CombatManager.GetCombatData().GetFloat("CameraAttackSpeed"),.3f,"Attack Power"));
		
		GUILayout.EndVertical();
		GUILayout.BeginVertical();
		GUILayout.EndVertical();
		GUILayout.EndHorizontal();
		
		
		
		
		
		
		// Set after this panel's controls, so the skin styles only controls drawn after this
		// point.
		GUI.skin = bighsliderskin;

		// Written on every call, so any change made to these camera values elsewhere is replaced
		// by the copies taken in Start and edited here.
		cameraAction.originalCameraOffset = new Vector2(originalCameraOffsetX,originalCameraOffsetY);
		cameraAction.TargetOffset = new Vector2(originalTargetOffsetX,originalTargetOffsetY);
	}
	
	void AngelTweaksGui()
	{
		var moveAmount = .05f;
		
		// The panel is hidden while queued swipes are pending.
		if(_TimesToSendAttacks.Count==0)
		{
			GUILayout.BeginHorizontal();
			GUILayout.BeginVertical();
			
			
			GUILayout.Space(100);
			
			// Swipe length steps by 0.25 and is copied into InputManager's ProcentToCountAsSwipe
			// on every call.
			CombatManager.GetCombatData().Set("PlayerAttackSpeed",NiceButton(0,0,CombatManager.GetCombatData().GetFloat("PlayerAttackSpeed"),moveAmount,"Global Speed") );
			CombatManager.GetCombatData().Set("CombatSwipeLength",NiceButton(0,0,CombatManager.GetCombatData().GetFloat("CombatSwipeLength"),.25f,"Swipe Length") );
			Singleton<InputManager>.GetInstance.ProcentToCountAsSwipe = CombatManager.GetCombatData().GetFloat("CombatSwipeLength");
			
			
			GUILayout.EndVertical();
			GUILayout.BeginVertical();
			
			GUILayout.Space(100);
		
			if( NiceButton(GameInterface.debugHeroCantDie,"Hero Cant Die"))
			{
				GameInterface.debugHeroCantDie = !GameInterface.debugHeroCantDie;
			}
			// This local hides the isActive field. It is true when InputManager's TimeToSend is
			// not -1, and the toggle calls ToggleTimeToSend instead of flipping a flag.
			var isActive			= false;
			if(Singleton<InputManager>.GetInstance.TimeToSend!=-1 )
			{
				isActive			= true;
			}
			if( NiceButton(isActive,"AutoAttack"))
			{
				Singleton<InputManager>.GetInstance.ToggleTimeToSend();
			}

			// The label shows the DebugTurnOffWrath flag itself.
			if( NiceButton(CombatAction.GetInstance().DebugTurnOffWrath,"WrathMode"))
			{
				CombatAction.GetInstance().DebugTurnOffWrath = !CombatAction.GetInstance().DebugTurnOffWrath;
			}
			
			GUILayout.EndVertical();
			GUILayout.EndHorizontal();
		}
	
	}
}
