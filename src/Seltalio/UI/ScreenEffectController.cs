/*
 * Shows directional damage effects. One of three sprite-fade controllers is flipped to face the
 * chosen edge or corner, then told to show the effect. Sides, top/bottom and corners each share
 * one controller, so a second call re-flips the same sprite. Update maps the numeric keypad keys
 * to directions, for example 8 up, 2 down and 7 up-left, always with damage 1.
 */
using UnityEngine;

namespace Seltalio.UI
{
	public class ScreenEffectController : MonoBehaviour
	{
		public SpriteFadeController sideEffect;
		public SpriteFadeController cornerEffect;
		public SpriteFadeController topBottomEffect;

		private void Update()
		{
			if (Input.GetKeyUp(KeyCode.Keypad8))
			{
				Up();
			}
			if (Input.GetKeyUp(KeyCode.Keypad2))
			{
				Down();
			}
			if (Input.GetKeyUp(KeyCode.Keypad4))
			{
				Left();
			}
			if (Input.GetKeyUp(KeyCode.Keypad6))
			{
				Right();
			}
			if (Input.GetKeyUp(KeyCode.Keypad7))
			{
				UpLeft();
			}
			if (Input.GetKeyUp(KeyCode.Keypad9))
			{
				UpRight();
			}
			if (Input.GetKeyUp(KeyCode.Keypad1))
			{
				DownLeft();
			}
			if (Input.GetKeyUp(KeyCode.Keypad3))
			{
				DownRight();
			}
		}

		/// <summary>
		/// The unflipped corner sprite gives UpRight. A horizontal flip gives UpLeft, a vertical
		/// flip DownRight and both flips DownLeft.
		/// </summary>
		public void UpLeft(float aDamageValue = 1)
		{
			cornerEffect.Flip(UIBasicSprite.Flip.Horizontally);
			cornerEffect.ShowDamageEffect(aDamageValue);
		}

		public void UpRight(float aDamageValue = 1)
		{
			cornerEffect.Flip(UIBasicSprite.Flip.Nothing);
			cornerEffect.ShowDamageEffect(aDamageValue);
		}

		public void DownLeft(float aDamageValue = 1)
		{
			cornerEffect.Flip(UIBasicSprite.Flip.Both);
			cornerEffect.ShowDamageEffect(aDamageValue);
		}

		public void DownRight(float aDamageValue = 1)
		{
			cornerEffect.Flip(UIBasicSprite.Flip.Vertically);
			cornerEffect.ShowDamageEffect(aDamageValue);
		}

		/// <summary>
		/// The unflipped top/bottom sprite gives Up; a vertical flip gives Down.
		/// </summary>
		public void Up(float aDamageValue = 1)
		{
			topBottomEffect.Flip(UIBasicSprite.Flip.Nothing);
			topBottomEffect.ShowDamageEffect(aDamageValue);
		}

		public void Down(float aDamageValue = 1)
		{
			topBottomEffect.Flip(UIBasicSprite.Flip.Vertically);
			topBottomEffect.ShowDamageEffect(aDamageValue);
		}

		/// <summary>
		/// The unflipped side sprite gives Left; a horizontal flip gives Right.
		/// </summary>
		public void Left(float aDamageValue = 1)
		{
			sideEffect.Flip(UIBasicSprite.Flip.Nothing);
			sideEffect.ShowDamageEffect(aDamageValue);
		}

		public void Right(float aDamageValue = 1)
		{
			sideEffect.Flip(UIBasicSprite.Flip.Horizontally);
			sideEffect.ShowDamageEffect(aDamageValue);
		}
	}
}
