/*
 * Drives the combat overlay: it shows the player's and enemy's bars, the potion and wrath buttons,
 * the equipped shards and the first tutorial's attack and parry prompts. Init subscribes once to
 * combat, tutorial and pause events, and each Show then reloads the widgets from the hero and the
 * current enemy. The panel stays disabled until ShowCombatUI runs, either from the UI event or
 * from a 2-second fallback timer. Every frame, Update eases the enemy bar toward _targetEnemyLife
 * and cross-fades the wrath highlights. The win and lose handlers route the end of a fight to
 * looting, cutscenes, the defeat animation or a reset screen stack.
 */
#define DEBUG_LEVEL_1

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DG.Tweening;
using JetBrains.Annotations;
using Seltalio;
using Seltalio.Common.Extensions;
using Seltalio.Common.Timer;
using Seltalio.data;
using Seltalio.data.strings;
using Seltalio.UI;
using UnityEngine;
using UnityEngine.Serialization;

namespace Seltalio.UI
{
	public class CombatScreen : UIScreen
	{
		/// <summary>
		/// States for the enemy bar's underlay. Normal fades the underlay out after each hit. Rage
		/// holds it opaque at its last value, so all damage dealt during wrath stays marked.
		/// EndRage slides it down to the bar and then returns to Normal.
		/// </summary>
		private enum EnemyBarState
		{
			Normal,
			Rage,
			EndRage
		}

		/// <summary>
		/// Indexes into _shardFlashFades and _shardFlashZooms, which hold only the potion and wrath
		/// flashes. They are not the same as the slot indexes below.
		/// </summary>
		private const int POTION_SHARD_FLASH_INDEX = 0;
		private const int WRATH_SHARD_FLASH_INDEX = 1;

		/// <summary>
		/// Order of the three shard sockets. It matches the array built in SetupShards and the
		/// _glowSprites indexes 0, 1 and 2 used by the glow methods.
		/// </summary>
		private const int HEROIC_SHARD_SLOT_INDEX = 0;
		private const int POTION_SHARD_SLOT_INDEX = 1;
		private const int WRATH_SHARD_SLOT_INDEX = 2;

		/// <summary>
		/// Time in seconds for a full 0 to 1 swing of a bar. MoveTowards steps by deltaTime divided
		/// by this, so a drop from 1.0 to 0.4 takes about 0.6 s.
		/// </summary>
		private const float HEALTH_FULL_CHANGE_DURATION = 1f;
		private const float HEALTH_UNDERLAY_FADE_DURATION = 0.75f;
		private const float WRATH_BUTTON_FX_FADE_DURATION = 0.25f;
		/// <summary>
		/// Advanced by WrathStarted and WrathEnded, and set back to Normal by AnimateEnemyLife once
		/// the underlay catches up with the bar.
		/// </summary>
		private EnemyBarState _enemyBarState;
		private UIPanel _screenPanel;
		[FormerlySerializedAs("enemyHealthBar")]
		[SerializeField]
		private WidgetReferences _enemyHealthBar;

		[FormerlySerializedAs("potionButton")]
		[SerializeField]
		private WidgetReferences _potionButton;

		[Header("Player box")]
		[SerializeField] private PlayerBarsHelper _playerBarsHelper;
		[SerializeField] private UISprite _playerFrame;
		[SerializeField] private UISprite _playerBoxShield;
		[SerializeField] private UILabel _heroLevelLabel;

		[Header("Potion")]
		[SerializeField] private GameObject _potionButtonGameObject;
		[SerializeField] private UISprite _potionFlash;
		[SerializeField] private UIWidget[] _potionHighlightWidgets;
		[FormerlySerializedAs("_potionSlots3")]
		[SerializeField] private UISprite[] _potionSlots;
		[SerializeField] private UISprite[] _potionSlotGlows;
		[SerializeField] private UISprite _potionButtonFrameSprite; // needed for tutorial highlights
		
		[Header("Wrath")]
		[SerializeField] private Collider _wrathButtonCollider;
		[SerializeField] private UIWidget _wrathButtonBlueHighlights;
		[SerializeField] private TweenScale _wrathButtonBlueGlowZoom;
		[SerializeField] private TweenAlpha _wrathButtonBlueGlowFade;
		[SerializeField] private UIWidget _wrathButtonGreenHighlight;

		[Header("Shards")]
		[SerializeField] private UISprite[] _shardSlots;
		[SerializeField] private TweenAlpha[] _shardFlashFades;
		[SerializeField] private TweenScale[] _shardFlashZooms;
		[SerializeField] private UISprite[] _glowSprites;
		[SerializeField] private UIGrid _shardGrid;

		[Header("Enemy box")]
		[SerializeField] private UISlider _enemyLifeBar;
		[SerializeField] private UISlider _enemyLifeBarUnderlay;
		[SerializeField] private UILabel _enemyLifeCountLabel;
		[SerializeField] private UILabel _enemyLevelLabel;
		[SerializeField] private UISprite _enemyIcon;
		[SerializeField] private UILabel _enemyName;
		/// <summary>
		/// Enemy life as a fraction of max life (0 to 1), set by ReceiveEnemyLifeChange.
		/// AnimateEnemyLife moves the visible bar toward it each frame.
		/// </summary>
		private float _targetEnemyLife;
		[SerializeField] private GameObject _enemyGlow;
		[SerializeField] private UISprite _enemyGlowIcon;

        [SerializeField]
        private UISprite _potionLockedShield;

        private FullScreenFXModule _fullScreenFxModule;

		/// <summary>
		/// Replaced in Init with tweens from ExploreScreen. RefreshPotions indexes it in step with
		/// _potionSlots and _potionSlotGlows.
		/// </summary>
		private DG.Tweening.Tween[] _potionGlowTweens = new DG.Tweening.Tween[3];
		/// <summary>
		/// Cleared in Show and set by ShowCombatUI, so the event and the fallback timer enable the
		/// panel only once.
		/// </summary>
		private bool _combatUIshown;
		/// <summary>
		/// Reset in each Show, so the low-life potion prompt fires at most once per opening of the
		/// screen.
		/// </summary>
		private bool _animatedPotionHighlight;
		/// <summary>
		/// Looping glow tweens, one per shard socket. A null value means that glow is not running,
		/// and SetupShards uses that to pick a lit or a disabled sprite.
		/// </summary>
		private Tweener _wrathGlow;
		private Tweener _potionGlow;
		private Tweener _heroicGlow;

        [SerializeField]
        private GameObject _tutorialParent;

        [SerializeField][UsedImplicitly] private List<TutorialArrowReferences> _attackArrows = new List<TutorialArrowReferences>();
        [SerializeField][UsedImplicitly] private List<TutorialArrowReferences> _parryArrows = new List<TutorialArrowReferences>();

        public override bool isFullyOpaque {
			get {
				return false;
			}
		}

		/// <summary>
		/// Runs once, wiring the screen to static events. Handlers stay attached, so they fire
		/// whenever the events are raised, shown or not.
		/// </summary>
		public override void Init(object preparePayload = null)
		{
			base.Init(preparePayload);

			this._screenPanel = GetComponent<UIPanel>();

			// Must exist before the onPlayerDrinkPotion subscription below, because that method
			// group is bound to this instance when the line runs.
			_fullScreenFxModule = ModuleFactory.CreateModule<FullScreenFXModule>(gameObject, string.Empty);
			
			UIInterface.onShowCombatUI += this.ShowCombatUI;
			CombatManager.onCombatStart += this.UpdateEnemyIcon;
			CombatManager.onWinCombat += this.WinEvent;
			CombatManager.onLoseCombat += this.LoseEvent;
			CombatManager.onCombatEnd += this.EndCombat;
			CombatManager.onPlayerLifeChanged += (playerLife) =>
			{
				_playerBarsHelper.ReceiveLifeChange(playerLife);
			};
			CombatManager.onEnemyLifeChanged += this.ReceiveEnemyLifeChange;
			CombatManager.onWrathStart += this.WrathStarted;
			CombatManager.onWrathEnd += this.WrathEnded;
			CombatManager.onWrathChargedUp += this.WrathChargeUp;
			CombatManager.onPlayerDrinkPotion += _fullScreenFxModule.AnimateHealEffect;
			CombatManager.onHitPlayer += hit =>
			{
				this.PlayerHitEffect(hit);
				// Turns the low-life overlay on below a quarter of max life, for example below 50
				// of 200. Drinking a potion turns it off again.
				if (Hero.currentLife < Hero.maxLife / 4f) _fullScreenFxModule.EnableLowLifeEffect(true);
			};
			_playerBarsHelper.OnInit();

            var slider = _enemyLifeBar.foregroundWidget.GetComponent<UISprite>();

            // After each tutorial objective completes, the attack prompt and the progress counter
            // are refreshed for whatever objective is now current.
            TutorialManager.objectiveCompleted += () =>
            {
                UpdateAttackTutorialUI();
                UpdateAttackParryCount();
            };

            TutorialManager.tutorialObjectiveActivated += TutorialObjectiveActivated;
            
            // Clears the arrows and message only when the first tutorial finishes. Other tutorials
            // leave this UI alone.
            TutorialManager.tutorialCompleted += (tutorial) =>
            {
                if (tutorial.tutorialId == TutorialData.TutorialIdentifier.Act1Tutorial1)
                {
                    DisableTutorialUI();
                }
            };

            // Hooks the first tutorial's attack prompt and the parry arrows up front.
            // UpdateParryTutorialUI attaches to the tutorial enemy if that tutorial is active now.
            UpdateAttackTutorialUI();
            UpdateParryTutorialUI();

            GameInterface.onGamePause += (paused) =>
            {
                // Both tutorial checks wait for the fight's unpause, so a prompt pushed from here
                // does not land behind the pause menu; unpauses outside a fight are left alone.
                if (!paused && CombatManager.isInCombat)
                {
                    CheckForWrathTutorialTriggerDelayed();
                    CheckAndTriggerPotionTutorial();
                }
            };

            // Replaces the placeholder array with one tween per potion slot glow.
            _potionGlowTweens = ExploreScreen.CreatePotionGlowTweens(_potionSlotGlows);
		}

        /// <summary>
        /// Each hit plays the hit effect and rechecks the potion prompt, since a hit is what pushes
        /// life under its threshold.
        /// </summary>
        private void PlayerHitEffect(CombatManager.Hit hit)
        {
            _fullScreenFxModule.AnimateHitEffect(hit);
            CheckAndTriggerPotionTutorial();
        }

        /// <summary>
        /// Shows the potion prompt once when every condition holds: life is below a fifth of max
        /// (under 40 of 200), the potion feature is highlighted, no prompt has been shown yet, and
        /// a full potion exists. It then freezes the fight until the button is pressed.
        /// </summary>
        private void CheckAndTriggerPotionTutorial()
        {
            if (Hero.currentLife < Hero.maxLife / 5f && 
                FeatureUnlockSystem.IsGameFeatureHighlighted(FeatureUnlockSystem.Features.UsePotion) && 
                !_animatedPotionHighlight && 
                Hero.potionManager.HasFullPotion())
            {
                UIController.instance.PushTutorialMessage(Strings.Tutorial.PotionInCombat_Title, Strings.Tutorial.PotionInCombat_Subtitle, 
                    placement: TutorialMessageModule.Placement.Top, targetWidget: _potionButtonFrameSprite);

                _animatedPotionHighlight = true;
                _potionButtonGameObject.FlashHighlight(_potionFlash, null, _potionHighlightWidgets);
                // The fight is paused and swipes are blocked so the player must use the potion.
                // PotionButtonClicked resumes it.
                CombatManager.Pause();
                TutorialManager.SetHeroSwipeDirection(CombatManager.DirectionEnum.None);
            }
        }

        /// <summary>
        /// Assumes _potionSlotGlows, _potionGlowTweens and the hero's potion list have at least as
        /// many entries as _potionSlots.
        /// </summary>
        private void RefreshPotions () {
            for (int i = 0; i < _potionSlots.Length; i++) {
                ExploreScreen.SetPotionSprite(_potionSlots[i], _potionSlotGlows[i], _potionGlowTweens[i], Hero.potionManager.potions[i].state);
            }
        }

        /// <summary>
        /// Rebuilds the whole overlay for the current enemy on each opening. The panel itself stays
        /// disabled until ShowCombatUI.
        /// </summary>
        public override void Show(object preparePayload = null)
        {
            _fullScreenFxModule.Show();
		    _playerBarsHelper.playerLifeBar.SetActive(FeatureUnlockSystem.IsGameFeatureUnlocked(FeatureUnlockSystem.Features.PlayerLifeBar));
		    _playerBarsHelper.playerWrathBar.SetActive(FeatureUnlockSystem.IsGameFeatureUnlocked(FeatureUnlockSystem.Features.PlayerWrathBar));
            _enemyHealthBar.Enable(FeatureUnlockSystem.IsGameFeatureUnlocked(FeatureUnlockSystem.Features.PlayerLifeBar));
            _potionButton.Enable(FeatureUnlockSystem.IsGameFeatureUnlocked(FeatureUnlockSystem.Features.UsePotion));

		    // The lock shield follows the potion unlock, except during the first tutorial, where
		    // it is hidden even while potions are still locked.
		    _potionLockedShield.enabled = !FeatureUnlockSystem.IsGameFeatureUnlocked(FeatureUnlockSystem.Features.UsePotion);
            if (!Hero.playerProfile.isTutorialOver)
            {
                if (TutorialManager.currentTutorial != null)
                {
                    if (TutorialManager.currentTutorial.tutorialId == TutorialData.TutorialIdentifier.Act1Tutorial1)
                    {
                        _potionLockedShield.enabled = false;    
                    }
                }
            }

            base.Show(preparePayload);

            _playerBarsHelper.OnShow();

			UIController.instance.PauseNotificationsForCombat();

            RefreshPotions();
			SetupShards();

			// Feeds the enemy's current life through the usual path, so a full-life enemy snaps
			// the bar to 1 and the labels are filled.
			this.ReceiveEnemyLifeChange(CombatManager.currentEnemy.currentLife);
			StringDB.SetText(_heroLevelLabel, Hero.level.ToString(CultureInfo.InvariantCulture));
			StringDB.SetText(_enemyLevelLabel, CombatManager.currentEnemy.level.ToString(CultureInfo.InvariantCulture));
			this._enemyLevelLabel.color = DifficultyData.GetColor(CombatManager.currentEnemy);
			StringDB.SetText(_enemyName, CombatManager.currentEnemy.displayName);
			this._enemyName.color = DifficultyData.GetColor(CombatManager.currentEnemy);
			// The blue highlight starts hidden and the green one visible. AnimateWrath then blends
			// them toward the current wrath charge.
			this._wrathButtonBlueHighlights.alpha = 0f;
			this._wrathButtonGreenHighlight.alpha = 1f;
            // Disables the wrath button collider and shows the shield. WrathChargeUp, directly or
            // through ShowCombatUI, re-enables them if wrath is full.
            this.ResetWrathButton();
            UpdateEnemyIcon();

		    UIInterface.FadeFromColor(Color.white, 2f);

			// The panel is hidden until ShowCombatUI. If that has not happened within 2 seconds,
			// the timer logs an error and forces it, unless the screen has gone inactive.
			this._screenPanel.enabled = false;
			this._combatUIshown = false;
            Timer.ExecuteWithDelay(2f, () =>
			{
				if (!this.gameObject.activeInHierarchy) return;
			    if (this._combatUIshown) return;
			    Log.Error("Combat UI was not shown after 2 seconds. Calling ShowCombatUI() from timer.");
			    this.ShowCombatUI();
			});

            _tutorialParent.SetActive(true);
            // Hides all arrows and clears any leftover message, then resets the potion prompt flag
            // and button transform for the new fight.
            DisableTutorialUI();
            _animatedPotionHighlight = false;
		    ResetPotionButton();
            CheckForWrathTutorialTriggerDelayed();

		    // Applies the quarter-life threshold at once, so a fight started with low life opens
		    // with the overlay already on.
		    _fullScreenFxModule.EnableLowLifeEffect(Hero.currentLife < Hero.maxLife / 4f);
		}

        /// <summary>
        /// While wrath is unlocked but never used, it waits 1 s and then, only if no popup is on
        /// top, shows the wrath prompt on the player frame, pauses combat, blocks swipes and forces
        /// the panel on. WrathClicked undoes the pause.
        /// </summary>
        private void CheckForWrathTutorialTriggerDelayed()
        {
            if (!FeatureUnlockSystem.IsGameFeatureUsed(FeatureUnlockSystem.Features.Wrath) &&
                FeatureUnlockSystem.IsGameFeatureUnlocked(FeatureUnlockSystem.Features.Wrath))
            {
                Timer.ExecuteWithDelay(1f, () =>
                {
                    if (UIController.instance.GetTopmostPopup() == null)
                    {
                        UIController.instance.PushTutorialMessage(Strings.Tutorial.TapToTriggerWrathTitle, Strings.Tutorial.TapToTriggerWrathSubtitle, false, targetWidget: _playerFrame);
                        CombatManager.Pause();
                        TutorialManager.SetHeroSwipeDirection(CombatManager.DirectionEnum.None);
                        ShowCombatUI();
                    }
                });
            }
        }

        /// <summary>
        /// The heroic glow loops forever and no other handler stops it, so it is killed here. The
        /// potion and wrath glows are stopped by Update and WrathEnded.
        /// </summary>
        public override void Hide()
        {
		    _playerBarsHelper.OnHide();
			UIController.instance.ResumeNotificationsForCombat();
            this.KillHeroicShardGlow();
			base.Hide();
		}

        /// <summary>
        /// Loads the enemy's combat icon. The glow object is shown only when the enemy has a glow
        /// icon other than SpriteID.None.
        /// </summary>
        private void UpdateEnemyIcon()
        {
            Sprites.SelectSprite(this._enemyIcon, CombatManager.currentEnemy.combatIcon);

            this._enemyIcon.MakePixelPerfect();

            var glowIcon = CombatManager.currentEnemy.glowIcon;

            this._enemyGlow.SetActive(glowIcon != SpriteID.None);
            Sprites.SelectSprite(this._enemyGlowIcon, glowIcon);
            this._enemyGlowIcon.MakePixelPerfect();
        }

		/// <summary>
		/// Idempotent through _combatUIshown. If wrath is already full when the panel appears, the
		/// charge-up effect replays so the button works again after Show disabled it.
		/// </summary>
		private void ShowCombatUI()
		{
			if (this._combatUIshown) return;
			this._combatUIshown = true;
			this._screenPanel.enabled = true;
			if (CombatManager.GetCurrentWrathNormalized() >= 1f) this.WrathChargeUp();
		}

		public override bool HasGameTouchAvailable()
		{
			return true;
		}

		/// <summary>
		/// Called by Unity each frame. It does nothing until the game controller has finished
		/// initializing.
		/// </summary>
		[UsedImplicitly]
		private void Update()
		{
            if (!GameController.initialized) return;
            this.AnimateEnemyLife();
			this.AnimateWrath();
		    _playerBarsHelper.OnUpdate();

		    // Polls the shard manager, and once the potion shard's effect ends, fades its glow and
		    // switches the slot back to the disabled sprite.
		    if (this._potionGlow != null && !Hero.shardManager.potionShardActive) this.KillPotionShardGlow();
		}

		/// <summary>
		/// On first use, this releases the pause set by the wrath prompt and allows any swipe. It
		/// then calls PauseWrath(true), which ReceiveEnemyLifeChange undoes on the next enemy life
		/// change, and queues the swipe prompt 1 s later. TryStartWrath runs in every case.
		/// </summary>
		[UsedImplicitly]
        public void WrathClicked()
		{
            if (!FeatureUnlockSystem.IsGameFeatureUsed(FeatureUnlockSystem.Features.Wrath))
            {
                CombatManager.Resume();
                TutorialManager.SetHeroSwipeDirection(CombatManager.DirectionEnum.Any);
                UIController.instance.ClearTutorialMessage(false);
                CombatManager.PauseWrath(true);
                Timer.ExecuteWithDelay(1f, () =>
                {
                    UIController.instance.PushTutorialMessage(Strings.Tutorial.SwipeInWrathTitle, Strings.Tutorial.SwipeInWrathSubtitle, false);
                });
            }

			CombatManager.TryStartWrath();
		}

        [UsedImplicitly]
        public void PauseClicked()
        {
            UIController.instance.PauseCombat();
        }

		/// <summary>
		/// A potion is drunk only when one is full, the enemy is not about to die and the hero is
		/// below max life. In every case the potion slots are refreshed, the feature is marked used
		/// and the flash highlight is cleared.
		/// </summary>
		[UsedImplicitly]
		public void PotionButtonClicked()
        {
            // Lifts the swipe block set by the potion prompt, even when no potion ends up being
            // drunk.
            TutorialManager.SetHeroSwipeDirection(CombatManager.DirectionEnum.Any);
			if (Hero.potionManager.HasFullPotion() && !CombatManager.enemyAboutToDie && Hero.currentLife < Hero.maxLife)
			{
				GameInterface.DrinkPotion();
				UIAudio.Play(UIAudio.Sound.UsePotion);
				// Activates the potion shard socket, and flashes it only if that slot is visible.
				Hero.shardManager.ActivatePotionSlot();

				if (this._shardSlots[POTION_SHARD_SLOT_INDEX].gameObject.activeSelf)
				{
					this._shardFlashFades[POTION_SHARD_FLASH_INDEX].ResetToBeginning();
					this._shardFlashFades[POTION_SHARD_FLASH_INDEX].PlayForward();

					this._shardFlashZooms[POTION_SHARD_FLASH_INDEX].ResetToBeginning();
					this._shardFlashZooms[POTION_SHARD_FLASH_INDEX].PlayForward();
				}

				if (Hero.shardManager.potion != null)
				{
					switch (Hero.shardManager.potion.kind)
					{
						case Shard.Kind.Stamina:
							UIAudio.Play(UIAudio.Sound.StaminaActivated);
							break;

						case Shard.Kind.Rage:
							UIAudio.Play(UIAudio.Sound.RageActivated);
							break;
					}

					// The lit sprite and glow start 0.5 s later. Update removes them once the
					// shard's effect is over.
					Timer.ExecuteWithDelay(0.5f, ActivatePotionShardGlow);
				}

				this._fullScreenFxModule.EnableLowLifeEffect(false);
			}

            RefreshPotions();

            FeatureUnlockSystem.UseFeature(FeatureUnlockSystem.Features.UsePotion, true);
			this._potionButtonGameObject.ClearFlashHighlight();

            // Right after UseFeature, this clears the potion prompt and resumes combat, releasing
            // the pause from CheckAndTriggerPotionTutorial whenever potions are unlocked.
            if (FeatureUnlockSystem.IsGameFeatureUsed(FeatureUnlockSystem.Features.UsePotion) && 
                FeatureUnlockSystem.IsGameFeatureUnlocked(FeatureUnlockSystem.Features.UsePotion))
            {
                UIController.instance.ClearTutorialMessage(false);
                CombatManager.Resume();
            }
		}

	    /// <summary>
	    /// Moves the potion button back to its rest position and unit scale in case a highlight
	    /// animation left it moved or scaled.
	    /// </summary>
	    private void ResetPotionButton()
	    {
	        this._potionButtonGameObject.transform.localPosition = Vector3.zero;
            this._potionButtonGameObject.transform.localScale = Vector3.one;
        }

        /// <summary>
        /// Clears the message only while potions are unlocked but unused, which is when the potion
        /// prompt can be on screen.
        /// </summary>
        private void ClearUsePotionUI()
        {
            if (!FeatureUnlockSystem.IsGameFeatureUsed(FeatureUnlockSystem.Features.UsePotion) && FeatureUnlockSystem.IsGameFeatureUnlocked(FeatureUnlockSystem.Features.UsePotion))
            {
                UIController.instance.ClearTutorialMessage(false);
            }
        }

	    private void EndCombat()
	    {
            ClearUsePotionUI();
			// Inside a rift the screen stack is left as it is. Elsewhere the stack is reset to an
			// empty screen.
			if (GameInterface.ActiveRift == null) UIController.instance.ClearStackAndPushScreen<EmptyScreen>();
		}

		/// <summary>
		/// When a nemesis fight completes the main quest objective that unlocks NemesisEnded, it
		/// runs the act 1 ending with looting as its callback. Otherwise it picks the flow by enemy
		/// ID and, outside rifts, fades both combat ambient tracks over the configured fade
		/// duration.
		/// </summary>
		private void WinEvent()
		{
            ClearUsePotionUI();
			if (CombatManager.currentEnemy.isNemesis && Hero.questManager.HasMainQuest() && Hero.questManager.mainQuest.currentObjective.complete &&
			    Hero.questManager.mainQuest.currentObjective.UnlocksFeature(FeatureUnlockSystem.Features.NemesisEnded))
			{
				GameController.gameStateManager.TryExplore(false);
				Hero.questManager.RunAct1Ending(this.LootEnemy);
			}
			else
			{
			    // The listed corrupted nemesis stages play the disappear cutscene, then hide the
			    // enemy and loot. Stage 3 neither loots nor explores and only dissolves the enemy.
			    // All other enemies loot directly.
			    switch (CombatManager.currentEnemy.uniqueID)
			    {
                    case EnemyData.UniqueEnemyIdentifier.NemesisCorruptedState0:
			        case EnemyData.UniqueEnemyIdentifier.NemesisCorruptedState1:
			        case EnemyData.UniqueEnemyIdentifier.NemesisCorruptedState2:
                    case EnemyData.UniqueEnemyIdentifier.NemesisCorruptedState05:
                    case EnemyData.UniqueEnemyIdentifier.NemesisCorruptedState15:
			            GameCutscenes.PlayXarielDissapearsAfterLosing(() =>
			            {
			                CombatManager.currentEnemy.enemyGo.SetActive(false);
			                this.LootEnemy();
			            });
			            break;
			        case EnemyData.UniqueEnemyIdentifier.NemesisCorruptedState3:
			            this.HandleVictoryCelebrationEnd(false);
			            break;
				    default:
                        this.LootEnemy();
				        break;
                }

				if (GameInterface.ActiveRift == null)
				{
					float fadeDuration = SoundManager.GetInstance.GetSoundPlayer().m_soundValues.GetValue(SoundValues.SOUND_VALUE_NAMES.Fade_Duration);
					SoundManager.GetInstance.FadeOut(SoundType.COMBAT_AMBIENT, fadeDuration, SoundCategory.CATEGORY_MUSIC);
					SoundManager.GetInstance.FadeOut(SoundType.COMBAT_AMBIENT_LARGE, fadeDuration, SoundCategory.CATEGORY_MUSIC);
				}
			}
		}

		/// <summary>
		/// Gives one experience reward, the enemy's experience plus the wrath shard bonus rounded
		/// to an int, and sets it to 0 at the level cap. When the loot flow finishes, the callback
		/// ends the celebration and shows the win survey.
		/// </summary>
		private void LootEnemy()
        {
			int multipliedXP = (CombatManager.enemyXp + CombatManager.wrathShardBonusXp).RoundToInt();

			// Loot at max level gives no experience.
			if (Hero.level == LevelCapData.dataSource.player.maxLevel) multipliedXP = 0;

			Hero.lootManager.LootEnemy(CombatManager.currentEnemy, new Loot(MaterialReward.Experience(multipliedXP), Loot.Importance.Minor, Loot.Kind.Generic),
			() =>
			{
				this.HandleVictoryCelebrationEnd();
                SurveyManager.instance.ShowSurvey (SurveyManager.SurveyId.WinCombat);
            });
		}

		/// <summary>
		/// Waits 2 s, then starts the defeat animation. Restart-from-checkpoint is handed to it,
		/// and the second callback returns to exploring, offers the heal-after-death popup when the
		/// tutorial is over and an ad is available, and shows the lose survey.
		/// </summary>
		private void LoseEvent()
		{
            ClearUsePotionUI();
			Timer.ExecuteWithDelay(2, () =>
			{
				UIController.instance.StartDefeatAnimation(GameInterface.RestartGameFromCheckpoint, () =>
				{
					GameController.gameStateManager.TryExplore(true);
					// Out of combat status only now, as a won fight leaves it after exploring.
					PlayerStatus.GetInstance().SetStatus(StatusEnum.Idle);
					if (Hero.playerProfile.isTutorialOver && AdManager.AdAvailable(AdLocations.afterDeathVideo.id)) UIController.instance.CreateHealAfterDeathPopup();
                    SurveyManager.instance.ShowSurvey (SurveyManager.SurveyId.LoseCombat);
                });
			});
		}

		/// <summary>
		/// Exploring resumes only when asked and outside a rift. The dissolve is triggered for
		/// every enemy except the non-corrupted tutorial nemesis.
		/// </summary>
		private void HandleVictoryCelebrationEnd(bool tryExplore = true)
        {
			if (tryExplore)
			{
				if (GameInterface.ActiveRift == null)
				{
					GameController.gameStateManager.TryExplore(true);
				}
			}
            if (CombatManager.currentEnemy.uniqueID != EnemyData.UniqueEnemyIdentifier.NemesisNonCorruptedTutorial)
			    CombatManager.TriggerEnemyDissolve();
        }

        /// <summary>
        /// Handles every enemy life change, and Show also calls it once. While wrath is unlocked
        /// but unused, the first change clears the wrath prompt and calls PauseWrath(false),
        /// undoing WrathClicked.
        /// </summary>
        private void ReceiveEnemyLifeChange(float enemyLife)
        {
            if (!FeatureUnlockSystem.IsGameFeatureUsed(FeatureUnlockSystem.Features.Wrath) &&
                FeatureUnlockSystem.IsGameFeatureUnlocked(FeatureUnlockSystem.Features.Wrath))
            {
                UIController.instance.ClearTutorialMessage(false);
                CombatManager.PauseWrath(false);
            }

			this.UpdateEnemyLifeCountLabel(enemyLife);
			// For example, 150 of 200 life gives a target of 0.75, and AnimateEnemyLife moves the
			// bar there.
			this._targetEnemyLife = enemyLife / CombatManager.currentEnemy.maxLife;
			// A full-life value, such as a new enemy on Show, snaps the bar to 1 at once instead
			// of animating up from whatever the bar last showed.
			if (Math.Abs(this._targetEnemyLife - 1) < 0.0001) this._enemyLifeBar.value = 1;
			// In Normal, the underlay jumps to the bar's pre-hit value at full alpha, so the lost
			// chunk is shown and then fades over 0.75 s. In Rage and EndRage the underlay is left
			// for AnimateEnemyLife to drive.
			if (this._enemyBarState == EnemyBarState.Normal)
			{
				this._enemyLifeBarUnderlay.value = this._enemyLifeBar.value;
				this._enemyLifeBarUnderlay.alpha = 1;
			}
			StringDB.SetText(_heroLevelLabel, Hero.level.ToString(CultureInfo.InvariantCulture));
			StringDB.SetText(_enemyLevelLabel, CombatManager.currentEnemy.level.ToString(CultureInfo.InvariantCulture));
		}

        /// <summary>
        /// Any value from 0 up to but not including 1 is raised to 1 before rounding, so a nearly
        /// dead enemy still shows a nonzero count.
        /// </summary>
        private void UpdateEnemyLifeCountLabel(float enemyLife)
		{
			if (enemyLife < 0) enemyLife = 0;
			else if (enemyLife < 1) enemyLife = 1; // Never show 0
			this._enemyLifeCountLabel.text = $"{enemyLife.Round()} / {CombatManager.currentEnemy.maxLife.Round()}";
		}

        private void AnimateEnemyLife()
        {
            this._enemyLifeBar.value = Mathf.MoveTowards(_enemyLifeBar.value, this._targetEnemyLife,
                Time.deltaTime / HEALTH_FULL_CHANGE_DURATION);

            // During Rage the underlay is held opaque at the value it had when wrath began. In
            // EndRage it slides to the bar at the bar's speed, and once the two are equal the
            // state returns to Normal.
            switch (this._enemyBarState)
            {
                case EnemyBarState.Normal:
                    this._enemyLifeBarUnderlay.alpha = Mathf.MoveTowards(_enemyLifeBarUnderlay.alpha,
                        0,
                        Time.deltaTime / HEALTH_UNDERLAY_FADE_DURATION);
                    break;

                case EnemyBarState.Rage:
                    this._enemyLifeBarUnderlay.alpha = 1;
                    break;

                case EnemyBarState.EndRage:
                    this._enemyLifeBarUnderlay.alpha = 1;
                    this._enemyLifeBarUnderlay.value = Mathf.MoveTowards(_enemyLifeBarUnderlay.value,
                        this._enemyLifeBar.value,
                        Time.deltaTime / HEALTH_FULL_CHANGE_DURATION);

                    if (Mathf.Approximately(this._enemyLifeBarUnderlay.value, this._enemyLifeBar.value))
                    {
                        this._enemyBarState = EnemyBarState.Normal;
                    }

                    break;
            }
        }

        /// <summary>
        /// Blue moves toward 1 while wrath is full and toward 0 otherwise, taking 0.25 s for a full
        /// swing. Green is always its complement, so blue at 0.4 gives green 0.6.
        /// </summary>
        private void AnimateWrath()
        {
            this._wrathButtonBlueHighlights.alpha = Mathf.MoveTowards(this._wrathButtonBlueHighlights.alpha,
                (CombatManager.GetCurrentWrathNormalized() >= 1) ? 1 : 0,
                Time.deltaTime / WRATH_BUTTON_FX_FADE_DURATION);
            this._wrathButtonGreenHighlight.alpha = 1 - this._wrathButtonBlueHighlights.alpha;
        }

		/// <summary>
		/// Freezes the underlay through the Rage state, turns on the full-screen wrath effect,
		/// disables the button again, flashes the wrath slot if it is visible, and plays the sound
		/// for the Wisdom or Chaos kind. The glow starts 0.5 s later.
		/// </summary>
		private void WrathStarted()
        {
            this._enemyBarState = EnemyBarState.Rage;

            _fullScreenFxModule.EnableWrathEffect(true);

			this.ResetWrathButton();

			if (this._shardSlots[WRATH_SHARD_SLOT_INDEX].gameObject.activeSelf)
			{
				this._shardFlashFades[WRATH_SHARD_FLASH_INDEX].ResetToBeginning();
				this._shardFlashFades[WRATH_SHARD_FLASH_INDEX].PlayForward();

				this._shardFlashZooms[WRATH_SHARD_FLASH_INDEX].ResetToBeginning();
				this._shardFlashZooms[WRATH_SHARD_FLASH_INDEX].PlayForward();
			}

			if (Hero.shardManager.wrath != null)
			{
				switch (Hero.shardManager.wrath.kind)
				{
					case Shard.Kind.Wisdom:
						UIAudio.Play(UIAudio.Sound.WisdomActivated);
						break;

					case Shard.Kind.Chaos:
						UIAudio.Play(UIAudio.Sound.ChaosActivated);
						break;
				}
				Timer.ExecuteWithDelay(0.5f, ActivateWrathShardGlow);
			}
		}

		/// <summary>
		/// Lets the underlay catch up through EndRage and fades the wrath glow. Marking Wrath as
		/// used here is what stops the first-use tutorial branches in WrathClicked,
		/// ReceiveEnemyLifeChange and CheckForWrathTutorialTriggerDelayed.
		/// </summary>
		private void WrathEnded()
		{
            this._enemyBarState = EnemyBarState.EndRage;

            _fullScreenFxModule.EnableWrathEffect(false);

			KillWrathShardGlow();

            FeatureUnlockSystem.UnlockFeature(FeatureUnlockSystem.Features.WrathOver, true);
            FeatureUnlockSystem.UseFeature(FeatureUnlockSystem.Features.Wrath, true);
		}

		/// <summary>
		/// Enables the button collider and replays the blue glow zoom and fade. The player box
		/// shield is hidden halfway through the zoom, for example at 0.25 s of a 0.5 s zoom.
		/// </summary>
		private void WrathChargeUp()
        {
			this._wrathButtonCollider.enabled = true;

			this._wrathButtonBlueGlowZoom.ResetToBeginning();
			this._wrathButtonBlueGlowZoom.PlayForward();

			this._wrathButtonBlueGlowFade.ResetToBeginning();
			this._wrathButtonBlueGlowFade.PlayForward();

			Timer.ExecuteWithDelay(this._wrathButtonBlueGlowZoom.duration / 2f, () => this._playerBoxShield.enabled = false);

			UIAudio.Play(UIAudio.Sound.WrathActivated);
		}

		private void ResetWrathButton()
        {
			this._wrathButtonCollider.enabled = false;
            this._playerBoxShield.enabled = true;
		}

		/// <summary>
		/// Runs 0.5 s after wrath starts and checks again for an equipped wrath shard. It lights
		/// the slot sprite and starts a looping glow tinted with the shard's secondary color on
		/// glow sprite 2.
		/// </summary>
		private void ActivateWrathShardGlow()
		{
			if (Hero.shardManager.wrath != null)
			{
				Sprites.SelectSprite(this._shardSlots[WRATH_SHARD_SLOT_INDEX], GetSpriteForShard(Hero.shardManager.wrath));

				var color = ShardData.GetSecondaryColor(Hero.shardManager.wrath.kind);

				var sprite = this._glowSprites[2];
				sprite.color = color;
				sprite.alpha = 0;

				this._wrathGlow = SetupGlow(sprite);
				this._wrathGlow.Play();
			}

        }

		/// <summary>
		/// Does nothing without a running glow. Kill(false) stops the tween where it is, and
		/// FadeOutGlow then eases from that alpha to 0 before hiding the sprite.
		/// </summary>
		private void KillWrathShardGlow()
		{
			if (this._wrathGlow == null) return;

			Sprites.SelectSprite(this._shardSlots[WRATH_SHARD_SLOT_INDEX], GetDisabledSpriteForShard(Hero.shardManager.wrath));

			this._wrathGlow.Kill(false);
			this._wrathGlow = null;

			var sprite = this._glowSprites[2];
			FadeOutGlow(sprite);
		}

        /// <summary>
        /// Potion counterpart of ActivateWrathShardGlow, using slot 1 and glow sprite 1.
        /// </summary>
        private void ActivatePotionShardGlow()
		{
			if (Hero.shardManager.potion != null)
			{
				Sprites.SelectSprite(this._shardSlots[POTION_SHARD_SLOT_INDEX], GetSpriteForShard(Hero.shardManager.potion));

				var color = ShardData.GetSecondaryColor(Hero.shardManager.potion.kind);

				var sprite = this._glowSprites[1];
				sprite.color = color;
				sprite.alpha = 0;

				this._potionGlow = SetupGlow(sprite);
				this._potionGlow.Play();
			}
		}

		private void KillPotionShardGlow()
		{
			if (this._potionGlow == null) return;

			Sprites.SelectSprite(this._shardSlots[POTION_SHARD_SLOT_INDEX], GetDisabledSpriteForShard(Hero.shardManager.potion));

			this._potionGlow.Kill(false);
			this._potionGlow = null;

			var sprite = this._glowSprites[1];
			FadeOutGlow(sprite);
		}

		/// <summary>
		/// Starts the heroic glow on glow sprite 0. The heroic slot sprite stays as SetupShards set
		/// it.
		/// </summary>
		private void ActivateHeroicShardGlow()
		{
			if (Hero.shardManager.heroic != null)
			{
				var color = ShardData.GetSecondaryColor(Hero.shardManager.heroic.kind);

				var sprite = this._glowSprites[0];
				sprite.color = color;
				sprite.alpha = 0;

				this._heroicGlow = SetupGlow(sprite);
				this._heroicGlow.Play();
			}
		}

		/// <summary>
		/// Unlike the potion and wrath versions, this drops the alpha to 0 at once, without a fade,
		/// and leaves the sprite object active.
		/// </summary>
		private void KillHeroicShardGlow()
		{
			if (this._heroicGlow == null) return;

			this._heroicGlow.Kill(false);
			this._heroicGlow = null;

			var sprite = this._glowSprites[0];
			sprite.alpha = 0;
		}

		/// <summary>
		/// Shows the sprite and pulses its alpha from 0 to 0.75 over 0.8 s. The tween loops forever
		/// (-1) in yoyo mode, so one full pulse takes 1.6 s, and it runs until the caller kills it.
		/// </summary>
		private static Tweener SetupGlow(UISprite glow)
		{
			var go = glow.gameObject;
			go.SetActive(true);
			glow.alpha = 0;

			var tween = DOTween.To(a => glow.alpha = a, 0f, 0.75f, 0.8f)
				.SetLoops(-1, LoopType.Yoyo).SetEase(Ease.OutQuad);

			tween.Play();

			return tween;
		}

		/// <summary>
		/// Fades from the sprite's current alpha to 0 in 0.3 s, then deactivates its GameObject so
		/// SetupGlow must reactivate it.
		/// </summary>
		private static void FadeOutGlow(UISprite glow)
		{
			var tween = DOTween.To(a => glow.alpha = a, glow.alpha, 0f, 0.3f);
			tween.Play();

			tween.OnComplete(() => glow.gameObject.SetActive(false));
		}

        /// <summary>
        /// Slots with nothing equipped are hidden and the grid is repositioned to close the gaps.
        /// Potion and wrath slots show the lit sprite only while their glow tween is still running,
        /// and flash tweens are rewound to their start.
        /// </summary>
        private void SetupShards()
		{
		    var shards = new[]
		    {                                                                
		        Hero.shardManager.GetEquippedShard(Shard.ShardSocketType.Heroic),
		        Hero.shardManager.GetEquippedShard(Shard.ShardSocketType.Potion),
		        Hero.shardManager.GetEquippedShard(Shard.ShardSocketType.Wrath)
            };

		    // The shards array has three entries in socket order, so _shardSlots must have no more
		    // than three entries.
		    for (int i = 0; i < _shardSlots.Length; ++i)
		    {
		        if (shards[i] != null)
		        {
                    _shardSlots[i].gameObject.SetActive(true);
                }
		        else
                {
                    _shardSlots[i].gameObject.SetActive(false);
                }
		    }

            _shardGrid.Reposition();

		    if (shards[HEROIC_SHARD_SLOT_INDEX] != null)
		    {
		        Sprites.SelectSprite(_shardSlots[HEROIC_SHARD_SLOT_INDEX], GetDisabledSpriteForShard(shards[HEROIC_SHARD_SLOT_INDEX]));
                this.ActivateHeroicShardGlow();
		    }

		    if (shards[POTION_SHARD_SLOT_INDEX] != null)
		    {
		        Sprites.SelectSprite(_shardSlots[POTION_SHARD_SLOT_INDEX], _potionGlow == null ? GetDisabledSpriteForShard(shards[POTION_SHARD_SLOT_INDEX]) : GetSpriteForShard(shards[POTION_SHARD_SLOT_INDEX]));
		    }

		    if (shards[WRATH_SHARD_SLOT_INDEX] != null)
		    {
		        Sprites.SelectSprite(_shardSlots[WRATH_SHARD_SLOT_INDEX], _wrathGlow == null ? GetDisabledSpriteForShard(shards[WRATH_SHARD_SLOT_INDEX]) : GetSpriteForShard(shards[WRATH_SHARD_SLOT_INDEX]));
            }

            for (int i = 0; i < _shardFlashFades.Length; ++i)
				this._shardFlashFades[i].ResetToBeginning();

			for (int i = 0; i < _shardFlashZooms.Length; ++i)
				this._shardFlashZooms[i].ResetToBeginning();
		}

		/// <summary>
		/// Lit sprite for each shard kind. Unlisted kinds give SpriteID.None.
		/// </summary>
		private static SpriteID GetSpriteForShard(Shard shard)
		{
            switch (shard.kind)
            {
                case Shard.Kind.Life:
                    return SpriteID.HighResAtlas_combat_shard_life;
                case Shard.Kind.Might:
                    return SpriteID.HighResAtlas_combat_shard_might;
                case Shard.Kind.Stamina:
                    return SpriteID.HighResAtlas_combat_shard_stamina;
                case Shard.Kind.Rage:
                    return SpriteID.HighResAtlas_combat_shard_rage;
                case Shard.Kind.Wisdom:
                    return SpriteID.HighResAtlas_combat_shard_wisdom;
                case Shard.Kind.Chaos:
                    return SpriteID.HighResAtlas_combat_shard_chaos;
                default:
                    return SpriteID.None;
			}
		}

		/// <summary>
		/// Life and Might map to the same sprite here as in GetSpriteForShard, so those kinds look
		/// the same lit or unlit. Only the four other kinds have disabled art.
		/// </summary>
		private static SpriteID GetDisabledSpriteForShard(Shard shard)
		{
			switch (shard.kind)
			{
                case Shard.Kind.Life:
                    return SpriteID.HighResAtlas_combat_shard_life;
                case Shard.Kind.Might:
                    return SpriteID.HighResAtlas_combat_shard_might;
			    case Shard.Kind.Stamina:
                    return SpriteID.HighResAtlas_combat_shard_disabled_stamina;
                case Shard.Kind.Rage:
                    return SpriteID.HighResAtlas_combat_shard_disabled_rage;
                case Shard.Kind.Wisdom:
                    return SpriteID.HighResAtlas_combat_shard_disabled_wisdom;
                case Shard.Kind.Chaos:
                    return SpriteID.HighResAtlas_combat_shard_disabled_chaos;
                default:
                    return SpriteID.None;
			}
		}

        private void TutorialObjectiveActivated(Quest quest, QuestObjectiveAbs questObjectiveAbs)
        {
            UpdateAttackTutorialUI();
        }

        /// <summary>
        /// Only for first-tutorial enemy objectives whose action is Attack or Parry. It counts
        /// every enemy objective with that same action and how many are complete, then shows the
        /// objective title with, for example, "2/3".
        /// </summary>
        private void UpdateAttackParryCount()
        {
            if (TutorialManager.currentTutorial.tutorialId == TutorialData.TutorialIdentifier.Act1Tutorial1 && TutorialManager.currentTutorial.currentObjective is EnemyObjective)
            {
                EnemyQuestEventArgs questEventArgs = (EnemyQuestEventArgs)TutorialManager.currentTutorial.currentObjective.questEventArgs[0];

                if (questEventArgs.enemyQuestEventAction != EnemyQuestEventArgs.EnemyQuestEventAction.Parry &&
                    questEventArgs.enemyQuestEventAction != EnemyQuestEventArgs.EnemyQuestEventAction.Attack)
                {
                    return;
                }

                int total = 0;
                int completed = 0;

                foreach (var vQuestObjective in TutorialManager.currentTutorial.questObjectives)
                {
                    if (vQuestObjective is EnemyObjective)
                    {
                        EnemyQuestEventArgs args = (EnemyQuestEventArgs)vQuestObjective.questEventArgs[0];

                        if (args.enemyQuestEventAction == questEventArgs.enemyQuestEventAction)
                        {
                            total++;

                            if (vQuestObjective.complete)
                            {
                                completed++;
                            }
                        }
                    }
                }

                // When the last one is done, the final count stays up for 0.5 s before
                // DisableTutorialUI clears it. For attack objectives the arrows are hidden at
                // once.
                if (completed == total)
                {
                    UIController.instance.PushTutorialMessage(TutorialManager.currentTutorial.currentObjective.objectivePresentation.GetTitle(),
                        completed + "/" + total,
                        false);
                    if (questEventArgs.enemyQuestEventAction == EnemyQuestEventArgs.EnemyQuestEventAction.Attack)
                    {
                    foreach (var arrow in _parryArrows)
                        arrow.arrow.SetActive(false);

                    foreach (var arrow in _attackArrows)
                        arrow.arrow.SetActive(false);
                    }
                    
                    Timer.ExecuteWithDelay(0.5f, DisableTutorialUI);
                }
                else
                {
                    UIController.instance.PushTutorialMessage(TutorialManager.currentTutorial.currentObjective.objectivePresentation.GetTitle(),
                        completed + "/" + total,
                        false);
                }
            }
        }

        /// <summary>
        /// Hides every attack and parry arrow and clears the tutorial message.
        /// </summary>
        private void DisableTutorialUI()
        {
            foreach (var arrow in _parryArrows)
                arrow.arrow.SetActive(false);

            foreach (var arrow in _attackArrows)
                arrow.arrow.SetActive(false);

            UIController.instance.ClearTutorialMessage(false);
        }

        /// <summary>
        /// Acts only when the first tutorial is active. First throws if no spawn point in use holds
        /// the tutorial nemesis, so that enemy must already be spawned.
        /// </summary>
        private void UpdateParryTutorialUI()
        {
            if (TutorialManager.currentTutorial != null && TutorialManager.currentTutorial.tutorialId == TutorialData.TutorialIdentifier.Act1Tutorial1)
            {
                var xaglarEnemy = GameController.world.currentZone.enemySpawnManager.GetSpawnPoints().First(
                    point => point.inUse && point.enemy.uniqueID == EnemyData.UniqueEnemyIdentifier.NemesisNonCorruptedTutorial);

                // Assigned with =, so it replaces any earlier opened handler, while the closed
                // handler below is added with +=. When the parry window opens on a Parry
                // objective, only the arrow for the required direction is shown, swipes are
                // restricted to that direction and the counter is refreshed.
                xaglarEnemy.enemy.enemyController.tutorialParryOpened = () =>
                {
                    if (TutorialManager.currentTutorial.tutorialId == TutorialData.TutorialIdentifier.Act1Tutorial1 && TutorialManager.currentTutorial.currentObjective is EnemyObjective)
                    {
                        EnemyQuestEventArgs questEventArgs = (EnemyQuestEventArgs)TutorialManager.currentTutorial.currentObjective.questEventArgs[0];
                        if (questEventArgs.enemyQuestEventAction == EnemyQuestEventArgs.EnemyQuestEventAction.Parry)
                        {
                            foreach (var arrow in _parryArrows)
                            {
                                if (arrow.direction == questEventArgs.attackParryDirection)
                                {
                                    UpdateAttackParryCount();
                                    arrow.arrow.SetActive(true);
                                    TutorialManager.SetHeroSwipeDirection(questEventArgs.attackParryDirection);
                                }
                                else
                                {
                                    arrow.arrow.SetActive(false);
                                }
                            }
                        }
                        else
                        {
                            foreach (var arrow in _parryArrows)
                            {
                                arrow.arrow.SetActive(false);
                            }
                        }
                    }
                };
                xaglarEnemy.enemy.enemyController.tutorialParryClosed += () =>
                {
                    foreach (var arrow in _parryArrows)
                        arrow.arrow.SetActive(false);
                };
            }
        }

        /// <summary>
        /// For first-tutorial enemy objectives, Attack objectives get the progress counter and
        /// AttackParry objectives get the fight prompt. Other actions change nothing here.
        /// </summary>
        private void UpdateAttackTutorialUI()
        {
            if (TutorialManager.currentTutorial != null &&
                TutorialManager.currentTutorial.tutorialId == TutorialData.TutorialIdentifier.Act1Tutorial1 &&
                TutorialManager.currentTutorial.currentObjective is EnemyObjective)
            {
                EnemyQuestEventArgs questEventArgs = (EnemyQuestEventArgs)TutorialManager.currentTutorial.currentObjective.questEventArgs[0];

                if (questEventArgs.enemyQuestEventAction == EnemyQuestEventArgs.EnemyQuestEventAction.Attack)
                {
                    UpdateAttackParryCount();
                }
                if(questEventArgs.enemyQuestEventAction == EnemyQuestEventArgs.EnemyQuestEventAction.AttackParry)
                {
                    UIController.instance.PushTutorialMessage(StringDB.Translate(StringKeys.Tutorial.FightXarielTitle),
                    StringDB.Translate(StringKeys.Tutorial.FightXarielSubtitle),
                    false);
                }
                
            }
        }
    }
}
