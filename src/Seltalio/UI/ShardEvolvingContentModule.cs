/*
 * Runs the shard evolver screen, which has one master socket, three feed sockets, a selector list
 * of the hero's shards, an XP progress bar and a set of particle and beam effects. Clicking a
 * socket stores it in _currentSocket and _currentEvolveSocket and opens the selector. Picking a
 * shard there sets that shard's evolveSocket, fills the socket, updates the XP preview and closes
 * the selector. Evolving becomes possible once all four sockets are filled and the master is below
 * max level; the button then asks for confirmation, calls Hero.shardManager.Evolve and plays
 * DissolveSequence. _currentEvolveSocket also drives the selector layout, the tutorial messages
 * and the equipped-shard warning. Init must run before Show, because Show uses the submodules that
 * Init creates.
 */
using System;
using System.Collections;
using System.Linq;

namespace Seltalio.UI
{
	using UnityEngine;
	using System.Collections.Generic;
	using data;
	using data.strings;
	using Common.Extensions;
	using JetBrains.Annotations;

	public class ShardEvolvingContentModule : UIModule
	{
		/// <summary>
		/// Feeds the selector list. It builds a ShardContainer from the prefab only when no
		/// recycled container is given, and caches that container's ShardListModule in
		/// container.tag so that later reuse skips GetComponent.
		/// </summary>
		private class ShardAdapter : ArrayAdapter<ShardEvolveItem>
		{
			private readonly ShardEvolvingContentModule _shardEvolvingContentModule;
			private readonly GameObject _shardModulePrefab;

			public ShardAdapter(List<ShardEvolveItem> list, GameObject shardModulePrefab,
								ShardEvolvingContentModule shardEvolvingContentModule)
				: base(list) {
				_shardModulePrefab = shardModulePrefab;
				_shardEvolvingContentModule = shardEvolvingContentModule;
			}

			/// <summary>
			/// For a recycled container the cached tag is reused. If the tag is not a
			/// ShardListModule, the container comes back unbound. Index 0 passes true as
			/// SetupShard's second argument. The third argument is false only while the master
			/// socket is selected.
			/// </summary>
			public override Container GetContainer(Container recycleContainer, int dataIndex, bool isMeasurePass = false)
			{
				Container container = recycleContainer;
				ShardListModule shardListModule;
				var shardEvolveItem = GetItem(dataIndex);
				if (container == null) {
					container = new ShardContainer(_shardModulePrefab);
					shardListModule = container.model.GetComponent<ShardListModule>();
					container.tag = shardListModule;
					var eventListener = UIEventListener.Get(container.model);
					// The handlers are subscribed only when a container is first created, so a
					// recycled container never gets them a second time.
					eventListener.onClick += _shardEvolvingContentModule.OnShardInListClicked;
					shardListModule.onShardInfoClicked += _shardEvolvingContentModule.ShardInfoClicked;
					shardEvolveItem.shardListModule = shardListModule;
				}

				shardListModule = container.tag as ShardListModule;
				if (shardListModule == null) return container;

				shardEvolveItem.shardListModule = shardListModule;
				// The container delegates are assigned rather than added, so a reused container
				// reports position and recycle only for the item that is bound to it now.
				shardEvolveItem.SetUpContainerDelegates(container);
				shardListModule.SetupShard(shardEvolveItem.shard, dataIndex == 0,
											 !_shardEvolvingContentModule.IsMasterSocketSelected(),
											 ShardListModule.ShardSelectorType.Evolver);
				return container;
			}
		}

		/// <summary>
		/// Reports a fixed 198 by 244 size whatever the model holds, so a measure pass never has to
		/// lay out the prefab.
		/// </summary>
		public class ShardContainer : Container
		{
			public ShardContainer(GameObject model)
				: base(model) { }

			public override void Measure(bool includeInactive = true)
			{
				width = 198;
				height = 244;
			}
		}

		/// <summary>
		/// Wraps one inventory shard for the list, tracks the ShardListModule that shows it at the
		/// moment, and turns container position and recycle callbacks into events. If the shard is
		/// null, the constructor returns early, so shard stays null and nothing is subscribed.
		/// </summary>
		private class ShardEvolveItem
		{
			public ShardEvolveItem(Shard shard)
			{
				if (shard == null) return;

				this.shard = shard;
				// While the item is bound to a list module, a state change on the shard refreshes
				// that module.
				shard.stateChanged += ShardStateChanged;
			}

            public event Action<ShardEvolveItem> onPosition;
			public event Action<ShardEvolveItem> onRecycle;
			public Shard shard;
			public ShardListModule shardListModule;

			public void SetUpContainerDelegates(Container container)
			{
				container.onPositionContainer = OnPositionContainer;
				container.onRecycleContainer = OnRecycleContainer;
			}

			private void OnPositionContainer() {
                onPosition.SafeInvoke(this);
			}

			/// <summary>
			/// The module reference is cleared before onRecycle is raised, so a later state change
			/// cannot refresh a module that now shows another shard.
			/// </summary>
			private void OnRecycleContainer() {
				shardListModule = null;
                onRecycle.SafeInvoke(this);
			}

			private void ShardStateChanged() {
				// The Unity object test is false for both a null module and a destroyed one.
				if (shardListModule)
					shardListModule.Refresh();
			}
		}

		/// <summary>
		/// These scale factors turn the distance between a feed socket and the master socket into a
		/// local scale for the beams, after dividing by the pixels-per-unit value from
		/// CalculateAndPlaceParticleBeams.
		/// </summary>
		private const float BEAM_SCALE_FACTOR = 15.54f;
		private const float PARTICLE_BEAM_SCALE_FACTOR = 9.56f;
		/// <summary>
		/// Durations are in seconds, and the coroutines that use them advance with unscaled time.
		/// </summary>
		private const float DISSOLVE_DURATION = 1f;
		private const float BEAM_START_DURATION = 0.3f;
		private const float BEAM_END_DURATION = 0.3f;
		/// <summary>
		/// The selected socket's panel gets HIGH_DEPTH while the selector is open, which draws it
		/// above the others. LOW_DEPTH restores the normal order on a reset close.
		/// </summary>
		private const int HIGH_DEPTH = 8;
		private const int LOW_DEPTH = 4;
		/// <summary>
		/// While the selector is open, unselected feed sockets are drawn at this alpha and the
		/// selected one at full alpha.
		/// </summary>
		private const float HIDDEN_SHARD_ALPHA = 0.2f;
		private const float DELAY_BETWEEN_GHOST_PULSE = 2f;
		/// <summary>
		/// The warning alpha moves by deltaTime / 0.25 each frame, so a full fade in or out takes
		/// 0.25 seconds.
		/// </summary>
		private const float WARNING_FADE_DURATION = 0.25f;
		/// <summary>
		/// This is the feature id passed to FeatureUnlockSystem. While that feature is highlighted,
		/// tutorial messages and the evolve button highlight are active.
		/// </summary>
		private const string SHARD_EVOLVER_FEATURE = "9a27b00e-e07e-485e-9441-6d7653fd3abd";

		[SerializeField]
		private MeshRenderer[] _beams;

		[SerializeField]
		private Scaler _bigShardAbramsFlare;

		[SerializeField]
		private Scaler _bigShardFlare;

		[SerializeField]
		private ParticleSystem _bigShardPulseWave;

		[SerializeField]
		private ParticleSystem _bigShardShockwave;

		[SerializeField]
		private ParticleSystem _bigShardVortex;

		[SerializeField]
		private ParticleSystem _bigShardVortexIntense;

		[SerializeField]
		private UIWidget _blocker;

		[SerializeField]
		private UIRect _bottomRect;

		/// <summary>
		/// Mirrors the evolve button's collider state as set by CheckEvolveButton, and OnClick
		/// checks it again before starting an evolve.
		/// </summary>
		private bool _canEvolve;
		/// <summary>
		/// Records which socket the selector is open for, and is None after a reset close. Tutorial
		/// messages, selector layout and equipped-shard counting all branch on it.
		/// </summary>
		private data.Shard.EvolveSocket _currentEvolveSocket;
		/// <summary>
		/// Holds the socket object that matches _currentEvolveSocket. Clicking the same socket a
		/// second time removes its shard instead of reopening the selector.
		/// </summary>
		private ShardSocket _currentSocket;
		[SerializeField]
		private UITexture _darkenTexture;
		/// <summary>
		/// Counts equipped shards currently visible in the list while a feed socket is selected.
		/// Every EnableSelector call resets it to zero, and Update fades the equip warning in while
		/// it is above zero.
		/// </summary>
		private int _equippedShardsShown;
		[SerializeField]
		private UIWidget _equipWarning;
		[SerializeField]
		private UISprite _evolveButtonEnableSprite;
		[SerializeField]
		private UILabel _evolvePrice;
		[SerializeField]
		private ParticleSystem[] _feedParticleBeams;
		/// <summary>
		/// Accumulates unscaled seconds between ghost-shard pulses.
		/// </summary>
		float _ghostTimer;
		[SerializeField]
		private ShardFeedEvolveSocket[] _feedSockets;
		[SerializeField]
		private UIPanel[] _feedSocketsPanels;
		/// <summary>
		/// Only SetHighlightedShard writes this, which keeps the highlightedInSelector flag set on
		/// at most one shard.
		/// </summary>
		private Shard _highlightedShardInternal;
		[SerializeField]
		private ParticleSystem _hugeShardVortex;
		[SerializeField]
		private UILabel _masterHeaderTitle;
		[SerializeField]
		private UILabel _masterPowerLabel;
		[SerializeField]
		private UIFont _masterShardHeaderLiftedFont;
		[SerializeField]
		private Font _masterShardHeaderNormalFont;
		[SerializeField]
		private Color _masterShardLiftedColor = Color.white;
		[SerializeField]
		private Color _masterShardLiftedColorShadow = Color.white;
		/// <summary>
		/// The master info panel uses one of these local positions, depending on whether the
		/// selector is open for a feed socket, for the master socket, or closed.
		/// </summary>
		private Vector3 _masterShardInfoPositionFeedSelected = new Vector3( 0, 200, 0 );
		private Vector3 _masterShardInfoPositionMasterSelected = new Vector3( 0, 30, 0 );
		private Vector3 _masterShardInfoPositionNormal = Vector3.zero;
		[SerializeField]
		private UISprite _masterShardIcon;
		[SerializeField]
		private GameObject _masterShardInfo;
		[SerializeField]
		private UILabel _masterShardName;
		[SerializeField]
		private Color _masterShardNormalColor = Color.white;
		[SerializeField]
		private Color _masterShardNormalColorShadow = Color.white;
		[SerializeField]
		private GameObject _masterShardTextDetails;
		[SerializeField]
		private ShardMasterEvolveSocket _masterSocket;
		[SerializeField]
		private UIPanel _masterSocketPanel;
		[SerializeField]
		private ParticleSystem _residue;
		[SerializeField]
		private UILabel _selectorDescriptionLabel;
		[SerializeField]
		private GameObject _selectorParent;
		ShardAdapter _shardAdapter;
		[SerializeField]
		private GameObject _shardEvolveButton;
		[SerializeField]
		private GameObject _shardModulePrefab;
		GameObject _shardSelector;
		[SerializeField]
		private GameObject _shardSelectorExtras;
		ShardSelectorModule _shardSelectorModule;
		[SerializeField]
		private GameObject _warning;
		[SerializeField]
		private GameObject _xpProgressAnchor;
		ShardXpProgressModule _xpProgressModule;

		/// <summary>
		/// Clears the flag on the previously highlighted shard and sets it on the new one. Passing
		/// null leaves no shard highlighted, and passing the current shard keeps its flag set.
		/// </summary>
		private void SetHighlightedShard(Shard shard)
		{
			if (shard != _highlightedShardInternal && _highlightedShardInternal != null) {
				_highlightedShardInternal.highlightedInSelector = false;
			}

			_highlightedShardInternal = shard;

			if (_highlightedShardInternal != null) {
				_highlightedShardInternal.highlightedInSelector = true;
			}
		}

		public override void Init(object preparePayload = null)
		{
			base.Init(preparePayload);

			UIEventListener.Get(_shardEvolveButton.gameObject).onClick += OnClick;
			UIEventListener.Get(_blocker.gameObject).onClick += OnClick;

			// Level changes rewrite the master name label, and the three animate events turn the
			// looping level bar sound on or off.
			_xpProgressModule = ModuleFactory.CreateModule<ShardXpProgressModule>(_xpProgressAnchor, string.Empty);
			_xpProgressModule.onLevelChange += OnProgressParLevelUp;
			_xpProgressModule.onAnimateShard += SetXpAnimationSound;
			_xpProgressModule.onAnimateIncrease += SetXpAnimationSound;
			_xpProgressModule.onAnimateEvolve += SetXpAnimationSound;

			_shardSelectorModule = ModuleFactory.CreateModule<ShardSelectorModule>(_selectorParent, string.Empty);
			_shardSelector = _shardSelectorModule.gameObject;
			_shardSelectorModule.SetCloseAction(CloseSelector);

			StringDB.SetText(_evolvePrice, Hero.shardManager.evolveCost.ToString());

			//Hide shardSelector initially
			var localTransform = _shardSelector.transform;
			var center = localTransform.localPosition;
			localTransform.localPosition = new Vector3(100000f, 100000f);
			localTransform.localPosition = center;
			// Closing with the default reset puts every socket at low depth, clears the selection
			// and applies the lock state.
			CloseSelector();
			_currentSocket = null;
			// A null master shows the placeholder header and hides the shard details.
			SetMasterShard(null);
			SetHighlightedShard(null);
		}

		/// <summary>
		/// Rebuilds the list from the inventory on every show, so changes made elsewhere appear
		/// here. The selector then starts closed and the progress bar is refilled from whatever
		/// master is still socketed.
		/// </summary>
		public override void Show(object preparePayload = null)
		{
			base.Show(preparePayload);

			CheckShardEvolveState();
			SetupShardList();
			CloseSelector();
			SetHighlightedShard(null);
			_xpProgressModule.Clear();

			if (_masterSocket.isFilled)
				_xpProgressModule.SetMasterShard(_masterSocket.shard);

			_bottomRect.UpdateAnchors();
			CheckTutorialFeature();
		}

		/// <summary>
		/// Releases the feed shards but leaves the master socketed, and stops both looping sounds
		/// before the module hides.
		/// </summary>
		public override void Hide() {
			UIController.instance.ClearTutorialMessage();
			EmptyAllFeedSockets();
			SetXpAnimationSound(false);
			UIAudio.Stop("UI_ShardEvovleParticles");
			base.Hide();
		}

		/// <summary>
		/// Stopping first means that repeated true calls never stack loop instances, and a false
		/// call only stops the sound.
		/// </summary>
		private void SetXpAnimationSound(bool isAnimating) {
			UIAudio.Stop("UI_ShardEvolveLevelBar");
			if (isAnimating) {
				UIAudio.PlayLoop("UI_ShardEvolveLevelBar");
			}
		}
		
		/// <summary>
		/// Beams are placed after the section finishes its transition, so the geometry uses the
		/// socket world positions as they stand once the section has moved in.
		/// </summary>
		public void AttachToScreenSection(UIScreenSection section)
		{
			section.onTransitionInFinished += AnimateIn;
		}

		private void AnimateIn()
		{
			CalculateAndPlaceParticleBeams();
		}

		/// <summary>
		/// Picks one tutorial message by priority. Master and all feeds filled with nothing
		/// selected prompts the evolve button. A feed selected prompts a shard pick. Master filled
		/// with a feed still empty points at the first empty feed socket. Master selected prompts a
		/// master pick. Anything else, meaning no selection and an empty master, points at the
		/// master socket. When the feature is not highlighted, any message is cleared.
		/// </summary>
		private void CheckTutorialFeature() {
			if (FeatureUnlockSystem.IsGameFeatureHighlighted(SHARD_EVOLVER_FEATURE)) {
				// master selected, time to evolve
				if (_masterSocket.isFilled && IsFeedSocketsFilled() && _currentEvolveSocket == data.Shard.EvolveSocket.None) {
					UIController.instance.PushMenuTutorialMessage(Strings.Tutorial.ShardEvolver_EvolverReady, Strings.Tutorial.ShardEvolver_TapEvolve, true, TutorialMessageModule.Placement.Top, _evolveButtonEnableSprite);
				}
				// select which shard to feed with
				else if (_currentEvolveSocket == data.Shard.EvolveSocket.Feed1 ||
				         _currentEvolveSocket == data.Shard.EvolveSocket.Feed2 ||
				         _currentEvolveSocket == data.Shard.EvolveSocket.Feed3) {
					UIController.instance.PushMenuTutorialMessage(
						Strings.Tutorial.ShardEvolver_ConsumeSelect,
						Strings.Tutorial.ShardEvolver_TapAnyShard,
						true);
				}
				// select which socket to feed from
				else if (_currentEvolveSocket == data.Shard.EvolveSocket.None && _masterSocket.isFilled && !IsFeedSocketsFilled()) {
					// This branch runs only when some feed is empty, so the loop always finds a
					// target.
					UIWidget target = null;
					foreach (var item in _feedSockets) {
						if (!item.isFilled) {
							target = item.tutorialMessageTarget;
							break;
						}
					}
					UIController.instance.PushMenuTutorialMessage(Strings.Tutorial.ShardEvolver_ConsumeSelect, Strings.Tutorial.ShardEvolver_TapAnySocket, true, TutorialMessageModule.Placement.Top, target, new Vector2(0, -25f));
				}
				// select boss shard
				else if (_currentEvolveSocket == data.Shard.EvolveSocket.Master) {
					UIController.instance.PushMenuTutorialMessage(Strings.Tutorial.ShardEvolver_EmpowerSelect, Strings.Tutorial.ShardEvolver_TapAnyShard, true);
				}
				// select empower socket
				else {
					UIController.instance.PushMenuTutorialMessage(Strings.Tutorial.ShardEvolver_EvolveShard, Strings.Tutorial.ShardEvolver_TapBig, true, TutorialMessageModule.Placement.Right, _masterSocket.tutorialMessageTarget, new Vector2(-80, 0));
				}
			} else {
				UIController.instance.ClearTutorialMessage();
			}
		}

		private bool IsMasterSocketSelected() {
			return _currentEvolveSocket == data.Shard.EvolveSocket.Master;
		}

		private void CloseSelector()
		{
			EnableSelector(false);
		}

		/// <summary>
		/// Opens or closes the selector. resetSelections matters only when closing: false keeps the
		/// current socket, depths and alphas, so ShardInfoClicked can reopen the selector as it
		/// was. Opening stops the feed beams, and closing restarts them for the filled feeds.
		/// </summary>
		private void EnableSelector(bool enable, bool resetSelections = true)
		{
			_shardSelectorExtras.SetActive(enable);
			_shardSelector.SetActive(enable);
			_equippedShardsShown = 0;

			if (enable) {
				_shardSelectorModule.RefreshContent();
			}
			if (enable)
				_shardSelectorModule.Show();
			else
				_shardSelectorModule.Hide();

			SetMasterInfoColor(enable);
			CheckMasterInfoActivation();
			ActivateParticleBeams(!enable);

			if (enable) {
				// The selector sits at y -174 for the master socket and at y -12 for a feed
				// socket, with z -45 in both cases.
				var localPosition = new Vector3(0, 0, -45);
				if (_currentEvolveSocket == data.Shard.EvolveSocket.Master) {
					localPosition.y = -174;
					StringDB.SetText(_selectorDescriptionLabel, Strings.shard_evolver_socket_description_master);
					_masterShardInfo.transform.localPosition = _masterShardInfoPositionMasterSelected;
				} else {
					localPosition.y = -12;
					StringDB.SetText(_selectorDescriptionLabel, Strings.shard_evolver_socket_description_feed);
					_masterShardInfo.transform.localPosition = _masterShardInfoPositionFeedSelected;
				}
				_xpProgressModule.ShowShadow(false);
				_shardSelector.transform.localPosition = localPosition;

				_masterSocket.SetSelection(_currentEvolveSocket == data.Shard.EvolveSocket.Master);
				_feedSockets[0].SetSelection(_currentEvolveSocket == data.Shard.EvolveSocket.Feed1);
				_feedSockets[1].SetSelection(_currentEvolveSocket == data.Shard.EvolveSocket.Feed2);
				_feedSockets[2].SetSelection(_currentEvolveSocket == data.Shard.EvolveSocket.Feed3);

				// The warning shows only for feed sockets, and only while the hero has some shard
				// equipped.
				SetWarning(_currentEvolveSocket != data.Shard.EvolveSocket.Master && Hero.shardManager.IsAnyShardEquipped());

				// All feeds are dimmed first and the selected one is then restored to full alpha.
				// With the master selected, all three feeds stay dimmed.
				for (var i = 0; i < 3; i++) {
					_feedSockets[i].SetAlpha(HIDDEN_SHARD_ALPHA);
				}

				// Depth is only raised here. It goes back to LOW_DEPTH only in the reset branch
				// below.
				switch (_currentEvolveSocket)
				{
					case data.Shard.EvolveSocket.Master:
						_masterSocketPanel.depth = HIGH_DEPTH;
						break;
					case data.Shard.EvolveSocket.Feed1:
						_feedSocketsPanels[0].depth = HIGH_DEPTH;
						_feedSockets[0].SetAlpha(1);
						break;
					case data.Shard.EvolveSocket.Feed2:
						_feedSocketsPanels[1].depth = HIGH_DEPTH;
						_feedSockets[1].SetAlpha(1);
						break;
					case data.Shard.EvolveSocket.Feed3:
						_feedSocketsPanels[2].depth = HIGH_DEPTH;
						_feedSockets[2].SetAlpha(1);
						break;
				}
			} else if (resetSelections) {
				_masterShardInfo.transform.localPosition = _masterShardInfoPositionNormal;
				_xpProgressModule.ShowShadow(true);
				for (int i = 0; i < 3; i++) {
					_feedSocketsPanels[i].depth = LOW_DEPTH;
					_feedSockets[i].SetAlpha(1);
				}
				_masterSocketPanel.depth = LOW_DEPTH;
				_currentSocket = null;
				_currentEvolveSocket = data.Shard.EvolveSocket.None;
				_masterSocket.SetSelection(false);
				_feedSockets[0].SetSelection(false);
				_feedSockets[1].SetSelection(false);
				_feedSockets[2].SetSelection(false);
			}
			// Locks and tutorial messages are re-evaluated whether the selector opened or closed.
			RefreshLocks();
			CheckTutorialFeature();
		}

		private void SetWarning(bool enable) {
			_warning.SetActive(enable);
		}

		/// <summary>
		/// The lifted style switches the header to the bitmap font and the normal style switches it
		/// to the TrueType font, and each style has its own colour pair for both labels.
		/// </summary>
		private void SetMasterInfoColor(bool lifted)
		{
			if (lifted)
			{
				_masterHeaderTitle.bitmapFont = _masterShardHeaderLiftedFont;
				_masterHeaderTitle.color = _masterShardLiftedColor;
				_masterHeaderTitle.effectColor = _masterShardLiftedColorShadow;
				_masterPowerLabel.color = _masterShardLiftedColor;
				_masterPowerLabel.effectColor = _masterShardLiftedColorShadow;
			}
			else
			{
				_masterHeaderTitle.trueTypeFont = _masterShardHeaderNormalFont;
				_masterHeaderTitle.color = _masterShardNormalColor;
				_masterHeaderTitle.effectColor = _masterShardNormalColorShadow;
				_masterPowerLabel.color = _masterShardNormalColor;
				_masterPowerLabel.effectColor = _masterShardNormalColorShadow;
			}
		}

		/// <summary>
		/// Sorts the list returned by inventory with ShardEvolverComparer, wraps every shard, and
		/// gives the selector a new adapter that replaces the old one.
		/// </summary>
		private void SetupShardList()
		{
			var shards = Hero.shardManager.inventory;
			shards.Sort(new Shard.ShardEvolverComparer());

			var shardEvolveItemList = new List<ShardEvolveItem>();
			foreach (var shard in shards)
			{
				var shardEvolveItem = new ShardEvolveItem(shard);
				shardEvolveItem.onPosition += HandleShardShown;
				shardEvolveItem.onRecycle += HandleShardHidden;
				shardEvolveItemList.Add(shardEvolveItem);
			}

			_shardAdapter = new ShardAdapter(shardEvolveItemList, _shardModulePrefab, this);
			_shardSelectorModule.SetAdapter(_shardAdapter);
		}

		/// <summary>
		/// Counts a shard only while the selector is open for a feed socket and the shard is
		/// equipped. For example, two equipped shards scrolled into view raise the count to 2, and
		/// the warning fades in.
		/// </summary>
		private void HandleShardShown(ShardEvolveItem item) {
			if (_shardSelector.activeSelf) {
				if (_currentEvolveSocket == data.Shard.EvolveSocket.Feed1 ||
				    _currentEvolveSocket == data.Shard.EvolveSocket.Feed2 ||
				    _currentEvolveSocket == data.Shard.EvolveSocket.Feed3) {
					if (item.shard.equippedInSocket) {
						_equippedShardsShown++;
					}
				}
			}
		}

		/// <summary>
		/// Undoes HandleShardShown under the same conditions when a container is recycled.
		/// </summary>
		private void HandleShardHidden(ShardEvolveItem item) {
			if (_shardSelector.activeSelf) {
				if (_currentEvolveSocket == data.Shard.EvolveSocket.Feed1 ||
				    _currentEvolveSocket == data.Shard.EvolveSocket.Feed2 ||
				    _currentEvolveSocket == data.Shard.EvolveSocket.Feed3) {
					if (item.shard.equippedInSocket) {
						_equippedShardsShown--;
					}
				}
			}
		}

		/// <summary>
		/// Releases the feed shards by setting each one's evolveSocket to None. The socket objects
		/// themselves are not called here.
		/// </summary>
		private void EmptyAllFeedSockets()
		{
			// Just empty all sockets
			for (var i = 0; i < 3; i++) {
				if (_feedSockets[i].shard != null) {
					_feedSockets[i].shard.evolveSocket = data.Shard.EvolveSocket.None;
				}
			}
		}

		/// <summary>
		/// For null, shows the placeholder, hides the details and clears the bar. Otherwise the bar
		/// is cleared first when an immediate update is asked for or a feed is already filled, then
		/// the shard is inserted. The name label becomes shortName, " / +", the effect value, and
		/// the stat name in smaller text. A master at max level releases all feeds, because
		/// CheckEvolveButton never allows evolving it.
		/// </summary>
		private void SetMasterShard([CanBeNull]Shard shard, bool updateProgressBarImmediately = false) {
			if (shard == null) {
				_masterHeaderTitle.text = "Select a shard";
				_masterPowerLabel.text = string.Empty;
				_masterShardTextDetails.SetActive(false);
				_xpProgressModule.Clear();
			} else {
				if (updateProgressBarImmediately || IsAnyFeedSocketFilled())
					_xpProgressModule.Clear();

				_masterSocket.InsertShard(shard, true);

				_masterShardTextDetails.SetActive(true);
				StringDB.SetText(_masterHeaderTitle,
					shard.IsMaxLevel() ? Strings.UI.ShardEvolvingContentModule_MasterShardMaxLevel : Strings.UI.ShardEvolvingContentModule_MasterShard);
				SetSocketIcon(ShardData.GetIcon(shard.kind));
				StringDB.SetText(_masterShardName, shard.shortName + " / +" + shard.effectValueDisplay +
					"[size=0.8]" + shard.GetStatEffectShortName());
				_xpProgressModule.SetMasterShard(shard, updateProgressBarImmediately);

				if (shard.IsMaxLevel())
					EmptyAllFeedSockets();
			}

			RefreshLocks();
		}

		/// <summary>
		/// Outside the tutorial, feeds are locked when both the master and every feed are empty, or
		/// when the master is at max level. For example, an empty master with one filled feed stays
		/// unlocked so that feed can be emptied. In the tutorial, an open selector only clears the
		/// button highlight. An empty master locks the feeds only while none is filled. Otherwise
		/// the feeds are unlocked and the button is highlighted once all three are filled.
		/// </summary>
		private void RefreshLocks()
		{
			if (FeatureUnlockSystem.IsGameFeatureHighlighted(SHARD_EVOLVER_FEATURE)) {
				// choose your shard
				if (_shardSelector.activeInHierarchy) {
					_shardEvolveButton.ClearHighlight();
				}
				// locked if master shard is empty
				else if (!_masterSocket.isFilled) {
					foreach (var feedSocket in _feedSockets) {
						if (!IsAnyFeedSocketFilled()) {
							feedSocket.ShowLock(true);
						}
					}
					_shardEvolveButton.ClearHighlight();
				}
				// can be evolved
				else {
					var allSocketsFilled = true;
					foreach (var feedSocket in _feedSockets) {
						allSocketsFilled &= feedSocket.isFilled;
						feedSocket.ShowLock(false);
					}
					if (allSocketsFilled) {
						_shardEvolveButton.Highlight();
					} else {
						_shardEvolveButton.ClearHighlight();
					}
				}
			} else {
				bool locked = !_masterSocket.isFilled && !IsAnyFeedSocketFilled();
				if (_masterSocket.isFilled) {
					locked |= _masterSocket.shard.IsMaxLevel();
				}
				foreach (var feedSocket in _feedSockets) {
					feedSocket.ShowLock(locked);
				}
				_shardEvolveButton.ClearHighlight();
			}
		}

		/// <summary>
		/// This overload is the one subscribed to onLevelChange, and it always plays the level-up
		/// sound.
		/// </summary>
		private void OnProgressParLevelUp(int level) {
			OnProgressParLevelUp(level, true);
		}

		/// <summary>
		/// While the bar previews a level above the shard's current level, the label shows the
		/// previewed value in colour markup, and otherwise in plain text. Nothing happens with an
		/// empty master.
		/// </summary>
		private void OnProgressParLevelUp(int level, bool playSound)
		{
			var shard = _masterSocket.shard;
			if (shard == null) {
				return;
			}

			if (level > shard.level)
			{
				StringDB.SetText(_masterShardName, shard.shortName + " /[4cff65] +" +
					shard.GetEffectValueDisplay(level) + "[-]");
			}
			else
			{
				StringDB.SetText(_masterShardName, shard.shortName + " / +" + shard.GetEffectValueDisplay(level));
			}
			if (playSound) {
				UIAudio.Play("UI_ShardEvolveLevelUp");
			}
		}

		private void SetSocketIcon(SpriteID spriteID)
		{
			Sprites.SelectSprite(_masterShardIcon, spriteID);
			_masterShardIcon.MakePixelPerfect();
		}

		/// <summary>
		/// The first click selects the master socket, points the selector spike at the top and
		/// opens the selector with the socketed shard highlighted. A click while the master is
		/// already current removes its shard instead.
		/// </summary>
		[UsedImplicitly]
		public void MasterSocketClicked()
		{
			if (_currentSocket != _masterSocket)
			{
				_currentSocket = _masterSocket;
				_currentEvolveSocket = data.Shard.EvolveSocket.Master;
				_shardSelectorModule.ActivateSpike(ShardSelectorModule.SpikeType.Top);
				EnableSelector(true, true);
				SetHighlightedShard(_currentSocket.shard);
			}
			else
			{
				SocketedShardClicked(_masterSocket);
			}
		}

		/// <summary>
		/// Works like MasterSocketClicked, with the spike placed left, centre or right by feed
		/// index. A socket matching none of the three leaves the spike and _currentEvolveSocket as
		/// they were before the selector opens.
		/// </summary>
		[UsedImplicitly]
		public void FeedClicked(ShardFeedEvolveSocket socket)
		{
			bool deselect = (socket == _currentSocket);
			if (!deselect)
			{
				_currentSocket = socket;

				if (socket == _feedSockets[0])
				{
					_shardSelectorModule.ActivateSpike(ShardSelectorModule.SpikeType.BottomLeft);
					_currentEvolveSocket = data.Shard.EvolveSocket.Feed1;
				}
				else if (socket == _feedSockets[1])
				{
					_shardSelectorModule.ActivateSpike(ShardSelectorModule.SpikeType.BottomCenter);
					_currentEvolveSocket = data.Shard.EvolveSocket.Feed2;
				}
				else if (socket == _feedSockets[2])
				{
					_shardSelectorModule.ActivateSpike(ShardSelectorModule.SpikeType.BottomRight);
					_currentEvolveSocket = data.Shard.EvolveSocket.Feed3;
				}

				EnableSelector(true, true);
				SetHighlightedShard(_currentSocket.shard);
			}
			else
			{
				SocketedShardClicked(socket);
			}
		}

		/// <summary>
		/// The evolve button does nothing unless _canEvolve is set. If evolving is not affordable,
		/// the titanite popup comes first, and accepting it leads on to the evolve confirmation. A
		/// blocker click closes the selector. The final sound check stops the vortex loop while a
		/// popup is open, and the popup callbacks call it again so the loop resumes.
		/// </summary>
		void OnClick(GameObject go)
		{
			if (go == _shardEvolveButton)
			{
				if (!_canEvolve) {
					return;
				}
				UIController.instance.ClearTutorialMessage();

				if (Hero.shardManager.CanAffordEvolve())
				{
					ShowEvolvePopup();
				}
				else
				{
					UIController.instance.CreateTitaniteNeededPopup(Hero.shardManager.evolveCost, popup => {
						switch (popup.result) {
							case UIPopupI.Result.Accepted:
								ShowEvolvePopup();
								break;
							case UIPopupI.Result.Dismissed:
								CheckTutorialFeature();
								break;
						}
						PlayBigShardVortexSound();
					});
				}
			} else if (go == _blocker.gameObject) {
				CloseSelector();
			}
			PlayBigShardVortexSound();
		}

		/// <summary>
		/// Shows all four socketed shards for confirmation. Accepting runs EvolveShard, and any
		/// other result restores the tutorial message.
		/// </summary>
		private void ShowEvolvePopup() {
			UIController.instance.CreateShardEvolvePopup(popup => {
				if (popup.result == UIPopupI.Result.Accepted) {
					EvolveShard();
				} else {
					CheckTutorialFeature();
				}
				PlayBigShardVortexSound();
			}, _masterSocket.shard, _feedSockets[0].shard, _feedSockets[1].shard, _feedSockets[2].shard);
		}

		/// <summary>
		/// Empties a socket by clearing its shard's evolveSocket. The follow-up depends on
		/// _currentEvolveSocket rather than on the socket argument: the master path resets the
		/// master display and the feed paths recompute the XP preview. Big-shard effects stay on
		/// only while the master and some feed are filled.
		/// </summary>
		private void SocketedShardClicked(ShardSocket socket)
		{
			var shard = socket.shard;
			if (shard == null) {
				return;
			}

			SetHighlightedShard(null);
			shard.evolveSocket = data.Shard.EvolveSocket.None;

			if (_currentEvolveSocket == data.Shard.EvolveSocket.Master)
			{
				SetMasterShard(null);
			}
			else if (_currentEvolveSocket == data.Shard.EvolveSocket.Feed1 ||
							 _currentEvolveSocket == data.Shard.EvolveSocket.Feed2 ||
							 _currentEvolveSocket == data.Shard.EvolveSocket.Feed3)
			{
				UpdateIncreaseXP();
			}
			CheckShardEvolveState();
			ActivateBigShardEffects(IsAnyBeamActive() && _masterSocket.isFilled);
		}

		/// <summary>
		/// The shards are captured and the socket models frozen before Evolve, so the sockets keep
		/// showing the old shards while DissolveSequence plays. The sequence unfreezes the feeds
		/// after dissolving and the master at the end. The list is rebuilt because the inventory
		/// changed, and _canEvolve is cleared at once before the state is recomputed.
		/// </summary>
		private void EvolveShard()
		{
			var masterShard = _masterSocket.shard;
			var feedShard1 = _feedSockets[0].shard;
			var feedShard2 = _feedSockets[1].shard;
			var feedShard3 = _feedSockets[2].shard;

			_masterSocket.SuspendModelUpdates(true);
			_feedSockets[0].SuspendModelUpdates(true);
			_feedSockets[1].SuspendModelUpdates(true);
			_feedSockets[2].SuspendModelUpdates(true);

			Hero.shardManager.Evolve(masterShard, new []{ feedShard1, feedShard2, feedShard3 });
			RefreshLocks();

			if (FeatureUnlockSystem.IsGameFeatureHighlighted(SHARD_EVOLVER_FEATURE)) {
				// The first evolve in the tutorial marks the feature as used and autosaves the
				// profile.
				FeatureUnlockSystem.UseFeature(SHARD_EVOLVER_FEATURE, true);
				Hero.AutosaveProfile();
			}

			_shardSelector.transform.localPosition = new Vector3(10000f, 10000f);
			SetupShardList();
			_canEvolve = false;
			CheckTutorialFeature();
			CheckShardEvolveState();

			StartCoroutine(DissolveSequence(masterShard));
			UIAudio.Play("UI_MaterialValueChanged");
			UIAudio.Play("UI_ShardEvolving");
		}

		/// <summary>
		/// Relies on _currentSocket being set, which both socket click handlers do before they open
		/// the selector. A shard in no evolve socket replaces the current socket's shard. A shard
		/// already in the current socket is removed. A shard sitting in a different socket is
		/// ignored.
		/// </summary>
		private void OnShardInListClicked(GameObject sender)
		{
			var listModule = sender.GetComponent<ShardListModule>();
			var shard = listModule.shard;
			if (!shard.equippedInEvolveSocket)
			{
				if (_currentSocket.shard != null)
				{
					_currentSocket.shard.evolveSocket = data.Shard.EvolveSocket.None;
				}

				shard.evolveSocket = _currentEvolveSocket;

				if (_currentEvolveSocket == data.Shard.EvolveSocket.Master) {
					SetMasterShard(shard);
				} else {
					_currentSocket.InsertShard(shard, true);
					RefreshLocks();
				}

				UpdateIncreaseXP();
				SetHighlightedShard(shard);
				EnableSelector(false, true);
			}
			else if (_currentSocket.shard == shard)
			{
				SocketedShardClicked(_currentSocket);
			}

			ActivateBigShardEffects(IsAnyBeamActive() && _masterSocket.isFilled);
			CheckShardEvolveState();
		}

		/// <summary>
		/// A feed's beam plays only while both that feed and the master are filled, tinted with the
		/// feed shard's lightColor. Deactivating stops every beam that is playing.
		/// </summary>
		private void ActivateParticleBeams(bool activate)
		{
			if (activate) {
				for (int i = 0; i < 3; i++) {
					if (_feedSockets[i].isFilled && _masterSocket.isFilled) {
						ParticleSystem system = _feedParticleBeams[i];
						system.startColor = _feedSockets[i].shard.lightColor;
						system.Play();
					}
				}
			} else {
				for (int i = 0; i < 3; i++) {
					if (_feedParticleBeams[i].isPlaying) {
						_feedParticleBeams[i].Stop();
					}

				}
			}
		}

		/// <summary>
		/// Hides the selector without resetting it, so when the info popup closes the selector
		/// reopens for the same socket.
		/// </summary>
		private void ShardInfoClicked(Shard shard)
		{
			EnableSelector(false, false);
			UIController.instance.CreateShardInfoPopup(shard, i => {
				EnableSelector(true);
			});
		}

		/// <summary>
		/// For example, feeds contributing 100 and 250 XP with the third empty give a preview of
		/// 350.
		/// </summary>
		private void UpdateIncreaseXP()
		{
			var value = 0;
			foreach (var socket in _feedSockets) {
				if (socket.shard != null) {
					value += socket.shard.contributionXp;
				}
			}

			_xpProgressModule.SetIncreaseXP(value);
		}

		private void CheckShardEvolveState()
		{
			CheckEvolveButton();
			CheckMasterInfoActivation();
		}

		/// <summary>
		/// Starts from the master's filled state and ANDs in each feed, then excludes a max-level
		/// master. For example, a filled master below max level with feeds filled, filled and empty
		/// gives false. The sprite is shown only while evolving is not possible.
		/// </summary>
		private void CheckEvolveButton()
		{
			var canEvolve = _feedSockets.Aggregate(_masterSocket.isFilled, (current, socket) => current & socket.isFilled);

			if (_masterSocket.isFilled){
				canEvolve &= !_masterSocket.shard.IsMaxLevel();
			}

			_shardEvolveButton.GetComponent<BoxCollider>().enabled = canEvolve;
			_canEvolve = canEvolve;

			_evolveButtonEnableSprite.enabled = !canEvolve;
		}

		/// <summary>
		/// The master info is hidden only while the selector is open, the master is empty, and a
		/// feed socket is the current one.
		/// </summary>
		private void CheckMasterInfoActivation()
		{
			_masterShardInfo.SetActive(!_shardSelector.activeInHierarchy || _masterSocket.shard != null || _currentSocket == _masterSocket);
		}

		[UsedImplicitly]
		void Update() {
			_ghostTimer += Time.unscaledDeltaTime;
			if (_ghostTimer > DELAY_BETWEEN_GHOST_PULSE) {
				var animationDelay = 0f;
				if (!_masterSocket.isFilled) {
					_masterSocket.AnimateGhostShard(animationDelay);
					animationDelay += 0.5f;
				}
				foreach (var socket in _feedSockets) {
					if (!socket.isFilled) {
						socket.AnimateGhostShard(animationDelay);
						animationDelay += 0.5f;
					}
				}
				_ghostTimer = 0f;
			}

			int target = _equippedShardsShown > 0 ? 1 : 0;
			_equipWarning.alpha = Mathf.MoveTowards(_equipWarning.alpha, target, Time.deltaTime / WARNING_FADE_DURATION);
		}

		/// <summary>
		/// Records the last value passed to ActivateBigShardEffects, and PlayBigShardVortexSound
		/// reads it.
		/// </summary>
		private bool _bigShardVortexPlaying;

		/// <summary>
		/// The loop plays only while the effects are active, the module is active in the hierarchy
		/// and no popup is open. In any other case it stops.
		/// </summary>
		private void PlayBigShardVortexSound()
		{
			if (_bigShardVortexPlaying && gameObject.activeInHierarchy && UIController.instance.GetTopmostPopup() == null) {
				UIAudio.PlayLoop("UI_ShardEvovleParticles");
			} else {
				UIAudio.Stop("UI_ShardEvovleParticles");
			}
		}

		/// <summary>
		/// Activation reads the master shard's colour, so callers pass true only with the master
		/// filled. Any running pulse-sound coroutine is stopped before a new one starts, which
		/// keeps at most one running.
		/// </summary>
		private void ActivateBigShardEffects(bool activate = true)
		{
			if (activate)
			{
				_bigShardVortex.Play();
				_masterSocket.ShakeShard();
				_bigShardPulseWave.startColor = _masterSocket.shard.lightColor;
				_bigShardPulseWave.Play();

				if (_playPulseSoundCoroutine != null)
				{
					StopCoroutine(_playPulseSoundCoroutine);
				}
				_playPulseSoundCoroutine = StartCoroutine(PlayPulseSound());
			}
			else
			{
				_bigShardVortex.Stop();
				UIAudio.Stop("UI_ShardEvovleParticles");
				_masterSocket.StopShakeShard();
				_bigShardPulseWave.Stop();

				if (_playPulseSoundCoroutine != null)
				{
					StopCoroutine(_playPulseSoundCoroutine);
					_playPulseSoundCoroutine = null;
				}
			}
			_bigShardVortexPlaying = activate;
			PlayBigShardVortexSound();
		}

		/// <summary>
		/// True only when the master is filled and at least one feed is filled.
		/// </summary>
		private bool IsAnyBeamActive()
		{
			return _masterSocket.isFilled && _feedSockets.Any(socket => socket.isFilled);
		}

		/// <summary>
		/// Gives false for an empty socket array, while IsFeedSocketsFilled below gives true for
		/// one.
		/// </summary>
		private bool IsAnyFeedSocketFilled() {
			return _feedSockets.Aggregate(false, (current, socket) => current | socket.isFilled);
		}

		private bool IsFeedSocketsFilled() {
			return _feedSockets.Aggregate(true, (current, socket) => current & socket.isFilled);
		}

		private Coroutine _playPulseSoundCoroutine;

		/// <summary>
		/// Plays once per pulse-wave duration and skips the sound while a popup is open. It loops
		/// until ActivateBigShardEffects stops it.
		/// </summary>
		private IEnumerator PlayPulseSound()
		{
			while (true)
			{
				if (UIController.instance.GetTopmostPopup() == null)
				{
					UIAudio.Play("UI_ShardEvolveStoneAdded");
				}
				yield return new WaitForSeconds(_bigShardPulseWave.duration);
			}
		}

		/// <summary>
		/// A yielded StartCoroutine waits for the inner coroutine to finish, while a plain
		/// StartCoroutine runs alongside. The order is: darken and beams grow, then the XP
		/// animation and flare start while the feeds dissolve. Then the shockwave plays and the
		/// beams retract. Last, residue, overdrive, undarken, unfreeze the master and stop the
		/// effects.
		/// </summary>
		private IEnumerator DissolveSequence(Shard masterShard)
		{
			_darkenTexture.enabled = true;
			_darkenTexture.UpdateAnchors();
			TweenAlpha.Begin(_darkenTexture.gameObject, BEAM_START_DURATION, 1f);
			_bigShardVortexIntense.Play();

			yield return StartCoroutine(BeamStart());
			_masterSocket.ShakeShard(1.3f, 0.1f);
			// When the bar animation ends, the master display is rebuilt with an immediate bar
			// update and the XP preview is zeroed.
			_xpProgressModule.Evolve(() => {
				SetMasterShard(masterShard, true);
				_xpProgressModule.SetIncreaseXP(0, true);
			});
			StartCoroutine(GrowFlare(1.5999999f));
			yield return StartCoroutine(Dissolving());
			_bigShardShockwave.Play();
			StartCoroutine(GrowVortex());
			ActivateParticleSystems(false, _feedParticleBeams);
			_bigShardVortexIntense.Stop();
			yield return StartCoroutine(BeamEnd());
			_residue.Play();
			StartCoroutine(OverDrive());
			TweenAlpha.Begin(_darkenTexture.gameObject, BEAM_END_DURATION, 0f);
			_masterSocket.SuspendModelUpdates(false);
			_bigShardFlare.Stop();
			_hugeShardVortex.Stop();
			ActivateBigShardEffects(false);
			CheckShardEvolveState();
		}

		/// <summary>
		/// Overdrive falls linearly from 2 to 0 over 2.5 unscaled seconds, reaching 1 at 1.25
		/// seconds, and is then set to exactly 0.
		/// </summary>
		private IEnumerator OverDrive()
		{
			var currentOverDriveDur = 0f;
			while (currentOverDriveDur < 2.5f)
			{
				currentOverDriveDur += Time.unscaledDeltaTime;
				var overdrive = Mathf.Lerp(2f, 0f, currentOverDriveDur / 2.5f);
				_masterSocket.SetOverdrive(overdrive);
				yield return null;
			}
			_masterSocket.SetOverdrive(0f);
		}

		/// <summary>
		/// Both flares grow linearly from their current scale toward 2 and 1.5 over the given
		/// duration. For example, a start scale of 1 reaches 1.5 halfway through 1.6 seconds. Both
		/// scales are restored and the flares stopped afterwards.
		/// </summary>
		private IEnumerator GrowFlare(float duration)
		{
			//wait for the flare frame to be set
			yield return null;
			yield return null;
			yield return null;

			_bigShardFlare.duration = duration;
			const float endSize = 2f;
			float startSize = _bigShardFlare.scaleFactor;
			var curDuration = 0f;

			var abramsStartSize = _bigShardAbramsFlare.scaleFactor;
			const float abramsEndSize = 1.5f;

			_bigShardFlare.Play();
			_bigShardAbramsFlare.Play();

			while (curDuration < duration)
			{
				var size = Mathf.Lerp(startSize, endSize, curDuration / duration);
				var flareSize = Mathf.Lerp(abramsStartSize, abramsEndSize, curDuration / duration);
				_bigShardFlare.scaleFactor = size;
				_bigShardAbramsFlare.scaleFactor = flareSize;
				curDuration += Time.unscaledDeltaTime;
				yield return null;
			}

			_bigShardFlare.scaleFactor = startSize;
			_bigShardFlare.Stop();

			_bigShardAbramsFlare.scaleFactor = abramsStartSize;
			_bigShardAbramsFlare.Stop();
		}

		/// <summary>
		/// Plays or stops every system in the sequence.
		/// </summary>
		private void ActivateParticleSystems(bool play, IEnumerable<ParticleSystem> systems) {
			foreach (var system in systems)
			{
				if (play) {
					system.Play();
				} else {
					system.Stop();
				}
			}
		}

		/// <summary>
		/// After one frame, the vortex start size grows from 0.1 to 1 over 0.3 unscaled seconds.
		/// Mathf.Lerp clamps its t, so the last frame settles at 1.
		/// </summary>
		private IEnumerator GrowVortex()
		{
			yield return null;
			_hugeShardVortex.startSize = 0.1f;
			_hugeShardVortex.Play();

			const float fullDuration = 0.3f;
			const float startSize = 0.1f;
			float endSize = 1f;
			float currentDur = 0f;

			while (currentDur < fullDuration)
			{
				currentDur += Time.unscaledDeltaTime;
				_hugeShardVortex.startSize = Mathf.Lerp(startSize, endSize, currentDur / fullDuration);
				yield return null;
			}
		}

		/// <summary>
		/// After two frames, the feed dissolve value falls from 1 to 0 over DISSOLVE_DURATION. Then
		/// it is forced to 0 and the feed models are unfrozen, so the sockets show their
		/// post-evolve state.
		/// </summary>
		private IEnumerator Dissolving()
		{
			yield return null;
			yield return null;

			float currentDur = 0f;

			while (currentDur < DISSOLVE_DURATION)
			{
				var dissolve = Mathf.Lerp(1f, 0f, currentDur / DISSOLVE_DURATION);
				foreach (var socket in _feedSockets) {
					socket.SetDissolve(dissolve);
				}

				currentDur += Time.unscaledDeltaTime;
				yield return null;
			}
			foreach (var socket in _feedSockets)
			{
				socket.SetDissolve(0f);
				socket.SuspendModelUpdates(false);
			}
		}

		/// <summary>
		/// Accessing .material gives each renderer its own material instance, so the per-beam
		/// colours do not leak into the shared material. Beam i takes feed i's colour, which
		/// requires at least as many beams as feed sockets and every feed filled, as evolving
		/// demands. Clipping then rises from 0 to 1 and is forced to 1 at the end.
		/// </summary>
		private IEnumerator BeamStart()
		{
			yield return null; //Material doesn't exist on awake

			List<Material> mats = new List<Material>(){};
			foreach (var rend in _beams)
			{
				mats.Add(rend.material);
				rend.gameObject.SetActive(true);
			}
			for (int i = 0; i < _feedSockets.Length; i++)
			{
				mats[i].SetColor("_Color", _feedSockets[i].shard.lightColor);
			}

			float currentDur = 0f;

			while (currentDur < BEAM_START_DURATION)
			{
				var clipping = currentDur / BEAM_START_DURATION;
				foreach (Material mat in mats)
				{
					mat.SetFloat("_Clipping", clipping);
				}
				currentDur += Time.unscaledDeltaTime;
				yield return null;
			}
			foreach (Material mat in mats)
			{
				mat.SetFloat("_Clipping", 1f);
			}
		}

		/// <summary>
		/// Reuses the beam materials and drives clipping upward from -1 toward 0, then forces it to
		/// exactly 0.
		/// </summary>
		private IEnumerator BeamEnd()
		{
			yield return null; //Material dosn't exist on awake

			var mats = _beams.Select(rend => rend.material).ToList();

			float currentDur = 0f;

			while (currentDur < BEAM_START_DURATION)
			{
				var clipping = -1f + currentDur / BEAM_END_DURATION;

				foreach (var mat in mats)
				{
					mat.SetFloat("_Clipping", clipping);
				}

				currentDur += Time.unscaledDeltaTime;
				yield return null;
			}
			foreach (var mat in mats)
			{
				mat.SetFloat("_Clipping", 0f);
			}
		}

		/// <summary>
		/// The context menu entry lets this run from the inspector as well. pixelsPerUnit is the UI
		/// root's x scale divided by 0.003125, so a scale of 0.00625 gives 2 and halves the beam
		/// lengths. Each particle pivot moves to its feed, faces the master and keeps its z. Each
		/// beam pivot is aimed from the feed, then moved onto the master with the beam's z.
		/// </summary>
		[ContextMenu("Calculate angle")]
		private void CalculateAndPlaceParticleBeams() {
			_bottomRect.UpdateAnchors();

			for (int i = 0; i < 3; i++) {
				var particle = _feedParticleBeams[i];
				var beam = _beams[i];
			
				var masterPos = _masterSocket.transform.position;
				var feedPos = _feedSockets[i].transform.position;

				float pixelsPerUnit;
				UnityEngine.Vector3 scale = UIController.instance.uiRoot.transform.localScale;
				pixelsPerUnit = scale.x / 0.003125f;

				var length = Vector3.Magnitude(masterPos - feedPos);

				var zPos = particle.transform.parent.position.z;
				particle.transform.parent.position = feedPos;
				particle.transform.parent.LookAt(masterPos);
				particle.transform.parent.SetPosZ(zPos);
				particle.transform.SetLocalScaleY(length * PARTICLE_BEAM_SCALE_FACTOR / pixelsPerUnit);

				zPos = beam.transform.position.z;
				beam.transform.parent.position = feedPos;
				beam.transform.parent.LookAt(masterPos);
				beam.transform.parent.position = masterPos;
				beam.transform.parent.SetPosZ(zPos);
				beam.transform.SetLocalScaleZ(length * BEAM_SCALE_FACTOR / pixelsPerUnit);
			}
		}
	}
}
