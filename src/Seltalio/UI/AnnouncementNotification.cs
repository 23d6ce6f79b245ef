/*
 * Shows an announcement by handing its payload to an AnnouncementModule, which is created on this
 * notification's own game object the first time data arrives. The notification ends when the
 * announcement's finish callback runs.
 */
using System;
using JetBrains.Annotations;
using Seltalio;
using Seltalio.Common.Extensions;
using UnityEngine;

namespace Seltalio.UI
{
	public class AnnouncementNotification : UINotification<AnnouncementModule.Payload>
	{
		private AnnouncementModule _announcementModule;
		private AnnouncementModule.Payload _payload;

		[UsedImplicitly]
		public AnnouncementNotification()
		{
		}

		public override void InitData(AnnouncementModule.Payload payload)
		{
			if (!_announcementModule)
			{
				_announcementModule = ModuleFactory.CreateModule<AnnouncementModule>(gameObject, string.Empty);
			}

			_payload = payload;
			Action originalFinishAction = _payload.finishAction;

			// The caller's finish callback runs first, then Finish(false) closes the notification.
			_payload.finishAction = () =>
			{
				originalFinishAction.SafeInvoke();
				Finish(false);
			};
		}

		public override void Show()
		{
			base.Show();
			_announcementModule.Show(_payload);
		}
	}
}
