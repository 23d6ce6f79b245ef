/*
 * Displays an enemy's name tag in world space and animates it between a hidden, a simple and a
 * detail layout. SetInformation fills the name, portrait, level and icons from the payload.
 * AnimateFrame runs after the base class each frame: it picks target values for alpha, portrait
 * position and the detail panel's clip offset and position from _currentState, then steps each
 * value toward them. In the Release state the tag fades out and then hands itself back through
 * ReadyForRelease. Reset snaps every animated value to the simple layout at zero alpha.
 */
using Seltalio.Common.Extensions;
using UnityEngine;

namespace Seltalio.UI
{
	public class EnemyNameTag : NameTag
	{
		/// <summary>
		/// Every animated value is paced by this same duration, so a layout switch moves all parts
		/// together.
		/// </summary>
		private const float ANIMATION_DURATION = 0.5f;
		private const float DETAIL_PANEL_POS_X_SIMPLE = -190;
		private const float DETAIL_PANEL_OFFSET_X_SIMPLE = 300;
		private const float PORTRAIT_POSITION_X_SIMPLE = 0;

        private const float DETAIL_PANEL_POS_X_DETAIL = 0;
		private const float DETAIL_PANEL_OFFSET_X_DETAIL = 0;
		private const float PORTRAIT_POSITION_X_DETAIL = -118;

		[SerializeField]
		private UILabel _levelLabel;
		[SerializeField]
		private UISprite _portrait;

		[SerializeField]
		private UISprite[] _corruption;

		[SerializeField]
		private GameObject _missionIcon;
		[SerializeField]
		private GameObject _relicQuestIcon;

		public override void SetInformation(NameTag.Payload payload)
		{
			data.Enemy enemy = payload.enemy;

			_nameLabel.text = enemy.displayName;
			_trackingTarget = payload.isTrackingTarget;

			Sprites.SelectSprite(_portrait, enemy.nameTagIcon);
			_portrait.MakePixelPerfect();

			_levelLabel.text = enemy.level.ToString();
			_levelLabel.color = DifficultyData.GetColor(enemy);

			// Daily enemies show no mission, relic or corruption icons.
			if (enemy.isDaily)
			{
				_missionIcon.SetActive(false);
				_relicQuestIcon.SetActive(false);
				foreach (UISprite sprite in _corruption)
				{
					sprite.gameObject.SetActive(false);
				}
				return;
			}

			_missionIcon.SetActive(data.Hero.HasMission(payload.enemy));
			_relicQuestIcon.SetActive(Seltalio.data.Hero.HasRelicQuest(enemy));
			_relicQuestIcon.SetActive(Seltalio.data.Hero.HasRelicQuest(payload.enemy));

			foreach (UISprite sprite in _corruption)
			{
				sprite.gameObject.SetActive(payload.isCorrupted);
			}
		}


		public override void SetTarget(Transform target)
		{
			base.SetTarget(target);
			
			// Copying the target's scale makes the tag grow or shrink with the model it labels.
			transform.localScale = target.localScale;
		}


		public override void Reset()
		{
			_currentState = State.Hidden;
			_panel.alpha = 0f;

			// Reset writes the simple-layout values directly, with no animation, so a reused tag
			// starts out collapsed.
			_portraitFrame.cachedTransform.localPosition = new Vector3(PORTRAIT_POSITION_X_SIMPLE, 0, 0);
			_animatingPanel.clipOffset = new Vector2(DETAIL_PANEL_OFFSET_X_SIMPLE, 0);
			_animatingPanel.cachedTransform.localPosition = new Vector3(DETAIL_PANEL_POS_X_SIMPLE, 0, 0);
		}


		protected override void AnimateFrame()
		{
			base.AnimateFrame();

			Vector3 portraitPos = Vector3.zero;
			float alpha = 0f;

			Vector2 clipPos = Vector2.zero;
			Vector3 localPos = Vector3.zero;

			switch (_currentState)
			{
				case State.Hidden:
				case State.Release:
					alpha = 0f;
					portraitPos = new Vector3(PORTRAIT_POSITION_X_SIMPLE, 0, 0);

					clipPos = new Vector2(DETAIL_PANEL_OFFSET_X_SIMPLE, 0);
					localPos = new Vector3(DETAIL_PANEL_POS_X_SIMPLE, 0, 0);
					break;
				case State.Simple:
					alpha = 1f;
					portraitPos = new Vector3(PORTRAIT_POSITION_X_SIMPLE, 0, 0);

					clipPos = new Vector2(DETAIL_PANEL_OFFSET_X_SIMPLE, 0);
					localPos = new Vector3(DETAIL_PANEL_POS_X_SIMPLE, 0, 0);
					// Detail tags get sorting order 1 so they draw above simple ones; Hidden and
					// Release leave whatever order was last set.
					_panel.sortingOrder = 0;
					break;
				case State.Detail:
					alpha = 1f;
					portraitPos = new Vector3(PORTRAIT_POSITION_X_DETAIL, 0, 0);

					clipPos = new Vector2(DETAIL_PANEL_OFFSET_X_DETAIL, 0);
					localPos = new Vector3(DETAIL_PANEL_POS_X_DETAIL, 0, 0);
					_panel.sortingOrder = 1;
					break;
			}

			// Alpha steps 1 / 0.5 = 2 per second, so a full fade takes 0.5 s.
			_panel.alpha = Mathf.MoveTowards(_panel.alpha, alpha, Time.deltaTime / ANIMATION_DURATION);

			// Release ends only once alpha has reached its target of 0. The tag then returns to
			// Hidden and is released, skipping this frame's position and rotation updates.
			if (_currentState == State.Release && Mathf.Approximately(_panel.alpha, alpha))
			{
				_currentState = State.Hidden;
				ReadyForRelease();
				return;
			}

			// Each speed is that value's full travel divided by 0.5 s: portrait 118 / 0.5 = 236
			// units/s, clip offset 300 / 0.5 = 600/s and panel position 190 / 0.5 = 380/s. All
			// three therefore arrive together after 0.5 s.
			_portraitFrame.cachedTransform.localPosition = Vector3.MoveTowards(_portraitFrame.cachedTransform.localPosition,
				portraitPos,
				Mathf.Abs(PORTRAIT_POSITION_X_DETAIL) * Time.deltaTime / ANIMATION_DURATION);

			_animatingPanel.clipOffset = Vector2.MoveTowards(_animatingPanel.clipOffset,
				clipPos,
				Mathf.Abs(DETAIL_PANEL_OFFSET_X_DETAIL - DETAIL_PANEL_OFFSET_X_SIMPLE) * Time.deltaTime / ANIMATION_DURATION);

			_animatingPanel.cachedTransform.localPosition = Vector3.MoveTowards(_animatingPanel.cachedTransform.localPosition,
				localPos,
				Mathf.Abs(DETAIL_PANEL_POS_X_DETAIL - DETAIL_PANEL_POS_X_SIMPLE) * Time.deltaTime / ANIMATION_DURATION);

			if (_target == null)
			{
				return;
			}

			Vector3 targetPos = _target.position;
			if (transform.position != targetPos)
			{
				transform.position = targetPos;
			}

			// The camera is found lazily, first the game camera and then the camera for the
			// target's layer. While both are null, the lookup repeats every frame and the tag
			// copies the target's rotation.
			if (_targetCamera == null)
			{
				_targetCamera = DorteVan.GameCamera.camera;

				if (_targetCamera == null)
				{
					_targetCamera = CamUtil.GetCameraForLayer(_target.gameObject.layer);
				}
			}

			// Tracking tags turn toward the camera position; other tags copy the target's
			// rotation.
			if (_trackingTarget && _targetCamera != null)
			{
				transform.LookAt(_targetCamera.transform.position);
			}
			else
			{
				transform.rotation = _target.rotation;
			}
		}
	}
}
