/*
 * Shows the evolve step for a shard: the payload's first shard goes in the master socket and the
 * next three in the other sockets, and every shard after the first adds its contributionXp to the
 * XP gain. SetupData stores that gain and fills the stat preview. Open builds the background,
 * material bar and XP bar modules once and gives the bar the master shard and gain. BringToFront
 * and SendToBack show and hide the socket models, which Close and the next SetupData destroy. XP
 * bar events drive the flares, the master shard's shown level and the bar's looping sound, and
 * Confirm closes with an accepted result.
 */
using JetBrains.Annotations;
using Seltalio.data;
using Seltalio.data.strings;
using UnityEngine;
using UnityEngine.Serialization;

namespace Seltalio.UI
{
    public class ShardEvolvePopup : UIPopup<Shard[]>
    {
        [FormerlySerializedAs("xpBarAnchor"), SerializeField]
        private GameObject _xpBarAnchor;
        [SerializeField] private ShardEvolvePopupSocket _masterSocket;
        [SerializeField] private ShardEvolvePopupSocket _socket1;
        [SerializeField] private ShardEvolvePopupSocket _socket2;
        [SerializeField] private ShardEvolvePopupSocket _socket3;

        [FormerlySerializedAs("evolvePrompt"), SerializeField] private UILabel _evolvePrompt;
        [SerializeField] private UISprite _arrowStat;
        [SerializeField] private UILabel _beforeStat;
        [SerializeField] private UILabel _beforeStatName;
        [SerializeField] private UILabel _afterStat;
        [SerializeField] private UILabel _afterStatName;

        [FormerlySerializedAs("evolvePrice"), SerializeField] private UILabel _evolvePrice;

        [FormerlySerializedAs("normalColor"), SerializeField, UsedImplicitly]
        private Color _normalColor;
        [FormerlySerializedAs("emphasisColor"), UsedImplicitly, SerializeField]
        private Color _emphasisColor;

        [SerializeField] private HorizontalLayout _infoLayout;

        [SerializeField] private GameObject _confirmButton;

        [SerializeField] private Scaler _flare;

        [SerializeField] private Scaler _abramsFlare;


        private MaterialBarModule _materialBar;
        private ShardXpProgressModule _xpBar;
        private int _increaseXP;
        private LeatherBackgroundModule _bg;

        protected override void SetupData(Shard[] payload)
        {
            // The payload needs at least four entries, since indices 0 to 3 are read with no
            // length check.
            _masterSocket.InsertShard(payload[0], false);
            _socket1.InsertShard(payload[1], false);
            _socket2.InsertShard(payload[2], false);
            _socket3.InsertShard(payload[3], false);

            _increaseXP = 0;
            // Starts at 1 so the master shard's own XP is not counted; with fodder worth 100, 50
            // and 25 the gain is 175.
            for (int i = 1; i < payload.Length; i++)
                _increaseXP += payload[i].contributionXp;

            // Destroys models left from an earlier payload; new ones are only built when
            // BringToFront runs.
            ClearModels();
            SetupInfo();
        }

        private void SetupShardModels()
        {
            _masterSocket.SetupShardModel();
            _socket1.SetupShardModel();
            _socket2.SetupShardModel();
            _socket3.SetupShardModel();
        }

        private void ShowModels(bool show)
        {
            _masterSocket.ShowModel(show);
            _socket1.ShowModel(show);
            _socket2.ShowModel(show);
            _socket3.ShowModel(show);
        }

        private void ClearModels()
        {
            _masterSocket.DestroyShardModel();
            _socket1.DestroyShardModel();
            _socket2.DestroyShardModel();
            _socket3.DestroyShardModel();
        }

        private void SetupInfo()
        {
            var shard = _masterSocket.shard;

            // Capped at Shard.MaxLevel, so a gain whose combined XP maps past the cap still
            // previews the max level; if the result is not above shard.level, the no-change branch
            // below runs.
            int newLevel = Mathf.Min(ShardData.GetLevelForCombinedXp(shard.combinedXp + _increaseXP), Shard.MaxLevel());
            StringDB.SetText(_evolvePrompt, Strings.UI.ShardEvolvePopup_UpgradePrompt, shard.longName);
            StringDB.SetText(_beforeStat, shard.effectValueDisplay);
            StringDB.SetText(_beforeStatName, shard.GetStatEffectShortName());
            // When the level rises, the after value is shown at the new level with the arrow;
            // otherwise the after labels are emptied, the arrow is hidden and the current value is
            // drawn in the emphasis color.
            if (newLevel > shard.level)
            {
                StringDB.SetText(_afterStat, shard.GetEffectValueDisplay(newLevel));
                StringDB.SetText(_afterStatName, shard.GetStatEffectShortName());
                _beforeStat.color = _normalColor;
                _arrowStat.enabled = true;
            }
            else
            {
                StringDB.SetText(_afterStat, string.Empty);
                StringDB.SetText(_afterStatName, string.Empty);
                _beforeStat.color = _emphasisColor;
                _arrowStat.enabled = false;
                _afterStat.UpdateAnchors(); // Fix weird position after hiding it's parent
            }

            StringDB.SetText(_evolvePrice, Hero.shardManager.evolveCost.ToString());
            // Runs after every label is set so the layout is aligned to the final text widths.
            _infoLayout.Align();
        }

        public override void Open()
        {
            base.Open();

            LoadRequiredModules();

            // Reset before the master shard and gain are set, so values from an earlier opening
            // don't carry over; it reads the shard and gain that SetupData stored.
            _xpBar.Clear();
            _xpBar.SetMasterShard(_masterSocket.shard, true);
            _xpBar.SetIncreaseXP(_increaseXP);
        }

        [ContextMenu("Load Required Modules")]
        private void LoadRequiredModules()
        {
            // Each module is created only once per popup instance; the background must come first
            // because the material bar is placed in its anchor.
            if (_bg == null)
            {
                _bg = ModuleFactory.CreateModule<LeatherBackgroundModule>(gameObject);
                _bg.SetCloseButtonCallback(Close);
            }

            if (_materialBar == null)
            {
                _materialBar = ModuleFactory.CreateModule<MaterialBarModule>(_bg.materialBarAnchor,
                    "MaterialBarPopupModule");
            }

            if (_xpBar == null)
            {
                _xpBar = ModuleFactory.CreateModule<ShardXpProgressModule>(_xpBarAnchor);
                NGUITools.SetLayer(_xpBar.gameObject, 31);
                // One above this popup's panel depth so the bar is drawn over the popup's own
                // widgets.
                _xpBar.SetDepth(GetComponent<UIPanel>().depth + 1);
                _xpBar.onLevelChange += ModelChangeBlink;
                _xpBar.ShowShadow(false);
                // All three animation events share one handler, so the level bar loop plays while
                // any of them reports animating.
                _xpBar.onAnimateShard += SetXpAnimationSound;
                _xpBar.onAnimateIncrease += SetXpAnimationSound;
                _xpBar.onAnimateEvolve += SetXpAnimationSound;
            }
        }

        /// <summary>
        /// Level-change handler for the XP bar: plays both flares and the combine sound and makes
        /// the master socket show the reached level.
        /// </summary>
        private void ModelChangeBlink(int lvl)
        {
            _flare.Play();
            _abramsFlare.Play();
            _masterSocket.OverrideShardLevel(lvl);
            UIAudio.Play("UI_ShardEvolveCombineFlash");
        }

        private void SetXpAnimationSound(bool isAnimating)
        {
            // Stopping first means a new start never stacks a second loop, and a false argument
            // just leaves the sound stopped.
            UIAudio.Stop("UI_ShardEvolveLevelBar");
            if (isAnimating)
            {
                UIAudio.PlayLoop("UI_ShardEvolveLevelBar");
            }
        }


        /// <summary>
        /// Editor context menu counterpart of LoadRequiredModules that destroys the three module
        /// objects.
        /// </summary>
        [UsedImplicitly, ContextMenu("Remove Required Modules")]
        private void RemoveRequiredModules()
        {
            if (_bg != null)
                _bg.gameObject.Destroy();

            if (_materialBar != null)
                _materialBar.gameObject.Destroy();

            if (_xpBar != null)
                _xpBar.gameObject.Destroy();
        }

        public override void BringToFront()
        {
            base.BringToFront();

            // Socket models are set up from the inserted shards each time the popup comes to the
            // front, then shown.
            SetupShardModels();
            ShowModels(true);

            if (FeatureUnlockSystem.IsGameFeatureHighlighted("9a27b00e-e07e-485e-9441-6d7653fd3abd"))
            {
                // The confirm button is highlighted only while that feature is flagged as
                // highlighted, and cleared otherwise so an earlier highlight doesn't remain.
                _confirmButton.Highlight();
            }
            else
            {
                _confirmButton.ClearHighlight();
            }
        }

        public override void SendToBack()
        {
            // Models are hidden here, not destroyed; Close is what destroys them.
            ShowModels(false);

            base.SendToBack();
        }

        public override void Close()
        {
            ClearModels();

            base.Close();
        }

        [UsedImplicitly]
        public void Confirm()
        {
            // This class performs no evolve itself; it only reports acceptance through the popup
            // result.
            CloseWithResult(Result.Accepted);
        }

    }
}
