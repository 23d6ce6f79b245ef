/*
 * Shows one mission in a card: a difficulty label and icon, the title and location, either a
 * progress bar or a claim button, and the reward. SetMission stores the mission and, only when it
 * is a different object, blanks the card and fades it in with a flashing panel; if the object is
 * inactive, the fade waits for OnEnable. Claiming hands the mission to the mission manager and
 * then loads the manager's current mission of the same difficulty back into the card.
 */
using System;
using DG.Tweening;
using JetBrains.Annotations;
using Seltalio.data;
using Seltalio.data.strings;
using UnityEngine;

namespace Seltalio.UI
{
    public class MissionInfoModule : UIModule
    {
        [SerializeField] private UILabel _missionDifficultyLabel;
        [SerializeField] private UISprite _missionDifficultySprite;
        [SerializeField] private UILabel _inlayLabel;
        [SerializeField] private UILabel _missionTitle;
        [SerializeField] private UILabel _missionLocation;
        [SerializeField] private UIProgressBar _progressBar;
        [SerializeField] private UILabel _progressLabel;
        [SerializeField] private GameObject _claimButton;
        [SerializeField] private UIPanel _flashPanel;
        /// <summary>
        /// Fetched in Awake; its alpha fades the whole card.
        /// </summary>
        private UIWidget _moduleWidget;
        private Mission _mission;
        [SerializeField] private Vector3 _locationDependentTitlePosition = Vector3.zero;
        [SerializeField] private Vector3 _locationInDependentTitlePosition = Vector3.zero;
        [SerializeField] private MissionRewardHelper _rewardHelper;
        /// <summary>
        /// Set when a fade is asked for while the object is inactive, so that OnEnable runs the
        /// fade later.
        /// </summary>
        private bool _animateOnEnable;

        [UsedImplicitly]
        private void Awake()
        {
            _moduleWidget = GetComponent<UIWidget>();
        }

        #region "Overrides of UIModule"

        public override void Init(object preparePayload = null)
        {
            base.Init(preparePayload);

            // Init hooks the claim button's click to Claim.
            UIEventListener.Get(_claimButton).onClick += Claim;
        }

        #endregion

        public void SetDifficulty(Mission.Difficulty difficulty)
        {
            // Each of the three difficulties sets an upper-case label and its icon; any other
            // value throws before the sprite is resized.
            switch (difficulty)
            {
                case Mission.Difficulty.Easy:
                    StringDB.SetText(_missionDifficultyLabel, Strings.DIFFICULTY_EASY.ToUpper());
                    _missionDifficultySprite.SelectSprite(SpriteID.HighResAtlas_icon_easy_mission);
                    break;
                case Mission.Difficulty.Hard:
                    StringDB.SetText(_missionDifficultyLabel, Strings.DIFFICULTY_HARD.ToUpper());
                    _missionDifficultySprite.SelectSprite(SpriteID.HighResAtlas_icon_hard_mission);
                    break;
                case Mission.Difficulty.Epic:
                    StringDB.SetText(_missionDifficultyLabel, Strings.DIFFICULTY_EPIC.ToUpper());
                    _missionDifficultySprite.SelectSprite(SpriteID.HighResAtlas_icon_epic_mission);
                    break;
                default:
                    throw new ArgumentOutOfRangeException("difficulty");
            }
            // Resizes the sprite widget to the chosen sprite's native size.
            _missionDifficultySprite.MakePixelPerfect();
        }

        public void SetMission(Mission mission, bool instant = false)
        {
            // The comparison is by reference: passing the same mission again, for example after
            // its progress changes, only refreshes the values with no new fade, while a different
            // mission or a switch to null resets the alpha and animates.
            if (_mission != mission)
            {
                _mission = mission;
                ResetModule();
                AnimateModule(instant);
            }
            SetMissionValues();
        }

        [UsedImplicitly]
        private void OnEnable()
        {
            if (_animateOnEnable)
            {
                _animateOnEnable = false;
                // Runs the deferred fade with fresh values, starting from zero alpha.
                ResetModule();
                SetMissionValues();
                AnimateModule();
            }
        }

        private void ResetModule()
        {
            // Both the card and the flash start invisible before any fade.
            _flashPanel.alpha = 0f;
            _moduleWidget.alpha = 0f;
        }

        private void AnimateModule(bool instant = false)
        {
            if (instant)
            {
                // In the instant case the card is fully visible and there is no flash.
                _flashPanel.alpha = 0f;
                _moduleWidget.alpha = 1f;
            }
            else
            {
                if (!gameObject.activeInHierarchy)
                {// Can't stay dormant in an inactive game object.
                    _animateOnEnable = true;
                    return;
                }

                // The card fades in over 0.5 s; the flash panel fades from 0 to 1 over 0.8 s and,
                // with two yoyo loops, back to 0, so it ends hidden after 1.6 s.
                DOTween.To(a => _moduleWidget.alpha = a, 0f, 1f, 0.5f).SetEase(Ease.InQuart);
                DOTween.To(a => _flashPanel.alpha = a, 0f, 1f, 0.8f).SetEase(Ease.InQuart).SetLoops(2, LoopType.Yoyo);
            }
        }

        private void SetMissionValues()
        {
            // With no mission, the card shows a placeholder title and hides the claim button, the
            // progress bar and the reward.
            if (_mission == null)
            {
                StringDB.SetText(_missionTitle, "[No missions available]");
                StringDB.SetText(_missionLocation, string.Empty);
                _claimButton.SetActive(false);
                _progressBar.gameObject.SetActive(false);
                StringDB.SetText(_inlayLabel, string.Empty);
                _rewardHelper.gameObject.SetActive(false);
            }
            else
            {
                StringDB.SetText(_missionTitle, _mission.objective.objectivePresentation.GetTitle());
                // Uses the "everywhere" text when the objective has no location; otherwise it
                // shows the mission's location string.
                if (_mission.objective.location == null)
                {
                    StringDB.SetText(_missionLocation, Strings.UI.MissionLocationEverywhere);
                }
                else
                {
                    StringDB.SetText(_missionLocation, _mission.location);
                }

                // The title position depends on whether the presentation names a target location,
                // which is checked separately from the location label above.
                if(string.IsNullOrEmpty(_mission.objective.objectivePresentation.targetLocation))
                {
                    _missionTitle.transform.localPosition = _locationInDependentTitlePosition;
                }
                else
                {
                    _missionTitle.transform.localPosition = _locationDependentTitlePosition;
                }

                // A complete mission shows the claim button and hides the progress bar; an
                // incomplete one does the reverse.
                _claimButton.SetActive(_mission.isComplete);
                _progressBar.gameObject.SetActive(!_mission.isComplete);
                if (_mission.isComplete)
                {
                    StringDB.SetText(_inlayLabel, Strings.MISSION_COMPLETED);
                }
                else
                {
                    StringDB.SetText(_inlayLabel, Strings.MISSION_PROGRESS);
                    int maxProgress;
                    var progress = _mission.objective.GetProgress(out maxProgress);
                    // Float division makes 3 of 10 give 0.3 rather than integer 0; at zero
                    // progress the bar's foreground is made fully transparent.
                    _progressBar.value = progress / (float) maxProgress;
                    _progressBar.foregroundWidget.alpha = _progressBar.value > 0 ? 1f : 0f;
                    StringDB.SetText(_progressLabel, _mission.objective.objectivePresentation.GetProgressText(ObjectivePresentation.ProgressTemplate.ProgressBar));
                }

                _rewardHelper.gameObject.SetActive(true);
                // Setup receives the completion flag along with the reward.
                _rewardHelper.Setup(_mission.reward, _mission.isComplete);

            }
        }

        private void Claim(GameObject button)
        {
            // Claiming needs a complete mission; otherwise an error is logged and nothing changes.
            if (!_mission.isComplete)
            {
                Log.Error("Cannot claim incomplete mission");
                return;
            }

            // Pending MissionComplete breadcrumbs are consumed before the claim.
            Hero.breadcrumbManager.ConsumeAllEvents(GameEventType.MissionComplete);
            Hero.questManager.missionManager.Claim(_mission);
            Refresh();
        }

        private void Refresh()
        {
            // Loads the manager's current mission of the claimed mission's difficulty; if that is
            // a different object, SetMission fades the card in again.
            switch (_mission.missionDifficulty)
            {
                case Mission.Difficulty.Easy:
                    SetMission(Hero.questManager.missionManager.easyMission);
                    break;
                case Mission.Difficulty.Hard:
                    SetMission(Hero.questManager.missionManager.hardMission);
                    break;
                case Mission.Difficulty.Epic:
                    SetMission(Hero.questManager.missionManager.epicMission);
                    break;
            }
        }

        public void FakeComplete()
        {
		}
	}
}
