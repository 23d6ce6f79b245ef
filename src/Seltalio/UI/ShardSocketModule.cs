/*
 * Drives the shard equipment screen with three sockets (heroic, potion, wrath) and a pop-up
 * selector that lists the shards fitting the chosen socket. Init builds the selector and hides it;
 * Show puts the shards the hero has equipped back into the socket widgets. Clicking a socket opens
 * the selector with that socket's shards and info buttons, and clicking the same socket again asks
 * to unequip it. Clicking a list entry equips that shard, or unequips it if it is already in its
 * socket. _currentSocketType and the highlighted shard are shared by all these paths and reset
 * whenever the selector closes with resetSelections set.
 */
using System;
using System.Collections.Generic;
using Seltalio.data;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Seltalio.UI
{
    /// <summary>
    /// Shared state: _currentSocketType is the open socket, or None, and highlightedShard mirrors
    /// its flag onto Shard.highlightedInSelector, which the list entries read.
    /// </summary>
    public class ShardSocketModule : UIModule
    {
        #region Exposed Fields and Properties ------------------------------------

        [SerializeField] UISprite _background;
        [SerializeField] ShardEquipSocket _heroicSocket;
        [SerializeField] ShardEquipInfo _leftShardEquipInfo;
        [SerializeField] GameObject _leftShardInfoContainer;

        [SerializeField] ShardEquipSocket _potionSocket;
        [SerializeField] ShardEquipInfo _rightShardEquipInfo;
        [SerializeField] GameObject _rightShardInfoContainer;
        [SerializeField] GameObject _selectorParent;
        [SerializeField] GameObject _shardInfoDivider;
        /// <summary>
        /// All of these are realigned each time a socket opens, after ShardInfoSetup has toggled
        /// the info containers they lay out.
        /// </summary>
        [SerializeField] HorizontalLayout[] _shardInfoLayouts;
        [SerializeField] GameObject _shardModulePrefab;
        [SerializeField] GameObject _shardSelectorExtras;
        [SerializeField] ShardEquipSocket _wrathSocket;
        
        #endregion ---------------------------------------------------------------
		
		#region Hidden Fields and Properties -------------------------------------

        private Shard.ShardSocketType _currentSocketType;

        private Shard _highlightedShard;
        private ShardAdapter _shardAdapter;
        /// <summary>
        /// Created once in Init; every socket shares it and swaps its content through SetAdapter.
        /// </summary>
        private ShardSelectorModule _shardSelectorModule;

        /// <summary>
        /// Setting a different shard clears the highlight flag on the previous one; the new value,
        /// even if unchanged, always gets its flag set, so at most one shard set through here stays
        /// highlighted.
        /// </summary>
        private Shard highlightedShard
        {
            get
            {
                return _highlightedShard;
            }
            set
            {
                if (value != _highlightedShard)
                {
                    if (_highlightedShard != null) _highlightedShard.highlightedInSelector = false;
                }
                _highlightedShard = value;
                if (_highlightedShard != null) _highlightedShard.highlightedInSelector = true;
            }
        }
        
        #endregion ---------------------------------------------------------------
        
        #region Methods ----------------------------------------------------------
        
        #region Inherited --------------------------------------------------------

        public override void Init(object preparePayload = null)
        {
            base.Init(preparePayload);
            // Each spike is placed 2 units left of its socket and truncated to an int: a heroic
            // socket at x 150.7 gives a spike at 148. spikeTopX is not set, so it keeps its
            // sentinel and the top spike does not move.
            _shardSelectorModule = ModuleFactory.CreateModule<ShardSelectorModule>(_selectorParent, new ShardSelectorModule.ShardSelectorPayload {spikeBottomLeftX = (int) (_heroicSocket.transform.localPosition.x - 2f), spikeBottomCenterX = (int) (_potionSocket.transform.localPosition.x - 2f), spikeBottomRightX = (int) (_wrathSocket.transform.localPosition.x - 2f)});
            _shardSelectorModule.SetCloseAction(CloseSelectorClicked);
            // Clearing the highlight and the socket selection before hiding leaves the screen with
            // no socket chosen.
            highlightedShard = null;
            SocketSelection(Shard.ShardSocketType.None);
            EnableSelector(false, true);
        }
        
        public override void Show(object preparePayload = null)
        {
            base.Show(preparePayload);

			#region Reset Sockets
			
			
            // A socket widget is refilled only when the hero has a shard for it and the widget
            // holds a different one, so reopening the screen does not re-insert unchanged shards;
            // a socket the hero has emptied is left as it is.
            if (Hero.shardManager.heroic != null)
                if (_heroicSocket.shard != Hero.shardManager.heroic)
                    _heroicSocket.InsertShard(Hero.shardManager.heroic, false);

            if (Hero.shardManager.potion != null)
                if (_potionSocket.shard != Hero.shardManager.potion)
                    _potionSocket.InsertShard(Hero.shardManager.potion, false);

            if (Hero.shardManager.wrath != null)
                if (_wrathSocket.shard != Hero.shardManager.wrath)
                    _wrathSocket.InsertShard(Hero.shardManager.wrath, false);

			#endregion
			
	        // On the lowest quality preset with at most 1024 MB of system memory, the selector
	        // background is loaded only while the screen is shown and released in Hide.
	        if(MobileDeviceManager.CurrentPresetType == MobileDeviceManager.PresetType.SUPER_LOW && SystemInfo.systemMemorySize <= 1024)
				LoadTextures();
        }

		public override void Hide()
		{
			base.Hide();
			
			if(MobileDeviceManager.CurrentPresetType == MobileDeviceManager.PresetType.SUPER_LOW && SystemInfo.systemMemorySize <= 1024)
				UnloadTextures();
		}

		private void UnloadTextures() {
			// Clearing the texture reference first lets UnloadUnusedAssets free it; the child path
			// must match the scene, or FindChild returns null and this line throws.
			transform.FindChild("ShardSelectorPanel").FindChild("_ShardSelectorModule").FindChild("SelectorBackgroundPanel").FindChild("selectorbackground").GetComponent<UITexture>().mainTexture = null;
			Resources.UnloadUnusedAssets();
		}
		
		private void LoadTextures() {
			// Loads only when no texture is assigned, so calling Show again does not reload an
			// existing texture.
			if(transform.FindChild("ShardSelectorPanel").FindChild("_ShardSelectorModule").FindChild("SelectorBackgroundPanel").FindChild("selectorbackground").GetComponent<UITexture>().mainTexture == null) {
				Texture texture =  (Texture) Resources.Load("ui/textures/WorldMap-Locked/shardSelector_background");
				transform.FindChild("ShardSelectorPanel").FindChild("_ShardSelectorModule").FindChild("SelectorBackgroundPanel").FindChild("selectorbackground").GetComponent<UITexture>().mainTexture =  texture;
			}
		}

        #endregion --------------------------------------------------------------

        public void ClearTutorialMessages()
        {
            _heroicSocket.ClearTutorialMessage();
            _potionSocket.ClearTutorialMessage();
            _wrathSocket.ClearTutorialMessage();
        }

        /// <summary>
        /// Any socket click marks all six shard-kind features as used if they are unlocked and
        /// highlighted, whichever socket was clicked.
        /// </summary>
        private void CheckAndUseShardHighlights()
        {
            CheckAndUseShardHighlight("a1980405-4137-4fe6-8cfd-45dce117ce2e");
            CheckAndUseShardHighlight("572955b7-4136-42dd-9f36-28afc2add228");
            CheckAndUseShardHighlight("1281dfc7-fa47-4db2-b9e5-f899b8cae0ec");
            CheckAndUseShardHighlight("f8275916-c796-4b0d-92a2-f762bea414a3");
            CheckAndUseShardHighlight("d162bf90-9268-472d-8b27-054f6685da26");
            CheckAndUseShardHighlight("27362cd5-4638-4715-b4ec-adc25b81011e");
        }

        private void CheckAndUseShardHighlight(string featureId)
        {
            if (FeatureUnlockSystem.IsGameFeatureUnlocked(featureId) && FeatureUnlockSystem.IsGameFeatureHighlighted(new[] { featureId }))
            {
                FeatureUnlockSystem.UseFeature(featureId, true);
            }
        }

        /// <summary>
        /// A second click on the open socket asks for an unequip; a click on any other socket
        /// highlights its current shard, marks the socket, fills the info row and the list, and
        /// opens the selector. The order matters because the layouts are aligned only after
        /// ShardInfoSetup has toggled their containers.
        /// </summary>
        private void SocketClicked(Shard.ShardSocketType socketType)
        {
            var alreadySelected = socketType == _currentSocketType;
            _currentSocketType = socketType;

            CheckAndUseShardHighlights();

            if (alreadySelected)
            {
                var potentiallyEquippedShard = Hero.shardManager.GetShardsForSocket(socketType);
                var isShardEquipped = potentiallyEquippedShard != null;
                if (isShardEquipped)
                    Unequip(_currentSocketType);
            }
            else
            {
                // Every caller passes Heroic, Potion or Wrath here; GetSocket returns null for
                // None, which the next line would dereference.
                var currentSocket = GetSocket(_currentSocketType);

                if (currentSocket.shard != null)
                    highlightedShard = currentSocket.shard;

                SocketSelection(_currentSocketType);
                ShardInfoSetup(_currentSocketType);
                SetupShardList(_currentSocketType);
                EnableSelector(true);
                foreach (var shardInfoLayout in _shardInfoLayouts)
                    shardInfoLayout.Align(false);

                currentSocket.ClearTutorialMessage();
            }
        }

        /// <summary>
        /// The highlight is cleared before the manager unequips, so no list entry stays marked for
        /// a shard that is no longer in the socket.
        /// </summary>
        private void Unequip(Shard.ShardSocketType socketType)
        {
            highlightedShard = null;
            Hero.shardManager.Unequip(socketType);
        }

        private void SocketSelection(Shard.ShardSocketType socketType)
        {
            _heroicSocket.SetSelection(socketType == Shard.ShardSocketType.Heroic);
            _potionSocket.SetSelection(socketType == Shard.ShardSocketType.Potion);
            _wrathSocket.SetSelection(socketType == Shard.ShardSocketType.Wrath);
        }

        /// <summary>
        /// Each socket offers two shard kinds, left and right; each side is shown only when its
        /// feature is unlocked, and the divider only when both are. For None nothing is changed.
        /// </summary>
        private void ShardInfoSetup(Shard.ShardSocketType socketType)
        {
            switch (socketType)
            {
                case Shard.ShardSocketType.Heroic:
                    _leftShardEquipInfo.SetInfo(Shard.Kind.Life, ShardInfoClickedCallback);
                    _rightShardEquipInfo.SetInfo(Shard.Kind.Might, ShardInfoClickedCallback);
                    _leftShardInfoContainer.SetActive(FeatureUnlockSystem.IsGameFeatureUnlocked("a1980405-4137-4fe6-8cfd-45dce117ce2e"));
                    _rightShardInfoContainer.SetActive(FeatureUnlockSystem.IsGameFeatureUnlocked("572955b7-4136-42dd-9f36-28afc2add228"));
                    _shardInfoDivider.SetActive(FeatureUnlockSystem.IsGameFeatureUnlocked("a1980405-4137-4fe6-8cfd-45dce117ce2e") && FeatureUnlockSystem.IsGameFeatureUnlocked("572955b7-4136-42dd-9f36-28afc2add228"));
                    break;
                case Shard.ShardSocketType.Potion:
                    _leftShardEquipInfo.SetInfo(Shard.Kind.Stamina, ShardInfoClickedCallback);
                    _rightShardEquipInfo.SetInfo(Shard.Kind.Rage, ShardInfoClickedCallback);
                    _leftShardInfoContainer.SetActive(FeatureUnlockSystem.IsGameFeatureUnlocked("1281dfc7-fa47-4db2-b9e5-f899b8cae0ec"));
                    _rightShardInfoContainer.SetActive(FeatureUnlockSystem.IsGameFeatureUnlocked("f8275916-c796-4b0d-92a2-f762bea414a3"));
                    _shardInfoDivider.SetActive(FeatureUnlockSystem.IsGameFeatureUnlocked("1281dfc7-fa47-4db2-b9e5-f899b8cae0ec") && FeatureUnlockSystem.IsGameFeatureUnlocked("f8275916-c796-4b0d-92a2-f762bea414a3"));
                    break;
                case Shard.ShardSocketType.Wrath:
                    _leftShardEquipInfo.SetInfo(Shard.Kind.Wisdom, ShardInfoClickedCallback);
                    _rightShardEquipInfo.SetInfo(Shard.Kind.Chaos, ShardInfoClickedCallback);
                    _leftShardInfoContainer.SetActive(FeatureUnlockSystem.IsGameFeatureUnlocked("d162bf90-9268-472d-8b27-054f6685da26"));
                    _rightShardInfoContainer.SetActive(FeatureUnlockSystem.IsGameFeatureUnlocked("27362cd5-4638-4715-b4ec-adc25b81011e"));
                    _shardInfoDivider.SetActive(FeatureUnlockSystem.IsGameFeatureUnlocked("d162bf90-9268-472d-8b27-054f6685da26") && FeatureUnlockSystem.IsGameFeatureUnlocked("27362cd5-4638-4715-b4ec-adc25b81011e"));
                    break;
            }
        }

        private ShardEquipSocket GetSocket(Shard.ShardSocketType socketType)
        {
            ShardEquipSocket currentSocket = null;
            switch (socketType)
            {
                case Shard.ShardSocketType.None:
                    break;
                case Shard.ShardSocketType.Heroic:
                    currentSocket = _heroicSocket;
                    break;
                case Shard.ShardSocketType.Potion:
                    currentSocket = _potionSocket;
                    break;
                case Shard.ShardSocketType.Wrath:
                    currentSocket = _wrathSocket;
                    break;
            }

            return currentSocket;
        }
		
		#region Callbacks --------------------------------------------------------

        /// <summary>
        /// The socket reacts only after its feature is unlocked; the spike is then pointed at the
        /// clicked socket.
        /// </summary>
        public void HeroicSocketClicked()
        {
            if (FeatureUnlockSystem.IsGameFeatureUnlocked("dc2c3f71-9b30-4010-8745-ea2066666f78"))
            {
                SocketClicked(Shard.ShardSocketType.Heroic);
                _shardSelectorModule.ActivateSpike(ShardSelectorModule.SpikeType.BottomLeft);
            }
        }

        public void PotionSocketClicked()
        {
            if (FeatureUnlockSystem.IsGameFeatureUnlocked("596be992-4206-415d-96ac-d2132099da9b"))
            {
                SocketClicked(Shard.ShardSocketType.Potion);
                _shardSelectorModule.ActivateSpike(ShardSelectorModule.SpikeType.BottomCenter);
            }
        }

        public void WrathSocketClicked()
        {
            if (FeatureUnlockSystem.IsGameFeatureUnlocked("a9e892b4-2411-44ec-a8ae-c7fa803891db"))
            {
                SocketClicked(Shard.ShardSocketType.Wrath);
                _shardSelectorModule.ActivateSpike(ShardSelectorModule.SpikeType.BottomRight);
            }
        }

        public void CloseSelectorClicked()
        {
            EnableSelector(false);
        }

        /// <summary>
        /// Builds a throwaway sample shard of the given kind, with a random power from 1 to 58 (the
        /// upper bound of Random.Range with ints is excluded), so the info popup has something to
        /// show.
        /// </summary>
        private void ShardInfoClickedCallback(Shard.Kind shardKind)
        {
            var shardPower = Random.Range(1, 59);
            var shard = new Shard(shardKind, shardPower, 0);
            ShardInfoClicked(shard);
        }

        /// <summary>
        /// The selector is hidden without resetting, so the open socket and its highlight survive
        /// while the popup is up; the popup's close callback shows the selector again.
        /// </summary>
        private void ShardInfoClicked(Shard shard)
        {
            EnableSelector(false, false);
            UIController.instance.CreateShardInfoPopup(shard,
                i =>
                {
                    EnableSelector(true); 
                });
        }

        /// <summary>
        /// Compares against the shard equipped in the socket this shard fits, not the open socket.
        /// A new shard is equipped in the manager, inserted into the socket widget, highlighted,
        /// and the selector closes; clicking the equipped shard unequips it and leaves the selector
        /// open.
        /// </summary>
        private void OnShardInListClicked(GameObject sender)
        {
            var listModule = sender.GetComponent<ShardListModule>();
            var shard = listModule.shard;
            var currentSocket = GetSocket(shard.relevantSocketType);
            if (shard != Hero.shardManager.GetEquippedShard(shard.relevantSocketType))
            {
                Hero.shardManager.Equip(shard);

                currentSocket.InsertShard(shard, true);

                highlightedShard = shard;
                EnableSelector(false);
            }
            else
                Unequip(shard.relevantSocketType);
        }

        #endregion --------------------------------------------------------------    

        #region Helper methods ---------------------------------------------------

        /// <summary>
        /// Showing the selector also resets its position. Hiding it always clears the socket
        /// selection visuals and refreshes the hero's health, and with resetSelections true it also
        /// forgets the open socket and the highlight.
        /// </summary>
        private void EnableSelector(bool enable, bool resetSelections = true)
        {
            _shardSelectorExtras.SetActive(enable);
            _shardSelectorModule.gameObject.SetActive(enable);
            if (enable)
                _shardSelectorModule.transform.localPosition = new Vector3(0, -30, 0);
            else
            {
                if (resetSelections)
                {
                    _currentSocketType = Shard.ShardSocketType.None;
                    highlightedShard = null;
                }
                SocketSelection(Shard.ShardSocketType.None);
                Hero.RefreshHealth();
            }
        }

        /// <summary>
        /// A new adapter is built each time a socket opens, wrapping each shard in a ShardItem so
        /// that the shard's state changes reach its list entry.
        /// </summary>
        private void SetupShardList(Shard.ShardSocketType socketType)
        {
            var shards = Hero.shardManager.GetShardsForSocket(socketType);
            
            var list = new List<ShardItem>();
            foreach (var shard in shards)
                list.Add(new ShardItem(shard));

            _shardAdapter = new ShardAdapter(list, _shardModulePrefab, this);
            _shardSelectorModule.SetAdapter(_shardAdapter);
        }
        
        #endregion --------------------------------------------------------------
        
        #endregion ---------------------------------------------------------------
		
        #region Nested Classes ---------------------------------------------------
        
        /// <summary>
        /// Supplies list entries to the selector's scroll view, reusing recycled containers when
        /// the view passes one in.
        /// </summary>
        private class ShardAdapter : ArrayAdapter<ShardItem>
        {
            readonly GameObject _shardModulePrefab;
            readonly ShardSocketModule _shardSocketModule;

            //---------------------------------------
            public ShardAdapter(List<ShardItem> list, GameObject shardModulePrefab, ShardSocketModule shardSocketModule) : base(list)
            {
                _shardModulePrefab = shardModulePrefab;
                _shardSocketModule = shardSocketModule;
            }

            //---------------------------------------
            public override Container GetContainer(Container recycleContainer, int dataIndex, bool isMeasurePass = false)
            {
                var container = recycleContainer;
                ShardListModule slModule;

                var item = GetItem(dataIndex);

                // A new container gets its ShardListModule cached in tag, and the click handlers
                // are added only here, so recycling a container never subscribes them twice.
                if (container == null)
                {
                    container = new Container(_shardModulePrefab);
                    slModule = container.model.GetComponent<ShardListModule>();
                    container.tag = slModule;

                    UIEventListener.Get(container.model).onClick += _shardSocketModule.OnShardInListClicked;
                    slModule.onShardInfoClicked += _shardSocketModule.ShardInfoClicked;
                    item.shardListModule = slModule;
                }

                slModule = container.tag as ShardListModule;

                // A container whose tag is not a ShardListModule is returned without being set up.
                if (slModule == null)
                    return container;

                item.shardListModule = slModule;

                // The recycle callback unlinks the item from the module, so a module reused for
                // another shard is not refreshed by this item's shard.
                item.SetUpContainerDelegates(container);
                // Only the first entry gets the left divider; equip warnings are off and the
                // Equipper rules apply.
                slModule.SetupShard(item.shard, dataIndex == 0, false, ShardListModule.ShardSelectorType.Equipper);

                return container;
            }
        }

        /// <summary>
        /// Links one shard to the list entry currently showing it, so the entry refreshes when the
        /// shard reports a state change.
        /// </summary>
        private class ShardItem
        {
            public Shard shard;
            public ShardListModule shardListModule;

            //---------------------------------------
            public ShardItem(Shard shard)
            {
                // HACK: This shouldn't be happening
                if (shard == null)
                    return;

                this.shard = shard;

                // The handler is added for each ShardItem and is never removed here, so the shard
                // keeps a reference to this item.
                shard.stateChanged += ShardStateChanged;
            }

            //---------------------------------------
            public void SetUpContainerDelegates(Container container)
            {
                container.onRecycleContainer = OnRecycleContainer;
            }

            void OnRecycleContainer()
            {
                shardListModule = null;
            }

            void ShardStateChanged()
            {
                // Unity's bool conversion also treats a destroyed module as false, so a destroyed
                // entry is not refreshed.
                if (shardListModule)
                    shardListModule.Refresh();
            }
        }
    }
    
    #endregion ---------------------------------------------------------------
}
