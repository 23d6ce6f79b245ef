/*
 * Runs a hold-to-open chest interaction. Messenger touch messages set a button state and move the
 * chest through IDLE, PRE_OPENING, OPENING_IDLE or OPENING, and then FINISHED_OPENING. Each frame,
 * Update stops the hero near the chest, sets the charge effect, drives the hero and chest
 * animations, and completes the chest once the hold has lasted long enough. A press counts only
 * when the hero is within 2.4 units and the UI-camera ray hits triggerCollider; the hero is then
 * placed in front of the chest, facing it. _pressTime, taken from TimeHandler's game clock, is
 * shared by the charge effect and the completion check. Releasing all touches during OPENING
 * freezes both animations at EnterChestTime until the next accepted press.
 */
using UnityEngine;
using DorteVan;
using Seltalio.data;

public class ChestTrigger : MonoBehaviour
{
    public enum ChestInteractionStateEnum
    {
        IDLE,
            PRE_OPENING,
            OPENING_IDLE,
            OPENING,
            FINISHED_OPENING
    }

    public enum TriggerButtonState
    {
        UP,
            DOWN,
            WAITING_FOR_RELEASE,
            FINISHED_RUNNING
    }

    /// <summary>
    /// Starts as IDLE, the enum's first value, because the field is never set before the first
    /// press.
    /// </summary>
    private ChestInteractionStateEnum ChestInteractionState;

    
    public GameObject triggerCollider;

    public GameObject TheChest = null;

    /// <summary>
    /// Seconds of game time that OPENING must last past _pressTime before TriggerChest runs; the
    /// same value scales the charge effect's cutoff.
    /// </summary>
    public float TriggerTime = 0.1f;
    /// <summary>
    /// Animation time at which the openChest and "Take 001" clips are frozen or resumed;
    /// PRE_OPENING ends once openChest passes this value minus 0.1.
    /// </summary>
    public float EnterChestTime = 1.4f;
    public Renderer theEffect;
    public ParticleSystem theDoneEffect;

    TriggerButtonState _triggerButtonState;
    float _pressTime;

    public float areaRadius = 5.0f;

    private LazyAnimationList _lzyHero;

    // Use this for initialization
    void Start()
    {

        // These three listeners are removed in OnDestroy, so a destroyed chest gets no further
        // touch messages.
        Messenger<Vector2>.AddListener(Messenger.MessageType.HOLD_DOWN, TouchPressMessage);
        Messenger<Vector2>.AddListener(Messenger.MessageType.TOUCH_RELEASED, TouchReleasedMessage);
        Messenger.AddListener(Messenger.MessageType.ALL_TOUCHES_RELEASED, AllTouchReleasedMessage);

        // Cached once, so Hero.ingameModel must already exist when Start runs.
        _lzyHero = Hero.ingameModel.GetComponent<LazyAnimationList>();
    }
    
    void OnDestroy()
    {
        Messenger<Vector2>.RemoveListener(Messenger.MessageType.TOUCH_RELEASED, TouchReleasedMessage);
        Messenger.RemoveListener(Messenger.MessageType.ALL_TOUCHES_RELEASED, AllTouchReleasedMessage);
        Messenger<Vector2>.RemoveListener(Messenger.MessageType.HOLD_DOWN, TouchPressMessage);
    }
    
    /// <summary>
    /// Order matters: the animation step can switch PRE_OPENING or OPENING_IDLE to OPENING, and
    /// UpdateLogic checks the hold timer in the same frame.
    /// </summary>
    void Update()
    {
        UpdatePlayerDistance();
        
        UpdateGrowingIkon();
        
        UpdateAnimatino();
        UpdateLogic();
    }
    
    /// <summary>
    /// Completes the chest only while OPENING; OPENING_IDLE does not check the timer, so released
    /// time does not count.
    /// </summary>
    void UpdateLogic()
    {
        if (ChestInteractionState == ChestInteractionStateEnum.OPENING)
        {
            float timePast = TimeHandler.GetInstance().Time - _pressTime;
            float time = TriggerTime;
            if (timePast > time)
            {
                // END CHANNELING
                TriggerChest();
            }
        }
    }
    
    void UpdateAnimatino()
    {
        if (ChestInteractionState == ChestInteractionStateEnum.PRE_OPENING)
        {
            // Waits while releaseSoul is playing, then starts the hero and chest clips together;
            // the check also keeps openChest from being restarted every frame.
            if (!_lzyHero.IsPlaying("openChest") && !_lzyHero.IsPlaying("releaseSoul"))
            {
                _lzyHero.Play("openChest");
                TheChest.GetComponent<Animation>().Play("Take 001");
            }
            
            // Hold example: a press at game time 10.0 makes _pressTime 11.4 here, so timePast
            // stays negative until 11.4 and completion needs more than 11.5 with the default
            // TriggerTime of 0.1.
            if (_lzyHero["openChest"].time > EnterChestTime - 0.1f)
            {
                if (_triggerButtonState == TriggerButtonState.DOWN)
                {
                    _pressTime += EnterChestTime; // simulate precharging
                    ChestInteractionState = ChestInteractionStateEnum.OPENING;
                }
                else
                {
                    ChestInteractionState = ChestInteractionStateEnum.OPENING_IDLE;
                }
            }
        }
        if (ChestInteractionState == ChestInteractionStateEnum.OPENING)
        {
            // A speed of 0 means OPENING_IDLE froze the clips, so both restart from EnterChestTime
            // at normal speed; while already playing, this is skipped.
            if (_lzyHero["openChest"].speed == 0)
            {
                _lzyHero.Play("openChest");
                _lzyHero["openChest"].time = EnterChestTime;
                _lzyHero["openChest"].speed = 1;
                TheChest.GetComponent<Animation>().Play("Take 001");
                TheChest.GetComponent<Animation>()["Take 001"].time = EnterChestTime;
                TheChest.GetComponent<Animation>()["Take 001"].speed = 1;
            }
            
            
        }
        if (ChestInteractionState == ChestInteractionStateEnum.OPENING_IDLE)
        {
            // Re-pinned every frame so both clips stay frozen at the entry point until a press
            // returns the state to OPENING.
            _lzyHero["openChest"].time = EnterChestTime;
            _lzyHero["openChest"].speed = 0;
            TheChest.GetComponent<Animation>()["Take 001"].time = EnterChestTime;
            TheChest.GetComponent<Animation>()["Take 001"].speed = 0;
        }
    }
    
    void UpdateGrowingIkon()
    {
        if (ChestInteractionState == ChestInteractionStateEnum.OPENING)
        {
            float timePast = TimeHandler.GetInstance().Time - _pressTime;
            float time = TriggerTime;
            // Example: timePast 0.05 with TriggerTime 0.1 gives 0.5 - 0.1 = 0.4; negative
            // timePast, right after the precharge shift, is clamped to 0.01.
            float OurCutOff = (timePast / time) - 0.1f;
            if (OurCutOff < 0.01f)
                OurCutOff = 0.01f;
            theEffect.material.SetFloat("_Cutoff", OurCutOff);
            
        }
        else
        {      
            theEffect.material.SetFloat("_Cutoff", 0.0f);
        }
    }
    
    void UpdatePlayerDistance()
    {
        GameObject PlayerObject = Hero.ingameModel;
        // Within 1 unit of the chest the hero is stopped every frame until the chest is finished.
        if (ChestInteractionState != ChestInteractionStateEnum.FINISHED_OPENING)
        {
            if (Vector3.Distance(PlayerObject.transform.position, this.transform.position) < 1.0f)
            {
                GameInterface.StopHero();
            }
        }
    }
    
    void TriggerCameraMotion()
    {
    }//end of TriggerCameraMotion()
    
    void TriggerCameraMotionBack()
    {
    }
    
    /// <summary>
    /// Once FINISHED_OPENING is set, touch presses return early and the hero is no longer stopped
    /// near the chest.
    /// </summary>
    public void TriggerChest()
    {
        ChestInteractionState = ChestInteractionStateEnum.FINISHED_OPENING;

        theDoneEffect.Play();

        theEffect.enabled = false;

        TriggerCameraMotionBack();
    }
    
    public void ResetChest()
    {
    }
    
    /// <summary>
    /// Runs only while the button state is UP, so further HOLD_DOWN messages after an accepted or
    /// rejected press are ignored until a release message resets it.
    /// </summary>
    private void TouchPressMessage(Vector2 inputPos)
    {
        if (ChestInteractionState == ChestInteractionStateEnum.FINISHED_OPENING)
        {
            return;
        }
        
        GameObject PlayerObject =  Hero.ingameModel;
        // This press radius of 2.4 is wider than the 1.0 radius at which the hero is stopped.
        if (Vector3.Distance(PlayerObject.transform.position, this.transform.position) < 2.4f)
        {

            if (_triggerButtonState == TriggerButtonState.UP)
            {
                Ray ray = GameCamera.uicamera.ScreenPointToRay(new Vector3(inputPos.x, inputPos.y, 0.1f));
                RaycastHit hit;


                // Layer 9 (mask 512) and layer 18 are excluded from the ray. The "Ignore Raycast"
                // layer is shifted into the mask as well.
                int layerMask = 512;
                layerMask |= 1 << LayerMask.NameToLayer("Ignore Raycast");

                layerMask |= (1 << 18);
                layerMask = ~layerMask;

                bool backUpRay = false;
                // The ray reaches areaRadius + 5 units, 10 with the default radius, and its mask
                // leaves out the layers named above.
                bool rayHit = (Physics.Raycast(ray, out hit, areaRadius + 5.0f, layerMask));


                if (rayHit || backUpRay)
                {
                    bool accepted = false;

                    if (!backUpRay)
                    {
                        // A hit on any other collider rejects the press, and WAITING_FOR_RELEASE
                        // blocks retries until a release.
                        if (hit.collider.Equals(triggerCollider.GetComponent<Collider>()))
                        {
                            accepted = true;
                        }
                        else
                        {
                            _triggerButtonState = TriggerButtonState.WAITING_FOR_RELEASE;
                        }
                    }
                    else
                    {
                        accepted = true;
                    }

                    if (accepted)
                    {
                        _pressTime = TimeHandler.GetInstance().Time;
                        _triggerButtonState = TriggerButtonState.DOWN;
                        
                        if (!backUpRay)
                        {
                            // Puts the hero one unit along the chest's forward axis, so it stands
                            // in front of the chest.
                            PlayerObject.transform.position = this.transform.position + this.transform.forward;


                            Vector3 ChestVector = this.transform.position;
                            Vector3 flatChestPosition =
                                new Vector3(ChestVector.x, 0, this.transform.position.z);
                            float playerX = PlayerObject.transform.position.x, playerZ = PlayerObject.transform.position.z;
                            PlayerObject.transform.forward = -(flatChestPosition - new Vector3(playerX, 0, playerZ)).normalized;
                            Vector3 HeroForward = PlayerObject.transform.forward;
                            ChestVector.y = HeroForward.y;
                            // The direction to the chest is flattened to y = 0 so the hero turns
                            // only about the vertical axis; it is also handed to LiMov2 so that
                            // component keeps the same heading.
                            Vector3 toChest = (this.transform.position - PlayerObject.transform.position).normalized;
                            toChest.y = 0;
                            PlayerObject.transform.forward = toChest;
                            PlayerObject.GetComponent<LiMov2>().SetForward(toChest);
                            PlayerObject.GetComponent<LiMov2>().ResetTargetForward();

                        }
                        
                        // A press in IDLE starts the opening animations; a press in OPENING_IDLE
                        // resumes them; in PRE_OPENING only the DOWN state is recorded, to be read
                        // when the animation reaches the entry point.
                        if (ChestInteractionState == ChestInteractionStateEnum.IDLE)
                        {
                            TriggerCameraMotion();
                            ChestInteractionState = ChestInteractionStateEnum.PRE_OPENING;
                        }
                        else if (ChestInteractionState == ChestInteractionStateEnum.OPENING_IDLE)
                        {
                            ChestInteractionState = ChestInteractionStateEnum.OPENING;
                        }                        
                    }
                }
                else
                {
                    // Charge has failed, waiting for release.
                    _triggerButtonState = TriggerButtonState.WAITING_FOR_RELEASE;
                }
            }
        }
    }

    private void TouchReleasedMessage(Vector2 inputPos)
    {
        // Regardless of who is importing the input, we expect either Up or Down to be imported, according
        // to the player or AI
        _triggerButtonState = TriggerButtonState.UP;
    }

    /// <summary>
    /// Only this message pauses an OPENING chest; a single TouchReleasedMessage resets the button
    /// but leaves OPENING and its timer running.
    /// </summary>
    private void AllTouchReleasedMessage()
    {
        _triggerButtonState = TriggerButtonState.UP;

        if (ChestInteractionState == ChestInteractionStateEnum.OPENING)
        {
            ChestInteractionState = ChestInteractionStateEnum.OPENING_IDLE;
        }


    }

    /// <summary>
    /// Rotates about the Y axis by angle in radians, keeping y. Example: v = (1, 0, 0) with angle
    /// π/2 gives x = 0·1 + 1·0 = 0 and z = 0·0 − 1·1 = −1, so (0, 0, −1).
    /// </summary>
    public Vector3 RotateY(Vector3 v, float angle)
    {
        float sin = Mathf.Sin(angle);
        float cos = Mathf.Cos(angle);

        float tx = v.x;
        float tz = v.z;

        v.x = cos * tx + sin * tz;
        v.z = cos * tz - sin * tx;

        return v;
    }

    void OnDrawGizmosSelected()
    {
    }
}
