/*
 * Keeps the particle effects tied to cinematic keyframes in step with a scrubbable timeline by
 * simulating them manually instead of letting them play in real time. CheckParticleEffects syncs
 * the wrapper list against the keyframes: it drops stale entries, adds new ones and rebuilds those
 * whose effect name changed. MoveToFrame then drives each wrapper's Update. That Update either
 * advances the effect by the frame delta or, on a backward jump, resets it and replays from the
 * keyframe start. Legacy emitters and their estimated end times live in two parallel lists that
 * must stay index-aligned.
 */
using UnityEngine;
using System.Collections.Generic;
using Seltalio.Common.Extensions;

//Get all particles used by the cinematic and fix up with our time settings
namespace Cinematics
{
	public class CinematicParticleContainer
	{
		List<CinematicParticle> particles = new List<CinematicParticle>();
		private class CinematicParticle
		{
			#region Members
			public KeyFrame myFrame;
			public float myStartFrame;
			public float myEndFrame;
			/// <summary>
			/// position, rotation and scale must be set before Init, because Init applies them to
			/// the spawned root.
			/// </summary>
			public Vector3 position;
			public Quaternion rotation;
			public Vector3 scale;
			float previusFrameValue;
			
			public List<ParticleSystem> myParticleSystem = new List<ParticleSystem>();
			public List<ParticleEmitter> myParticleEmitter = new List<ParticleEmitter>();
			/// <summary>
			/// This list is index-aligned with myParticleEmitter. It starts at a large placeholder
			/// and shrinks to a measured lifetime, in the same units as the frame values.
			/// </summary>
			public List<float> myParticleEmitterEnds = new List<float>();

		   	bool hasStarted;
			GameObject myRoot;
			string loadedParticle = string.Empty;
			#endregion
			
			#region Functions
			public void Init(float keyFrame, float currentFrame, KeyFrame aFrame)
			{
				myParticleSystem.Clear();
				myParticleEmitter.Clear();
				myParticleEmitterEnds.Clear();
				myFrame = aFrame;
				this.previusFrameValue = currentFrame;
				// The effect is spawned by the keyframe's textArg at the keyframe's position. If
				// nothing spawns, Init returns with empty lists.
				myRoot = Singleton<EffectManager>.GetInstance.PlayEffect(aFrame.textArg, aFrame.position, true);
				loadedParticle = aFrame.textArg;

				if (myRoot != null)
				{
					myRoot.transform.rotation = aFrame.rotation;
					myRoot.tag = "CinematicObject";
					myRoot.SetLayerRecursively (LayerMask.NameToLayer("Default"));
					// Outside play mode the parent is also tagged and layered like the root.
					if(!Application.isPlaying && myRoot.transform.parent != null)
	                {
	                    myRoot.transform.parent.tag = "CinematicObject";
	                    myRoot.transform.parent.gameObject.SetLayerRecursively(LayerMask.NameToLayer("Default"));
	                }
					myRoot.transform.position = position;
					myRoot.transform.rotation = rotation;
					myRoot.transform.localScale = scale;
				}
				else
				{
					return;
				}
				
				ParticleSystem ps		= myRoot.GetComponent<ParticleSystem>();
				ParticleEmitter pe		= myRoot.GetComponent<ParticleEmitter>();
				// Any EffectSatellite is destroyed at once, so only this wrapper controls the
				// effect.
				EffectSatellite es		= myRoot.GetComponent<EffectSatellite>();
				if(es != null)
					GameObject.DestroyImmediate(es);
				
				if(ps != null)
				{
					myParticleSystem.Add(ps);
				}
				
				if(pe != null)
				{
					myParticleEmitter.Add(pe);
				}
				
				// GetComponentsInChildren includes the root itself, so root components already
				// listed above are skipped here.
				ParticleSystem[] subps = myRoot.GetComponentsInChildren<ParticleSystem>();
				ParticleEmitter[] subpe = myRoot.GetComponentsInChildren<ParticleEmitter>();
				
				if(subps != null)
				{
					for(int i = 0; i < subps.Length; i++){
						if(subps[i] != null && subps[i] != ps){
							myParticleSystem.Add(subps[i]);
						}
					}
				}
				
				if(subpe != null)
				{
					for(int i = 0; i < subpe.Length; i++){
                        if (subpe[i] != null && subpe[i] != pe)
                        {
							myParticleEmitter.Add(subpe[i]);
						}
					}
				}
				
				for(int i = 0; i < myParticleEmitter.Count; i++)
				{
					// This placeholder is at least 9999, so GetEndFrameValue ignores it until
					// EstimateEmitterLengths or Simulate measures a real end.
					myParticleEmitterEnds.Add(10000000);
				}
				
				EstimateEmitterLengths();
				UpdateKeyFrame();
				
				StepTo(currentFrame);
			}
			
			public void SetTransform(Vector3 aPosition, Quaternion aRotation, Vector3 aScale)
            {
				if(position != aPosition || rotation != aRotation || scale != aScale)
				{
					position = aPosition;
					rotation = aRotation;
					scale = aScale;
		
					if(myRoot != null)
					{
						myRoot.transform.position = position;
						myRoot.transform.rotation = rotation;
						myRoot.transform.localScale = scale;
					}

					// Zeroing previusFrameValue makes StepTo see a change and re-simulate the
					// current frame with the new transform.
					float previusFrame 	= previusFrameValue;
					previusFrameValue 	= 0;
					StepTo(previusFrame);
				}
			}
			
			public void CleanUp(){
				
				if(myRoot != null)
				{
					GameObject.DestroyImmediate(myRoot);
				}
				myRoot = null;
			}
			
			public void CleanUpUnused(){
				
				for(int i = 0; i < myParticleSystem.Count; i++)
				{
					if(myParticleSystem[i] == null)
					{
						// Decrementing i re-checks the element that shifted into the removed slot.
						myParticleSystem.RemoveAt(i);
						i--;
					}
				}
				
				for(int i = 0; i < myParticleEmitter.Count; i++)
				{
					if(myParticleEmitter[i] == null)
					{
						myParticleEmitter.RemoveAt(i);
						// Both lists are removed at the same index to keep them aligned.
						myParticleEmitterEnds.RemoveAt(i);
						i--;
					}
				}
			}
			
			public void UpdateUsedParticle()
			{
				// If the keyframe now names a different effect, the old root is destroyed and
				// rebuilt at the last frame value.
				if(loadedParticle != myFrame.textArg)
				{
					if(myRoot != null)
					{
						GameObject.DestroyImmediate(myRoot);
					}
					
					myRoot = null;
					Init(myFrame.frameNumber, previusFrameValue, myFrame);
				}
			}

			public void UpdateKeyFrame()
			{
				// A moved keyframe resets the effects, so playback restarts from the new start
				// frame.
				bool aUpdateFrameValue = myStartFrame != myFrame.frameNumber;
				myStartFrame = myFrame.frameNumber;
				myEndFrame = GetEndFrameValue();
				if(aUpdateFrameValue)
				{
					Simulate(0,false,true);
				}
			}
			
			public void Update(float newFrameValue)
			{
				CleanUpUnused();
				UpdateKeyFrame();

				if(newFrameValue > myStartFrame)
				{
                    float deltaTime = (newFrameValue - previusFrameValue);

					// A negative delta means the timeline moved backward. Particles cannot be
					// rewound, so StepTo resets and replays.
					if(deltaTime < 0)
					{
						StepTo(newFrameValue);
					}
					else if(!hasStarted)
					{
						// On the first frame past the start, the delta is measured from
						// myStartFrame rather than the last frame, so the effect does not lose
						// time. For example, start 2 and frame 2.3 simulate 0.3.
						deltaTime = newFrameValue - myStartFrame;
						
						hasStarted = true;
						Simulate(deltaTime, true, true);
						previusFrameValue = newFrameValue;
					}
					else
					{
						Simulate(deltaTime, true,false);
						if(newFrameValue >= myEndFrame)
						{
							for(int i = 0; i < myParticleSystem.Count; i++)
							{
								myParticleSystem[i].Stop();
							}

							for(int i = 0; i < myParticleEmitter.Count; i++)
							{
								if(myParticleEmitter[i])
								{
									myParticleEmitter[i].ClearParticles();
								}
							}
						}
						previusFrameValue = newFrameValue;
					}
				}
				else
				{
					if(hasStarted)
					{
						// Before the start frame, a running effect is reset to empty.
						Simulate(0,false, true);
					}
					hasStarted = false;
					previusFrameValue = newFrameValue;			
				}
			}

			public void StepTo(float aStepFrame)
			{
				// Frame values are compared at 1/60 resolution. For example, 1.00 and 1.01 both
				// give 60 and nothing happens, while 1.02 gives 61 and triggers a replay.
				bool needUpdate = ((int)(aStepFrame * 60) != (int)(previusFrameValue * 60));
				if(needUpdate)
				{
					previusFrameValue = aStepFrame;
					hasStarted = false;
					Simulate(0,true,true);
					
					if(aStepFrame > myStartFrame && aStepFrame < myEndFrame)
					{
						float deltaTime = aStepFrame - myStartFrame;
                        // The elapsed time is replayed in chunks of at most 1/24. For example,
                        // start 2 and step 2.1 give Simulate calls of 0.0417, 0.0417 and 0.0167.
                        while (deltaTime > 0f)
                        {
                            float maxTime = 1.0f / 24.0f;

                            // Unity's global random seed is reset to a fixed value before each
                            // chunk.
                            UnityEngine.Random.seed = 20;

							hasStarted = true;
							if(deltaTime < maxTime)
							{
                                Simulate(deltaTime, true, false);
								deltaTime = 0;
							}
							else
							{
                                Simulate(maxTime, true, false);
								deltaTime -= maxTime;
							}
						}

					}
					else
					{
						for(int i = 0; i < myParticleSystem.Count; i++)
						{
							myParticleSystem[i].Stop();
						}

						for(int i = 0; i < myParticleEmitter.Count; i++)
						{
							myParticleEmitter[i].ClearParticles();
						}
					}
				}
			}
			
			/// <summary>
			/// reset clears emitter particles and restarts each ParticleSystem. Destroyed emitters
			/// are pruned, together with their end entries.
			/// </summary>
			void Simulate(float deltaTime, bool simulateChildren = false, bool reset = false)
			{
				if(myParticleEmitter != null)
				{
					if(reset)
					{
						for(int i = 0; i < myParticleEmitter.Count; i++)
						{
							if(myParticleEmitter[i] != null)
							{
								myParticleEmitter[i].ClearParticles();
							}
							else
							{
								myParticleEmitter.RemoveAt(i);
								myParticleEmitterEnds.RemoveAt(i);
								i--;
							}
						}
					}

					if(deltaTime > 0)
					{
						for(int i = 0; i < myParticleEmitter.Count; i++)
						{
							if(myParticleEmitter[i] != null)
							{
								// An emitter advances only while the elapsed time since the start
								// is below its recorded end. If it runs out of particles early,
								// that end is lowered to the current elapsed time.
								if(previusFrameValue - myStartFrame < myParticleEmitterEnds[i])
								{
									myParticleEmitter[i].Simulate(deltaTime);
									
									if(myParticleEmitter[i].particles.Length == 0 && 
									   previusFrameValue - myStartFrame + deltaTime < myParticleEmitterEnds[i])
									{
										myParticleEmitterEnds[i] = previusFrameValue - myStartFrame;
									}
								}
								else
								{
									myParticleEmitter[i].ClearParticles();
								}
							}
						}
					}
				}

				if(myParticleSystem != null)
				{
					for(int i = 0; i < myParticleSystem.Count; i++)
					{
						if(myParticleSystem[i] != null)
						{
							// Each ParticleSystem is simulated on its own, without children. Its
							// child systems are already listed separately.
							myParticleSystem[i].Simulate(deltaTime, false, reset);
						}
					}
				}
			}
			
			/// <summary>
			/// Returns the start frame plus the longest of the system start lifetimes, the emitter
			/// max energies and the measured emitter ends below 9999. For example, start 3 with
			/// lifetimes 2 and 1.5 gives 5.
			/// </summary>
			float GetEndFrameValue()
			{
				float endFrame = 0;
				
				for(int i = 0; i < myParticleSystem.Count; i++)
				{
					if(myParticleSystem[i])
					{
						endFrame = Mathf.Max(myParticleSystem[i].startLifetime, endFrame);
					}
				}
				
				for(int i = 0; i < myParticleEmitter.Count; i++)
				{
					if(myParticleEmitter[i])
					{
						endFrame = Mathf.Max(myParticleEmitter[i].maxEnergy, endFrame);
					}
				}
				
				for(int i = 0; i < myParticleEmitterEnds.Count; i++)
				{
					if(myParticleEmitterEnds[i] < 9999)
					{
						endFrame = Mathf.Max(myParticleEmitterEnds[i], endFrame);
					}
				}
				
				return myStartFrame + endFrame;
			}
			
			void EstimateEmitterLengths()
			{
				float updateTime = 10;
				float stepTime = 0;
				
				for(int i = 0; i < myParticleEmitter.Count; i++)
				{
						// Each emitter is simulated for up to a budget of 10 until it has no
						// particles left. The unused budget gives the length. For example,
						// emptying after the sixth step leaves 9.75, which gives an end of 0.25.
						stepTime = updateTime;
						
						while(stepTime > 0) 
						{
							myParticleEmitter[i].Simulate((1.0f/24.0f));
							
							if(myParticleEmitter[i].particleCount == 0)
							{
								break;
							}
							stepTime -= (1.0f/20.0f);
						}
						
						// An emitter that never empties keeps its placeholder end.
						if(stepTime > 0)
						{
							myParticleEmitterEnds[i] = updateTime - stepTime;
						}
				}
			}
			
			#endregion
		}
		
		public CinematicParticleContainer()
		{
		}
		
		public void Clear()
		{
			while(particles.Count > 0)
			{
				particles[0].CleanUp();
				particles.RemoveAt(0);
			}
		}
		
		public void AddParticleEffect(float startFrame, float currentFrame, KeyFrame frame, Vector3 position, Quaternion rotation, Vector3 scale)
		{
			// Registering here lets GameWrapper reach the container that last received an effect.
			GameWrapper.ParticleContainer = this;

			particles.Add(new CinematicParticle());
			particles[particles.Count - 1].position = position;
			particles[particles.Count - 1].rotation = rotation;
			particles[particles.Count - 1].scale = scale;
			particles[particles.Count - 1].Init(startFrame, currentFrame, frame);
		}
		
		public void SetTransform(int frameId, Vector3 position, Quaternion rotation, Vector3 scale)
		{
			// Indexes out of range are ignored.
			if(frameId >= 0 && frameId < particles.Count)
			{
				particles[frameId].SetTransform(position, rotation, scale);
			}
		}
		
		public void MoveToFrame(float frameId)
		{
			for(int i = 0; i < particles.Count; i++)
			{
				particles[i].Update(frameId);
			}
		}
		
		/// <summary>
		/// Runs in three passes: it removes wrappers whose keyframe is missing, adds wrappers for
		/// non-null keyframes that have none, and then rebuilds any wrapper whose effect name
		/// changed.
		/// </summary>
		public void CheckParticleEffects(float currentFrame, List<KeyFrame> frames)
		{
			for(int i = 0; i < particles.Count; i++)
			{
				// Particles whose keyframe is gone are cleaned up and dropped from the list.
				if(!frames.Contains(particles[i].myFrame))
				{
					particles[i].CleanUp();
					particles.RemoveAt(i);
					i--;
				}
			}
			
			for(int i = 0; i < frames.Count; i++)
			{
				if(frames[i] != null)
				{	
					bool foundMatch = false;
					for(int j = 0; j < particles.Count; j++)
					{
						if(particles[j].myFrame == frames[i])
						{
							foundMatch = true;
							break;
						}
					}
					if(!foundMatch)
					{
						AddParticleEffect(frames[i].frameNumber, currentFrame , frames[i], frames[i].position, frames[i].rotation, frames[i].scale);
					}
				}
			}
			
			for(int i = 0; i < particles.Count; i++)
			{
				particles[i].UpdateUsedParticle();
			}
		}

		public void RemoveFrame(KeyFrame frame)
		{
			for(int i = 0; i < particles.Count; i++)
			{
				// Every wrapper that shares the keyframe is removed, and i is decremented so no
				// entry is skipped.
				if(particles[i].myFrame == frame)
				{
					particles[i].CleanUp();
					particles.RemoveAt(i);
					i--;
				}
			}
		}
	}
}
