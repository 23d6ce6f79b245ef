/*
 * Shows a Reward in a cell by selecting its material icon sprite and setting the amount label
 * through StringDB.
 */
using System.Globalization;
using System.Text;

using DG.Tweening;
using UnityEngine;

using Seltalio.data;
using Seltalio.data.strings;

namespace Seltalio.UI
{
	public class MissionRewardHelper : MonoBehaviour
	{
		[SerializeField] private UISprite _rewardImage;
		[SerializeField] private UILabel _rewardAmount;


		public void Setup (Reward reward, bool completed)
		{
			SetupIcon(reward, completed);

			SetupAmount(reward, completed);
		}


		private void SetupIcon (Reward reward, bool completed)
		{
			Sprites.SelectSprite (_rewardImage, reward.materialIcon);
		}


		private void SetupAmount (Reward reward, bool completed)
		{
			StringBuilder builder = new StringBuilder();
			builder.Append("x");
			// Formatting with the invariant culture keeps the text independent of the device
			// locale; e.g. amount 5 gives "x5".
			builder.Append(reward.amount.ToString(CultureInfo.InvariantCulture));

			StringDB.SetText(_rewardAmount, builder.ToString ());


		}
	}
}
