/*
 * Sets up and starts a combat encounter. StartCombat refuses while the status is already Combat;
 * otherwise it fades in, validates hero, enemy and camera, switches the player into Combat and
 * launches the combat actions on this GameObject. It then places hero, enemy and camera at a
 * combat distance and starts a fog transition. Placement either keeps the current hero-enemy line
 * or centres the pair on the nearest child of a CombatPoints object.
 */
using UnityEngine;
using System.Collections.Generic;
using Seltalio;
using ObfuscatorAttributes;

/// <summary>
/// The CombatController class is in charge of controlling the high-level setup for combat, and coordinating all the low-level combat-actions.
/// </summary>
[Skip]
public class CombatController : SingletonMono<CombatController> 
{
	public GameObject Enemy;
    public Camera CombatCamera;
    public bool RunEntireCombat = false;

    public GameObject Hero
    {
        get
        {
            return Seltalio.data.Hero.ingameModel;
        }
    }
    
    public enum CombatState
    {
        InvalidState,
        CombatIntro,
        CombatBegin,
        Combat,
    }

    public CombatState InitialState = CombatState.CombatIntro;
    private CombatState _currentState;
    private CombatState _nextState;
    private BaseAction _currentAction;

    private void Awake()
    {
        // Registers this component as the singleton instance and captures the scene's current
        // render settings into an added RenderingSettings.
        _instance = this;
        gameObject.AddComponent<RenderingSettings>();
        gameObject.GetComponent<RenderingSettings>().GetFromRenderSettings();
    }

    public void Start()
    {
		if (RunEntireCombat)
		{
			StartCombat(Enemy);
		}
    }
    
	public void StartCombat(GameObject aEnemy) 
	{
		if (PlayerStatus.GetInstance().Status == StatusEnum.Combat)
		{
			Log.Error("Combat tries trigering.. Already in combat...");
			return;
		}
		
        Enemy = aEnemy;

        UIInterface.FadeFromColor(Color.white, 2.0f, false);

        // The state must be set to Combat before the fighters are moved. Without hero, enemy or
        // camera nothing is set and the start stops here.
        if (!DelayCombatStart())
            return;
		MovePlayerAndEnemyToCombatZone();

		RenderingSettings settings = gameObject.GetComponent<RenderingSettings>();
		// Captured again so the fog transition starts from the render settings in force now.
		settings.GetFromRenderSettings();

		settings.FogStart = 5.0f;
		settings.FogEnd = 70f;
		settings.transitionTime = 5f;

		settings.Execute();
    }


    private float combatDistance = 4.2f;
    private bool DelayCombatStart()
    {
        CombatCamera = DorteVan.GameCamera.camera;
        if (!Hero || !Enemy || !CombatCamera)
        {
            Log.Error("CombatController: Need Hero, Enemy and CombatCamera to run!");
            return false;
        }
        GetComponent<CombatAction>().Enemy = Enemy;
        
        // Disables the hero's CharacterController, if it has one, before the transform moves
        // below. Nothing in this class turns it back on.
        CharacterController playerController = (CharacterController)Hero.GetComponent(typeof(CharacterController));
        if (playerController)
            playerController.enabled = false;
        
		PlayerStatus.GetInstance().CurrentSpeed = 0;
		PlayerStatus.GetInstance().Status = StatusEnum.Combat;
        
        ChangeState(CombatState.Combat);
        return true;
    }

    private void MovePlayerAndEnemyToCombatZone()
    {
        Seltalio.data.Enemy enemyType = Enemy.GetComponent<EnemyController>().enemy;
		// Nemesis enemies get 2.5 and others 4.2. Wanderers get 3 even when also flagged as
		// nemesis, because that check runs last.
		if (enemyType.isNemesis)
		{
            combatDistance = 2.5f;
		}
		else
		{
			combatDistance = 4.2f;
		}
		if (enemyType.type == Seltalio.data.EnemyData.EnemyType.Wanderer)
		{
			combatDistance = 3f;
		}
		CombatDof.StartCombatDof(enemyType);

        // Without combat points, or inside an active rift, the hero is placed combatDistance from
        // the enemy along their current line. For example, an enemy at the origin, a hero at
        // (10,0,0) and a distance of 4.2 give (4.2,0,0). The camera keeps its direction from the
        // hero at the same distance, and neither fighter is turned.
        if (GameObject.Find("CombatPoints") == null || GameInterface.ActiveRift != null)
        {
            Vector3 dir = (Hero.transform.position - Enemy.transform.position);
            Vector3 camdir = (DorteVan.GameCamera.gameObject.transform.position - Hero.transform.position);
            Hero.transform.position = Enemy.transform.position + dir.normalized * combatDistance;
            DorteVan.GameCamera.gameObject.transform.position = Hero.transform.position + camdir.normalized * combatDistance;
            return;
        }
        Vector3 closestPoint = GetClosestCombatPoint(Enemy.transform.position);
        Vector3 heroToCamera = (DorteVan.GameCamera.gameObject.transform.position - Hero.transform.position);

        // Both fighters drop to the point's height first, so the line between them is level.
        Hero.transform.position = new Vector3(Hero.transform.position.x, closestPoint.y, Hero.transform.position.z);
        Enemy.transform.position = new Vector3(Enemy.transform.position.x, closestPoint.y, Enemy.transform.position.z);
        Vector3 enemyToHero = (Hero.transform.position - Enemy.transform.position);
        // Centres the pair on the point. With point (0,0,0), hero direction (1,0,0) and distance
        // 4.2, the enemy goes to (-2.1,0,0) and the hero to (2.1,0,0).
        Enemy.transform.position = closestPoint - enemyToHero.normalized * combatDistance / 2;
        Hero.transform.position = Enemy.transform.position + enemyToHero.normalized * combatDistance;
        DorteVan.GameCamera.gameObject.transform.position = Hero.transform.position + heroToCamera.normalized * combatDistance;
        Enemy.transform.LookAt(Hero.transform.position);
        Hero.transform.LookAt(Enemy.transform.position);
    }

    Vector3 GetClosestCombatPoint(Vector3 aPosition)
    {
        Transform combatPoints = GameObject.Find("CombatPoints").transform;
        // Linear scan seeded with the first child, so at least one child is expected, and ties
        // keep the lowest index.
        float closestDistance = Vector3.Distance(combatPoints.GetChild(0).transform.position, aPosition);
        int closestIndex = 0;
        for (int i = 0; i < combatPoints.childCount; i++)
        {
            float distance = Vector3.Distance(combatPoints.GetChild(i).transform.position, aPosition);
            if (distance < closestDistance)
            {
                closestDistance = distance;
                closestIndex = i;
            }
        }
        return combatPoints.GetChild(closestIndex).transform.position;
    }
    
    private void ChangeState(CombatState aNewState)
    {
        // Only Combat is handled; any other state, including InvalidState, does nothing.
        switch (aNewState)
        {
            case CombatState.Combat:
                {
                    LinkedList<BaseAction> actions = ActionController.GetInstance().GetActionsByType(gameObject, BaseAction.ActionType.Combat);
                    CombatAction combatAction = null;

                    foreach (BaseAction ba in actions)
                    {
                        // Every other combat action runs first. The one named MainCombatAction is
                        // expected to be present; it gets the enemy and runs last, and if several
                        // share that name the last one found is used.
                        if (ba.GetActionName() == "MainCombatAction")
                            combatAction = (CombatAction)ba;
                        else
                            ba.Run();
                    }

                    combatAction.Enemy = Enemy; 
                    combatAction.Run(); // Start running combat as last

                    _currentState = aNewState;
                    // No further state is queued. When the main action finishes, Update calls
                    // ChangeState with InvalidState, which matches no case and leaves the state as
                    // it is.
                    _nextState = CombatState.InvalidState;
                    _currentAction = combatAction;
                }
                break;
        }
     }
    
    private void Update()
    {
        if (_currentAction && _currentAction.IsDone())
        {
            ChangeState(_nextState);
        }
    }
}
