/*
 * Fills in a quest reward tile: Setup picks the icon, amount text, XP label, lock icon and
 * checkmark sprites from a reward, a Style and the completion state, with dimming and text colors
 * chosen by style. Alongside it are an overlay module that shows a string payload in a label and
 * an empty large variant of the reward tile.
 */
using UnityEngine;
using System;
using System.Text;

namespace Seltalio.UI
{
	public class ProgressOverlayModule : UIModule
	{
		
		[SerializeField] private UILabel _label;

		/// <summary>
		/// Shows the payload as label text; a payload that is not a string gives null.
		/// </summary>
		public override void Show (object preparePayload)
		{
			base.Show (preparePayload);

			_label.text = preparePayload as string;
		}
	}

	/// <summary>
	/// Adds nothing of its own to QuestRewardModule.
	/// </summary>
	public class QuestRewardLargeModule : QuestRewardModule{}

	public class QuestRewardModule : UIModule
	{
		public enum Style
		{
			Standard,
			Unlockable,
			UnlockableHighlighted,
			UnlockableDimmed,
			Mission,
		}

		[SerializeField] private UISprite rewardImage;
		[SerializeField] private GameObject rewardLock;
		[SerializeField] private UILabel rewardAmount;
		[SerializeField] private UILabel rewardXPamount;
		[SerializeField] private UISprite[] checkmarks;

		[NonSerialized] public float dimmedAlpha = 0.3f;		
		public Color32 neutralRewardTextColor = new Color32(0x2f, 0x12, 0x12, 0xff);		
		public Color32 enabledRewardTextColor = new Color32(0x9e, 0xe3, 0x3b, 0xff);		
		public Color32 disabledRewardTextColor = new Color32(0xfa, 0x4e, 0x2f, 0xff);
		Color32 _missionRewardTextColor = new Color32(0x26, 0x1f, 0x1f, 0xff);
		
		Color32 _shadowTextColor = new Color32(0xe2, 0xbf, 0x8d, 0xff);
		Color32 _missionShadowTextColor = new Color32(166, 141, 141, 0xff);

		/// <summary>
		/// SetupAmount must run before the XP label copies rewardAmount's color. The lock shows
		/// only for unlockable styles that are not completed.
		/// </summary>
		public void Setup (Seltalio.data.Reward reward,
		                   int xp,
		                   Style style,
		                   bool completed,
		                   int activeCheckmarks,
		                   int maxCheckmarks)
		{
			bool unlockable = style == Style.Unlockable || style == Style.UnlockableDimmed || style == Style.UnlockableHighlighted;

			SetupIcon (reward, style, !completed, unlockable);
			SetupAmount (reward, style, !completed);
			SetupCheckmarks (completed, unlockable, activeCheckmarks, maxCheckmarks);
			rewardLock.SetActive (unlockable && !completed);

			rewardXPamount.gameObject.SetActive (xp > 0);
			rewardXPamount.text = xp.ToString () + " XP";
			rewardXPamount.color = rewardAmount.color;
		}

		void SetupIcon (Seltalio.data.Reward reward, Style style, bool locked, bool unlockable)
		{
			Sprites.SelectSprite (rewardImage, reward.materialIcon);

			// Only the dimmed style fades, and only while locked: alpha is dimmedAlpha (0.3),
			// otherwise 1.
			if (style == Style.UnlockableDimmed)
			{
				rewardImage.alpha = locked ? dimmedAlpha : 1f;
			}
			else
			{
				rewardImage.alpha = 1f;
			}

		}

		void SetupAmount (Seltalio.data.Reward reward, Style style, bool locked)
		{
			var builder = new System.Text.StringBuilder();
			builder.Append(reward.amount.ToString());

			// The shadow color is reset on every call, and Mission overrides it below.
			rewardAmount.effectColor = _shadowTextColor;
			
			if (style == Style.UnlockableDimmed)
			{
				rewardAmount.alpha = locked ? dimmedAlpha : 1f;
			}
			else
			{
				rewardAmount.alpha = 1f;
			}

			// The highlighted style uses the enabled or disabled color: Mission sets its own color, and
			// every other style gets the neutral color.
			if (style == Style.UnlockableHighlighted)
			{
				rewardAmount.color = locked
					? disabledRewardTextColor
					: enabledRewardTextColor;
			}
			else if (style == Style.Mission)
			{
				rewardAmount.color = _missionRewardTextColor;
				rewardAmount.effectColor = _missionShadowTextColor;


				// Mission shows the amount with a leading "x", so 5 becomes "x5".
				builder.Insert(0,"x");
			}
			else
			{
				rewardAmount.color = neutralRewardTextColor;
			}

			rewardAmount.text = builder.ToString();
		}

		void SetupCheckmarks (bool completed, bool unlockable, int activeCheckmarks, int maxCheckmarks)
		{
			int i;

			// Walks up to the smaller of the sprite count and maxCheckmarks; unlockable rewards
			// show ticks, with the first activeCheckmarks active. 3 sprites, max 3 and active 1
			// give one active and two inactive.
			for (i = 0; i < checkmarks.Length && i < maxCheckmarks; ++i)
			{
				UISprite checkmark = checkmarks[i];

				if (unlockable)
				{
					checkmark.gameObject.SetActive (true);
					Sprites.SelectSprite (checkmark, i >= activeCheckmarks
					             ? SpriteID.HighResAtlas_icon_quest_tick_inactive
					             : SpriteID.HighResAtlas_icon_quest_tick_active);
				}
				else
				{
					checkmark.gameObject.SetActive (false);
				}
			}

			// i carries on from the first loop, so sprites beyond maxCheckmarks are hidden; 5
			// sprites with a max of 3 hide indices 3 and 4.
			for (; i < checkmarks.Length; ++i)
			{
				checkmarks[i].gameObject.SetActive (false);
			}
		}
	}
}
