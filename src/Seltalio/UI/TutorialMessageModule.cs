/*
 * Shows tutorial messages in a tweened panel, optionally placed beside a target widget with an
 * arrow pointing at it. PushMessage saves the current message on a stack and shows the new one;
 * Pop restores the previous message, or hides the panel when there is nothing left to show.
 * SetMessage chooses between fading in, fading out, a full crossfade, or leaving the text swap to
 * Update. Update, which acts only while fully visible, fades each label out, swaps its text,
 * flashes its colour and re-runs the layout whenever the target moves.
 */
#define DEBUG_LEVEL_1

using System;
using JetBrains.Annotations;
using Seltalio.Common;
using Seltalio.Common.Extensions;
using UnityEngine;

namespace Seltalio.UI
{
public class TutorialMessageModule : UIModule
{
    /// <summary>
    /// The side of the target widget on which the message box sits; Default ignores the target and
    /// uses messageOffset alone.
    /// </summary>
    public enum Placement
    {
        Default,
        Left,
        Right,
        Top,
        Bottom,
    }

    /// <summary>
    /// FADE_DURATION is the panel tween in seconds. TEXT_FADEOUT_RATE is label alpha lost per
    /// second, giving a 0.25 s text fade. TEXT_FLASH_DURATION is how long a new text takes to go
    /// from the highlight colour back to normal.
    /// </summary>
    private const float FADE_DURATION = 0.2f;
    private const float TEXT_FADEOUT_RATE = 4.0f;
    private const float TEXT_FLASH_DURATION = 0.5f;
    /// <summary>
    /// The box is the wider text plus 60 and never narrower than 500; for example, 300 becomes 500
    /// and 600 becomes 660.
    /// </summary>
    private const int TITLE_MARGIN = 60;
    private const int MIN_WIDTH = 500;
    /// <summary>
    /// ARROW_X_OFFSET pulls the side arrows inward from the box edge; ARROW_SIZE shrinks the screen
    /// bounds used for the on-screen test.
    /// </summary>
    private const float ARROW_X_OFFSET = 4f;
    private const float ARROW_SIZE = 25f;

    [SerializeField]
    private UIPanel _panel;
    [SerializeField]
    private Transform _anchor;
    [SerializeField]
    private Transform _offset;
    [SerializeField]
    private UISprite _background;
    [SerializeField]
    private UILabel _message;
    [SerializeField]
    private UILabel _smallText;

    [Header("Arrows")]
    [SerializeField]
    private UIWidget _leftArrow;
    [SerializeField]
    private UIWidget _rightArrow;
    [SerializeField]
    private UIWidget _topArrow;
    [SerializeField]
    private UIWidget _bottomArrow;

    [Header("Colors")]
    [SerializeField]
    private Color _normalTextColor = Color.yellow;
    [SerializeField]
    private Color _highlightTextColor = Color.white;
    [SerializeField]
    private Color _normalTextColorSmallText = Color.yellow;
    [SerializeField]
    private Color _highlightTextColorSmallText = Color.white;

    /// <summary>
    /// Becomes true only when a fade-in tween finishes, and false as soon as a fade-out starts;
    /// Update does nothing while it is false.
    /// </summary>
    private bool _visible;
    /// <summary>
    /// The most recently started tween, kept so an immediate hide can stop it before it raises
    /// alpha again.
    /// </summary>
    private TweenAlpha _fader;

    /// <summary>
    /// The message currently requested; Empty() gives null texts and layer -1.
    /// </summary>
    private TutorialMessage _targetMsg = TutorialMessage.Empty();
    /// <summary>
    /// Earlier messages, saved one per push, including empty ones.
    /// </summary>
    private KStack<TutorialMessage> _messageStack = new KStack<TutorialMessage>();

    /// <summary>
    /// The target's world position at the last layout; Update compares against it to detect
    /// movement.
    /// </summary>
    private Vector3 _lastTargetPos;
    /// <summary>
    /// Each label's flash runs from 0 to 1 as its colour blends from the highlight colour to the
    /// normal colour.
    /// </summary>
    private float _messageFlashProgress;
    private float _smallTextFlashProgress;

    /// <summary>
    /// Overriden Init method, in order to prepare the object internally
    /// This is where stuff that normally is initiated when the object needs
    /// should go. The reason being that we might start with the object active.
    /// </summary>
    public override void Init(object preparePayload = null)
    {
        base.Init(preparePayload);

        // Prepare the title.
        _message.text = string.Empty;
        _smallText.text = string.Empty;

        // Zero alpha keeps the panel invisible until a pushed message fades it in.
        _panel.alpha = 0;
    }

    public override void Show(object preparePayload = null)
    {
        // Show only logs an error; messages enter through PushMessage.
        Log.Error("Show() does nothing; call PushMessage() instead.", null);
    }

    /// <summary>
    /// Hides the module.
    /// </summary>
    public override void Hide()
    {
        // Hide tweens the panel out but leaves the stack and _targetMsg untouched.
        FadeOut(null, false);
    }

    /// <summary>
    /// Alpha is zeroed and the panel invalidated so it redraws at once; the immediate FadeOut then
    /// stops any running tween.
    /// </summary>
    public void HideImmediate()
    {
        _panel.alpha = 0;
        _panel.Invalidate(true);
        FadeOut(null, true);
	}

    /// <summary>
    /// ClearStack only clears state and does not hide the panel, so callers that need it gone also
    /// call Hide or HideImmediate.
    /// </summary>
    public void ClearStack()
    {
        _messageStack.Clear();
        _targetMsg = TutorialMessage.Empty();
    }

    /// <summary>
    /// The texts go straight into the labels, so AnimateText later sees them equal to the source
    /// and skips its fade and swap. The layout is then sized to those texts.
    /// </summary>
    private void FadeIn()
    {
        _message.text = _targetMsg.mainText;
        _smallText.text = _targetMsg.smallText;
        UpdateLayout();

        // Alpha is zeroed first so the tween starts from fully transparent.
        _panel.alpha = 0;

        // Trigger a fade in using tweens.
        _fader = TweenAlpha.Begin(gameObject, FADE_DURATION, 1);
        _fader.method = UITweener.Method.EaseOut;
        // _visible is set only at the end of the tween, which holds back text animation and
        // relayout until the panel is fully shown.
        _fader.SetOnFinished(() =>
            { _visible = true; }
        );
    }

    /// <summary>
    /// _visible is cleared first so Update stops animating during the fade. Both paths run
    /// finishAction 0.1 s after the panel reaches zero alpha.
    /// </summary>
    private void FadeOut(Action finishAction, bool immediate)
    {
        _visible = false;

        if (immediate)
        {
            if (_fader)
            {
                _fader.enabled = false;
            }
            _panel.alpha = 0;
            Common.Timer.Timer.ExecuteWithDelay(0.1f, finishAction);
            return;
        }

        // Trigger a fade out using tweens.
        _fader = TweenAlpha.Begin(gameObject, FADE_DURATION, 0);
        _fader.method = UITweener.Method.EaseIn;
        _fader.SetOnFinished(() =>
            {
                Common.Timer.Timer.ExecuteWithDelay(0.1f, finishAction);
            }
        );
    }

    public void PushMessage(string message, string smallText, int layer, bool fullFade,
            Placement messagePlacement, UIWidget placementTarget, Vector2 placementTargetOffset, Vector2 messageOffset)
    {
        // A sound plays only when a non-empty new text differs from what a label shows now, so
        // re-pushing the same text is silent.
        if ((!string.IsNullOrEmpty(message) && message != _message.text) ||
            (!string.IsNullOrEmpty(smallText) && smallText != _smallText.text))
        {
            UIAudio.Play("UI_TutorialMessage");
        }

        TutorialMessage newMsg = new TutorialMessage
            {
                mainText = message,
                smallText = smallText,
                layer = layer,
                fullCrossfade = fullFade,
                placement = messagePlacement,
                placementTarget = placementTarget,
                placementTargetOffset = placementTargetOffset,
                messageOffset = messageOffset
            };

        // The current message is saved even when it is Empty, so popping after the first push
        // returns to Empty and hides.
        _messageStack.Push(_targetMsg);
        SetMessage(newMsg);
    }

    /// <summary>
    /// Pop restores the previous message; if that message has no text, or the stack is empty, it
    /// shows Empty and hides.
    /// </summary>
    public void Pop()
    {
        if (_messageStack.Count > 0)
        {
            TutorialMessage msg = _messageStack.Pop();
            if (string.IsNullOrEmpty(msg.mainText) && string.IsNullOrEmpty(msg.smallText))
            {
                SetMessage(TutorialMessage.Empty());
                Hide();
            }
            else
            {
                SetMessage(msg);
            }
        }
        else
        {
            SetMessage(TutorialMessage.Empty());
            Hide();
        }
    }

    /// <summary>
    /// SetMessage stores the message, records the target position so Update won't relayout at once,
    /// and sets the layer only when it is above -1.
    /// </summary>
    private void SetMessage(TutorialMessage msg)
    {
        _targetMsg = msg;
        _panel.enabled = true;

        // This uses Unity's object-to-bool comparison, so a destroyed widget also counts as no
        // target.
        _lastTargetPos = _targetMsg.placementTarget == false ? Vector3.zero : _targetMsg.placementTarget.transform.position;

        if (_targetMsg.layer > -1)
        {
            gameObject.SetLayerRecursively(_targetMsg.layer);
        }

        // Empty text fades out. A hidden or still-fading-in panel fades in again. A visible panel
        // with fullCrossfade fades out and then back in with the new text. A visible panel without
        // fullCrossfade changes nothing here, and Update's AnimateText swaps each label on its
        // own.
        if (string.IsNullOrEmpty(_targetMsg.mainText) && string.IsNullOrEmpty(_targetMsg.smallText))
        {
            FadeOut(null, false);
        }
        else if (!_visible)
        {
            FadeIn();
        }
        else if (_targetMsg.fullCrossfade && _visible)
        {
            FadeOut(() => FadeIn(), false);
        }
    }

    /// <summary>
    /// Width is the larger printed width plus 60, clamped to at least 500; for example, widths of
    /// 420 and 380 give 480, which becomes 500. The return value says whether the target is on
    /// screen.
    /// </summary>
    private bool UpdateLayout()
    {
        // Each label's settings are loaded into NGUIText before measuring, so each text is
        // measured with its own font.
        _message.UpdateNGUIText();
        float width = NGUIText.CalculatePrintedSize2(_targetMsg.mainText).x;

        _smallText.UpdateNGUIText();
        float smallTextWidth = NGUIText.CalculatePrintedSize2(_targetMsg.smallText).x;
        if (smallTextWidth > width)
        {
            width = smallTextWidth;
        }

        width += TITLE_MARGIN;
        if (width < MIN_WIDTH)
        {
            width = MIN_WIDTH;
        }

        _background.width = (int)width;

        // Make sure to clamp meaningful messages to the screen
        return OffsetToTarget();
    }

    /// <summary>
    /// OffsetToTarget enables only the arrow facing the target and sets the box position. It
    /// returns true for Default, otherwise whether the target's pivot lies within the screen
    /// bounds. Non-Default placements need a placementTarget, which is used here without a check.
    /// </summary>
    private bool OffsetToTarget()
    {
        Vector3 pos = Vector3.zero;

        _leftArrow.enabled = false;
        _rightArrow.enabled = false;
        _topArrow.enabled = false;
        _bottomArrow.enabled = false;

        switch (_targetMsg.placement)
        {
            case Placement.Left:
                _rightArrow.enabled = true;
                // GetSides gives the target's side midpoints in the order left, top, right,
                // bottom; the box centre goes half its width plus the arrow's size beyond that
                // side.
                pos = _targetMsg.placementTarget.GetSides(_targetMsg.placementTarget.transform)[0];
                pos.x -= _background.width / 2f;
                pos.x -= _rightArrow.width;
                break;
            case Placement.Right:
                _leftArrow.enabled = true;
                pos = _targetMsg.placementTarget.GetSides(_targetMsg.placementTarget.transform)[2];
                pos.x += _background.width / 2f;
                pos.x += _leftArrow.width;
                break;
            case Placement.Top:
                _bottomArrow.enabled = true;
                pos = _targetMsg.placementTarget.GetSides(_targetMsg.placementTarget.transform)[1];
                pos.y += _background.height / 2f;
                pos.y += _bottomArrow.width;
                break;
            case Placement.Bottom:
                _topArrow.enabled = true;
                pos = _targetMsg.placementTarget.GetSides(_targetMsg.placementTarget.transform)[3];
                pos.y -= _background.height / 2f;
                pos.y -= _topArrow.width;
                break;
            // Default discards any earlier offset and uses messageOffset as the local position
            // directly.
            case Placement.Default:
                _offset.Reset();
                _offset.localPosition = _targetMsg.messageOffset;
                return true;
        }

        pos += (Vector3)_targetMsg.placementTargetOffset;
        pos += (Vector3)_targetMsg.messageOffset;

        // The target's world pivot is converted into the offset parent's space and added to the
        // side position, which is relative to the target's own transform.
        Vector3 targetPos = _targetMsg.placementTarget.transform.TransformPoint(Vector3.zero);
        pos += _offset.parent.InverseTransformPoint(targetPos);

        _offset.localPosition = ClampOffsetToScreen(pos);

        // The bounds are half the screen less half an arrow; for example, a width of 1920 gives
        // ±947.5.
        Vector2 screenBounds = new Vector2((UIRootScaler.screenWidth - ARROW_SIZE) / 2f, (UIRootScaler.screenHeight - ARROW_SIZE) / 2f);
        return IsInRange(UIRoot.list[0].transform.InverseTransformPoint(targetPos), -screenBounds, screenBounds);
    }

    /// <summary>
    /// Both ends of the range are inclusive.
    /// </summary>
    private bool IsInRange(float value, float min, float max)
    {
        return value >= min && value <= max;
    }

    private bool IsInRange(Vector2 value, Vector2 min, Vector2 max)
    {
        return IsInRange(value.x, min.x, max.x) && IsInRange(value.y, min.y, max.y);
    }

    /// <summary>
    /// The box is clamped so it stays fully on screen along one axis. The amount clipped is moved
    /// onto the arrows so they still point at the target.
    /// </summary>
    private Vector3 ClampOffsetToScreen(Vector3 offset)
    {
        float x = offset.x;
        float y = offset.y;

        switch (_targetMsg.placement)
        {
            case Placement.Top:
            case Placement.Bottom:
                // For example, with a screen width of 1920, a box width of 500 and an anchor x of
                // 0, the limit is ±710. An offset.x of 800 is clamped to 710, so the arrows sit at
                // x = 90 (less messageOffset.x).
                float halfScreenWidth = (UIRootScaler.screenWidth - _background.width) / 2f;
                halfScreenWidth += _anchor.localPosition.x;

                x = Mathf.Clamp(offset.x, -halfScreenWidth, halfScreenWidth);
                _topArrow.transform.SetLocalPosX(offset.x - x - _targetMsg.messageOffset.x);
                _bottomArrow.transform.SetLocalPosX(offset.x - x - _targetMsg.messageOffset.x);
                break;
            case Placement.Left:
            case Placement.Right:
                float halfScreenHeight = (UIRootScaler.screenHeight - _background.height) / 2f;
                halfScreenHeight += _anchor.localPosition.y;

                y = Mathf.Clamp(offset.y, -halfScreenHeight, halfScreenHeight);
                // Side arrows sit on the box edge, inset by 4, and shift vertically by the amount
                // clamped.
                _leftArrow.transform.SetLocalPosX(-_background.width / 2f + ARROW_X_OFFSET);
                _leftArrow.transform.SetLocalPosY(offset.y - y - _targetMsg.messageOffset.y);
                _rightArrow.transform.SetLocalPosX(_background.width / 2f - ARROW_X_OFFSET);
                _rightArrow.transform.SetLocalPosY(offset.y - y - _targetMsg.messageOffset.y);
                break;
            default:
                // OffsetToTarget returns before calling this for Default, so this branch only runs
                // for unlisted placements.
                Log.Error("ClampOffsetToScreen shouldn't be called when position is default");
                break;
        }

        return new Vector3(x, y, 0);
    }

    /// <summary>
    /// A value type, so the stack holds independent copies of each message.
    /// </summary>
    private struct TutorialMessage
    {
        public string mainText;
        public string smallText;
        public int layer;
        public bool fullCrossfade;
        public Placement placement;
        public UIWidget placementTarget;
        public Vector2 placementTargetOffset;
        public Vector2 messageOffset;

        public override string ToString()
        {
            return "{0} - {1} ({2}, {3})".Populate(mainText, smallText,
                                                    layer, !fullCrossfade ? "text fade" : "full fade");
        }

        /// <summary>
        /// Layer -1 makes SetMessage leave the layer unchanged, and the null texts make it fade
        /// out.
        /// </summary>
        public static TutorialMessage Empty()
        {
            return new TutorialMessage
            {
                mainText = null,
                smallText = null,
                layer = -1,
                fullCrossfade = false,
                placement = Placement.Default,
                placementTarget = null,
                placementTargetOffset = Vector2.zero,
                messageOffset = Vector2.zero
            };
        }
    }

    /// <summary>
    /// Update relayouts only when the target has moved, and disables the panel while the target is
    /// off screen; with no target, the panel stays enabled.
    /// </summary>
    [UsedImplicitly]
    private void Update()
    {
        if (_visible)
        {
            // Main Message
            AnimateText(_targetMsg.mainText, _message, ref _messageFlashProgress, true);

            // Small Text
            AnimateText(_targetMsg.smallText, _smallText, ref _smallTextFlashProgress, false);

            // Update UI if target changes
            if (_targetMsg.placementTarget)
            {
                if (_lastTargetPos != _targetMsg.placementTarget.transform.position)
                {
                    _lastTargetPos = _targetMsg.placementTarget.transform.position;
                    _panel.enabled = UpdateLayout();
                }
            }
            else
            {
                _panel.enabled = true;
            }
        }
    }

    /// <summary>
    /// Each frame takes one step. If the label already matches the source, it is fully opaque and
    /// its colour blends toward normal. Otherwise, while it still shows old text, its alpha drops.
    /// Once the label is transparent or empty, the new text is written with the flash colour and
    /// the layout is recomputed. mainTitle picks which colour pair to use.
    /// </summary>
    private void AnimateText(string source, UILabel target, ref float flashProgress, bool mainTitle)
    {
        Color flashColor = _highlightTextColor;
        Color normalColor = _normalTextColor;

        if (!mainTitle)
        {
            flashColor = _highlightTextColorSmallText;
            normalColor = _normalTextColorSmallText;
        }

        if ((string.IsNullOrEmpty(source) && string.IsNullOrEmpty(target.text)) || source == target.text)
        {
            target.alpha = 1;
            
            if (flashProgress < 1)
            {
                target.color = Color.Lerp(flashColor, normalColor, flashProgress);
                // Progress grows by 2 per second; after 0.25 s it is 0.5, so the colour is halfway
                // between the highlight and normal colours.
                flashProgress += Time.deltaTime / TEXT_FLASH_DURATION;
            }
            else
            {
                target.color = normalColor;
            }
        }
        else if (target.alpha > 0 && target.text != string.Empty)
        {
            // At 4 per second, a fully opaque label reaches zero alpha in 0.25 s.
            target.alpha = Mathf.MoveTowards(target.alpha, 0f, TEXT_FADEOUT_RATE * Time.deltaTime);
        }
        else
        {
            // On the next frame the label matches the source, so the first branch restores full
            // alpha and starts the flash.
            target.text = source;
            target.color = flashColor;
            flashProgress = 0;

            UpdateLayout();
        }
    }
}
}
