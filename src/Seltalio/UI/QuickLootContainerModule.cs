/*
 * Turns queued loot into flying icons and routes each one into a material bar or an XP bar. Queue
 * sorts a package into a fixed appearance order and appends it. BeginQueue then takes the head's
 * reward type as the processing type, and DrainLootQueue spawns up to MAX_LOOT_ICONS icons of
 * compatible types. Each icon asks for the matching bar when it bounces in, adds its amount to
 * that bar when it starts shrinking, and is destroyed when it finishes. When the queue empties the
 * bar is hidden, and the bar's OnHide either restarts the queue with the next type or raises
 * onFinishAutoClear.
 */
using System;
using System.Collections.Generic;
using Seltalio.Common;
using Seltalio.Common.Extensions;
using Seltalio.Controllers;
using Seltalio.data;
using UnityEngine;
using UnityEngine.Serialization;

namespace Seltalio.UI
{
    /// <summary>
    /// A module that acts as a wrapper to handle quick loot modules. Add loot to the queue using Queue(), and it'll
    /// animate the loot items into the area.
    /// </summary>
    public class QuickLootContainerModule : UIModule
    {
        /// <summary>
        /// Finish clears this event before invoking it, so each subscription is called at most
        /// once.
        /// </summary>
        public event Action onFinishAutoClear;
        public event Action<int> onLevelUp;

        private const int MAX_LOOT_ICONS = 4;
        private const float HEALTH_MOVE_DELAY = 1f;

        [FormerlySerializedAs("lootAnchor")] [SerializeField] private GameObject _lootAnchor;
        [FormerlySerializedAs("inventoryAnchor")] [SerializeField] private GameObject _inventoryAnchor;
        [FormerlySerializedAs("xpBarAnchor")] [SerializeField] private GameObject _xpBarAnchor;

        [FormerlySerializedAs("itemSpacing")] [SerializeField] private float _itemSpacing = 100f;
        [FormerlySerializedAs("timeSpacing")] [SerializeField] private float _timeSpacing = 0.2f;
        [FormerlySerializedAs("itemDuration")] [SerializeField] private float _itemDuration = 1.5f;
        [FormerlySerializedAs("showItemsBeforeInventory")] [SerializeField] private bool _showItemsBeforeInventory = true;
        [SerializeField] private Transform _hpTarget;

        private KQueue<Loot> _lootQueue = new KQueue<Loot>();
        /// <summary>
        /// Also serves as the slot index for start delays; it is reset to 0 once
        /// _remainingVisibleLootCount reaches 0, even if icons are still shrinking.
        /// </summary>
        private int _totalVisibleLootCount;  // Total number of loot that are visible on screen or processing.
        private int _remainingVisibleLootCount;  // Number of visible loot that are still animating in but not shrunk yet.
        private List<QuickLootModule> _lootModules = new List<QuickLootModule>();
        /// <summary>
        /// Reward type at the queue head when UpdateQueueMode last ran; it decides which bar
        /// ShowBar, HideBar and IsInventoryVisible act on.
        /// </summary>
        private RewardType _processingRewardType;
        /// <summary>
        /// Per reward type, how many icons are in flight; GetLootStartingPos uses it to stack new
        /// icons higher above their landing point.
        /// </summary>
        private Dictionary<RewardType, int> _horizontalLootCounts = new Dictionary<RewardType, int>();
        /// <summary>
        /// Types missing from this list, such as Health, get index -1 in SortForAppearance and so
        /// sort first.
        /// </summary>
        private readonly List<RewardType> _rewardAppearanceOrder = new List<RewardType> { RewardType.Titanite, RewardType.BlackIron, RewardType.DragonScale, RewardType.Experience, RewardType.HardCurrency };

        private QuickLootMaterialBarModule _materialBar;
        private QuickLootXPBarModule _xpBar;

        public override void Init(object preparePayload = null)
        {
            base.Init(preparePayload);

            // Both bars report OnShow and OnHide to the same handlers, so those handlers act on
            // _processingRewardType rather than on which bar fired.
            _materialBar = ModuleFactory.CreateModule<QuickLootMaterialBarModule>(_inventoryAnchor);
            _materialBar.OnShow += ReceiveInventoryShow;
            _materialBar.OnHide += ReceiveInventoryHide;

            _xpBar = ModuleFactory.CreateModule<QuickLootXPBarModule>(_xpBarAnchor);
            _xpBar.OnShow += ReceiveInventoryShow;
            _xpBar.OnHide += ReceiveInventoryHide;

            _xpBar.onLevelUp += ReceiveLevelUp;
        }

        protected override void AttachListeners()
        {
            base.AttachListeners();

            GameController.gameStateManager.onEnterState += ReceiveGameState;
        }

        protected override void RemoveListeners()
        {
            base.RemoveListeners();

            GameController.gameStateManager.onEnterState -= ReceiveGameState;
        }

        /// <summary>
        /// Each showing starts with both bars reset and stacking counts empty, then resumes any
        /// loot that was queued while the module was inactive.
        /// </summary>
        public override void Show(object preparePayload = null)
        {
            base.Show(preparePayload);

            _materialBar.Reset();
            _xpBar.Reset();
            _horizontalLootCounts.Clear();

            if (_lootQueue.Count > 0)
                BeginQueue();
        }

        public override void Hide()
        {
            // Tears down only when work is in progress: icons are visible, loot is queued, or the
            // bar for the current processing type is not hidden (the XP bar when that type is not
            // a material).
            if (_totalVisibleLootCount > 0 || _lootQueue.Count > 0 || (!CheckIfMaterial(_processingRewardType) ? !_xpBar.hidden : !_materialBar.hidden))
            {
                for (int i = _lootAnchor.transform.childCount - 1; i >= 0; i--)
                {
                    Destroy(_lootAnchor.transform.GetChild(i).gameObject);
                }

                _totalVisibleLootCount = 0;
                _remainingVisibleLootCount = 0;
                _lootQueue.Clear();
                _xpBar.Cancel();
                _materialBar.Cancel();
                // Being hidden with work still outstanding counts as finished for
                // onFinishAutoClear listeners.
                Finish();
            }

            base.Hide();
        }

        private void ReceiveGameState(GameState state)
        {
            UpdateVisibility();
        }

        /// <summary>
        /// The container is shown only in the Explore game state while no FeatureUnlock
        /// notification is present, and is hidden otherwise.
        /// </summary>
        public void UpdateVisibility()
        {
            if (GameController.gameStateManager.currentState == GameState.Explore && !UIController.instance.HasNotificationInCategory(NotificationManager.Category.FeatureUnlock))
            {
                if (!gameObject.activeSelf)
                    Show();
            }
            else
            {
                if (gameObject.activeSelf)
                    Hide();
            }
        }

        /// <summary>
        /// Empty packages are ignored; while the module is inactive the loot waits in the queue
        /// until Show calls BeginQueue.
        /// </summary>
        public virtual void Queue(List<Loot> lootPackage)
        {
            if (lootPackage.Count < 1)
                return;

            // Sorting happens in place, so the caller's list is reordered too.
            SortForAppearance(lootPackage);

            foreach (Loot loot in lootPackage)
                _lootQueue.Enqueue(loot);

            if (gameObject.activeInHierarchy)
                BeginQueue();
        }

        private void BeginQueue()
        {
            if (gameObject.activeInHierarchy)
            {
                // The head needs a different bar from the one currently up, so this waits: that
                // bar's OnHide reaches ReceiveInventoryHide, which calls back here.
                if (!CanProcessNextItem() && IsInventoryVisible())
                    return;

                // Switching the processing type only after the early return keeps it pointing at
                // the visible bar while that bar is still up.
                UpdateQueueMode();

                // With _showItemsBeforeInventory false and the bar hidden, icons wait until the
                // bar's OnShow reaches ReceiveInventoryShow, which drains the queue.
                if (_showItemsBeforeInventory || IsInventoryVisible())
                    DrainLootQueue();
                else
                    ShowBar();
            }
            else
            {
                Log.Error("Cannot process loot queue while this module is disabled");
            }
        }

        private void Finish()
        {
            // The handler is copied and the event cleared before invoking, so this round's
            // subscribers are dropped and any added by a handler wait for the next Finish.
            var handler = onFinishAutoClear;
            onFinishAutoClear = null;

            handler.SafeInvoke();
        }

        private void DrainLootQueue()
        {
            if (_lootQueue.Count == 0)
            {
                // With nothing left to spawn, the bar is hidden only once no icon is counted as in
                // flight.
                if (_totalVisibleLootCount == 0)
                    HideBar();
            }
            else if (!CanProcessNextItem())
            {
                if (_totalVisibleLootCount == 0)
                    HideBar();
            }
            else
            {
                // Spawns until four icons are in flight or the head needs the other bar. For
                // example, a queue of Titanite, Titanite, Experience under Titanite processing
                // spawns two icons and leaves Experience queued.
                while (_lootQueue.Count > 0 && _totalVisibleLootCount < MAX_LOOT_ICONS && CanProcessNextItem())
                {
                    Loot loot = _lootQueue.Dequeue();

                    // Health loot counts as ready only when the processing type is neither a
                    // material nor Experience; otherwise the current bar's readiness applies.
                    bool lootIsReadyForInventory = false;
                    if (CheckIfMaterial(_processingRewardType))
                    {
                        lootIsReadyForInventory = _materialBar.ready;
                    }
                    else if (_processingRewardType == RewardType.Experience)
                    {
                        lootIsReadyForInventory = _xpBar.ready;
                    }
                    else if (loot.reward.rewardType == RewardType.Health)
                    {
                        lootIsReadyForInventory = true;
                    }

                    Vector3 start;
                    Vector3 destination;
                    float startDelay;
                    float duration;
                    if (loot.reward.rewardType == RewardType.Health)
                    {
                        // Health icons drop 100 units onto _hpTarget over 1 s with no delay, and
                        // their start position ignores the stacking counts.
                        start = _hpTarget.localPosition + new Vector3(0f, 100f, 0f);
                        destination = _hpTarget.localPosition;
                        startDelay = 0f;
                        duration = 1f;
                    }
                    else
                    {
                        start = GetLootStartingPos(loot.reward.rewardType);
                        destination = GetLootDestination(loot.reward.rewardType);
                        // Each icon starts _timeSpacing later than the one before. With 0.2 s, the
                        // third icon (count 2) waits 0.4 s and, if the bar is not ready, lasts 1.5
                        // + 0.4 = 1.9 s.
                        startDelay = _timeSpacing * _totalVisibleLootCount;
                        duration = lootIsReadyForInventory ? _itemDuration : _itemDuration + _timeSpacing * _totalVisibleLootCount;
                    }

                    var lootModule = QuickLootModule.Prepare(_lootAnchor, loot.reward.rewardType, loot.reward.amount, start, destination, startDelay, duration);
                    lootModule.inventoryReady = lootIsReadyForInventory;
                    // Every icon calls ShowBar on bounce-in, so the bar is requested once per
                    // icon.
                    lootModule.OnBounceIn += (sender) =>
                    {
                        ShowBar();
                    };
                    lootModule.OnBeginShrink += ReceiveLootShrink;
                    lootModule.OnFinish += ReceiveLootAnimFinished;
                    lootModule.Show();
                    // Incremented after Prepare, so the start position above counted only earlier
                    // icons of this type.
                    IncrementHorizontalLootSlot(loot.reward.rewardType);
                    _lootModules.Add(lootModule);

                    _totalVisibleLootCount++;
                    _remainingVisibleLootCount++;
                }
            }
        }

        private void UpdateQueueMode()
        {
            if (_lootQueue.Count > 0)
                _processingRewardType = _lootQueue.Peek().reward.rewardType;
        }

        private bool CanProcessItem(RewardType rewardType)
        {
            // True when both types are materials or both are not. Titanite and BlackIron share a
            // batch while Titanite and Experience do not; Experience and Health also count as
            // compatible.
            return CheckIfMaterial(_processingRewardType) == CheckIfMaterial(rewardType) || _processingRewardType == rewardType;
        }

        private bool CanProcessNextItem()
        {
            return _lootQueue.Count > 0 && CanProcessItem(_lootQueue.Peek().reward.rewardType);
        }

        private bool IsInventoryVisible()
        {
            // Returns false when processing Health or any other type without a bar.
            if (CheckIfMaterial(_processingRewardType))
                return !_materialBar.hidden;
            else if (_processingRewardType == RewardType.Experience)
                return !_xpBar.hidden;
            return false;
        }

        private void AddLootToInventory(QuickLootModule sender)
        {
            switch (sender.itemType)
            {
                case RewardType.BlackIron:
                    _materialBar.AddBlackIron(sender.itemAmount);
                    break;
                case RewardType.DragonScale:
                    _materialBar.AddDragonScale(sender.itemAmount);
                    break;
                case RewardType.HardCurrency:
                    _materialBar.AddHC(sender.itemAmount);
                    break;
                case RewardType.Titanite:
                    _materialBar.AddTitanite(sender.itemAmount);
                    break;
                case RewardType.Experience:
                    _xpBar.AddXP(sender.itemAmount);
                    break;
                // Health adds nothing to either bar.
                case RewardType.Health:
                    break;
            }
        }

        /// <summary>
        /// Start to shrink the loot
        /// </summary>
        private void ReceiveLootShrink(QuickLootModule sender)
        {
            // The amount reaches the bar when the icon starts shrinking, not when it finishes.
            AddLootToInventory(sender);

            _remainingVisibleLootCount--;

            // Resetting the total lets the next batch start with zero delay and count toward
            // MAX_LOOT_ICONS afresh, even though shrinking icons may still be on screen.
            if (_remainingVisibleLootCount == 0)
            {
                _totalVisibleLootCount = 0;
            }
        }

        private void ReceiveLootAnimFinished(QuickLootModule sender)
        {
            DecrementHorizontalLootSlot(sender.itemType);
            _lootModules.Remove(sender);
            Destroy(sender.gameObject);

            // A finished animation pulls more loot only after every icon of the batch has started
            // shrinking.
            if (_remainingVisibleLootCount == 0)
                DrainLootQueue();
        }

        private void ReceiveLevelUp(int newLevel)
        {
            onLevelUp.SafeInvoke(newLevel);
        }

        private bool CheckIfMaterial(RewardType rewardType)
        {
            switch (rewardType)
            {
                case RewardType.Titanite:
                case RewardType.BlackIron:
                case RewardType.DragonScale:
                case RewardType.HardCurrency:
                    return true;
            }

            return false;
        }

        public void UpdateInventoryFromHero()
        {
            _xpBar.UpdateFromHero();
            _materialBar.UpdateFromHero();
        }

        /// <summary>
        /// Updates the loot container with the given loot without showing anything.
        /// </summary>
        public void SyncCelebrationLoot(List<Loot> lootItems)
        {
            foreach (Loot lootItem in lootItems)
            {
                // Types with no case, such as Health, are skipped.
                switch (lootItem.reward.rewardType)
                {
                    case RewardType.Experience:
                        _xpBar.AddXP(lootItem.reward.amount, true);
                    break;
                    case RewardType.BlackIron:
                        _materialBar.AddBlackIron(lootItem.reward.amount, true);
                    break;
                    case RewardType.DragonScale:
                        _materialBar.AddDragonScale(lootItem.reward.amount, true);
                    break;
                    case RewardType.Titanite:
                        _materialBar.AddTitanite(lootItem.reward.amount, true);
                    break;
                    case RewardType.HardCurrency:
                        _materialBar.AddHC(lootItem.reward.amount, true);
                    break;
                }
            }
        }

        public void SyncMaterialCharge(MaterialReward.MaterialType materialType, int chargedAmount)
        {
            switch (materialType)
            {
                case MaterialReward.MaterialType.BlackIron:
                    // The charge is passed negated, so the bar's amount drops by it.
                    _materialBar.AddBlackIron(-chargedAmount, true);
                break;
                case MaterialReward.MaterialType.DragonScale:
                    _materialBar.AddDragonScale(-chargedAmount, true);
                break;
                case MaterialReward.MaterialType.Titanite:
                    _materialBar.AddTitanite(-chargedAmount, true);
                break;
                case MaterialReward.MaterialType.HardCurrency:
                    _materialBar.AddHC(-chargedAmount, true);
                break;
                default:
                    Log.Error("{0} cannot be charged".Populate(materialType));
                break;
            }
        }

        /// <summary>
        /// Subscribed to both bars' OnShow. Compatible icons in flight are marked ready and
        /// retargeted to the bar's landing position.
        /// </summary>
        private void ReceiveInventoryShow()
        {
            _lootModules.ForEach((lootModule)=>{
                if (CanProcessItem(lootModule.itemType))
                {
                    lootModule.inventoryReady = true;
                    lootModule.destination = GetLootDestination(lootModule.itemType);
                }
            });

            if (!_showItemsBeforeInventory)
                DrainLootQueue();
        }

        /// <summary>
        /// Subscribed to both bars' OnHide. Remaining work restarts the queue with the next type;
        /// otherwise the cycle ends.
        /// </summary>
        private void ReceiveInventoryHide()
        {
            if (_lootQueue.Count > 0 || _remainingVisibleLootCount > 0)
                BeginQueue();
            else Finish();
        }

        private void ShowBar()
        {
            // Health and other types without a bar show nothing.
            if (CheckIfMaterial(_processingRewardType))
            {
                _materialBar.Show();
            }
            else if (_processingRewardType == RewardType.Experience)
            {
                _xpBar.Show();
            }
        }

        private void HideBar()
        {
            if (CheckIfMaterial(_processingRewardType))
            {
                _materialBar.Hide();
            }
            else if (_processingRewardType == RewardType.Experience)
            {
                _xpBar.Hide();
            }
        }

        private Vector3 GetLootDestination(RewardType rewardType)
        {
            // Landing points are converted from world space into _lootAnchor's local space, where
            // the icons are placed.
            switch (rewardType)
            {
                case RewardType.Titanite:
                    return _lootAnchor.transform.InverseTransformPoint(_materialBar.titaniteLandingPos);
                case RewardType.DragonScale:
                    return _lootAnchor.transform.InverseTransformPoint(_materialBar.dragonScaleLandingPos);
                case RewardType.BlackIron:
                    return _lootAnchor.transform.InverseTransformPoint(_materialBar.blackIronLandingPos);
                case RewardType.HardCurrency:
                    return _lootAnchor.transform.InverseTransformPoint(_materialBar.hardCurrencyLandingPos);
                case RewardType.Experience:
                    return _lootAnchor.transform.InverseTransformPoint(_xpBar.xpLandingPos);
                case RewardType.Health:
                    return _lootAnchor.transform.InverseTransformPoint(_hpTarget.position);
                default:
                    Log.Error("Unsupported reward type {0}".Populate(rewardType));
                    return Vector3.zero;
            }
        }

        private Vector3 GetLootStartingPos(RewardType rewardType)
        {
            var pos = GetLootDestination(rewardType);
            // Stacks icons of one type upward. With spacing 100, the first starts 100 above its
            // landing point, and a second added while it is in flight starts 200 above.
            pos.y += _itemSpacing * (GetHorizontalSlotItemCount(rewardType) + 1);
            return pos;
        }

        private void IncrementHorizontalLootSlot(RewardType rewardType)
        {
            if (_horizontalLootCounts.ContainsKey(rewardType))
                _horizontalLootCounts[rewardType]++;
            else
                _horizontalLootCounts[rewardType] = 1;
        }

        private void DecrementHorizontalLootSlot(RewardType rewardType)
        {
            // A missing key is logged rather than created.
            if (_horizontalLootCounts.ContainsKey(rewardType))
                _horizontalLootCounts[rewardType]--;
            else
                Log.Error("Slot for {0} wasn't incremented".Populate(rewardType));
        }

        private int GetHorizontalSlotItemCount(RewardType rewardType)
        {
            if (_horizontalLootCounts.ContainsKey(rewardType))
                return _horizontalLootCounts[rewardType];
            return 0;
        }

        private void SortForAppearance(List<Loot> lootItems)
        {
            // List.Sort is unstable, so loot of the same type may change relative order.
            lootItems.Sort((x, y) => _rewardAppearanceOrder.IndexOf(x.reward.rewardType) - _rewardAppearanceOrder.IndexOf(y.reward.rewardType));
        }
    }
}
