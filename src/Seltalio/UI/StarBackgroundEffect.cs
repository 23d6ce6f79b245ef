/*
 * Runs a star-field backdrop. Activate shows it at full black and starts prewarmed stars, and
 * StartModelParticles adds prewarmed smoke. End fades the black out over a given time while
 * cutting existing particles short; Deactivate then hides the object and raises hasFinished.
 */
using System;
using UnityEngine;

namespace Seltalio.UI
{
    public class StarBackgroundEffect : MonoBehaviour
    {
        [SerializeField]
        private ParticleSystem starParticles;

        [SerializeField]
        private TweenAlpha blackBackgroundAlpha;

        [SerializeField]
        private ParticleSystem smokeyParticles;

        public Action hasFinished;

        public void Activate()
        {
            gameObject.SetActive(true);

            blackBackgroundAlpha.value = 1;
            // Simulating 1.5 s first makes the stars appear already spread out rather than
            // emitting from nothing.
            starParticles.Simulate(1.5f);
            starParticles.Play();
        }

        public void StartModelParticles()
        {
            smokeyParticles.Simulate(15f);
            smokeyParticles.Play();
        }

        public void End(float duration)
        {
            smokeyParticles.Stop();
            starParticles.Stop();

            // Remaining lifetime becomes half the fade, so with duration 2 every live particle
            // dies within 1 s, before the black is gone.
            SetLifetimeOfParticles(starParticles, duration);
            SetLifetimeOfParticles(smokeyParticles, duration);
            blackBackgroundAlpha.from = 1f;
            blackBackgroundAlpha.to = 0f;

            blackBackgroundAlpha.ResetToBeginning();
            blackBackgroundAlpha.duration = duration;
            // Registered as one-shot, so the handler is removed after it fires and a later End
            // adds it afresh.
            EventDelegate.Add(blackBackgroundAlpha.onFinished, Deactivate,true);
            blackBackgroundAlpha.Play(true);
           
           
        }

        private void SetLifetimeOfParticles(ParticleSystem system, float duration)
        {
            ParticleSystem.Particle[] ps = new ParticleSystem.Particle[system.particleCount];

			system.GetParticles(ps);

			for (int i = 0; i < ps.Length; i++)
			{
				ps[i].lifetime = duration / 2;
			}
			system.SetParticles(ps,system.particleCount);
        }

        private void Deactivate()
        {
            smokeyParticles.Clear();
            smokeyParticles.Pause();

            gameObject.SetActive(false);
            if (hasFinished != null)
                hasFinished();
        }
    }
}
