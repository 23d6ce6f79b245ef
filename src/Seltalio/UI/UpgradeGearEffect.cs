using UnityEngine;

namespace Seltalio.UI
{
	/// <summary>
	/// The forging effect shown on a gear slot of the player screen while that gear is being
	/// upgraded: Activate shows it and plays its particles, or stops and hides it.
	/// </summary>
	public class UpgradeGearEffect : MonoBehaviour
	{
		public void Activate(bool active)
		{
			ParticleSystem[] particles = GetComponentsInChildren<ParticleSystem>(true);
			if (active)
			{
				gameObject.SetActive(true);
				foreach (ParticleSystem particle in particles)
				{
					particle.Play();
				}
			}
			else
			{
				foreach (ParticleSystem particle in particles)
				{
					particle.Stop();
				}
				gameObject.SetActive(false);
			}
		}
	}
}
