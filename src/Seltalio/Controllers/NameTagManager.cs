using System;
using System.Collections.Generic;
using Seltalio.Common.Extensions;
using Seltalio.UI;
using Seltalio.data;
using UnityEngine;

namespace Seltalio.Controllers
{
    public class NameTagManager
    {
        private readonly Dictionary<NameTag.Kind, List<NameTag>> _nameTagAvailablePool;
        private readonly Dictionary<NameTag.Kind, List<NameTag>> _nameTagUsedPool;
        private readonly Dictionary<NameTag.Kind, GameObject>    _nameTagCache;
        private          Transform                               _anchor;

        public NameTagManager(GameObject persistentRoot)
        {
            var root = new GameObject("NAME_TAG_ROOT");
            if (persistentRoot != null)
                root.transform.parent = persistentRoot.transform;

            _anchor = root.transform;

            // Cache the existing names in separate pools.
            _nameTagAvailablePool = new Dictionary<NameTag.Kind, List<NameTag>>(new NameTagCompare());
            _nameTagUsedPool = new Dictionary<NameTag.Kind, List<NameTag>>(new NameTagCompare());
            _nameTagCache = new Dictionary<NameTag.Kind, GameObject>(new NameTagCompare());

            // Initialize cache and pools.
            foreach (NameTag.Kind kind in Enum.GetValues(typeof (NameTag.Kind)))
            {
                _nameTagAvailablePool[kind] = new List<NameTag>();
                _nameTagUsedPool[kind] = new List<NameTag>();
                _nameTagCache[kind] = null;
            }

            GameController.gameStateManager.onEnterState += EnteredState;
        }

        private void EnteredState (GameState gameState)
        {
            foreach (var activeNameTags in _nameTagUsedPool.Values)
            {
                foreach (var nameTag in activeNameTags)
                {
                    nameTag.CinematicHide(gameState == GameState.Cinematic);
                }
            }
        }

        /// <summary>
        ///     Request name tag. It checks available, if it is not available it instantiate it.
        /// </summary>
        /// <param name="target">Target for which we want to display name tag</param>
        /// <param name="kind">Kind of name tag</param>
        /// <returns>Request name tag</returns>
        public NameTag RequestNameTag (Transform target, NameTag.Kind kind)
        {
            // Check if we already have name tag for this target.
            var activeNameTag = GetActiveNameTagForTarget(target);
            if (activeNameTag != null)
                return activeNameTag;

            // Create name tag will return name tag from available pool if it exists.
            var nameTag = CreateNameTag(kind);
            nameTag.Reset();

            // Set target for new name tag.
            nameTag.SetTarget(target);

            return nameTag;
        }

        /// <summary>
        ///     Release name tag. Moves name tag from used to available pool.
        /// </summary>
        /// <param name="nt">Target name tag</param>
        public void ReleaseNameTag(NameTag nt)
        {
            foreach (var kind in _nameTagUsedPool.Keys)
            {
                // Find inside which list is the name tag.
                if (_nameTagUsedPool[kind].Contains(nt))
                {
                    // Move it back to the available pool.
                    _nameTagUsedPool[kind].Remove(nt);
                    _nameTagAvailablePool[kind].Add(nt);
                    nt.Reset();
                    nt.gameObject.SetActive(false);
                    return;
                }
            }

            foreach (var kind in _nameTagAvailablePool.Keys)
            {
                if (_nameTagAvailablePool[kind].Contains(nt))
                    return;     // Already in the available pool.
            }

            // failed?, destroy the dung thing.
            ExtensionMethods.Destroy(nt.gameObject);
        }

        /// <summary>
        ///     Gets the active name tag for given target if exists.
        /// </summary>
        /// <param name="target">Target</param>
        /// <returns>Name tag if found, null otherwise</returns>
        private NameTag GetActiveNameTagForTarget (Transform target)
        {
            foreach (var kind in _nameTagUsedPool.Keys)
            {
                for (int i = 0; i != _nameTagUsedPool[kind].Count; ++i)
                {
                    if (_nameTagUsedPool[kind][i].CompareTarget(target))
                        return _nameTagUsedPool[kind][i];
                }
            }

            return null;
        }

        /// <summary>
        ///     Create name tag prefab instance based on given kind.
        /// </summary>
        /// <param name="kind">Kind of name tag</param>
        /// <returns>Name tag component</returns>
        private NameTag CreateNameTag (NameTag.Kind kind)
        {
            // Try to use an available nametag from the pool before instantiating a new.
            if (_nameTagAvailablePool[kind].Count > 0)
            {
                NameTag nametag = _nameTagAvailablePool[kind][0];
                _nameTagAvailablePool[kind].RemoveAt(0);
                _nameTagUsedPool[kind].Add(nametag);
                nametag.gameObject.SetActive(true);
                return nametag;
            }

            // Instantiate new if not cached.
            GameObject go;
            if (_nameTagCache[kind] == null)
            {
                switch (kind)
                {
                    case NameTag.Kind.Enemy:
                    case NameTag.Kind.CorruptedEnemy:
                        _nameTagCache[kind] = Resource.LoadPrefab<EnemyNameTag>();
                        break;
                    case NameTag.Kind.DailyEnemy:
                        _nameTagCache[kind] = Resource.LoadPrefab<EnemyNameTag>("DailyDemonNameTag");
                        break;
                    case NameTag.Kind.Dungeon:
                        _nameTagCache[kind] = Resource.LoadPrefab<DungeonNameTag>();
                        break;
                }
            }

            // Instantiate the cached prefab.
            go = UnityEngine.Object.Instantiate(_nameTagCache[kind]);
            go.transform.parent = _anchor;
#if UNITY_WP8

            bool imageEffectsEnabled = MobileDeviceManager.CurrentSettings.useImageEffects;

			// Dungeon Name Tags are the only Name Tags that can be seen through walls(When Image Effects are enabled on WP8),
			// so they need to keep the dedicated WorldHUD layer.
			// When image effects are disabled on WP8, then Pixel AA is disabled because Image Effects are used for the Pixel Anti-Aliasing. 
			// In that case then all Name tags(even the Dungeon Name Tags) need to Render on the Default Layer, so they don't overlap the geometry.
            if (!imageEffectsEnabled && kind != NameTag.Kind.Dungeon)
                go.SetLayerRecursively(Layers.Default);

#endif
            // Get the name tag controller.
            var nametag_Instantiated = go.GetComponent<NameTag>();

            // Add hook for release...
            nametag_Instantiated.onReadyForRelease += ReleaseNameTag;
            _nameTagUsedPool[kind].Add(nametag_Instantiated);
            return nametag_Instantiated;
        }
    }
}
