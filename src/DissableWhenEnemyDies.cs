/*
 * Deactivates a list of objects once the player wins a fight against one enemy. The enemy's
 * onEnterCombat subscribes handlers to CombatManager's win and lose events. Either outcome removes
 * both handlers, and only a win deactivates objectsToDissable.
 */
using System.Collections.Generic;
using Seltalio.data;
using UnityEngine;

public class DissableWhenEnemyDies : MonoBehaviour
{
    public EnemyController controller;

    public List<GameObject> objectsToDissable = new List<GameObject>();

    /// <summary>
    /// Without an assigned controller, nothing is ever subscribed.
    /// </summary>
    private void Start()
    {
        if (controller != null)
        {
            controller.onEnterCombat += TriggeredEnteredCombat;
        }
    }

    private void TriggeredEnteredCombat()
    {
        CombatManager.onWinCombat += TriggeredKill;
        CombatManager.onLoseCombat += TriggeredKilledPlayer;
    }

    private void TriggeredKilledPlayer()
    {
        CombatManager.onWinCombat -= TriggeredKill;
        CombatManager.onLoseCombat -= TriggeredKilledPlayer;
    }

    private void TriggeredKill()
    {
        CombatManager.onWinCombat -= TriggeredKill;
        CombatManager.onLoseCombat -= TriggeredKilledPlayer;
        for (int i = 0; i < objectsToDissable.Count; i++)
        {
            objectsToDissable[i].SetActive(false);
        }
    }
}
