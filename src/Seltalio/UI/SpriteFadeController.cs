using UnityEngine;

namespace Seltalio.UI
{
	/// <summary>
	/// A full-screen damage sprite (edge or corner glow) that flashes up when the hero is hit and
	/// fades away again. The flash strength follows the damage value, and a stronger hit during a
	/// fade raises it again.
	/// </summary>
	public class SpriteFadeController : MonoBehaviour
	{
		[SerializeField]
		private UISprite _sprite;

		/// <summary>
		/// Seconds a full-strength flash takes to fade out.
		/// </summary>
		[SerializeField]
		private float _fadeDuration = 0.8f;

		[SerializeField]
		private float _maxAlpha = 1f;

		private UISprite sprite
		{
			get { return _sprite != null ? _sprite : (_sprite = GetComponent<UISprite>()); }
		}

		/// <summary>
		/// Mirrors the sprite, so one image serves several screen edges or corners.
		/// </summary>
		public void Flip(UIBasicSprite.Flip flip)
		{
			if (sprite != null)
			{
				sprite.flip = flip;
			}
		}

		/// <summary>
		/// Shows the sprite at an alpha of damageValue (clamped to 0..1) times the maximum, unless it
		/// is already brighter.
		/// </summary>
		public void ShowDamageEffect(float damageValue)
		{
			if (sprite == null)
			{
				return;
			}

			gameObject.SetActive(true);
			float alpha = Mathf.Clamp01(damageValue) * _maxAlpha;
			if (alpha > sprite.alpha)
			{
				sprite.alpha = alpha;
			}
		}

		private void Update()
		{
			if (sprite == null || sprite.alpha <= 0f)
			{
				return;
			}

			float step = _fadeDuration > 0f ? Time.deltaTime * _maxAlpha / _fadeDuration : 1f;
			sprite.alpha = Mathf.Max(0f, sprite.alpha - step);
		}
	}
}
