/*
 * Fills and animates a popup for the current main quest: its titles, objective text and location,
 * lore text, progress bar, relic progress row, reward, and a row of objective icons placed along a
 * timeline arch. Open creates the paper background module once, then calls AnimateObjective.
 * AnimateObjective clears the icon sprites with ResetObjectives and then takes one of two paths.
 * Either it fills the view at once with SetInformation and SetupSprites, or it builds a DOTween
 * sequence that ticks the previous objective's checkmark, lights the current icon and fades the
 * current widgets in. SetInformation chains SetTitles, SetupQuestText (which also runs
 * SetupTimeline and SetupRelicProgress) and SetupReward. On the lowest device preset with 1024 MB
 * of memory or less, the timeline texture is loaded on Open and released on Close.
 */
using Seltalio.Common;
using Seltalio.Common.Timer;
using Seltalio.Controllers;
using Seltalio.data;
using Seltalio.UI;
using System;
using System.Collections.Generic;
using DG.Tweening;
using Seltalio.data.strings;
using Seltalio.Common.Extensions;
using JetBrains.Annotations;
using UnityEngine;
using Component = UnityEngine.Component;
using Object = UnityEngine.Object;

/// <summary>
/// Fields marked SerializeField are set in the Unity inspector, while _bg is built at runtime by
/// LoadRequiredModules.
/// </summary>
public class MainQuestPopup : UIPopupI
{
    /// <summary>
    /// SetupTimeline solos one colour channel of this mask to match the objective count, and
    /// UnloadTextures and LoadTextures empty and refill the UITexture on the same object.
    /// </summary>
    [SerializeField]
    private ChannelMaskController _archMaskController;

    /// <summary>
    /// Stays unassigned until the first Open, and LoadRequiredModules tests it so that the module
    /// is created only once.
    /// </summary>
    private PaperBackgroundModule _bg;

    [SerializeField]
    private UILabel _loreText;
    [SerializeField]
    private UILabel _mainQuestDescription;
    [SerializeField]
    private UILabel _mainQuestLocation;
    [SerializeField]
    private UILabel _mainQuestSubTitle;
    [SerializeField]
    private UILabel _mainQuestTitle;
    [SerializeField]
    private UISprite _objectiveBackground;
    [SerializeField]
    private UISprite _objectiveCorruption;
    [SerializeField]
    private UISprite _objectiveForeground;
    /// <summary>
    /// Indexed by objective count minus one, and each entry's children give the icon positions, so
    /// a quest with N objectives needs entry N-1 with at least N children.
    /// </summary>
    [SerializeField]
    private List<Transform> _objectiveIconGuideParents;
    /// <summary>
    /// One slot per objective in display order, and SetupTimeline disables any slot past the
    /// quest's objective count.
    /// </summary>
    [SerializeField]
    private List<QuestObjectiveSprites> _objectiveIcons;
    [SerializeField]
    private UIProgressBar _progressBar;
    [SerializeField]
    private UISprite _progressSectionSprite;
    [SerializeField]
    private UILabel _questProgress;
    /// <summary>
    /// Entry 0 shows either a relic or a key icon, and the remaining entries are shown only once at
    /// least one relic key is held.
    /// </summary>
    [SerializeField]
    private List<UISprite> _relicIcons;
    [SerializeField]
    private HorizontalLayout _relicProgressLayout;
    [SerializeField]
    private UILabel _rewardAmount;
    [SerializeField]
    private HorizontalLayout _rewardAmountLayout;
    [SerializeField]
    private UISprite _rewardIcon;
    [SerializeField]
    private HorizontalLayout _rewardSectionLayout;
    [SerializeField]
    private UISprite _rewardSectionSprite;

    /// <summary>
    /// Only read and cleared in SendToBack, where a true value pops the tutorial message as the
    /// popup leaves the front.
    /// </summary>
    private bool _showingTravelTutorial;

    /// <summary>
    /// Placed on a line of its own between blocks of lore text.
    /// </summary>
    private const string FLAVOR_TEXT_SEPARATOR = "•";
    /// <summary>
    /// Alpha given to relic icons past the current progress, roughly a fifth of full opacity.
    /// </summary>
    private const float DIMMED_ALPHA = 0.196f;

    private static void LogStuff(string log)
    {
    }

    /// <summary>
    /// While the popup is in front, main quest notifications are disabled and pending
    /// main-quest-progress breadcrumbs are consumed, and SendToBack re-enables the category.
    /// </summary>
    public override void BringToFront()
    {
        LogStuff("BringToFront");
        base.BringToFront();
        UIController.instance.DisableNotificationCategory(NotificationManager.Category.MainQuest, 0);
        Hero.breadcrumbManager.ConsumeAllEvents(GameEventType.MainQuestProgress);
        //HACK: Since the popup is actually turned off initially, we need to make sure that the text is centered
        if (_rewardSectionLayout.gameObject.activeSelf)
        {
            _rewardAmountLayout.Align(false);
            _rewardSectionLayout.Align(false);
        }
    }

    public override void Close()
    {
        base.Close();
        // Uses the same test as Open, so the texture freed here is reloaded on the next Open, and
        // the two conditions must stay identical.
        if (MobileDeviceManager.CurrentPresetType == MobileDeviceManager.PresetType.SUPER_LOW && SystemInfo.systemMemorySize <= 1024)
        {
            UnloadTextures();
        }
    }

    /// <summary>
    /// The ContextMenu attribute also lets the module be built from the inspector outside play
    /// flow.
    /// </summary>
    [ContextMenu("Load Required Modules")]
    private void LoadRequiredModules()
    {
        LogStuff("LoadRequiredModules");
        // Unity object truthiness is false while _bg is unassigned or destroyed, so repeat opens
        // reuse the existing module.
        if (_bg) return;

        _bg = ModuleFactory.CreateModule<PaperBackgroundModule>(gameObject, string.Empty);
        _bg.SetBackground(PaperBackgroundModule.BackgroundType.Highlighted);
        // Routes the background's close button to this popup's Close, so the low-memory texture
        // release also runs.
        _bg.SetCloseButtonCallback(Close);
    }

    public override void Open()
    {
        LogStuff("Open");

        // The module must exist before content is set up, and both animate flags are cleared right
        // after use, so a later Open without new progress shows the static layout.
        LoadRequiredModules();
        AnimateObjective(_objectiveIcons, Hero.questManager.mainQuest, UIController.instance.mainQuestObjectiveToAnimate, UIController.instance.mainQuestRelicProgressToAnimate);
        UIController.instance.mainQuestObjectiveToAnimate = false;
        UIController.instance.mainQuestRelicProgressToAnimate = false;
        base.Open();
        if (MobileDeviceManager.CurrentPresetType == MobileDeviceManager.PresetType.SUPER_LOW && SystemInfo.systemMemorySize <= 1024)
        {
            LoadTextures();
        }
    }

    /// <summary>
    /// Serializable so list entries can be edited in the inspector, and because it is a struct, a
    /// copy still holds the same sprite references, so alpha changes made through a copy reach the
    /// real sprites.
    /// </summary>
    [Serializable]
    private struct QuestObjectiveSprites
    {
        [UsedImplicitlyAttribute] public UISprite questObjectiveSprite;
        [UsedImplicitlyAttribute] public UISprite spriteFlash;
        [UsedImplicitlyAttribute] public UISprite questObjectiveCheckmark;
        [UsedImplicitlyAttribute] public UISprite checkmarkFlash;
        [UsedImplicitlyAttribute] public UISprite glowSprite;

        /// <summary>
        /// Each sprite is null-checked, so a slot may leave any of its five sprites unassigned.
        /// </summary>
        public void SetEnabled(bool enabled)
        {
            if (questObjectiveSprite)
            {
                questObjectiveSprite.enabled = enabled;
            }
            if (spriteFlash)
            {
                spriteFlash.enabled = enabled;
            }
            if (questObjectiveCheckmark)
            {
                questObjectiveCheckmark.enabled = enabled;
            }
            if (checkmarkFlash)
            {
                checkmarkFlash.enabled = enabled;
            }
            if (glowSprite)
            {
                glowSprite.enabled = enabled;
            }
        }
    }

    /// <summary>
    /// When animating, the previous objective's checkmark is ticked before the current icon lights
    /// up, and when not animating, the final state is set directly.
    /// </summary>
    private void AnimateObjective(List<QuestObjectiveSprites> objectiveSprites, MainQuest mainQuest, bool animateObjective, bool animateRelicProgress)
    {
        LogStuff("AnimateObjective");

        var index = mainQuest.currentQuestObjectiveIndex;
        ResetObjectives(objectiveSprites, index, false);

        if (animateObjective)
        {
            var prevIndex = index - 1;
            var showMainQuest = mainQuest;
            
            // At the first objective, the previous step is the last objective of the previous
            // quest, so a previous quest with 3 objectives gives prevIndex 2, and with no previous
            // quest, SetInformation is skipped.
            if (prevIndex < 0)
            {
                showMainQuest = Hero.questManager.previousMainQuest;

                if (showMainQuest != null)
                {
                    prevIndex = showMainQuest.questObjectives.Count - 1;
                }
                else
                {
                    prevIndex = 0;
                }
            }

            if (showMainQuest != null)
            {
                SetInformation
                (
                    showMainQuest, 
                    prevIndex, 
                    showMainQuest.currentObjective is RelicObjective);
            }

            var animationSequence = DOTween.Sequence();

            int i;

            // With index 3, slots 0 and 1 get their checkmarks at once and slot 2 gets the
            // animated checkmark, while at index 0 no checkmark is animated.
            for (i = 0; i < objectiveSprites.Count; i++)
            {
                if (i < index - 1)
                {
                    objectiveSprites[i].questObjectiveCheckmark.alpha = 1;
                }
                else if (i == index - 1)
                {
                    animationSequence.Append(AnimateCheckMark(objectiveSprites[i], true));
                }
            }

            // These widgets are faded to alpha 1 together; the title joins only on the first
            // objective, and the lore, progress and reward sections only on the first or last.
            List<UIWidget> widgets = new List<UIWidget>(10);

            //if this is the first objective, add an animation for the quest to actually appear
            if (index == 0)
            {
                widgets.Add(_mainQuestTitle);
            }
            widgets.Add(_objectiveForeground);
            widgets.Add(_objectiveBackground);
            
            widgets.Add(_mainQuestDescription);
            widgets.Add(_mainQuestLocation);

            if (index == 0 || index == mainQuest.questObjectives.Count - 1)
            {
                widgets.Add(_loreText);
                widgets.Add(_progressSectionSprite);
                widgets.Add(_rewardSectionSprite);
            }

            // Fills the widgets with the current objective before the sequence is played.
            SetInformation(mainQuest, index, mainQuest.currentObjective is RelicObjective);

            animationSequence.Append(AnimateObjectiveIcon(objectiveSprites[index], true));
            // Duration(true) counts loops, so the fade starts 0.4 s before the sequence built so
            // far ends; at index 0 the icon sequence alone lasts 0.9 s, so the fade starts at 0.5
            // s.
            float fadeInStart = animationSequence.Duration(true) - 0.40f;
            animationSequence.Insert(fadeInStart, AnimateFade(widgets, 1.0f));
            // The glow loop is started at the same moment as the fade rather than as a tween
            // inside the sequence, so it keeps looping after the sequence completes.
            animationSequence.InsertCallback(fadeInStart, delegate
            {
                //Make sprite loop glow on quest slightly after everything else has faded in
                var glowSprite = objectiveSprites[index].glowSprite;
                LoopGlow(glowSprite);
            });
            animationSequence.Play();
        }
        else
        {
            // The static path shows the same information with no checkmark or fade animation, and
            // SetupSprites sets the final alphas directly.
            SetInformation(mainQuest, index, mainQuest.currentObjective is RelicObjective);
            SetupSprites(objectiveSprites, index);
        }
    }
    
    /// <summary>
    /// Every tween is inserted at time 0, so all widgets fade in parallel and the sequence lasts
    /// 0.5 s whatever the count, while an empty list gives an empty sequence.
    /// </summary>
    private Sequence AnimateFade(List<UIWidget> widgetToFade, float targetAlpha)
    {
        LogStuff("AnimateFade");
        var weaponFade = DOTween.Sequence();
        for (var i = 0; i < widgetToFade.Count; i++)
        {
            var widget = widgetToFade[i];
            weaponFade.Insert(0, DOTween.To(()=> widget.alpha, a => widget.alpha = a, targetAlpha, 0.5f));
        }

        return weaponFade;
    }

    /// <summary>
    /// Plays the light-up sound, fades the icon in over 0.2 s with a 0.4 s punch scale inserted at
    /// 0 alongside it, and then appends a 0.5 s flash punch, giving 0.9 s in total when flash is
    /// set.
    /// </summary>
    private Sequence AnimateObjectiveIcon(QuestObjectiveSprites sprites, bool flash)
    {
        LogStuff("AnimateObjectiveIcon");
        var icon = sprites.questObjectiveSprite;
        var flashSprite = sprites.spriteFlash;
        var sequence = DOTween.Sequence();

        sequence.AppendCallback(delegate
        {
            UIAudio.Play("UI_QuestLightUp");
        });

        //Fade in icon
        sequence.Append(DOTween.To
        (
            () => icon.alpha,
            a => icon.alpha = a, 
            1.0f, 
            0.2f));

        //Punch Scale
        sequence.Insert(0, icon.transform.DOPunchScale(Vector3.one * 1.2f, 0.4f, 1, 1f));

        //Do Flash
        if (flash) 
        {
            // DOTween.Punch works on a Vector3, so the flash alpha is wrapped as a uniform vector
            // and read back from its x component.
            sequence.Append(DOTween.Punch
            (
                () => Vector3.one * flashSprite.alpha,
                a => flashSprite.alpha = a.x, 
                Vector3.one, 
                0.5f,
                1,
                1f));
        }
        return sequence;
    }

    /// <summary>
    /// The check scales down from twice its size to its current size over 0.5 s while its alpha
    /// rises from 0 to 1; the flash rises from 0.35 s to 0.55 s and then fades out by 0.75 s.
    /// </summary>
    private Sequence AnimateCheckMark(QuestObjectiveSprites completedSprites, bool flash)
    {
        LogStuff("AnimateCheckMark");
        var check = completedSprites.questObjectiveCheckmark;
        var flashSprite = completedSprites.checkmarkFlash;

        Transform checkTransform = check.transform;
        Sequence sequence = DOTween.Sequence();

        sequence.AppendCallback(delegate
        {
            UIAudio.Play("UI_GreenCheckmark");
        });

        sequence.Append(checkTransform.DOScale(Vector3.one * 2, 0.5f).From().SetEase(Ease.InQuart));
        sequence.Insert(0, DOTween.To(x => check.alpha = x, 0, 1, 0.5f).SetEase(Ease.InSine));

        if (flash)
        {
            sequence.Insert(0.35f, DOTween.To(a => flashSprite.alpha = a, 0, 1, 0.2f).SetEase(Ease.InQuart));
            sequence.Append(DOTween.To(a => flashSprite.alpha = a, 1, 0, 0.2f).SetEase(Ease.OutSine));
        }
        return sequence;
    }

    /// <summary>
    /// Returns how many relic icons are drawn at full alpha, which is 1 or 4 when the objective at
    /// objectiveIdx is a relic objective (depending on whether any keys are counted), and otherwise
    /// the key count.
    /// </summary>
    private int GetRelicProgress(MainQuest mq, int objectiveIdx)
    {
        if (mq.questObjectives[objectiveIdx] is RelicObjective)
        {
            return (Hero.questManager.GetRelicKeyCount(false) <= 0) ? 1 : 4;
        }
        return Hero.questManager.GetRelicKeyCount(true);
    }

    private static void LoopGlow(UISprite sp)
    {
        LogStuff("LoopGlow");

        // The fade-in runs once, while the scale pulses between 1 and 1.2 forever (-1 loops,
        // Yoyo). Any earlier glow tweens on this sprite are killed before the new ones start.
        DOTween.Kill(sp);
        // Both tweens are tagged with the sprite as their target, which is what lets the
        // DOTween.Kill call above find them on the next call, so loops do not stack.
        DOTween.To(a => sp.alpha = a, 0, 1, 0.5f).SetEase(Ease.InQuart).SetTarget(sp);
        DOTween.To(s => sp.transform.localScale = s * Vector3.one, 1, 1.2f, 0.7f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear).SetTarget(sp);
    }

    public void ForceCompleteObjective()
    {
    }

    /// <summary>
    /// Only called here with transparent false, so every icon gets alpha 1, and the flash and glow
    /// sprites are zeroed so a fresh animation starts from nothing.
    /// </summary>
    private void ResetObjectives(List<QuestObjectiveSprites> objectiveSprites, int currentIndex, bool transparent)
    {
        LogStuff("ResetObjectives");
        for (var i = 0; i < objectiveSprites.Count; i++)
        {
            var objectiveSprite = objectiveSprites[i];

            if (transparent)
            {
                objectiveSprites[i].questObjectiveSprite.alpha = i >= currentIndex ? 0.5f : 1;
            }
            else
            {
                objectiveSprite.questObjectiveSprite.alpha = 1;
            }
            
            if (objectiveSprite.questObjectiveCheckmark)
            {
                // The checkmark is hidden from the just-completed slot onward, so with
                // currentIndex 2, slot 0 shows its check and slots 1 and up are hidden, ready for
                // the animation.
                objectiveSprite.questObjectiveCheckmark.alpha = i >= (currentIndex - 1) ? 0 : 1;
            }
            if (objectiveSprite.spriteFlash)
            {
                objectiveSprite.spriteFlash.alpha = 0;
            }
            if (objectiveSprite.glowSprite)
            {
                objectiveSprite.glowSprite.alpha = 0;
            }
        }
    }

    public override void SendToBack()
    {
        // Pops the tutorial message only if this popup recorded pushing one, and the flag is reset
        // first so the pop happens just once.
        if (_showingTravelTutorial)
        {
            _showingTravelTutorial = false;
            UIController.instance.PopTutorialMessage();
        }
        LogStuff("SendToBack");
        UIController.instance.EnableNotificationCategory(NotificationManager.Category.MainQuest, 1);
        base.SendToBack();
    }

    /// <summary>
    /// activateButton is only forwarded to SetupQuestText, where it chooses the recovered-relic
    /// lore text.
    /// </summary>
    private void SetInformation(MainQuest mainQuest, int objectiveIndex, bool activateButton)
    {
        LogStuff("SetInformation");
        SetTitles(mainQuest);
        SetupQuestText(mainQuest, objectiveIndex, activateButton);
        SetupReward(mainQuest, objectiveIndex);
    }

    private void SetTitles(MainQuest mq)
    {
        LogStuff("SetTitles");
        _mainQuestSubTitle.SetText(mq.title);
    }

    private void SetupQuestText(MainQuest mq, int objectiveIndex, bool activateButton)
    {
        LogStuff("SetupQuestText");
        QuestObjectiveAbs quest = mq.questObjectives[objectiveIndex];
        _mainQuestDescription.text = quest.objectivePresentation.GetTitle();
        _mainQuestLocation.text = quest.objectivePresentation.targetLocation;

        //Find out if quest ends with relic
        RelicObjective relicObjective = mq.questObjectives[mq.questObjectives.Count - 1] as RelicObjective;
        string finalObjectiveTargetName = null;

        if (relicObjective != null)
        {
            finalObjectiveTargetName = Relic.GetDisplayName(((RelicQuestEventArgs)relicObjective.questEventArgs[0]).relic.skeletonId, ((RelicQuestEventArgs)relicObjective.questEventArgs[0]).relic.piece);
        }

        //If not currently in overworld, overwrite lore text
        //With different text if objective ends with relic
        if ((mq.currentObjective is RelicObjective) && activateButton 
            && relicObjective != null)
        {
            _loreText.SetText
                (
                "{0}\n{1}\n{2}",
                Strings.MainQuest.YouRecoveredRelic.Populate(finalObjectiveTargetName),
                FLAVOR_TEXT_SEPARATOR,
                Strings.MainQuest.MainQuest_Return.Populate(GuardianData.datasource.Find(((RelicQuestEventArgs)relicObjective.questEventArgs[0]).relic.skeletonId).localizedName)
                );
            _questProgress.text = string.Empty;
        }
        else
        {
            // A <br> becomes a blank line, and every blank line becomes a separator line, so
            // "A<br>B" becomes "A\n\nB" and then "A\n•\nB".
            string questText = mq.flavorText.Replace("<br>", "\n\n").Replace("\n\n", "\n" + FLAVOR_TEXT_SEPARATOR + "\n");

            questText = questText.FromSimpleMarkup(false);

            if (string.IsNullOrEmpty(finalObjectiveTargetName))
            {
                _loreText.SetText(questText);
            }
            else
            {
                _loreText.SetText
                    (
                    "{0}\n{1}\n{2}",
                    Strings.MainQuest.MainQuest_RecoverRelic.Populate(finalObjectiveTargetName),
                    FLAVOR_TEXT_SEPARATOR,
                    questText
                    );
            }
        }

        int goal;
        int progress = quest.GetProgress(out goal);
        // The fill is progress over goal, so 3 of 5 gives 0.6, and the progress text is shown only
        // when the goal is positive.
        _progressBar.value = progress / (float) goal;
        _questProgress.text = goal <= 0 ? string.Empty : quest.objectivePresentation.GetProgressText(ObjectivePresentation.ProgressTemplate.ProgressBar);

        SpriteID bgSprite = SpriteID.None;
        SpriteID fgSprite = SpriteID.None;
        bool isCorrupted = false;

        // A direct cast throws if the presentation is another type, while a null presentation
        // passes through and leaves both sprites at None.
        MainQuestObjectivePresentation objPresentation = (MainQuestObjectivePresentation)quest.objectivePresentation;

        if (objPresentation != null)
        {
            bgSprite = objPresentation.GetBackgroundImage();
            fgSprite = objPresentation.GetForegroundImage();
            if (mq.currentObjective != null)
            {
                // The corruption flag comes from the first event argument of the quest's current
                // objective, whichever objective index is shown.
                isCorrupted = (mq.currentObjective.questEventArgs[0].isCorrupted);
            }
        }

        Sprites.SelectSprite(_objectiveBackground, bgSprite);
        Sprites.SelectSprite(_objectiveForeground, fgSprite);
        _objectiveCorruption.gameObject.SetActive(isCorrupted);
        // Resizes the foreground widget to its new sprite's native size.
        _objectiveForeground.MakePixelPerfect();

        SetupTimeline(mq);
        SetupRelicProgress();
    }

    /// <summary>
    /// This method is for the bar at the top of the main quest popup that displays the relic portions you currently have made regardless of which portion you are wanting
    /// </summary>
    private void SetupRelicProgress()
    {
        // No keys shows the relic icon alone, while any keys shows the key icon along with the
        // other entries.
        int relicProgress = Hero.questManager.GetRelicKeyCount(false);

        if (relicProgress == 0)
            Sprites.SelectSprite(_relicIcons[0], SpriteID.HighResAtlas_mainquest_icon_relic);
        else
            Sprites.SelectSprite(_relicIcons[0], SpriteID.HighResAtlas_mainquest_icon_key);

        _relicIcons[0].MakePixelPerfect();

        for (int i = 1; i < _relicIcons.Count; i++)
        {
            _relicIcons[i].gameObject.SetActive(relicProgress > 0);
        }   

        // Icons below this count get full alpha and the rest are dimmed, so with 4 icons and a
        // count of 1, icon 0 is bright and icons 1 to 3 are dimmed.
        int relicCompareProgress = GetRelicProgress(Hero.questManager.mainQuest, Hero.questManager.mainQuest.currentQuestObjectiveIndex);

        for (int i = 0; i < _relicIcons.Count; i++)
        {
            _relicIcons[i].alpha = i >= relicCompareProgress ? DIMMED_ALPHA : 1.0f;
        }

        // Alignment is deferred one frame so that the layout sees the activation changes made
        // above.
        Timer.ExecuteNextFrame(() => _relicProgressLayout.Align(true));
    }

    private void SetupReward(MainQuest mq, int objectiveIndex)
    {
        LogStuff("SetupReward");
        QuestObjectiveAbs quest = mq.questObjectives[objectiveIndex];
        MaterialReward reward = quest.GetMainQuestReward();

        // A missing reward hides the whole reward section, which BringToFront also checks before
        // realigning it.
        if (reward == null)
        {
            _rewardSectionLayout.gameObject.SetActive(false);
        }
        else
        {
            switch (reward.materialType)
            {
                // Experience is shown as formatted text with no icon, while other materials show
                // their inventory icon and the bare amount.
                case MaterialReward.MaterialType.Experience:
                {
                    _rewardIcon.gameObject.SetActive(false);
                    _rewardAmount.SetText(Strings.UI.Reward_XP, reward.amount);
                    break;
                }
                default:
                {
                    _rewardIcon.gameObject.SetActive(true);
                    Sprites.SelectSprite(_rewardIcon, reward.inventoryIcon);
                    _rewardAmount.SetText(reward.amount.ToString());
                    break;
                }
            }
            _rewardSectionLayout.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Earlier slots get their checkmark and icon at full alpha, the current slot gets only its
    /// icon, and later slots keep the alphas ResetObjectives gave them.
    /// </summary>
    private void SetupSprites(List<QuestObjectiveSprites> objectiveSprites, int index)
    {
        for (var i = 0; i < objectiveSprites.Count; ++i)
        {
            if (i < index)
            {
                objectiveSprites[i].questObjectiveCheckmark.alpha = 1;
                objectiveSprites[i].questObjectiveSprite.alpha = 1;
            }
            else if (i == index)
            {
                objectiveSprites[i].questObjectiveSprite.alpha = 1;
            }
        }

        // The glow is started only when index falls within the slot list.
        if (index < objectiveSprites.Count)
        {
            LoopGlow(objectiveSprites[index].glowSprite);
        }
    }

    private void SetupTimeline(MainQuest mq)
    {
        ChannelMaskController.Channel maskChannel = ChannelMaskController.Channel.Blue;
        // One or three objectives use blue, two use alpha, four use green and five use red, while
        // any other count keeps the blue default.
        switch (mq.questObjectives.Count)
        {
            case 1:
            case 3:
                maskChannel = ChannelMaskController.Channel.Blue;
                break;
            case 2:
                maskChannel = ChannelMaskController.Channel.Alpha;
                break;
            case 4:
                maskChannel = ChannelMaskController.Channel.Green;
                break;
            case 5:
                maskChannel = ChannelMaskController.Channel.Red;
                break;
        }
        _archMaskController.SoloChannel(maskChannel);

        //Setup objective icons
        var iconGuide = _objectiveIconGuideParents[mq.questObjectives.Count - 1];
        for (int i = 0; i < _objectiveIcons.Count; i++)
		{
            //Only build icons, there is an objective for them
		    if (mq.questObjectives.Count > i)
		    {
                MainQuestObjectivePresentation presentation = (MainQuestObjectivePresentation)mq.questObjectives[i].objectivePresentation;
                SpriteID iconSprite = presentation.GetIcon();

                QuestObjectiveSprites objectiveSprites = _objectiveIcons[i];
                objectiveSprites.SetEnabled(true);

                // Icons are placed at the guide children for this objective count, so the same
                // slots line up along differently shaped arches.
                objectiveSprites.questObjectiveSprite.transform.localPosition = iconGuide.GetChild(i).localPosition;
                Sprites.SelectSprite(objectiveSprites.questObjectiveSprite, iconSprite);
                objectiveSprites.questObjectiveSprite.MakePixelPerfect();

                // The flash uses the same sprite as the icon, so its outline matches the icon when
                // it punches.
                Sprites.SelectSprite(objectiveSprites.spriteFlash, iconSprite);
                objectiveSprites.spriteFlash.MakePixelPerfect();
            }
            else
            {
                _objectiveIcons[i].SetEnabled(false);
            }
		}
    }

    private void UnloadTextures()
    {
        // Both the widget texture and the material texture are cleared so that no reference is
        // left, after which unloading unused assets can free the timeline texture.
        _archMaskController.GetComponent<UITexture>().mainTexture = null;
        _archMaskController.GetComponent<UITexture>().material.mainTexture = null;
        Resources.UnloadUnusedAssets();
    }

    private void LoadTextures()
    {
        // The texture is loaded only when the widget has none, so repeat opens on low-memory
        // devices do not load it again.
        if (_archMaskController.GetComponent<UITexture>().mainTexture == null)
        {
            Texture timeline = (Texture)Resources.Load("ui/textures/mainquest_time_line");
            _archMaskController.GetComponent<UITexture>().mainTexture = timeline;
            _archMaskController.GetComponent<UITexture>().material.mainTexture = timeline;
        }
    }
}
