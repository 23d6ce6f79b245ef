/*
 * Exposes the serialized celebration effect objects (zooming objects, hover, end and random
 * particles) as read-only properties, so other code can reach them but cannot reassign them.
 */
using Seltalio.Common.Extensions;
using UnityEngine;

public class CelebrationEffectModule : Seltalio.UI.UIModule
{
	[SerializeField] private GameObject _zoomingObjects;
	[SerializeField] private GameObject _hoverParticles;
	[SerializeField] private GameObject _endParticles;
	[SerializeField] private ParticleSystem _randomParticles;

	public GameObject zoomingObjects { get { return _zoomingObjects; } }
	public GameObject hoverParticles { get { return _hoverParticles; } }
	public GameObject endParticles { get { return _endParticles; } }
	public ParticleSystem randomParticles { get { return _randomParticles; } }
}
