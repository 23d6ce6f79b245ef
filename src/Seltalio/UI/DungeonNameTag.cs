/*
 * Shows a dungeon entrance's name tag on the UI root, visible only on the explore screen.
 * SetInformation fills the labels and icons from the payload and moves the tag under the UI root.
 * AnimateFrame runs every frame: it fades the tag in while the camera looks almost straight at the
 * entrance and the hero stands in front of it, and fades it out otherwise. While the tag shows, it
 * tells UIController to fade the compass; Reset and OnEnable both start the tag at zero alpha.
 */
using Seltalio.Common.Extensions;
using UnityEngine;

namespace Seltalio.UI
{
	public class DungeonNameTag : NameTag
	{
		private const float CAMERA_VISIBILITY_ANGLE = 10f;
		private const float ENTRANCE_VISIBILITY_ANGLE = 80f;
		private const float FADE_RATE = 0.35f;

		[SerializeField]
		private UISprite[] _corruption;

		[SerializeField]
		private UISprite _icon;
		[SerializeField]
		private GameObject _missionIcon;
		[SerializeField]
		private GameObject _relicQuestIcon;
		[SerializeField]
		private UILabel _sizeLabel;

		public override void SetInformation(NameTag.Payload payload)
		{
			_nameLabel.text = payload.title;
			_trackingTarget = payload.isTrackingTarget;

			Sprites.SelectSprite(_icon, !payload.isCorrupted ? SpriteID.ZSortedAtlas_icon_tag_dungeon : SpriteID.ZSortedAtlas_icon_tag_corrupted_dungeon);

			data.strings.StringDB.SetText(_sizeLabel, payload.dungeonSize);

			_missionIcon.SetActive(data.Hero.HasMission(payload.dungeonEntrance));
			_relicQuestIcon.SetActive(data.Hero.HasRelicQuest(payload.dungeonEntrance));

			// The tag is reparented under the UI root so it renders with the rest of the UI, then
			// its transform is reset against that new parent.
			transform.parent = UIController.instance.uiRoot.transform;

			transform.Reset();

			foreach (UISprite sprite in _corruption)
			{
				sprite.gameObject.SetActive(payload.isCorrupted);
			}
		}


		public override void Reset()
		{
			_currentState = State.Hidden;
			_panel.alpha = 0f;
			UIController.instance.compassFaded = false;
		}

		[JetBrains.Annotations.UsedImplicitlyAttribute]
		private void OnEnable()
		{
			// Starting at zero alpha on enable makes a reused tag fade in from invisible instead
			// of appearing at once.
			_panel.alpha = 0f;
		}

		protected override void AnimateFrame()
		{
			if (UIController.instance.GetTopScreenType() == typeof(ExploreScreen) && _targetCamera != null)
			{
				_panel.enabled = true;
				// Positions and directions are flattened onto the XZ plane, so height differences
				// don't change the angles.
				Vector2 cameraPos = new Vector2(_targetCamera.transform.position.x, _targetCamera.transform.position.z);
				Vector2 targetPos = new Vector2(_target.position.x, _target.position.z);
				Vector2 cameraDir = new Vector2(_targetCamera.transform.forward.x, _targetCamera.transform.forward.z);
				Vector2 targetDir = new Vector2(_target.forward.x, _target.forward.z);

				// This vector points from the camera toward the entrance, so its angle to the
				// camera's forward says how far off-centre the entrance is.
				Vector2 targetToCamera = (targetPos - cameraPos).normalized;
				Vector2 targetToHero = (new Vector2(data.Hero.ingameModel.transform.position.x, data.Hero.ingameModel.transform.position.z) - targetPos).normalized;

				float cameraToTargetAngle = Vector2.Angle(cameraDir, targetToCamera);
				float entranceToHeroAngle = Vector2.Angle(targetDir, targetToHero);

				// Vector2.Angle is unsigned (0 to 180), so the tag shows when the entrance is
				// within 10° of camera forward and the hero is within 80° of the entrance's
				// facing.
				bool fadeTag = cameraToTargetAngle < CAMERA_VISIBILITY_ANGLE && entranceToHeroAngle < ENTRANCE_VISIBILITY_ANGLE;
				// Alpha moves 1 / 0.35 ≈ 2.86 per second, so a full fade takes 0.35 s; at 60 fps
				// each frame steps about 0.048.
				_panel.alpha = Mathf.MoveTowards(_panel.alpha, fadeTag ? 1 : 0, 1f / FADE_RATE * Time.deltaTime);

				UIController.instance.compassFaded = fadeTag;
			}
			else
			{
				// Off the explore screen the panel is disabled and the compass restored, so the
				// tag cannot keep the compass faded on other screens.
				_panel.enabled = false;
				UIController.instance.compassFaded = false;
			}
		}
	}
}
