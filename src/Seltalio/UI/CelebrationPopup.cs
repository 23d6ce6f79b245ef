/*
 * Runs a full-screen celebration that fades in, plays a queue of item modules one after another,
 * then fades out and closes. SetupData builds a module per shown item, Open starts FadeIn, and
 * FadeIn ends in DrainQueue, which shows the next module or starts FadeOut once the queue is
 * empty. Each module drives the rest through three events: OnBegin and OnFinish keep a count of
 * items still on screen, and OnShowNext pulls the next module. FadeOut therefore waits until every
 * started item has finished. Notifications are paused while the popup is open and resumed on
 * Close.
 */
using System.Collections;
using System.Collections.Generic;
using Seltalio;
using Seltalio.Common;
using Seltalio.Common.Extensions;
using Seltalio.data;
using UnityEngine;
using UnityEngine.Serialization;

namespace Seltalio.UI
{
	public class CelebrationPopup : UIPopup<CelebrationPayload>
	{
		private const float BACKGROUND_ALPHA = 1f;
		public const float FADE_DURATION = 0.5f;

		#pragma warning disable 649
		[SerializeField]
		[FormerlySerializedAs("backpackAnchor")]
		private Transform _backpackAnchor;

		[FormerlySerializedAs("itemAnchor")]
		[SerializeField]
		private GameObject _itemAnchor;

		[SerializeField]
		private UIWidget _background;

		[SerializeField]
		private UIWidget _blur;
		#pragma warning restore 649

		private KQueue<CelebrationItemModule> _moduleQueue = new KQueue<CelebrationItemModule>();

		protected UIController.LightType _previousLightType;

		private int _activeItems;
		private Vector3 _backpackAnchorPos = Vector3.zero;
		private CelebrationPayload _payload;

		private bool _fadeOut = true;
		private bool _isDefeatSequence;

		private bool _inited;

		#region Init

		protected override void SetupData(CelebrationPayload payload)
		{
			_payload = payload;
			_fadeOut = true;
			// A payload whose first item is Defeat skips the animated fades in both directions.
			_isDefeatSequence = _payload.items.Count > 0 && _payload.items[0].kind == CelebrationItem.Kind.Defeat;

			for (int i = 0; i < _payload.items.Count; i++)
			{
				EnqueueItem(_payload.items[i]);
			}
		}

		#endregion Init

		#region UIPopup

		public override void Open()
		{
			base.Open();

			// The black background texture is created only on the first Open and reused after
			// that.
			if (_inited == false)
			{
				_inited = true;
				_background.mainTexture = Resource.CreateTinyColoredTexture(Color.black);
			}

			// Saved so Close can restore the menu lights that each shown module changes.
			_previousLightType = UIController.instance.lightType;
			UIController.instance.PauseAllNotifications(0f);

			StartCoroutine(FadeIn());

			SoundManager.GetInstance.GetSoundPlayer().SetSoundCategory(SoundCategory.CATEGORY_GUI);
			SoundManager.GetInstance.SetVolume(SoundValues.SOUND_VALUE_NAMES.UI_Volume);
		}

		public override void Close()
		{
			UIController.instance.SetMenuLights(_previousLightType);
			UIController.instance.ResumeAllNotifications(0.55f);

			base.Close();

			SoundManager.GetInstance.GetSoundPlayer().SetSoundCategory(SoundCategory.CATEGORY_UNDEFINED);
			SoundManager.GetInstance.SetVolume(SoundValues.SOUND_VALUE_NAMES.Explore_Volume);
		}

		public override bool AllowsSendToBack()
		{
			return false;
		}

		public override bool AllowsGameCameraOff()
		{
			return false;
		}

		#endregion UIPopup

		#region MonoBehaviour

		private void LateUpdate()
		{
			// Whenever the anchor moves, loot modules still waiting in the queue get its new
			// position as their destination; modules already dequeued are not updated here.
			if (_backpackAnchorPos != _backpackAnchor.transform.localPosition)
			{
				_backpackAnchorPos = _backpackAnchor.transform.localPosition;

				for (int i = 0; i < _moduleQueue.Count; i++)
				{
					var lootModule = _moduleQueue[i] as CelebrationLootItemModule;
					if (lootModule != null)
					{
						lootModule.destination = _backpackAnchorPos;
					}
				}
			}
		}

		#endregion MonoBehaviour

		#region Queue Handling

		private IEnumerator FadeIn()
		{
			var panel = GetComponent<UIPanel>();
			if (_isDefeatSequence)
			{
				// Defeat shows the panel at once with the background and blur hidden.
				panel.alpha = BACKGROUND_ALPHA;
	            _background.alpha = 0f;
	            _blur.alpha = 0f;
			}
			else
			{
				_background.alpha = BACKGROUND_ALPHA;
				// Over another popup the panel shows at once and the blur fades in; otherwise the
				// blur is set and the whole panel fades in.
				if (_payload.shownOverPopup)
				{
					panel.alpha = BACKGROUND_ALPHA;
				}
				else
				{
					_blur.alpha = BACKGROUND_ALPHA;
				}

				// Progress grows by each frame's deltaTime, so at 0.25 s alpha is 0.5. The loop
				// ends before alpha reaches 1, which is why the exact assignments follow it.
				for (var fadeProgress = 0f; fadeProgress < FADE_DURATION; fadeProgress += Time.deltaTime)
				{
					var alpha = Mathf.Clamp01(fadeProgress / FADE_DURATION) * BACKGROUND_ALPHA;
					if (_payload.shownOverPopup)
					{
						_blur.alpha = alpha;
					}
					else
					{
						panel.alpha = alpha;
					}

					yield return null;
				}

				if (_payload.shownOverPopup)
				{
					_blur.alpha = BACKGROUND_ALPHA;
				}
				else
				{
					panel.alpha = BACKGROUND_ALPHA;
				}
			}

			_payload.afterFadeIn.SafeInvoke();

			// Only the first module is shown here, and later ones wait for OnShowNext. With no
			// modules this goes straight to FadeOut and Close.
			DrainQueue();
		}

		private IEnumerator FadeOut()
		{
			// Waits for items that have begun but not yet raised OnFinish.
			while (_activeItems > 0)
			{
				yield return null;
			}

			_payload.beforeFadeOut.SafeInvoke();

			if (_fadeOut)
			{
				var panel = GetComponent<UIPanel>();

				if (_isDefeatSequence)
				{
					panel.alpha = 0f;
				}
				else
				{
					for (var fadeProgress = 0f; fadeProgress < FADE_DURATION; fadeProgress += Time.deltaTime)
					{
						var alpha = (1f - Mathf.Clamp01(fadeProgress/FADE_DURATION))*BACKGROUND_ALPHA;
						if (_payload.shownOverPopup)
						{
							_blur.alpha = alpha;
						}
						else
						{
							panel.alpha = alpha;
						}

						yield return null;
					}

					if (_payload.shownOverPopup)
					{
						_blur.alpha = 0f;
					}
					else
					{
						panel.alpha = 0f;
					}
				}
			}
			Close();
		}

		private void DrainQueue()
		{
			if (_moduleQueue.Count > 0)
			{
				var module = _moduleQueue.Dequeue();
				UIController.instance.SetMenuLights(module.lightType);
				// The module's own light type is applied before it is shown, and nothing more is
				// dequeued until it raises OnShowNext.
				module.Show(null);
			}
			else
			{
				StartCoroutine(FadeOut());
			}
		}

		#endregion Queue Handling

		#region Item Handling

		private void EnqueueItem(CelebrationItem item)
		{
			CelebrationItemModule module = null;
			switch (item.kind)
			{
			case CelebrationItem.Kind.Loot:
				if (item.loot.reward is ShardReward)
				{
					module = CelebrationLootItemModule.Prepare(item.loot, _itemAnchor, _backpackAnchor.transform.localPosition);
				}
	            else if (item.loot.reward is ShardOreReward)
	            {
	                var shardOre = (ShardOreReward)item.loot.reward;
	                module = CelebrationShardOreModule.Prepare(_itemAnchor, shardOre);
	            }
	            else if (item.loot.reward is RelicReward)
	            {
	                var relic = (RelicReward)item.loot.reward;
	                // Relics in a chest get their own module; other relics fly toward the backpack
	                // anchor like regular loot.
	                if (relic.isInChest)
	                {
	                    module = CelebrationRelicModule.Prepare(_itemAnchor, relic);
	                }
	                else
	                {
	                    module = CelebrationLootItemModule.Prepare(item.loot, _itemAnchor, _backpackAnchor.transform.localPosition);
	                }
	            }
	            else if (item.loot.reward is GameFeatureReward)
	            {
	                // Do nothing
	            }
				else
				{
					module = CelebrationLootItemModule.Prepare(item.loot, _itemAnchor, _backpackAnchor.transform.localPosition);
				}
			break;
			case CelebrationItem.Kind.Victory:
				module = CelebrationVictoryItemModule.Prepare(_itemAnchor);
			break;
			case CelebrationItem.Kind.Defeat:
				module = CelebrationDefeatItemModule.Prepare(_itemAnchor, item.defeatPreFadeOutAction);
			break;
			}

			// Items that yield no module, such as GameFeatureReward loot, are dropped and never
			// counted.
			if (module == null)
			{
				return;
			}

			// Kept inactive until DrainQueue shows it.
			module.gameObject.SetActive(false);

			module.OnBegin += ReceiveItemBegin;
			module.OnShowNext += ReceiveItemShowNext;
	        module.OnFinish += ReceiveItemFinish;

			_moduleQueue.Enqueue(module);
		}

		private void ReceiveItemBegin(CelebrationItemModule sender)
		{
			_activeItems++;
		}

		private void ReceiveItemShowNext(CelebrationItemModule sender)
		{
			DrainQueue();
		}

		private void ReceiveItemFinish(CelebrationItemModule sender)
		{
			// Hiding and destroying the finished module here, then lowering the count, lets
			// FadeOut proceed once the count reaches zero.
			sender.Hide();
			Destroy(sender.gameObject);
			_activeItems--;
		}

		#endregion Item Handling
	}
}
