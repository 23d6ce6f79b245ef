/*
 * Drives the visuals of the evolver screen from FakeEvolverUI events on the same GameObject. Shard
 * inserts play feed beams, big-shard effects and XP previews, and confirming the popup runs a
 * timed dissolve sequence. The feed beam particle systems double as the record of which feeds are
 * in, read through isEmitting. DissolveSequence waits on BeamStart, Dissolving and BeamEnd in
 * turn, and starts GrowFlare, GrowVortex and OverDrive alongside them. All of them animate with
 * unscaled time. Context-menu entries run single steps in the editor.
 */
using System.Collections;
using System.Collections.Generic;

using Seltalio.Common.Extensions;
using Seltalio.data;

using UnityEngine;

namespace Seltalio.UI
{
	public class EvolverController : MonoBehaviour
	{
		[SerializeField] private MeshFilter _masterShard;
		[SerializeField] private MeshFilter _masterShardPopup;	
		/// <summary>
		/// Index 0 is the mesh shown before evolving and index 1 the one shown after; no other
		/// index is read.
		/// </summary>
		[SerializeField] private Mesh[] _masterShardMeshes;

		/// <summary>
		/// Feed shards are faded through "_Dissolve", where 1 is fully shown. Dissolving
		/// deactivates them at the end.
		/// </summary>
		[SerializeField] private MeshRenderer[] _dissolvingShards;
		
		[SerializeField] private MeshRenderer[] _beams;
		[SerializeField] private SkinnedMeshRenderer[] _animatedBeams;
		[SerializeField] private bool _useAnimatedBeams;
		/// <summary>
		/// Indexed by ShardSelection, in Feed1–Feed3 order.
		/// </summary>
		[SerializeField] private ParticleSystem[] _feedParticleBeams;
		[SerializeField] private Shaker _bigShardShaker;
		[SerializeField] private Scaler _bigShardFlare;
		[SerializeField] private Scaler _bigShardAbramsFlare;
		[SerializeField] private ParticleSystem _bigShardShockwave;
		[SerializeField] private ParticleSystem _bigShardVortex;
		[SerializeField] private ParticleSystem _bigShardVortexIntense;
		[SerializeField] private ParticleSystem _hugeShardVortex;
		[SerializeField] private ParticleSystem _bigShardPulseWave;
		[SerializeField] private ParticleSystem _residue;
		
		[SerializeField] private UITexture _darkenTexture;
		
		[SerializeField] private ShardXpProgressModule _xpProgress;
		[SerializeField] private ShardXpProgressModule _xpProgressPopup;

		/// <summary>
		/// Running XP sum of the inserted feeds; each removal subtracts what the insert added. With
		/// Feed1 and Feed2 in, it is 2100.
		/// </summary>
		private int _xpProgressAdded =0;

		private int shard1Xp = 700;
		private int shard2Xp = 1400;
		private int shard3Xp = 200;

		[SerializeField] private Scaler _popupFlare;
		[SerializeField] private Scaler _popupAbramsFlare;
		[SerializeField] private GameObject _highlightedButton;

		/// <summary>
		/// Seconds of unscaled time for each phase of DissolveSequence.
		/// </summary>
		public float dissolveDuration = 3.5f;
		public float beamStartDuration = 1f;
		public float beamEndDuration = 1f;

		/// <summary>
		/// Needs FakeEvolverUI on the same GameObject. DoReset shows all feed shards and sets the
		/// beam "_Clipping" to 0.
		/// </summary>
		private void Awake()
		{
			FakeEvolverUI fakeEvolverUI = GetComponent<FakeEvolverUI>();
			fakeEvolverUI.onShardSelected += OnShardSelected;
			fakeEvolverUI.onShardEvolvingTriggered += OnShardEvolving;
			fakeEvolverUI.onPopupActivated += OnPopupActivated;
			_xpProgressPopup.onLevelChange += DoPopupBlink;
			_masterShard.mesh = _masterShardMeshes[0];
			_darkenTexture.alpha = 0;
			_xpProgress.Clear();
			
			DoReset();
			_highlightedButton.SetActive(false);
		}

		private void OnShardSelected(FakeEvolverUI.ShardSelection selection, bool activated)
		{
			if (selection == FakeEvolverUI.ShardSelection.Master)
			{
				SetMasterShard(activated);
				_masterShard.mesh = _masterShardMeshes[0];
				ActivateBigShardEffects(activated && IsAnyBeamActive());
			}
			// If the array holds only the three feed beams, a master selection (index 3) returns
			// here and skips the beam and XP updates.
			if ((int)selection >= _feedParticleBeams.Length) return;
			if (activated)
			{
				_feedParticleBeams [(int)selection].Play ();
			} else
			{
				_feedParticleBeams [(int)selection].Stop ();
			}
			// Big shard effects run only while a master is inserted and at least one feed beam is
			// emitting.
			ActivateBigShardEffects(IsAnyBeamActive() && _masterShard.gameObject.activeInHierarchy);
			// The evolve highlight shows only with the master in place and every feed beam
			// emitting.
			_highlightedButton.SetActive (IsAllBeamsActive() && _masterShard.gameObject.activeInHierarchy);
			// Master and None leave xp at 0.
			int xp = 0;
			switch (selection)
			{
			case FakeEvolverUI.ShardSelection.Feed1:
				xp = (activated ? shard1Xp : -shard1Xp);
				break;
			case FakeEvolverUI.ShardSelection.Feed2:
				xp = (activated ? shard2Xp : -shard2Xp);
				break;
			case FakeEvolverUI.ShardSelection.Feed3:
				xp = (activated ? shard3Xp : -shard3Xp);
				break;
			}
			_xpProgressAdded += xp;
			_xpProgress.SetIncreaseXP(_xpProgressAdded, false);
		}


		private void ActivateBigShardEffects(bool activate = true)
		{
			if (activate)
			{
				_bigShardVortex.Play();
				_bigShardShaker.Shake(0f, 0f);
				_bigShardPulseWave.Play();
			} else
			{
				_bigShardVortex.Stop();
				_bigShardShaker.StopShake();
				_bigShardPulseWave.Stop();
			}
		}


		/// <summary>
		/// Returns false for an empty array, while IsAllBeamsActive returns true for one.
		/// </summary>
		private bool IsAnyBeamActive()
		{
			bool active = false;
			foreach (var beam in _feedParticleBeams)
			{
				// isEmitting turns false as soon as a system is stopped, even while its particles
				// are still alive.
				active = active || beam.isEmitting;
			}
			return active;    
		}

		private bool IsAllBeamsActive()
		{
			bool active = true;
			foreach (var beam in _feedParticleBeams)
			{
				active = active && beam.isEmitting;
			}
			return active;  
		}

		private void OnShardEvolving()
		{
			_highlightedButton.SetActive(false);
			StartCoroutine(DissolveSequence());
		}

		private void OnPopupActivated(bool activated)
		{
			_masterShardPopup.gameObject.SetActive(activated);
			if (activated)
			{
				// Previews the combined feed XP, 700 + 1400 + 200 = 2300. The level change this
				// triggers calls DoPopupBlink, which switches the popup to the evolved mesh.
				this._xpProgressPopup.SetMasterShard(new Shard(Shard.Kind.Stamina, 33, 1000), immediate: false);
				this._xpProgressPopup.SetIncreaseXP(shard1Xp + shard2Xp + shard3Xp);
				_masterShardPopup.mesh = _masterShardMeshes[0];
				_masterShardPopup.GetComponent<Renderer>().material.SetFloat("_Movement", 0f);
			}
		}

		private void DoPopupBlink(int level)
		{
			_popupFlare.Play();
			_popupAbramsFlare.Play();
			_masterShardPopup.mesh = _masterShardMeshes[1];
		}

		/// <summary>
		/// Order of steps: the darkening fades in over 0.3 s, then BeamStart is awaited, then the
		/// shake and XP evolve start and Dissolving is awaited. After that come the shockwave,
		/// vortex growth and stopped feed beams, and BeamEnd is awaited. The residue, overdrive,
		/// fade-out, evolved mesh and shutdown of the effects come last.
		/// </summary>
		private IEnumerator DissolveSequence()
		{
			TweenAlpha.Begin(_darkenTexture.gameObject, 0.3f, 1f);
			_bigShardVortexIntense.Play();
			yield return StartCoroutine(BeamStart());
			_bigShardShaker.Shake(dissolveDuration + beamEndDuration, 0.1f);
			_xpProgress.Evolve();
			// With the defaults the flare spans 1 + 3.5 + 1 = 5.5 s. It runs alongside the
			// sequence and is not awaited.
			StartCoroutine(GrowFlare(beamEndDuration + dissolveDuration + beamEndDuration));
			yield return StartCoroutine(Dissolving());
			_bigShardShockwave.Play();
			StartCoroutine(GrowVortex());
			// Once the feed beams stop, IsAnyBeamActive returns false.
			ActivateParticleSystems(false, _feedParticleBeams);
			_bigShardVortexIntense.Stop();
			yield return StartCoroutine(BeamEnd());
			_residue.Play();
			StartCoroutine(OverDrive());

			TweenAlpha.Begin(_darkenTexture.gameObject, 0.3f, 0f);
			_masterShard.mesh = _masterShardMeshes[1];
			_bigShardFlare.Stop();
			_hugeShardVortex.Stop();
			ActivateBigShardEffects(false);
		}
	
		/// <summary>
		/// Lowers "_overdrive" from 2 to 0 over 2.5 s; at 1.25 s it is 1.
		/// </summary>
		private IEnumerator OverDrive()
		{
			float currentOverDriveDur = 0f;
			float overDriveDur = 2.5f;
			Material mat = _masterShard.GetComponent<Renderer>().material;

			while (currentOverDriveDur < overDriveDur)
			{
				currentOverDriveDur += Time.unscaledDeltaTime;
				float overdrive = Mathf.Lerp(2f, 0f, currentOverDriveDur / overDriveDur);

				mat.SetFloat("_overdrive", overdrive);
				
				yield return null;
			}
			mat.SetFloat("_overdrive", 0f);
		}
		
		/// <summary>
		/// Gives the flare's Scaler the same duration so its own animation covers the whole growth.
		/// Scaler reads scaleFactor every frame, so the lerp here (to 2, and to 1.5 for the second
		/// flare) resizes the running animation.
		/// </summary>
		private IEnumerator GrowFlare(float duration)
		{
			yield return null;
			yield return null;
			yield return null;
			_bigShardFlare.duration = duration;
			float endSize = 2f;
			float startSize = _bigShardFlare.scaleFactor;
			
			float curDuration = 0f;
			float abramsStartSize = _bigShardAbramsFlare.scaleFactor;
			float abramsEndSize = 1.5f;
			
			_bigShardFlare.Play();
			_bigShardAbramsFlare.Play();
			while (curDuration < duration)
			{
				float size = Mathf.Lerp(startSize, endSize, curDuration /
					duration);
				float flareSize = Mathf.Lerp (abramsStartSize, abramsEndSize, curDuration / duration);
				
				_bigShardFlare.scaleFactor = size;
				_bigShardAbramsFlare.scaleFactor = flareSize;
				curDuration += Time.unscaledDeltaTime;
				yield return null;
			}
			// Restoring the starting factors lets the next run begin from the same size.
			_bigShardFlare.scaleFactor = startSize;
			_bigShardFlare.Stop();
			_bigShardAbramsFlare.scaleFactor = abramsStartSize;
			_bigShardAbramsFlare.Stop();
		}

		[ContextMenu("Reset sequence")]
		private void DoReset()
		{
			ResetShards();
			foreach (var beam in _beams)
			{
				beam.material.SetFloat("_Clipping", 0f);
			}
			foreach (var beam in _animatedBeams)
			{
				beam.material.SetFloat("_Clipping", 0f);
			}
			ActivateParticleSystems(false, _feedParticleBeams);
			_bigShardFlare.Stop();
		}
		
		private void ResetShards()
		{
			foreach (var shard in _dissolvingShards)
			{
				shard.material.SetFloat("_Dissolve", 1f);
			}
		}

		[ContextMenu("Set master shard")]
		private void SetMasterShard(bool inserted = true)
		{
			if (inserted)
			{
				_xpProgress.SetMasterShard(new Shard(Shard.Kind.Stamina, 33, 1000));
			} else
			{
				_xpProgress.Clear();
			}
		}
		
		/// <summary>
		/// These test entries start coroutines only in play mode.
		/// </summary>
		[ContextMenu("Dissolve Shards")]
		private void DoDissolve()
		{
			if (Application.isPlaying)
			{
				StartCoroutine(Dissolving());
			}
		}
		
		[ContextMenu("Start Beam")]
		private void DoStartBeam()
		{
			if (Application.isPlaying)
			{
				StartCoroutine(BeamStart());
			}
		}
		[ContextMenu("End Beam")]
		private void DoEndBeam()
		{
			if (Application.isPlaying)
			{
				StartCoroutine(BeamEnd());
			}
		}
		
		[ContextMenu("Start Beam Particles")]
		private void DoStartBeamParticles()
		{
			ActivateParticleSystems(true, _feedParticleBeams);
		}
		
		[ContextMenu("End Beam Particles")]
		private void DoEndBeamParticles()
		{
			ActivateParticleSystems(false, _feedParticleBeams);
		}

		
		private void ActivateParticleSystems(bool play, IEnumerable<ParticleSystem> systems)
		{
			foreach (var system in systems)
			{
				if (play)
				{
					system.Play();
				} else
				{
					system.Stop();
				}
			}
		}
		
		/// <summary>
		/// Grows the huge vortex's start size from 0.1 to 1 over beamEndDuration, alongside
		/// BeamEnd. DissolveSequence stops it at the end.
		/// </summary>
		private IEnumerator GrowVortex()
		{
			yield return null;
			_hugeShardVortex.startSize = 0.1f;
			_hugeShardVortex.Play();
			float fullDuration = beamEndDuration;
			float startSize = 0.1f;
			float endSize = 1f;
			float currentDur = 0f;
			while (currentDur < fullDuration)
			{
				currentDur += Time.unscaledDeltaTime;
				_hugeShardVortex.startSize = Mathf.Lerp(startSize, endSize, currentDur / fullDuration);
				yield return null;
			}
		}
		
		/// <summary>
		/// After two frames, "_Dissolve" falls from 1 to 0 over dissolveDuration; at 1.75 s of 3.5
		/// it is 0.5. It is then forced to 0 and the shards are deactivated.
		/// </summary>
		private IEnumerator Dissolving()
		{
			yield return null;
			yield return null;
			
			List<Material> mats = new List<Material>();
			foreach (var rend in _dissolvingShards)
			{
				mats.Add(rend.material);
			}
		    
			float currentDur = 0f;
		    
			while (currentDur < dissolveDuration)
			{
				float dissolve = Mathf.Lerp(1f, 0f, currentDur / dissolveDuration);
			
				foreach (var mat in mats)
				{
					mat.SetFloat("_Dissolve", dissolve);
				}
			
				currentDur += Time.unscaledDeltaTime;
				yield return null;
			}
			foreach (var mat in mats)
			{
				mat.SetFloat("_Dissolve", 0f);
			}
			foreach (var rend in _dissolvingShards)
			{
				rend.gameObject.SetActive(false);
			}
			yield break;
		}

		/// <summary>
		/// Activates the chosen beam set and raises "_Clipping" linearly from 0 to 1 over
		/// beamStartDuration, ending at exactly 1.
		/// </summary>
		private IEnumerator BeamStart()
		{
			yield return null;
			yield return null;
			yield return null;
			List<Material> mats = new List<Material>();
			if (_useAnimatedBeams)
			{
				foreach (var rend in _animatedBeams)
				{
					mats.Add(rend.material);
					rend.gameObject.SetActive(true);
				}
			}
			else
			{
				foreach (var rend in _beams)
				{
					mats.Add(rend.material);
					rend.gameObject.SetActive(true);

				}
			}
		    
			float currentDur = 0f;
		    
			while (currentDur < beamStartDuration)
			{
				float clipping = currentDur / beamStartDuration;
			
				foreach (var mat in mats)
				{
					mat.SetFloat("_Clipping", clipping);
				}
			
				currentDur += Time.unscaledDeltaTime;
				yield return null;
			}
			foreach (var mat in mats)
			{
				mat.SetFloat("_Clipping", 1f);
			}
		}
		
		/// <summary>
		/// Moves "_Clipping" from -1 toward 0 over beamEndDuration, to -0.5 halfway. It ends at 0,
		/// the same value DoReset sets, and the beam objects stay active.
		/// </summary>
		private IEnumerator BeamEnd()
		{
			yield return null;
			yield return null;
			yield return null;
			List<Material> mats = new List<Material>();
			if (_useAnimatedBeams)
			{
				foreach (var rend in _animatedBeams)
				{
					mats.Add(rend.material);
				}
			}
			else
			{
				foreach (var rend in _beams)
				{
					mats.Add(rend.material);
				}
			}
			
			float currentDur = 0f;
		    
			while (currentDur < beamEndDuration)
			{
				float clipping = -1f + currentDur / beamEndDuration;
			
				foreach (var mat in mats)
				{
					mat.SetFloat("_Clipping", clipping);
				}
			
				currentDur += Time.unscaledDeltaTime;
				yield return null;
			}

			foreach (var mat in mats)
			{
				mat.SetFloat("_Clipping", 0f);
			}
		}
	}
}
