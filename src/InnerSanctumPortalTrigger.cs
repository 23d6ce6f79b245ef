/*
 * Hides the first ZonePortal found while combat starts and shows it again when combat is won.
 * After initialDelay seconds, it executes its trigger once the hero is farther than distance from
 * this object, then disables itself so this happens once. Cinematic or combat status pauses both
 * the delay and the check. CreateTeleportEffect works only in the Inner Sanctum scene, on the
 * sibling waypoint whose name contains "MainHall".
 */
using UnityEngine;
using Seltalio.data;
using DorteVan;

public class InnerSanctumPortalTrigger : MonoBehaviour
{
    public float distance = 20.25f;
    public float initialDelay = 1;

    public Trigger2 trigger;
    ZonePortal portal;

    void Start()
    {
        // Combat events are subscribed only if a LiMov2 instance exists at Start; OnDestroy
        // unsubscribes under the same check.
        if (LiMov2.GetInstance() != null)
        {
            CombatManager.onCombatStart += HeroEnteredCombat;
            CombatManager.onWinCombat += HeroLeavesCombat;
        }
    }

    void OnDestroy()
    {
        if (LiMov2.GetInstance() != null)
        {
            CombatManager.onCombatStart -= HeroEnteredCombat;
            CombatManager.onWinCombat -= HeroLeavesCombat;
        }
    }
    private void HeroEnteredCombat()
    {
        if (portal == null)
        {
            // Found lazily and cached; if no ZonePortal exists, the handler does nothing.
            portal = FindObjectOfType<ZonePortal>();
        }

        if(portal != null)
        {
            NGUITools.SetActive(portal.gameObject, false);
        }
    }

    private void HeroLeavesCombat()
    {
        if (portal == null)
        {
            portal = FindObjectOfType<ZonePortal>();
        }

        if (portal != null)
        {
            NGUITools.SetActive(portal.gameObject, true);
        }

    }
    public void CreateTeleportEffect()
    {
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == Zone.GetZoneInternalName(Zone.ZoneId.InnerSanctum))
        {
            // Any WayPointController is used only to reach its parent, whose children are searched
            // by name; the loop stops at the first "MainHall" match, even if that child has no
            // controller.
            WayPointController wayPoint = FindObjectOfType(typeof(WayPointController)) as WayPointController;
            if (wayPoint != null)
            {
                if (wayPoint.transform.parent != null)
                {
                    for (int i = 0; i < wayPoint.transform.parent.childCount; i++)
                    {
                        if (wayPoint.transform.parent.GetChild(i).name.Contains("MainHall"))
                        {
                            wayPoint = wayPoint.transform.parent.GetChild(i).GetComponent<WayPointController>(); ;
                            if (wayPoint != null)
                            {
                                wayPoint.TriggerTeleportEffect(false);
                                wayPoint.RemoveInnersanctumEffect(1);
                            }
                            break;
                        }
                    }
                }
            }
        }
    }

    void Update()
    {
        if (PlayerStatus.GetInstance().Status == StatusEnum.Cinematic || PlayerStatus.GetInstance().Status == StatusEnum.Combat)
        {
            return;
        }

        // Counts down with scaled Time.deltaTime; with initialDelay 1 the distance check starts
        // after about one second, once the value drops below zero.
        if (initialDelay < 0)
        {
            GameObject PlayerObject = Hero.ingameModel;
            if (PlayerObject != null)
            {
                float playerDistance = Vector3.Distance(PlayerObject.transform.position, this.transform.position);

                if (playerDistance > distance)
                {
                    trigger.ExecuteTrigger();
                    // Disabling stops Update, so the trigger fires only once; trigger must be
                    // assigned.
                    this.enabled = false;
                }
            }
        }
        else
        {
            initialDelay -= Time.deltaTime;
        }
    }
}
