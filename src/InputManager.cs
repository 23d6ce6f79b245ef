/*
 * Turns raw Unity touch and mouse input into single-finger gesture messages sent through
 * Messenger: touch begin, hold-down, delta movement, click release, swipe and
 * all-touches-released. Each LateUpdate recomputes the swipe and click distance thresholds from
 * the screen diagonal, runs either the touch or the mouse handler to create and classify
 * TouchEvent entries in _ActiveTouches, then HandleReadyTouchEvents consumes entries marked CLICK
 * or SWIPE and emits their messages. An entry moves from IN_PROGRESS to CLICK or SWIPE in the
 * handlers and is removed or restarted once consumed. The flags _IsAllowedToSendSwipe,
 * _IsAllowedToSendPush and _isActive, plus several timers, are shared by these steps and gate
 * which messages go out.
 */
using System.Collections.Generic;
using UnityEngine;
public class InputManager : Singleton<InputManager>
{
    /// <summary>
    /// IN_PROGRESS marks a live press not yet classified; CLICK and SWIPE are set by the handlers
    /// and consumed by HandleReadyTouchEvents. A default TouchEvent reads as CLICK, the first
    /// member.
    /// </summary>
    public enum TouchType
    {
        CLICK,
        SWIPE,
        IN_PROGRESS,
        UNDEFINED
    }

    /// <summary>
    /// Value type: reading an element of _ActiveTouches yields a copy, so every change is made on a
    /// copy built with this constructor and then written back into the list slot.
    /// </summary>
    public struct TouchEvent
    {
        public TouchEvent(TouchEvent anTouchEvent)
        {
            myStartPosition = anTouchEvent.myStartPosition;
            myEndPosition = anTouchEvent.myEndPosition;
            myActiveTime = anTouchEvent.myActiveTime;
            myTouchId = anTouchEvent.myTouchId;
            myTouchType = anTouchEvent.myTouchType;
        }
        public Vector2 myStartPosition;
        public Vector2 myEndPosition;
        public float myActiveTime;
        public int myTouchId;
        public TouchType myTouchType;
    }
    public InputManager()
    {
    }
    /// <summary>
    /// Swipe threshold multiplier; Start copies it into ProcentToCountAsSwipe, which LateUpdate
    /// multiplies by the screen diagonal measured in hundreds of pixels.
    /// </summary>
    public float OriginalProcentToCountAsSwipeOriginal = 6;
    private float DistanceToCountAsSwipe = 0;
    private float DistanceToCountAsClick = 0;
    public float ProcentToCountAsSwipe = 0;
    /// <summary>
    /// Upper bound in seconds on myActiveTime for a CLICK entry to produce a release message.
    /// </summary>
    public float MaxTimePress = 0.3f;
    public bool IsZoomed;

    /// <summary>
    /// The mouse press kept apart from its copy in _ActiveTouches; both carry id 9999 and are kept
    /// in step by assigning one to the other after each change.
    /// </summary>
    private TouchEvent _MouseTouchEvent = new TouchEvent();
    private Vector3 _MouseLastFramePosition = new Vector3(0,0,0);
    private List<TouchEvent> _ActiveTouches = new List<TouchEvent>();
    /// <summary>
    /// Swipe permission is dropped once a swipe is detected; push permission is dropped by a touch
    /// swipe and comes back only when all fingers lift.
    /// </summary>
    private bool _IsAllowedToSendSwipe = true;
    private bool _IsAllowedToSendPush = true;
    private bool _MouseButtonDown = false;
    private bool _isActive = true;

    private Vector2 _LastSwipeDir = new Vector2(0,0);
    List<float> TimeSinceSwipe = new List<float>();

    /// <summary>
    /// Auto-swipe countdown in seconds; -1 switches it off.
    /// </summary>
    public float TimeToSend = -1;

    // Use this for initialization
    public void Start()
    {
        // runInBackground keeps the player updating while unfocused, and simulateMouseWithTouches
        // makes touches also report through the mouse API.
        Application.runInBackground = true;
        MovmentInput = true;
        ProcentToCountAsSwipe = OriginalProcentToCountAsSwipeOriginal;
        Input.simulateMouseWithTouches = true;
    }
    /// <summary>
    /// Restores gesture tracking state but leaves thresholds, the swipe cooldown, _LastSwipeDir and
    /// the auto-swipe timer as they are. _IdOfLastSwipe becomes 0, so finger id 0 counts as already
    /// swiped until LateUpdate next sets it to -1.
    /// </summary>
    public void Reset()
    {
        _MouseTouchEvent = new TouchEvent();
        _MouseLastFramePosition = new Vector3(0, 0, 0);
        _ActiveTouches = new List<TouchEvent>();
        _MouseButtonDown = false;
        _IsAllowedToSendSwipe = true;
        _IsAllowedToSendPush = true;
        _isActive = true;
        _IdOfLastSwipe = 0;
        _TimeToReset = 0;
    }
    // Update is called once per frame
    public void Update()
    {
        // When on, a rightward swipe from screen center fires once the countdown reaches zero:
        // starting from 0.1 the first fires after about 0.1 seconds, then roughly every 0.16
        // seconds, since the timer is refilled and decremented in the same frame.
        if (TimeToSend != -1)
        {
            if (TimeToSend <= 0)
            {
                this.SendSwipeMessage(new Vector2(1,0), new Vector2(Screen.width / 2, Screen.height / 2));
                TimeToSend = 0.16f;
            }
            TimeToSend -= Time.deltaTime;

        }
        // Counts time since SendSwipeMessage last ran; it is a separate field from
        // _TimeSinceLastSwipe, which gates swipes in HandleReadyTouchEvents.
        _TimeSiceLastSwipe += Time.deltaTime;
    }
    public void ToggleTimeToSend()
    {
        if (TimeToSend == -1)
            TimeToSend = 0.1f;
        else
            TimeToSend = -1;
    }


	public float TargetValue; 
	float _curDist;
    public bool MovmentInput;
    float _TimeSinceLastSwipe = 0;
    /// <summary>
    /// Finger id of the last swipe found in TouchEventMoved; that finger cannot start another swipe
    /// until LateUpdate sets this to -1.
    /// </summary>
    private int _IdOfLastSwipe = 0;
    private float _TimeToReset = 0;
    private static int swipecount = 0;
    private float _TimeSiceLastSwipe;

    public void LateUpdate()
    {
        _TimeSinceLastSwipe += TimeHandler.GetInstance().DeltaTime;
        _TimeToReset += TimeHandler.GetInstance().DeltaTime;

        // _TimeToReset wraps every half second regardless of input, so the block on a repeated
        // swipe lasts at most 0.5 seconds.
        if (_TimeToReset > 0.5f)
        {
            _IdOfLastSwipe = -1;
            _TimeToReset = 0;
        }

        // Diagonal in hundreds of pixels, e.g. 1920x1080 gives about 22.03, so with the default
        // multiplier 6 a swipe needs about 132 px and a click must stay under about 66 px.
        Vector2 screenSize = new Vector2(Screen.width / 100.0f, Screen.height / 100.0f);
        float hyp = Vector2.Distance(new Vector2(0, 0), screenSize);
        DistanceToCountAsSwipe = hyp * ProcentToCountAsSwipe;
        DistanceToCountAsClick = hyp * 3;

        // Only one of the two handlers runs per frame, chosen by whether the device supports
        // touch.
        if (Input.touchSupported)
            HandleTouchInput();
        else
            HandleMouseInput();

        // Runs after the handler so entries marked CLICK or SWIPE this frame are consumed in the
        // same frame.
        HandleReadyTouchEvents();

        // Set after this frame's messages are sent, so it gates the next frame; it also overrides
        // any value given through SetActive.
        if (UIInterface.TouchAvailable)
            _isActive = true;
        else
            _isActive = false;

        if(_TimeBetweenSwipes > 0)
        {
            _TimeBetweenSwipes -= TimeHandler.GetInstance().DeltaTime;
        }

        // Reference point for the next frame's touch deltas in TouchEventMoved.
        if (Input.touchCount > 0)
        {
            _lastFramePosition = Input2.GetTouch(0).position;
        }

    }

    Vector2 _lastFramePosition = Vector2.zero;

    /// <summary>
    /// Lasts only until the next LateUpdate recomputes _isActive.
    /// </summary>
    public void SetActive(bool aIsActive)
    {
        _isActive = aIsActive;
    }

    void HandleMouseInput()
    {
        // Starts a mouse press only on the press edge and when no touches exist; clearing
        // _ActiveTouches leaves the mouse event as the only tracked entry.
        if (Input2.GetMouseButtonDown(0) && !_MouseButtonDown && Input2.touchCount == 0)
        {
            _MouseTouchEvent = new TouchEvent();
            _MouseTouchEvent.myStartPosition = Input2.mousePosition;
            _MouseTouchEvent.myEndPosition = Input2.mousePosition;
            _MouseTouchEvent.myTouchId = 9999;
            _MouseTouchEvent.myTouchType = TouchType.IN_PROGRESS;
            _MouseTouchEvent.myActiveTime = 0;
            _ActiveTouches.Clear();
            _ActiveTouches.Add(_MouseTouchEvent);
            SendTouchBeginMessage(Input.mousePosition);
            _MouseButtonDown = true;
            _LastSwipeDir = new Vector2(0, 0);
        }

        if (Input2.GetMouseButton(0))
        {
            SendHoldDownPositionMessage(Input.mousePosition);
        }

        if (Input.GetMouseButtonUp(0) && _MouseButtonDown)
        {
            // A value above 0.5 lets the next swipe through HandleReadyTouchEvents even if it
            // points the same way as the last one.
            _TimeSinceLastSwipe = 1;
            _MouseButtonDown = false;
            _IsAllowedToSendSwipe = false;
            float distance = Vector2.Distance(_MouseTouchEvent.myStartPosition, Input2.mousePosition);
            // With the default multiplier the click threshold (3 × diagonal) is below the swipe
            // threshold (6 × diagonal), so the click test decides; a release between the two
            // yields no click here.
            if (distance < DistanceToCountAsSwipe && distance < DistanceToCountAsClick)
            {
                TouchEvent lTouchEvent = new TouchEvent(_MouseTouchEvent);
                lTouchEvent.myTouchType = TouchType.CLICK;

                for (int i = 0; i < _ActiveTouches.Count; i++)
                {
                    TouchEvent lTouch = _ActiveTouches[i];
                    if (lTouch.myTouchId == 9999)
                    {
                        _ActiveTouches[i] = lTouchEvent;
                        _MouseTouchEvent = _ActiveTouches[i];
                    }
                }
                
            }
            _IsAllowedToSendSwipe = true;
            Messenger.Invoke(Messenger.MessageType.ALL_TOUCHES_RELEASED);
        }

        // Skipped before the first press, since the initial default event reads as CLICK.
        if (_MouseTouchEvent.myTouchType == TouchType.IN_PROGRESS)
        {
            _MouseTouchEvent.myActiveTime += TimeHandler.GetInstance().DeltaTime;

            if (_MouseLastFramePosition != Input2.mousePosition)
            {

                if (Input2.GetMouseButton(0))
                {
                    SendDeltaPositionMessage(Input.mousePosition - _MouseLastFramePosition, Input2.mousePosition);
                }

                // A drag becomes a swipe as soon as it passes the threshold, without waiting for
                // release; the cooldown then blocks another for WaitingTimeBetweenSwipes seconds.
                if (_IsAllowedToSendSwipe && _TimeBetweenSwipes <= 0 && Input2.GetMouseButton(0) )
                {
                    float distance = Vector2.Distance(_MouseTouchEvent.myStartPosition, Input2.mousePosition);
                    if (distance >= DistanceToCountAsSwipe)
                    {
                        TouchEvent lTouchEvent = new TouchEvent(_MouseTouchEvent);
                        lTouchEvent.myTouchType = TouchType.SWIPE;
                        lTouchEvent.myEndPosition = Input2.mousePosition;
                        for (int i = 0; i < _ActiveTouches.Count; i++)
                        {
                            if (_ActiveTouches[i].myTouchId == 9999)
                            {
                                _ActiveTouches[i] = lTouchEvent;
                                _MouseTouchEvent = _ActiveTouches[i];
                            }
                        }
                        _IsAllowedToSendSwipe = false;
                        _TimeBetweenSwipes = WaitingTimeBetweenSwipes;
                    }
                }

            }
        }
        _MouseLastFramePosition = Input2.mousePosition;
    }

    public float WaitingTimeBetweenSwipes = 0.15f;
    private float _TimeBetweenSwipes = 0;

    int lastFrameTouchCount = 0;

    void HandleTouchInput()
    {

        for (int i = 0; i < Input2.touchCount; i++)
        {
            // A touch seen for the first time starts tracking unless it has already ended.
            if (!CheckIfTouchEventExists(Input.GetTouch(i).fingerId))
            {
                if (Input2.GetTouch(i).phase != TouchPhase.Ended)
                {
                    TouchEventCreated(Input2.GetTouch(i));
                }
            }

            if (Input2.GetTouch(i).phase == TouchPhase.Canceled || Input2.GetTouch(i).phase == TouchPhase.Ended)
            {
                TouchEventEnded(Input.GetTouch(i));
            }
            if (Input2.GetTouch(i).phase == TouchPhase.Moved)
            {
                TouchEventMoved(Input.GetTouch(i));
            }
            // Moved touches get both a delta and a hold-down message; stationary ones only
            // hold-down.
            if (Input2.GetTouch(i).phase == TouchPhase.Stationary || Input2.GetTouch(i).phase == TouchPhase.Moved)
            {
                TouchEventHoldingDown(Input.GetTouch(i));
            }
        }
        // Once all fingers are gone, both permissions come back and every tracked entry is
        // dropped.
        if (Input.touchCount <= 0)
        {
            _TimeSinceLastSwipe = 1;
            _IsAllowedToSendPush = true;
            _IsAllowedToSendSwipe = true;
            _ActiveTouches.Clear();
        }
    }

    int _frameCounter = 0;
    void HandleReadyTouchEvents()
    {

        // Iterating from the end means the element swapped into slot i by a removal was already
        // processed this frame and is not visited again.
        for (int i = _ActiveTouches.Count - 1; i >= 0; i--)
        {
            TouchEvent lTouchEvent = new TouchEvent(_ActiveTouches[i]);
            lTouchEvent.myActiveTime += TimeHandler.GetInstance().DeltaTime;
            _ActiveTouches[i] = lTouchEvent;

            if (_ActiveTouches[i].myTouchType == TouchType.CLICK)
            {
                if (_ActiveTouches[i].myActiveTime < MaxTimePress)
                {
                    // Example: a 132 px swipe threshold allows at most 33 px between end and start
                    // for the release message.
                    if (Vector2.Distance(_ActiveTouches[i].myEndPosition, _ActiveTouches[i].myStartPosition) < DistanceToCountAsSwipe / 4)
                    {
                        SendTouchReleasedMessage(_ActiveTouches[i].myStartPosition);
                    }
                }

                // Removes in constant time by moving the last entry into this slot; list order is
                // not kept.
                _ActiveTouches[i] = _ActiveTouches[_ActiveTouches.Count - 1];
                _ActiveTouches.RemoveAt(_ActiveTouches.Count - 1);
            }
            else if (_ActiveTouches[i].myTouchType == TouchType.SWIPE)
            {
                // The direction runs from end back to start, opposite to the finger. Between unit
                // vectors a distance above 1.3 means an angle of about 81 degrees or more; a
                // zeroed _LastSwipeDir is at distance 1, so a fresh press relies on the
                // half-second time test.
                if (Vector2.Distance(_LastSwipeDir, (_ActiveTouches[i].myStartPosition - _ActiveTouches[i].myEndPosition).normalized) > 1.3f || _TimeSinceLastSwipe > 0.5f)
                {
                    SendSwipeMessage((_ActiveTouches[i].myStartPosition - _ActiveTouches[i].myEndPosition).normalized, _ActiveTouches[i].myEndPosition);
                    _TimeSinceLastSwipe = 0;

                }
                // Stored even when no message went out, so similar swipes keep comparing against
                // the latest direction.
                _LastSwipeDir = (_ActiveTouches[i].myStartPosition - _ActiveTouches[i].myEndPosition).normalized;
                // A mouse swipe is replaced by a fresh IN_PROGRESS event starting at the current
                // mouse position, so a continued drag is measured from here.
                if (_ActiveTouches[i].myTouchId == 9999)
                {
                    _ActiveTouches[i] = _ActiveTouches[_ActiveTouches.Count - 1];
                    _ActiveTouches.RemoveAt(_ActiveTouches.Count - 1);
                    _MouseTouchEvent = new TouchEvent();
                    _MouseTouchEvent.myStartPosition = Input2.mousePosition;
                    _MouseTouchEvent.myEndPosition = Input2.mousePosition;
                    _MouseTouchEvent.myTouchId = 9999;
                    _MouseTouchEvent.myTouchType = TouchType.IN_PROGRESS;
                    _MouseTouchEvent.myActiveTime = 0;
                    _MouseButtonDown = true;
                    _ActiveTouches.Add(_MouseTouchEvent);
                }
                else
                {
                    // The finger keeps being tracked from where the swipe ended; TouchEventMoved
                    // still blocks this finger id until _IdOfLastSwipe is reset.
                    TouchEvent lNewTouchEvent = new TouchEvent(_ActiveTouches[i]);
                    //to handle multiswipes
                    lNewTouchEvent.myTouchType = TouchType.IN_PROGRESS;
                    lNewTouchEvent.myStartPosition = _ActiveTouches[i].myEndPosition;
                    lNewTouchEvent.myEndPosition = _ActiveTouches[i].myEndPosition;
                    lNewTouchEvent.myActiveTime = 0;
                    _ActiveTouches[i] = lNewTouchEvent;
                    _IsAllowedToSendSwipe = true;
                }
            }

            // Runs once per entry processed in a frame with no touches.
            if (Input.touchCount <= 0)
            {
                Messenger.Invoke(Messenger.MessageType.ALL_TOUCHES_RELEASED);
            }
        }

       
        // Fires on the frame the touch count drops to zero from a nonzero value.
        if (lastFrameTouchCount != Input2.touchCount && Input.touchCount <= 0) // Om alla fingrar försvunnit
        {
            Messenger.Invoke(Messenger.MessageType.ALL_TOUCHES_RELEASED);

        }
        lastFrameTouchCount = Input2.touchCount;
    }

    void TouchEventCreated(Touch anTouch)
    {
        // A touch that appears while more than one finger is down is not tracked, so gestures come
        // from a single finger.
        if (Input.touchCount > 1)
        {
            return;
        }

        TouchEvent lTouchEvent = new TouchEvent();
        lTouchEvent.myStartPosition = anTouch.position;
        lTouchEvent.myEndPosition = anTouch.position;
        lTouchEvent.myTouchId = anTouch.fingerId;
        lTouchEvent.myTouchType = TouchType.IN_PROGRESS;
        lTouchEvent.myActiveTime = 0;
        _ActiveTouches.Add(lTouchEvent);
        _LastSwipeDir = new Vector2(0, 0);
        SendTouchBeginMessage(anTouch.position);
    }

    void TouchEventEnded(Touch anTouch)
    {
        for (int i = 0; i < _ActiveTouches.Count; i++)
        {
            if (_ActiveTouches[i].myTouchId == anTouch.fingerId)
            {
                float distance = Vector2.Distance(_ActiveTouches[i].myStartPosition, anTouch.position);
                // A touch swipe found while moving clears _IsAllowedToSendPush, so that press can
                // no longer end as a click.
                if (_IsAllowedToSendPush && distance < DistanceToCountAsSwipe && distance < DistanceToCountAsClick)
                {
                    TouchEvent lTouchEvent = new TouchEvent(_ActiveTouches[i]);
                    lTouchEvent.myTouchType = TouchType.CLICK;
                    _ActiveTouches[i] = lTouchEvent;
                }
                if (_IsAllowedToSendSwipe && distance >= DistanceToCountAsSwipe)
                {
                    TouchEvent lTouchEvent = new TouchEvent(_ActiveTouches[i]);
                    lTouchEvent.myTouchType = TouchType.SWIPE;
                    lTouchEvent.myEndPosition = anTouch.position;
                    _ActiveTouches[i] = lTouchEvent;
                }
            }
        }
    }

    void TouchEventMoved(Touch anTouch)
    {
        for (int i = 0; i < _ActiveTouches.Count; i++)
        {
            if (_ActiveTouches[i].myTouchId == anTouch.fingerId)
            {
                // The delta is taken against the position of touch 0 saved at the end of the
                // previous LateUpdate.
                SendDeltaPositionMessage(anTouch.position - _lastFramePosition, anTouch.position);

                if (_IsAllowedToSendSwipe )
                {

                    if (_IdOfLastSwipe == _ActiveTouches[i].myTouchId) //dont allow multiple swipes of the same instance
                        continue;

                    float distance = Vector2.Distance(_ActiveTouches[i].myStartPosition, anTouch.position);
                    if (distance >= DistanceToCountAsSwipe)
                    {
                        TouchEvent lTouchEvent = new TouchEvent(_ActiveTouches[i]);
                        lTouchEvent.myTouchType = TouchType.SWIPE;
                        lTouchEvent.myEndPosition = anTouch.position;
                        _ActiveTouches[i] = lTouchEvent;
                        // Clicks stay blocked until all fingers lift; swipes return when
                        // HandleReadyTouchEvents restarts this entry or when all fingers lift.
                        _IsAllowedToSendSwipe = false;
                        _IsAllowedToSendPush = false;
                        _IdOfLastSwipe = _ActiveTouches[i].myTouchId;

                    }
                }

            }
        }
    }

    void TouchEventHoldingDown(Touch anTouch)
    {
        for (int i = 0; i < _ActiveTouches.Count; i++)
        {
            if (_ActiveTouches[i].myTouchId == anTouch.fingerId)
            {
                SendHoldDownPositionMessage(anTouch.position);
            }
        }
    }

    void SendTouchBeginMessage(Vector2 aScreenPos)
    {
        if (!_isActive)
            return;

        Messenger<Vector2>.Invoke(Messenger.MessageType.TOUCH_BEGIN, aScreenPos);
    }
    /// <summary>
    /// While inactive a GUI release goes out instead, and an active release is sent only with at
    /// most one touch down.
    /// </summary>
    void SendTouchReleasedMessage(Vector2 aScreenPos)
    {
        if (!_isActive)
        {
            Messenger<Vector2>.Invoke(Messenger.MessageType.TOUCH_GUI_RELEASED, aScreenPos);
            return;
        }

        if (Input.touchCount <= 1)
            Messenger<Vector2>.Invoke(Messenger.MessageType.TOUCH_RELEASED, aScreenPos);

    }
    void SendSwipeMessage(Vector2 aSwipeDirection, Vector2 aSwipePosition)
    {
        if (!_isActive)
        {
            return;
        }

        _TimeSiceLastSwipe = 0;
        Messenger<Vector2, Vector2>.Invoke(Messenger.MessageType.SWIPE, aSwipeDirection, aSwipePosition);
    }

    /// <summary>
    /// Example: with a render width of 2048, widthFactor is 0.5, so a 100 px horizontal delta is
    /// sent as 50.
    /// </summary>
    void SendDeltaPositionMessage(Vector2 aDeltaPosition, Vector2 aPosition)
    {
        if (!_isActive)
            return;
        if( Input2.touchCount > 3 ) // Cancels delta if there are too many touches
            return;
        
        //Scales from screen pixels to the 1024x768 reference resolution
        float widthFactor = 1024f/DorteVan.GameCamera.instance.renderScreenWidth;
        aDeltaPosition.x = aDeltaPosition.x * widthFactor;
        float heightFactor = 768f/DorteVan.GameCamera.instance.renderScreenHeight;
        aDeltaPosition.y = aDeltaPosition.y * heightFactor;
        Messenger<Vector2, Vector2>.Invoke(Messenger.MessageType.DELTA_POSITION, aDeltaPosition, aPosition);
  
    }

    void SendHoldDownPositionMessage(Vector2 aPosition)
    {
        if (!_isActive)
        
            return;

        Messenger<Vector2>.Invoke(Messenger.MessageType.HOLD_DOWN, aPosition);
    }

    bool CheckIfTouchEventExists(int aId)
    {
        for (int i = 0; i < _ActiveTouches.Count; i++)
        {
            if (_ActiveTouches[i].myTouchId == aId)
                return true;
        }
        return false;
    }
}
