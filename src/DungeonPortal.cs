/*
 * Sends the hero out of a dungeon. With a UIController, an exit popup opens and its close handler
 * puts the player back outside the portal's trigger radius and re-arms the trigger. Without one,
 * the dungeon is exited and the area scene is loaded at once.
 */
using UnityEngine;
using DorteVan;

public class DungeonPortal : MonoBehaviour
{
    public Trigger2 trigger;

    GameObject bossRoomRoot;
    GameObject startRoom;

    public DungeonPortal()
    {
    }
    
    private void Execute()
    {
        GameInterface.StopHero();
        if (UIController.instance != null)
        {
            UIController.instance.CreateDungeonExitPopup(null);

            Seltalio.UI.UIPopupI topPopup = UIController.instance.GetTopmostPopup();
            if (topPopup != null)
            {
                // Hooks whatever popup is topmost right after creation; FailedExit unhooks itself
                // on the first close.
                topPopup.onClose += FailedExit;
            }
        }
        else
        {
            Seltalio.data.GameController.world.currentZone.ExitDungeon();
            SceneLoader.LoadScene(Seltalio.data.GameController.world.currentZone.areaName, SceneLoadMode.LOAD_EMPTY_FIRST);
        }
    }

    public void FailedExit(Seltalio.UI.UIPopupI target)
    {
        target.onClose -= FailedExit;

        if (trigger == null)
        {
            trigger = this.gameObject.GetComponent<Trigger2>();
        }

        if (trigger != null)
        {
            float triggerRadius = trigger.areaRadius;

            LiMov2.GetInstance().RunningToObject = null;

            // Set to REPEAT with a zero reset timer and enabled, so the trigger can fire again.
            trigger.repeatType = Trigger2.TriggerRepeat.REPEAT;
            trigger.enabled = true;
            trigger.triggerResetTimer = 0.0f;




            if (bossRoomRoot == null)
            {
                // Cached after the first lookup; if a BossRoom exists under "RandomDungeon", that
                // child is used instead.
                bossRoomRoot = GameObject.Find("RandomDungeon");

                BossRoom bossRoom = bossRoomRoot.GetComponentInChildren<BossRoom>();
                if (bossRoom != null)
                {
                    bossRoomRoot = bossRoom.gameObject;
                }
            }
            if (startRoom == null)
            {
                startRoom = GameObject.Find("PlayerStartPoint_Dev");
            }


            Vector3 newPos;
            {
                Vector3 toBossRoom = bossRoomRoot.transform.position - this.transform.position;
                Vector3 toStartRoom = startRoom.transform.position - this.transform.position;

                // Squared lengths are enough to find the nearer of the boss room and the start
                // point, without square roots.
                if (toBossRoom.sqrMagnitude < toStartRoom.sqrMagnitude)
                {
                    newPos = this.transform.position - bossRoomRoot.transform.position;
                }
                else
                {
                    newPos = this.transform.position - startRoom.transform.position;
                }

                newPos.y = 0;
            }

            // newPos points from the nearer reference to the portal. Subtracting (dir·(r + 1.5) −
            // up) moves the hero r + 1.5 units toward that reference and one unit up; with radius
            // 3 that is 4.5 units, before PlaceOnGound.
            LiMov2.GetInstance().transform.position = this.transform.position - (newPos.normalized * (triggerRadius + 1.5f) - Vector3.up);

            LiMov2.GetInstance().PlaceOnGound();
        }
    }
        
}
