/*
 * Holds the daily quest panel's serialized references: content roots, portrait sprites, time,
 * objective and location labels, reward image, frame and check arrays, today's and tomorrow's
 * reward displays, and the travel button. It has no behaviour of its own.
 */
namespace Seltalio.UI
{
	using System;

	using UnityEngine;

	using Seltalio.Common.Timer;

	public class DailyQuestPanelReferences : MonoBehaviour
	{
		public GameObject contents;

		public GameObject current;

		public GameObject waiting;

		public UISprite portraitBackground;

		public UISprite portraitIcon;

		public UILabel remainingTimePrefix;
		public UILabel remainingTime;

		public UILabel objective;

		public UILabel location;

		public UILabel[] dailyLabels;

		public UISprite[] rewardImages;

		public GameObject[] rewardFrames;

		public GameObject[] rewardChecks;

		public GameObject[] rewardCheckFlash;

		public Layout todaysCurrencyLayout;
		public UILabel todaysRewardAmount;
		public GameObject todaysRewardIconGo;
		public UISprite todaysRewardImage;

		public Layout tomorrowsCurrencyLayout;
		public GameObject tomorrowsRewardIconGo;
		public UILabel tomorrowsRewardName;
		public UISprite tomorrowsRewardImage;

		public GameObject travelButton;

		/// <summary>
		/// NonSerialized keeps the countdown timer out of Unity's serialization, so it is never
		/// saved with the object and has to be assigned at runtime.
		/// </summary>
		[NonSerialized]
		public Timer countdownTimer;
	}
}
