/*
 * An IMGUI editing tool for blend transitions between two animation clips. Start loads parry nodes
 * as the "from" list and base attack nodes as the "to" list, then reads any stored transition for
 * the selected pair. The dropdown routines change the selected indices and reload those values.
 * The slider routines scrub and freeze the clips at the chosen frames and write the result back
 * through StoreCurrentWorkingTransistion. The GUI-drawing routines use UnityEngine.GUI, which
 * Unity only allows during a GUI pass. Frames are counted at 24 per second throughout.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using Random = UnityEngine.Random;
	
using NodeSys;

public class BlendIntoAnimation : MonoBehaviour
{
    /// <summary>
    /// A single scroll position shared by the "from" and "to" dropdown lists.
    /// </summary>
    Vector2 scrollViewVector = Vector2.zero;
    public Rect dropDownRectFrom = new Rect(125, 50, 125, 300);
    public Rect dropDownRectTo = new Rect(300, 50, 125, 300);
    /// <summary>
    /// Candidate source nodes; indexNumberFrom selects one, and transitions are stored on that
    /// node.
    /// </summary>
    public List<AnimNode> fromNode = new List<AnimNode>();
    public List<AnimNode> toNode = new List<AnimNode>();

    /// <summary>
    /// Cut frames for the pair being edited, at 24 fps; the LastFrame copies below let the GUI code
    /// tell when a slider moved.
    /// </summary>
    private int FrameToStartBlending = 4;
    private int FrameToBlendInto = 7;
    private int FrameToBlendIntoLastFrame = 7;
    public float Speed = 0.8f;
    public float BlendSpeed = 0.3f;

    /// <summary>
    /// Clip speeds recorded by Update, capped at 150 entries.
    /// </summary>
    private List<float> SamplingSpeeds = new List<float>();

    public GUISkin Slider;

    CombatSequenceLoader _CombatSequenceLoader;

    public string PathToNodeSys = string.Empty;

    private int indexNumberFrom;
    private int indexNumberTo;
    private bool showFrom;
    private bool showTo;

    float offsetX = 200f;

    private int FrameToStartBlendingLastFrame;
    public float BlendMidPointOffset;
    private float BlendSpeedLastFrame;
    public float BlendMidPointOffsetLastFrame;
    public bool AddArmAttacks;
    public int FrameBetweenAttackGlobal;

    LazyAnimationList _animationList;
    /// <summary>
    /// Looks up the LazyAnimationList component on first use and caches it.
    /// </summary>
    LazyAnimationList lazyAnimation
    {
        get
        {
            if (_animationList == null)
            {
                _animationList = GetComponent<LazyAnimationList>();
            }

            return _animationList;
        }
    }

    // Use this for initialization
    void Start()
    {
        // Only the five parry nodes, plus five more when AddArmAttacks is set, are offered as
        // sources. toNode is replaced by the loader's list, so the Clear only empties the old
        // default list.
        _CombatSequenceLoader = new CombatSequenceLoader(PathToNodeSys);
        fromNode.Clear();

        fromNode.Add(_CombatSequenceLoader.GetNodeFromName("ParryRightToTpos"));
        fromNode.Add(_CombatSequenceLoader.GetNodeFromName("ParryLeftToTpos"));
        fromNode.Add(_CombatSequenceLoader.GetNodeFromName("ParryMidToTpos"));
        fromNode.Add(_CombatSequenceLoader.GetNodeFromName("ParryRightDownToTpos"));
        fromNode.Add(_CombatSequenceLoader.GetNodeFromName("ParryLeftDownTpos"));


        if (AddArmAttacks)
        {
            fromNode.Add(_CombatSequenceLoader.GetNodeFromName("ParryRightToTpos2"));
            fromNode.Add(_CombatSequenceLoader.GetNodeFromName("ParryLeftToTpos2"));
            fromNode.Add(_CombatSequenceLoader.GetNodeFromName("ParryMidToTpos2"));
            fromNode.Add(_CombatSequenceLoader.GetNodeFromName("ParryRightDownToTpos2"));
            fromNode.Add(_CombatSequenceLoader.GetNodeFromName("ParryLeftDownTpos2"));
        }

        toNode.Clear();
        toNode = _CombatSequenceLoader.GetBaseAttackNodes();

        // Runs with both indices at 0, so the first pair's stored values appear at once.
        LoadAnimationKeys();
    }

    void Update()
    {
        // Any exception, such as an index into an empty node list, is swallowed, and that frame
        // records no sample. The target clip is checked first, so when both clips play, the target
        // clip's speed is recorded.
        try
        {
            if (SamplingSpeeds.Count < 150)
            {
                if (lazyAnimation.IsPlaying(toNode[indexNumberTo].AttackClip.itemName))
                {
                    SamplingSpeeds.Add(lazyAnimation[toNode[indexNumberTo].AttackClip.itemName].speed);
                }
                else if (lazyAnimation.IsPlaying(fromNode[indexNumberFrom].AttackClip.itemName))
                {
                    SamplingSpeeds.Add(lazyAnimation[fromNode[indexNumberFrom].AttackClip.itemName].speed);
                }
            }
        }
        catch { }
    }

    /// <summary>
    /// Saves the current cut frames, blend speed and midpoint offset as the transition from the
    /// selected source to the selected target. Earlier entries for the same target are removed
    /// first, so a node keeps at most one transition per target.
    /// </summary>
    private void StoreCurrentWorkingTransistion()
    {
        Transition newTransplTrans = new Transition();
        newTransplTrans.From = fromNode[indexNumberFrom].AttackClip.itemName;
        newTransplTrans.To = toNode[indexNumberTo].AttackClip.itemName;
        newTransplTrans.FromCuteFrame = FrameToStartBlending;
        newTransplTrans.ToCuteFrame = FrameToBlendInto;
        newTransplTrans.BlendSpeed = BlendSpeed;

        newTransplTrans.BlendMidPointOffset = BlendMidPointOffset;

        for (int i = 0; i < fromNode[indexNumberFrom].Transitions.Count; i++)
        {
            if (fromNode[indexNumberFrom].Transitions[i].To == toNode[indexNumberTo].AttackClip.itemName)
            {
                fromNode[indexNumberFrom].Transitions.RemoveAt(i);
                // Restarts the scan after a removal; the loop's i++ brings it back to 0, so
                // entries shifted down by RemoveAt are not skipped.
                i = -1;
            }
        }

        fromNode[indexNumberFrom].Transitions.Add(newTransplTrans);
    }

    /// <summary>
    /// Copies the stored values of the matching transition into the editing fields; if several
    /// match, the last one wins, and if none match, the current values stay.
    /// </summary>
    private void LoadAnimationKeys()
    {
        for (int i = 0; i < fromNode[indexNumberFrom].Transitions.Count; i++)
        {
            if (fromNode[indexNumberFrom].Transitions[i].To == toNode[indexNumberTo].AttackClip.itemName)
            {
                FrameToStartBlending = fromNode[indexNumberFrom].Transitions[i].FromCuteFrame;
                FrameToBlendInto = fromNode[indexNumberFrom].Transitions[i].ToCuteFrame;
                BlendSpeed = fromNode[indexNumberFrom].Transitions[i].BlendSpeed;
                // Records the stored blend speed before a stored 0 is replaced, e.g. a stored 0
                // leaves BlendSpeedLastFrame at 0 and BlendSpeed at 0.3.
                BlendSpeedLastFrame = BlendSpeed;

                if (BlendSpeed == 0f)
                {
                    BlendSpeed = .3f;
                }

                BlendMidPointOffset = fromNode[indexNumberFrom].Transitions[i].BlendMidPointOffset;
                BlendMidPointOffsetLastFrame = BlendMidPointOffset;
            }
        }
    }

    /// <summary>
    /// Draws a green progress bar across both clips. Each clip takes half the 0..(total seconds ×
    /// 10) range, whatever its length. Example: clips of 2 s and 3 s give range 0..50 and halfClip
    /// 25; the first clip at 1 s gives 12.5, and the second at 1.5 s gives 37.5.
    /// </summary>
    private void DoPlayBack()
    {
        float firstClip = lazyAnimation[fromNode[indexNumberFrom].AttackClip.itemName].length;
        float secondClip = lazyAnimation[toNode[indexNumberTo].AttackClip.itemName].length;
        float totalclip = firstClip + secondClip;

        float currentFrame = 0f;
        float halfClip = (totalclip * 10) / 2;

        if (lazyAnimation.IsPlaying(fromNode[indexNumberFrom].AttackClip.itemName))
        {
            float currentTime = lazyAnimation[fromNode[indexNumberFrom].AttackClip.itemName].time;
            float zeroToOne = currentTime / firstClip;
            currentFrame = halfClip * zeroToOne;
        }

        // Checked after the source clip, so it overrides when both play; with neither playing, the
        // bar stays at 0.
        if (lazyAnimation.IsPlaying(toNode[indexNumberTo].AttackClip.itemName))
        {
            float currentTime = lazyAnimation[toNode[indexNumberTo].AttackClip.itemName].time;
            float zeroToOne = currentTime / secondClip;
            currentFrame = halfClip + (halfClip * zeroToOne);
        }


        var previousColor = GUI.color;
        GUI.color = new Color(0f, 1f, 0f, 1f);
        GUI.skin = Slider;
        GUI.HorizontalSlider(new Rect(offsetX, Screen.height - 80,  Screen.width - offsetX, 1f), currentFrame, 0, (totalclip * 10));

        GUI.color = previousColor;
    }

    /// <summary>
    /// Draws the source-clip slider on the left half of the bottom strip. When it moves, the clip
    /// is frozen at that frame and the transition is saved.
    /// </summary>
    private void KickbackSliderBreak()
    {
        if (fromNode.Count > 0)
        {
            GUILayout.BeginHorizontal();
            string FromClip = fromNode[indexNumberFrom].AttackClip.itemName;
            // Clip length in seconds times 24, e.g. 1.5 s gives 36 frames; the slider result is
            // truncated to a whole frame.
            float totalFrames = fromNode[indexNumberFrom].AttackClip.item.length / (1f / 24);

            FrameToStartBlending = (int)GUI.HorizontalSlider(new Rect(offsetX, Screen.height - 60,  (Screen.width /2) - (offsetX / 2), 40f), FrameToStartBlending, 0, totalFrames);
            // A display-only second thumb, offset back by FrameBetweenAttackGlobal; its return
            // value is ignored.
            GUI.HorizontalSlider(new Rect(offsetX, Screen.height - 60,  (Screen.width / 2) - (offsetX / 2), 40f), FrameToStartBlending - FrameBetweenAttackGlobal, 0, totalFrames);

            // The copy starts at 0 while the field starts at 4, and LoadAnimationKeys changes the
            // field without updating the copy. So the first pass, and each pass after a reload,
            // also seeks the clip and rewrites the transition.
            if (FrameToStartBlendingLastFrame != FrameToStartBlending)
            {
                GetComponent<Animation>()[FromClip].time = FrameToStartBlending * (1f / 24);
                if (!GetComponent<Animation>().IsPlaying(FromClip))
                    GetComponent<Animation>().Play(FromClip);
                // Speed 0 holds the pose at the chosen frame instead of letting the clip run on.
                GetComponent<Animation>()[FromClip].speed = 0f;
                StoreCurrentWorkingTransistion();
            }
            GUILayout.EndHorizontal();
            FrameToStartBlendingLastFrame = FrameToStartBlending;

            float normalized = FrameToStartBlending / totalFrames;
            // Example with width 1000 and offsetX 200: the slider spans x 200..600; frame 18 of 36
            // puts startX at 400, so the red bar covers 400..600, the part of the clip after the
            // cut.
            float startX = offsetX + ((Screen.width / 2) - (offsetX / 2)) * normalized;

            var previousColor = GUI.color;
            GUI.color = new Color(1f, 0f, 0f, 1f);
            GUI.Button(new Rect(startX, Screen.height - 60,  (Screen.width /2) + (offsetX / 2) - startX, 40f), string.Empty);
            GUI.color = previousColor;
        }
    }

    /// <summary>
    /// Draws the target-clip slider on the right half and marks each "OnParryStart" key-frame event
    /// with a small button, placed by frame count across the same span.
    /// </summary>
    private void FrameToBlendIntoNewAnimation()
    {
        for (int i = 0; i < toNode[indexNumberTo].KeyFrameEvents.Count; i++)
        {
            if (toNode[indexNumberTo].KeyFrameEvents[i].ComandAndValue[1] == "OnParryStart")
            {
                
                int eventFrame = toNode[indexNumberTo].KeyFrameEvents[i].Frame;

                // The right half starts at offsetX/2 past the screen's centre, e.g. x 600 with
                // width 1000 and offsetX 200. Screen.width / 2 is integer division.
                float startWidth = offsetX / 2 + (Screen.width / 2);
                
                float divided = (Screen.width / 2) - (offsetX / 2);

                float totalFrames = toNode[indexNumberTo].AttackClip.item.length / (1f / 24);

                float nextWidth = divided / totalFrames;
                GUI.Button(new Rect(startWidth + (nextWidth *  eventFrame), Screen.height - 60, 15, 15), " ");
            }
        }


        GUILayout.BeginHorizontal();
        string ToClip = toNode[indexNumberTo].AttackClip.itemName;
        
        
        float totalFramesTo = toNode[indexNumberTo].AttackClip.item.length / (1f / 24);
        FrameToBlendInto = (int)GUI.HorizontalSlider(new Rect((offsetX / 2) + Screen.width / 2, Screen.height - 30, (Screen.width / 2) - (offsetX / 2), 40f), FrameToBlendInto, 0, totalFramesTo);
        // A display-only thumb, offset forward by FrameBetweenAttackGlobal.
        GUI.HorizontalSlider(new Rect((offsetX / 2) + Screen.width / 2, Screen.height - 30, (Screen.width / 2) - (offsetX / 2), 40f), FrameToBlendInto + FrameBetweenAttackGlobal, 0, totalFramesTo);


        // Both start at 7, so nothing is saved until the slider moves or LoadAnimationKeys changes
        // FrameToBlendInto.
        if (FrameToBlendIntoLastFrame != FrameToBlendInto)
        {
            GetComponent<Animation>()[ToClip].time = FrameToBlendInto * (1f / 24);
            if (!GetComponent<Animation>().IsPlaying(ToClip))
                GetComponent<Animation>().Play(ToClip);
            GetComponent<Animation>()[ToClip].speed = 0f;
            StoreCurrentWorkingTransistion();
        }

        FrameToBlendIntoLastFrame = FrameToBlendInto;

        GUILayout.EndHorizontal();


        // The red bar grows from the left edge of the right half, covering the target frames
        // skipped before the blend lands.
        float normalizedTo = FrameToBlendInto / totalFramesTo;
        float widthOfPart = ((Screen.width / 2) - (offsetX / 2)) * normalizedTo;
        var previousColor = GUI.color;
        GUI.color = new Color(1f, 0f, 0f, 1f);
        GUI.Button(new Rect((offsetX / 2) + Screen.width / 2, Screen.height - 60, widthOfPart, 40f), string.Empty);
        GUI.color = previousColor;
    }
    
    /// <summary>
    /// A toggle button that opens a scrollable list of target nodes. Choosing one closes the list,
    /// selects it and loads its stored keys.
    /// </summary>
    private void ToNodeHandling()
    {

        if (GUI.Button(new Rect(dropDownRectTo.x -100, dropDownRectTo.y, dropDownRectTo.width, 25f), string.Empty))
        {
            if (showTo == false)
            {
                showTo = true;
            }
            else
            {
                showTo = false;
            }
        }

        if (showTo)
        {
            // The view's top is set at y + 25 − height, so the list opens upward from the button.
            // The content is at least one view tall, with 25 pixels per entry.
            scrollViewVector = GUI.BeginScrollView(new Rect(dropDownRectTo.x - 100, dropDownRectTo.y + 25 - (dropDownRectTo.height), dropDownRectTo.width, dropDownRectTo.height),
                scrollViewVector, new Rect(0f, 0f, dropDownRectTo.width, Mathf.Max(dropDownRectTo.height, toNode.Count * 25)));

            GUI.Box(new Rect(0f, 0f, dropDownRectTo.width, Mathf.Max(dropDownRectTo.height, toNode.Count * 25)), string.Empty);

            for (int i = 0; i < toNode.Count; i++)
            {

                if (GUI.Button(new Rect(0f, i * 25, dropDownRectTo.height, 25f), string.Empty))
                {
                    showTo = false;
                    indexNumberTo = i;
                    LoadAnimationKeys();
                }

                GUI.Label(new Rect(5f, i * 25, dropDownRectTo.height, 25f), toNode[i].name);
            }

            GUI.EndScrollView();
        }
        else if (toNode.Count > 0)
        {
            // With the list closed, only the selected target's name is shown over the button.
            GUI.Label(new Rect(dropDownRectTo.x - 95, dropDownRectTo.y, 300, 25), toNode[indexNumberTo].name);
        }
    }

    /// <summary>
    /// Mirrors ToNodeHandling for the source list, sharing the same scroll position.
    /// </summary>
    private void FromNodeHandling()
    {

        if (GUI.Button(new Rect(dropDownRectFrom.x - 100, dropDownRectFrom.y, dropDownRectFrom.width, 25f), string.Empty))
        {
            if (showFrom == false)
            {
                showFrom = true;
            }
            else
            {
                showFrom = false;
            }
        }

        if (showFrom)
        {
            scrollViewVector = GUI.BeginScrollView(new Rect(dropDownRectFrom.x - 100, dropDownRectFrom.y + 25 - (dropDownRectTo.height), dropDownRectFrom.width, dropDownRectFrom.height),
                scrollViewVector, new Rect(0f, 0f, dropDownRectFrom.width, Mathf.Max(dropDownRectFrom.height, fromNode.Count * 25)));

            GUI.Box(new Rect(0f, 0f, dropDownRectFrom.width, Mathf.Max(dropDownRectFrom.height, fromNode.Count * 25)), string.Empty);

            for (int i = 0; i < fromNode.Count; i++)
            {
                if (GUI.Button(new Rect(0f, i * 25, dropDownRectFrom.height, 25f), string.Empty))
                {
                    showFrom = false;
                    indexNumberFrom = i;
                    LoadAnimationKeys();
                }

                GUI.Label(new Rect(5f, i * 25, dropDownRectFrom.height, 25f), fromNode[i].name);

            }

            GUI.EndScrollView();
        }
        else if (fromNode.Count > 0)
        {
            // Shows the selected source's name when the list is closed and the list is not empty.
            GUI.Label(new Rect(dropDownRectFrom.x - 95, dropDownRectFrom.y, 300, 25), fromNode[indexNumberFrom].name);
        }
    }
}
