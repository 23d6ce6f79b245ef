/*
 * Base class for a UI socket that holds at most one Shard and toggles its highlight sprites.
 * Subclasses override the virtual hooks for inserting, removing, refreshing and shadows, and
 * resuming model updates triggers Refresh.
 */
using JetBrains.Annotations;
using Seltalio.data;
using UnityEngine;

namespace Seltalio.UI
{
	public class ShardSocket : MonoBehaviour
	{
		[System.NonSerialized] public Shard shard;

		[UnityEngine.Serialization.FormerlySerializedAsAttribute("_highlightSprites2")] [SerializeField] private UISprite[] _highlightSprites;
		/// <summary>
		/// Set by SuspendModelUpdates; the base class never reads it.
		/// </summary>
		protected bool suspendUpdates;

		protected static readonly SpriteID[] shadows = new SpriteID[]
		{
			SpriteID.HighResAtlas_shadow_shard1,
			SpriteID.HighResAtlas_shadow_shard2,
			SpriteID.HighResAtlas_shadow_shard3,
			SpriteID.HighResAtlas_shadow_shard4
		};

		protected virtual void Start()
		{
			// The base ShowShadow does nothing. isFilled is true here only if a shard was inserted
			// before Start ran.
			ShowShadow(isFilled);
		}

		public virtual void InsertShard([NotNull] Shard shardParam, bool animate = false)
		{
			shard = shardParam;
		}
		
		protected virtual void Refresh() { }

		public void SetSelection(bool selected)
		{
			foreach (UISprite sprite in _highlightSprites) {
				sprite.cachedGameObject.SetActive(selected);
			}
		}

		protected virtual void RemoveShard()
		{
			shard = null;
		}
		
		/// <summary>
		/// A null shard means the socket is empty.
		/// </summary>
		public bool isFilled => shard != null;

		public void SuspendModelUpdates(bool suspend)
		{
			suspendUpdates = suspend;

			// Refresh runs only when updates resume, not when they are suspended.
			if(!suspend)
			{
				Refresh();
			}
		}

		protected virtual void ShowShadow(bool show) { }
	}
}
