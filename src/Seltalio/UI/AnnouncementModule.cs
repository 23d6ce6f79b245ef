/*
 * Shows a one-shot announcement banner. Init keeps the object hidden until Show fills the top
 * sprite, the labels and an optional icon from a Payload. Show then pauses UI notifications and
 * runs a DOTween sequence that fades the emblem in, holds it and fades it out. The sequence's last
 * callback clears the highlight, hides the object, invokes the finish action and resumes
 * notifications, so each pause is paired with a resume.
 */
using System;
using Seltalio.Common.Extensions;
using UnityEngine;
using DG.Tweening;

namespace Seltalio.UI
{
	public class AnnouncementModule : UIModule
	{
		public class Payload
		{
			public SpriteID topMessage;
			public string message;
			public string bottomMessage;

			public SpriteID icon;
			public SpriteID iconBackground;
			public float iconScale = 1;
			public Vector2 iconOffset = Vector2.zero;

			public string audioKey;

			public Action preFadeOutAction;
			public Action finishAction;

			public override string ToString()
			{
				return message;
			}
		}

		[SerializeField] private UISprite _topMessage;
		[SerializeField] private UILabel _message;
		[SerializeField] private UILabel _bottomMessage;

		[SerializeField] private GameObject _iconSection;
		[SerializeField] private UISprite _icon;
		[SerializeField] private UISprite _iconBackground;
		[SerializeField] private UIWidget _iconFrame;
		[SerializeField] private UIWidget _emblem;
		[SerializeField] private UIWidget _topEdge;
		[SerializeField] private UIWidget _bottomEdge;

		[SerializeField] private float _levelUpMessageY;
		[SerializeField] private float _unlockMessageY;


		public override void Init(object preparePayload)
		{
			base.Init(preparePayload);
			gameObject.SetActive(false);
		}

		public override void Show(object preparePayload)
		{
			base.Show(preparePayload);

			// Show expects a Payload; any other argument makes payload null and the next line
			// throws.
			Payload payload = preparePayload as Payload;
			Sprites.SelectSprite(_topMessage, payload.topMessage);
			_topMessage.MakePixelPerfect();

			// SetText runs before the case change below, so the upper- or lower-casing applies to
			// the text it sets.
			data.strings.StringDB.SetText(_message, payload.message);
			data.strings.StringDB.SetText(_bottomMessage, payload.bottomMessage);

			// Complete and level-up emblems get upper-cased text at _levelUpMessageY; every other
			// top sprite gets lower-cased text at _unlockMessageY.
			switch (payload.topMessage)
			{
				case SpriteID.HighResAtlas_complete_emblem_text:
				case SpriteID.HighResAtlas_levelup_emblem_text:
					_message.text = _message.text.ToUpper();
					_message.transform.SetLocalPosY(_levelUpMessageY);
					break;

				default:
					_message.text = _message.text.ToLower();
					_message.transform.SetLocalPosY(_unlockMessageY);
					break;
			}

			// SpriteID.None hides the whole icon section, so iconScale, iconOffset and
			// iconBackground are then ignored.
			if (payload.icon == SpriteID.None)
			{
				_iconSection.SetActive(false);
			}
			else
			{
				_iconSection.SetActive(true);
				Sprites.SelectSprite(_icon, payload.icon);
				_icon.MakePixelPerfect();
				_icon.transform.localScale = new Vector3(payload.iconScale, payload.iconScale, payload.iconScale);
				_icon.transform.localPosition = payload.iconOffset;

				Sprites.SelectSprite(_iconBackground, payload.iconBackground);
			}
			UIController.instance.PauseAllNotifications();

			_emblem.alpha = 0;

			const int duration = 1;

			FxExtensions.Highlight(gameObject, duration, 0f,
				null, new UIWidget[] { _topEdge, _bottomEdge, _topMessage, _message, _icon, _iconFrame }).scrollDistancePerSec = 1.1f;
			

			DG.Tweening.Sequence mySequence = DOTween.Sequence();
			mySequence.Append(DOTween.To(a => _emblem.alpha = a, 0, 1, 0.25f).SetEase(Ease.InOutSine));
      		mySequence.AppendInterval(2.25f);
			mySequence.Append(DOTween.To(a => _emblem.alpha = a, 1, 0, 0.5f).SetEase(Ease.OutQuad));
			// At 2.5 s (0.25 s fade-in plus 2.25 s hold), the pre-fade-out action fires just as
			// the 0.5 s fade-out begins; the whole sequence lasts 3 s.
			mySequence.InsertCallback(2.5f, () => payload.preFadeOutAction.SafeInvoke());
			mySequence.AppendCallback(() =>
			{
				_emblem.gameObject.ClearHighlight();
				gameObject.SetActive(false);
				payload.finishAction.SafeInvoke();
				UIController.instance.ResumeAllNotifications(0.1f);
			});

			// Audio plays only for a non-empty key; null or empty skips it.
			if (!string.IsNullOrEmpty(payload.audioKey))
				UIAudio.Play(payload.audioKey);
		}
	}
}
