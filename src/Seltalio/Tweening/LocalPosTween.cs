using UnityEngine;

namespace Seltalio.Tweening
{
	/// <summary>
	/// Tweens the local position of its object.
	/// </summary>
	public class LocalPosTween : TweenBase<Vector3>
	{
		protected override Vector3 value
		{
			get { return transform.localPosition; }
			set { transform.localPosition = value; }
		}

		protected override Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			return Vector3.Lerp(a, b, t);
		}
	}
}
