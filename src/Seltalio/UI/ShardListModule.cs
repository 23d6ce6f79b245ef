/*
 * Shows one shard as an entry in a scrolling shard list. SetupShard stores the shard and its
 * display options, then Refresh rebuilds every visual from the shard's current state, so Refresh
 * can be called again whenever the shard changes. Refresh makes sure the 3D model exists, fills in
 * the level, name and power labels, and then picks one of two looks: a tier-specific selection
 * sprite, or the tier shadow with the model. The selector type decides the equipped markers, the
 * colours and whether the entry stays clickable. The info button raises onShardInfoClicked with
 * the current shard.
 */
using System;
using DG.Tweening;
using JetBrains.Annotations;
using Seltalio.Common.Extensions;
using Seltalio.data;
using UnityEngine;
using UnityEngine.Serialization;

namespace Seltalio.UI
{
    #region ShardListModule --------------------------------------------------

    public class ShardListModule : MonoBehaviour
    {
        #region Enums ------------------------------------------------------------

        /// <summary>
        /// Picks which rule set Refresh applies; it is stored on every SetupShard call.
        /// </summary>
        public enum ShardSelectorType
        {
            Equipper,
            Evolver
        }

        #endregion --------------------------------------------------------------

        #region Variables and Properties -----------------------------------------

        
        //----------------------------------------------------------------------

        [SerializeField] private UIWidget _dividerLeft;
        [SerializeField] private UISprite _equippedSprite;
        [SerializeField] private UISprite _equippedWarningSprite;
        [SerializeField] private UISprite _highlightSprite;
        [SerializeField] private UIWidget _modelTrackerWidget;
        
		[SerializeField] private UISprite _selectionSprite;
		/// <summary>
		/// Cached by SetupShard so that later Refresh calls, for example from shard state changes,
		/// keep using the same rules.
		/// </summary>
		private ShardSelectorType _selectorType;
		
		//----------------------------------------------------------------------

        [FormerlySerializedAs("shardCollider")]
        [SerializeField] private Collider _shardCollider;
		
		//----------------------------------------------------------------------

        [FormerlySerializedAs("shardHolder")]
        [SerializeField] private GameObject _shardHolder;
        [SerializeField] private UILabel _shardLevel;
        [SerializeField] private UISprite _shardMaxLevelIcon;
        
        //----------------------------------------------------------------------
		
		private ShardModel _shardModel;
		
        [FormerlySerializedAs("shardModelPrefab")]
        [SerializeField] private GameObject _shardModelPrefab;
        [SerializeField] private UILabel _shardPower;
        [SerializeField] private UISprite _shardShadow;
        [SerializeField] private UILabel _shardSocket;
        /// <summary>
        /// SetupModel attaches the model to _modelTrackerWidget only when this is true and that
        /// widget is assigned.
        /// </summary>
        [SerializeField] private bool _trackShardToWidget = true;
		/// <summary>
		/// Cached from SetupShard; together with the Evolver type it can disable the collider of an
		/// equipped entry.
		/// </summary>
		private bool _showEquipWarnings;
		
		private Color _deselectedInfoColor = new Color32(190, 190, 190, 255);
		
		//----------------------------------------------------------------------
		
		private Color _equippedDeselectedColor = new Color32(216, 163, 23, 255);
		private Color _equippedSelectedColor = Color.yellow;
		
		//----------------------------------------------------------------------
		private Color _selectedInfoColor = Color.white;
		
		//----------------------------------------------------------------------
		
		private static readonly SpriteID[] _shadows =
		{
			SpriteID.HighResAtlas_shadow_shard1,
			SpriteID.HighResAtlas_shadow_shard2,
			SpriteID.HighResAtlas_shadow_shard3,
			SpriteID.HighResAtlas_shadow_shard4
		};
		//----------------------------------------------------------------------

		private static readonly SpriteID[] _selectionSprites =
		{
			SpriteID.HighResAtlas_shardEvolver_grey_shard1,
			SpriteID.HighResAtlas_shardEvolver_grey_shard2,
			SpriteID.HighResAtlas_shardEvolver_grey_shard3,
			SpriteID.HighResAtlas_shardEvolver_grey_shard4
		};
		
		/// <summary>
		/// Set by SetupShard and read by the list's click handlers; Refresh and ShowSelection
		/// dereference it without a null check, so it must be set before they run.
		/// </summary>
		[NonSerialized] public Shard shard;
		
		//----------------------------------------------------------------------
		
		private static readonly int[] _shadowHeights =
		{
			155,
			178,
			197,
			200
		};
		//----------------------------------------------------------------------

		
		
		#endregion

        public event Action<Shard> onShardInfoClicked;

		/// <summary>
		/// isFirstItem only toggles the left divider, so a row of entries shows a single divider at
		/// its start; Refresh runs last so that it sees every option stored here.
		/// </summary>
		public void SetupShard(Shard shardParam, bool isFirstItem, bool showEquipWarnings, ShardSelectorType selectorType)
		{
			_dividerLeft.enabled = isFirstItem;
			_showEquipWarnings = showEquipWarnings;
			_selectorType = selectorType;
			shard = shardParam;
			Refresh();
		}

		public void Refresh()
		{
			SetupModel();
			
			// Invariant culture keeps the level digits the same on every device locale.
			_shardLevel.text = shard.level.ToString(System.Globalization.CultureInfo.InvariantCulture);
			_shardMaxLevelIcon.gameObject.SetActive(shard.IsMaxLevel());
			
			_shardSocket.text = shard.shortName;
			// With effectValueDisplay "12" on a Rage shard this yields "+12 %" followed by an
			// inline [size=0.77] tag and the stat short name; other kinds get no percent sign.
			_shardPower.text = "+" + shard.effectValueDisplay + (shard.kind == Shard.Kind.Rage ? " %" : string.Empty) + " [size=0.77]" + shard.GetStatEffectShortName();

			_highlightSprite.enabled = shard.highlightedInSelector;
			_equippedSprite.gameObject.SetActive(shard.equippedInSocket && _selectorType == ShardSelectorType.Evolver);
			// activeInHierarchy also depends on the parent objects being active, so an equipped
			// Evolver entry with warnings enabled ignores clicks only while it is actually
			// visible.
			_shardCollider.enabled = !(_equippedSprite.gameObject.activeInHierarchy && _selectorType == ShardSelectorType.Evolver && _showEquipWarnings);

			SetColors(shard.highlightedInSelector, shard.equippedInSocket);
			ShowEquippedWarning(_showEquipWarnings && shard.equippedInSocket);
			
			// Evolver entries take the selection look when the shard has an evolve socket, and
			// Equipper entries when the shard is equipped; the shadow and the model are then
			// hidden so that only the flat sprite shows.
			bool showSelection = (shard.evolveSocket != Shard.EvolveSocket.None && _selectorType == ShardSelectorType.Evolver) || (shard.equippedInSocket && _selectorType == ShardSelectorType.Equipper);
			ShowSelection(showSelection);
			ShowShadow(!showSelection);
			_shardModel.gameObject.SetActive(!showSelection);
		}

		/// <summary>
		/// Evolver entries for equipped shards use their own selected/deselected colour pair; every
		/// other case uses the info pair. Both labels always get the same colour.
		/// </summary>
		private void SetColors(bool selected, bool equipped)
		{
			Color color;
			if (equipped && _selectorType == ShardSelectorType.Evolver)
			{
				color = !selected ? _equippedDeselectedColor : _equippedSelectedColor;
			}
			else
			{
				color = !selected ? _deselectedInfoColor : _selectedInfoColor;
			}

			_shardSocket.color = color;
			_shardPower.color = color;
		}

		private void ShowEquippedWarning(bool show)
		{
			_equippedWarningSprite.enabled = show;
		}

		private void ShowSelection(bool show)
		{
			// tier indexes the four-entry sprite table, so it must lie between 0 and 3; the sprite
			// is assigned even when hidden, which keeps its size in step with the tier.
			int tier = shard.tier;
			Sprites.SelectSprite(_selectionSprite, _selectionSprites[tier]);
			_selectionSprite.MakePixelPerfect();
			_selectionSprite.enabled = show;
		}

		private void ShowShadow(bool show)
		{
			if (show)
			{
				int tier = shard.tier;
				Sprites.SelectSprite(_shardShadow, _shadows[tier]);
				// Free aspect lets MakePixelPerfect apply the sprite's native width and height;
				// switching to BasedOnHeight before setting the height makes the width scale with
				// it, keeping the native proportions at the tier height.
				_shardShadow.keepAspectRatio = UIWidget.AspectRatioSource.Free;
				_shardShadow.MakePixelPerfect();
				_shardShadow.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
				_shardShadow.height = _shadowHeights[tier];
			}

			_shardShadow.enabled = show;
		}

		private void SetupModel()
		{
			if (shard == null)
				return;

			// The model is instantiated only once, under the holder, on the holder's layer so the
			// holder's camera renders it, and scaled by 100 on every axis.
			if (_shardModel == null)
			{
				GameObject modelObject = NGUITools.AddChild(_shardHolder, _shardModelPrefab);
				_shardModel = modelObject.GetComponent<ShardModel>();
				modelObject.SetLayerRecursively(_shardHolder.layer);
				modelObject.transform.localScale = new Vector3(100.0f,100.0f,100.0f);
			}
			// Runs on every Refresh, so a recycled entry picks up the new shard's model.
			_shardModel.SetupModel(shard, ShardModel.SELECTOR_SIZE);

			if (_trackShardToWidget && _modelTrackerWidget != null)
				_shardModel.SetTrackerWidget(_modelTrackerWidget);
		}

        #region Callbacks --------------------------------------------------------

        /// <summary>
        /// Marked as used because nothing in code calls it directly; it is reached through an event
        /// wired up outside this class.
        /// </summary>
        [UsedImplicitly]
        public void ShardInfoClicked()
        {
            onShardInfoClicked.SafeInvoke(shard);
        }

        #endregion --------------------------------------------------------------
    }

    #endregion ---------------------------------------------------------------
}
