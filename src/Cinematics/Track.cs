/*
 * Holds the time-ordered keyframes for one cutscene target, which may be a game object, particle
 * effects, sound or a dope sheet. It edits them in the editor and applies the frame due at the
 * current time during playback. Each editing method (AddKeyFrame, CopyKeyFrame, ShiftKeyframes,
 * UpdateKeyframeAt) ends by calling PreprocessSerials, which adds an end pseudo-frame while
 * playing, fills each frame's running animation and dialog index, and rebuilds splines for Bezier
 * motion. At runtime ExecAtTime picks a frame with FindFrameAt and hands it to ExecuteKeyFrame,
 * which positions the lazily resolved target, runs the per-type action and marks the frame fired.
 * ResetFiredEvents clears that mark.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace Cinematics
{
    /// <summary>
    /// Unity serializes the public fields; fields marked NonSerialized hold runtime state only.
    /// </summary>
    [System.Serializable]
    public class Track
    {
        public TargetType targetType = TargetType.GAMEOBJECT;
        public MotionType motionType;
        public string name = "New Track";
        /// <summary>
        /// Key that GetTargetObject passes to the scene data and to GameWrapper to find the target.
        /// </summary>
        public string sceneDataRef = string.Empty;

        /// <summary>
        /// Lookups such as FindFrameAt, FindFirstFrameAt and GetTimeRange walk this list assuming
        /// ascending frameNumber; AddKeyFrame and CopyKeyFrame re-sort it with KeyFrameSorter.
        /// </summary>
        public List<KeyFrame> frames = new List<KeyFrame>();
        public List<KeyFrame> frameEvents = new List<KeyFrame>();
        public List<KeyFrame> effectFrames = new List<KeyFrame>(); // deprecated; to support backwards compatibility with Effects events.
		
        public bool enabled = true;
        
        // Editor Draw state vars
        public bool editorExpanded = false;
        public float editorExpandVal = 0F;
        public float editorContentY = 0F;
        public float editorContentHeight = 10F;
		
		/// <summary>
		/// Preview particles for EFFECTS tracks, keyed per frame: filled by the copy constructor
		/// outside play mode, moved by ExecAtTime and positioned by UpdateParticlePositions.
		/// </summary>
		private CinematicParticleContainer particleContainer = new CinematicParticleContainer();

        // Channel data (Runtime execution data)
        [System.NonSerialized]
        public Cutscene cutscene = null;
        [System.NonSerialized]
        public float currentRunningAnimationFrame = -1;

        [System.NonSerialized]
        private List<GameObject> loadedParticles = new List<GameObject>();

        /// <summary>
        /// Built by PreprocessSerials only for BEZIER tracks and sampled by ExecuteKeyFrame; all
        /// five share one time array.
        /// </summary>
        private SplineVec3 _splinePositions;
        private SplineQuat _splineRotations;
        private SplineVec3 _splineScale;
        private SplineVec3 _splineForwards;
        private SplineVec3 _splineUps;

        
        /// <summary>
        /// Cache for GetTargetObject; a null value makes the next call search again.
        /// </summary>
        protected GameObject _targetObject = null;

        public Track(Cutscene cutscene)
        {
            this.cutscene = cutscene;
        }

        /// <summary>
        /// Each KeyFrame is copied through its own copy constructor. Entries from frameEvents and
        /// effectFrames are appended to this copy's frames after the source frames, so the copy's
        /// own frameEvents and effectFrames lists stay empty. The target cache and the splines are
        /// not copied, so the copy resolves its target and builds its splines again.
        /// </summary>
        public Track(Track src)
        {
            this.name = src.name;
            this.targetType = src.targetType;
            this.sceneDataRef = src.sceneDataRef;
            this.motionType = src.motionType;
            this.cutscene = src.cutscene;
            if (src.frames != null && src.frames.Count > 0)
            {
                for (int i = 0; i < src.frames.Count; ++i)
                {
                    this.frames.Add(new KeyFrame(src.frames[i]));
                }
            }
            if (src.frameEvents != null && src.frameEvents.Count > 0)
            {
                for (int i = 0; i < src.frameEvents.Count; ++i)
                {
                    this.frames.Add(new KeyFrame(src.frameEvents[i]));
                }
            }
            if (src.effectFrames != null && src.effectFrames.Count > 0)
            {
                for (int i = 0; i < src.effectFrames.Count; ++i)
                {
                    this.frames.Add(new KeyFrame(src.effectFrames[i]));
                }
            }
            this.enabled = src.enabled;
            this.editorExpanded = src.editorExpanded;
            this.editorExpandVal = src.editorExpandVal;
            this.editorContentY = src.editorContentY;
            this.editorContentHeight = src.editorContentHeight;
            // Outside play mode, each frame of an effects track registers a preview particle at
            // that frame's time and transform.
            if (!Application.isPlaying)
            {
                if (targetType == TargetType.EFFECTS)
                {
                    for (int j = 0; j < this.frames.Count; ++j)
                    {
                        particleContainer.AddParticleEffect(this.frames[j].frameNumber, 0, this.frames[j], this.frames[j].position, this.frames[j].rotation, this.frames[j].scale);
                    }
                }
            }
        }
        
		/// <summary>
		/// Returns the cache without attempting any lookup, so the result may be null.
		/// </summary>
		public GameObject GetTargetObjectAsIs()
		{
			return _targetObject;
		}
		
        /// <summary>
        /// Resolves the target in two steps: the cutscene's scene data first, then
        /// GameWrapper.FindGameReference. A non-null result is cached; a null result stays
        /// uncached, so every call retries both lookups.
        /// </summary>
        public GameObject GetTargetObject()
        {
            if (_targetObject == null)
            {
                if (cutscene != null && cutscene.sceneData != null)
                {
                    _targetObject = cutscene.sceneData.GetGameObject(cutscene, cutscene.cutsceneObject, sceneDataRef);
                }
                if (_targetObject == null)
                {
                    _targetObject = GameWrapper.FindGameReference(cutscene, cutscene != null ? cutscene.cutsceneObject : null, 0, sceneDataRef);
                }
            }
            return _targetObject;
        }

        /// <summary>
        /// Replaces the cache, so later GetTargetObject calls return this object without searching
        /// as long as it is non-null.
        /// </summary>
        public void SetTargetObject(GameObject value)
        {
            _targetObject = value;
        }

        // Pre-executes the particle systems so that the workload falls between scene transitions
        //   rather than disturbing the timing in cutscenes.
        public void StartupTrack()
        {
            if (targetType == TargetType.EFFECTS)
            {
                for (int i = 0; i < frames.Count; ++i)  // preload the particles.
                {
                    // An entry is added even when PlayEffect returns null, so indexes keep
                    // matching frame indexes.
                    loadedParticles.Add(GameWrapper.PlayEffect(frames[i].textArg, new Vector3(0, -10000, 0), Quaternion.identity));
                    if (loadedParticles[i] != null)
                    {
                        loadedParticles[i].SetActive(false);
                    }
                }
            }
        }

        // Cleanup loaded resources once the track is done.
        public void Shutdown()
        {
        }

        /// <summary>
        /// Only SOUND tracks act here. They drop the cutscene fade from the sound player unless the
        /// cutscene uses a fade type other than FADE_NONE.
        /// </summary>
        public void TrackEnded()
        {
            bool musicFading=false;
            if (cutscene != null && cutscene.soundFadeType != Cutscene.SoundFadeType.FADE_NONE)
            {
                musicFading = true;
            }
            if (targetType == TargetType.SOUND && !musicFading)
            {
                Singleton<SoundManager>.GetInstance.GetSoundPlayer().RemoveCutsceneFade();            
            }
        }


        // Called after every "Keyframe" is added, for the entire track.
        public void PreprocessSerials(float totalCutscenetime)
        {
            // add the ENDCUTSCENE pseudo event.
            if (Application.isPlaying && frames != null && frames.Count > 0)
            {
                // Appended only during play, so editor frame lists never hold it. The name check
                // keeps repeated calls from adding a second copy of the last frame at
                // totalCutscenetime.
                KeyFrame lastFrame = frames[frames.Count - 1];
                if (lastFrame.name != "__ENDFRAME")
                {
                    KeyFrame endFrame = new KeyFrame(lastFrame);
                    endFrame.frameNumber = totalCutscenetime;
                    endFrame.name = "__ENDFRAME";
                    frames.Add(endFrame);
                }
            }

            // Carries the current animation forward. A frame starts a new segment only when its
            // non-empty animation differs from the current one. For example, if a frame at 2
            // starts "walk" with offset 0.5, a later frame at 3.5 with no animation gets
            // serialAnimation "walk" and serialAnimationTime 3.5 - 2 + 0.5 = 2.0.
            string currentAnimState = string.Empty;
            float animationFrameStart = 0;
            float animationPlaybackOffset = 0;
            int dialogIdx = -1;          
            if (frames != null)
            {
                for (int i = 0; i < frames.Count; i++)
                {
                    if (frames[i] != null)
                    {
                        KeyFrame frame = frames[i];
                        if (!String.IsNullOrEmpty(frame.animation) && frame.animation != currentAnimState)
                        {
                            currentAnimState = frame.animation;
                            animationFrameStart = frame.frameNumber;
                            animationPlaybackOffset = frame.animationOffset;
                        }
                        frame.serialAnimation = currentAnimState;
                        frame.serialAnimationTime = frame.frameNumber - animationFrameStart + animationPlaybackOffset;
                        // Counts DIALOG_NEXT frames on dope sheet tracks. Frames before the first
                        // one get -1, the first gets 0, and frames after it keep the latest index;
                        // ExecuteKeyFrame uses this to index cutscene.dialogTexts.
                        if (this.targetType == TargetType.DOPE_SHEET && frame.type == KeyFrame.FrameEventType.DIALOG_NEXT)
                        {
                            ++dialogIdx;
                        }
                        frame.dialogIdx = dialogIdx;
                        frames[i] = frame;
                    }
                }
            }


            // Forward and up vectors are sampled from each rotation, so ExecuteKeyFrame can
            // rebuild orientation with LookRotation instead of interpolating quaternions directly.
            if (motionType == MotionType.BEZIER)
            {
                List<float> fTimes = new List<float>();
                List<Vector3> vPositions = new List<Vector3>();
                List<Vector3> vForwards = new List<Vector3>();
                List<Vector3> vUp = new List<Vector3>();
                List<Quaternion> qRotations = new List<Quaternion>();
                List<Vector3> vScale = new List<Vector3>();

                int count = 0;
                // The trailing __ENDFRAME is left out of the spline samples, so the curves end at
                // the last authored frame.
                if (frames.Count > 0 && frames[frames.Count - 1].name.Contains("__ENDFRAME"))
                {
                    count = -1;
                }
                for (int i = 0; i < frames.Count + count; ++i)
                {
                    fTimes.Add(frames[i].frameNumber);
                    vPositions.Add(frames[i].position);
                    qRotations.Add(frames[i].rotation);
                    vScale.Add(frames[i].scale);
                    vForwards.Add(frames[i].rotation * Vector3.forward);
                    vUp.Add(frames[i].rotation * Vector3.up);
                }

                float[] fTimeArray = fTimes.ToArray();
                // Splines are created once and refilled on every call, so edits made after an
                // earlier call replace the previous curve data.
                if (_splinePositions == null)
                {
                    _splinePositions = new SplineVec3();
                }
                _splinePositions.Set(fTimeArray, vPositions.ToArray(), 30);
                if (_splineRotations == null)
                {
                    _splineRotations = new SplineQuat();
                }
                _splineRotations.Set(fTimeArray, qRotations.ToArray(), 30);
                if (_splineScale == null)
                {
                    _splineScale = new SplineVec3();
                }
                _splineScale.Set(fTimeArray, vScale.ToArray(), 30);
                if (_splineForwards == null)
                {
                    _splineForwards = new SplineVec3();
                }
                _splineForwards.Set(fTimeArray, vForwards.ToArray(), 30);
                if (_splineUps == null)
                {
                    _splineUps = new SplineVec3();
                }
                _splineUps.Set(fTimeArray, vUp.ToArray(), 30);
            }
        }
        // Finds the next frame in the seq, that is yet to be executed...


        /// <summary>
        /// returns the master frame time.
        /// </summary>
        /// <param name="frameNumber"></param>
        /// <param name="stepTime"></param>
        /// <returns></returns>
        public float NextFrame(float frameNumber, float stepTime)
        {
            // -10000 is the sentinel for "no frame due". Otherwise the result is the time of the
            // first unfired frame, provided the playback time has reached it. Example: with frames
            // at 1, 2 and 3 and the first one fired, time 2.5 returns 2, while time 1.5 returns
            // -10000 because the frame at 2 is still ahead.
            if (frames == null || frames.Count == 0)
            {
                return -10000;
            }
            int idx = -1;
            if (frames.Count == 1)
            {
                if (frameNumber < frames[0].frameNumber ||
                    frames[0].hasFired)
                {
                    return -10000;
                }
                idx = 0;
            }
            else
            {
                for (int i = 0; i < frames.Count; i++)
                {
                    if (frames[i].hasFired)
                    {
                        continue;
                    }
                    if (frameNumber < frames[i].frameNumber)
                    {
                        // We have crossed the threshold.
                        return -10000;
                    }
                    idx = i;
                    break;
                }
            }
            if (idx < 0)
            {
                return -10000;
            }
            return frames[idx].frameNumber;
        }

        public void ExecAtTime(float frameNumber, bool isEditMode, float timeStep)
        {
            // Sound tracks do nothing at all while the cutscene disallows sound.
            if (targetType == TargetType.SOUND && !cutscene.allowSound)
            {
                return;
            }
			// The effects preview follows the playhead even when the track has no frames.
			if(targetType==TargetType.EFFECTS)
			{
				particleContainer.MoveToFrame(frameNumber);
			}
            
            if (frames == null || frames.Count == 0)
            {
                return;
            }
            // Before the first frame nothing runs, unless that frame sits at about zero (within
            // 0.01), so a track that starts at time zero still fires on the first tick.
            if (frameNumber < frames[0].frameNumber && frames[0].frameNumber > 0.01f)
            {
                return;
            }

            int iframe = FindFrameAt(frameNumber, timeStep);
            ExecuteKeyFrame(iframe, frameNumber, isEditMode, timeStep);
        }

        // Reset all events to allow re-firing (if user exits playback early)
        public void ResetFiredEvents()
        {
            // Clearing hasFired lets NextFrame, FindFrameAt and ExecuteKeyFrame treat every frame
            // as pending again.
            for (int i = 0; i < frames.Count; ++i)
            {
                frames[i].hasFired = false;
                frames[i].eventFiredAt = -10;
                frames[i].soundPlayedAt = -10;
            }
        }

        public static void AnchorTransform(GameObject target, Transform anchorPoint)
        {
            // Keyframes are based on world space, so we need to convert the keyframe into anchor space
            // based on the anchor's initial position
            if (anchorPoint != null)
            {
                // The position goes through the anchor's full matrix, so anchor scale affects it,
                // but the target's localScale is left unchanged here, unlike in
                // AnchorTransformation. A null anchor leaves world values as they are.
                target.transform.rotation = anchorPoint.rotation * target.transform.rotation;
                target.transform.position = anchorPoint.localToWorldMatrix.MultiplyPoint3x4(target.transform.position);
            }
        }

        public static void AnchorTransformation(ref Vector3 position, ref Quaternion rotation, ref Vector3 scale, Transform anchorPoint)
        {
            // Keyframes are based on world space, so we need to convert the keyframe into anchor space
            // based on the anchor's initial position
            if (anchorPoint != null)
            {
                rotation = anchorPoint.rotation * rotation;
                position = anchorPoint.localToWorldMatrix.MultiplyPoint3x4(position);
                // Scale is multiplied component-wise by the anchor's localScale.
                scale = Vector3.Scale(scale, anchorPoint.localScale);
            }
        }
        
        public static void InverseAnchorTransformation(ref Vector3 position, ref Quaternion rotation, ref Vector3 scale, Transform anchorPoint)
        {
            // Converts a world space transformation back into the anchor's space
            if (anchorPoint != null)
            {
                // Undoes AnchorTransformation: the inverse rotation and worldToLocal matrix
                // restore anchor-relative values.
                rotation = Quaternion.Inverse(anchorPoint.rotation) * rotation;
                position = anchorPoint.worldToLocalMatrix.MultiplyPoint3x4(position);
                Vector3 anchorScaleInverse = anchorPoint.localScale;
                // A zero component in the anchor's localScale gives an infinite factor here under
                // float division.
                anchorScaleInverse.x = 1F / anchorScaleInverse.x;
                anchorScaleInverse.y = 1F / anchorScaleInverse.y;
                anchorScaleInverse.z = 1F / anchorScaleInverse.z;
                scale = Vector3.Scale(scale, anchorScaleInverse);
            }
        }

        public int FrameCount()
        {
            return frames.Count;
        }

        public KeyFrame GetFrame(int index)
        {
            return frames[index];
        }

        public void SetFrame(int index, KeyFrame keyframe)
        {
            frames[index] = new KeyFrame(keyframe);
        }

        public int FindFrameAt(float time, float timeStep)
        {
            // Returns the last frame at or before time + 0.01. Example: with frames at 0, 1 and 2,
            // time 1.5 returns 1, and time 0.995 also returns 1 because of the tolerance. When the
            // first frame lies ahead, the result is -1.
            for (int i = 0; i < frames.Count; ++i)
            {
                // __ENDFRAME never ends the scan, so a time earlier than the end pseudo-frame is
                // not stopped by it.
                if (this.frames[i].name.Contains("__ENDFRAME")) // Ignore the __ENDFRAME event
                {
                    continue;
                }
                if (frames[i].frameNumber > time + 0.01f)
                {
                    return i - 1;
                }
            }
            // No frame lies ahead of time, so the last index is returned, which may be __ENDFRAME.
            // Once that last frame has fired during play, the result becomes -1 and
            // ExecuteKeyFrame does nothing.
            if (frames.Count > 0 )
            {
                if (!frames[frames.Count - 1].hasFired)
                {
                    return frames.Count - 1;
                }else
                {
                    return -1;
                }
            }
            // Only an empty list reaches this point, which gives -1.
            return frames.Count - 1;
        }

        /// <summary>
        /// Returns the last index whose time is strictly before time, stopping at the first frame
        /// at or after it and skipping null entries. With frames at 0, 1 and 2, time 1 gives 0; an
        /// empty list or a first frame at or after time gives -1.
        /// </summary>
        public int FindFirstFrameAt(float time)
        {
            int idx = -1;
            if (frames != null && frames.Count > 0)
            {
                for (int i = 0; i < frames.Count; ++i)
                {
                    if (frames[i] != null)
                    {
                        if (frames[i].frameNumber < time)
                        {
                            idx = i;
                        }
                        else
                        {
                            break;
                        }
                    }
                }
            }
            return idx;
        }

        public int FindLastFrameAt(float time)
        {
            // Returns the index after FindFirstFrameAt, capped at the last frame index, so this is
            // -1 when the list is empty.
            return Mathf.Min(frames.Count - 1, FindFirstFrameAt(time) + 1);
        }



        //-------------------------------------------

        public KeyFrame AddFrame(float frameNumber)
        {
            // Needs a resolvable target because new and updated frames copy its transform.
            if (GetTargetObject() == null)
            {
                Debug.LogError("Cutscene: SceneData reference not available: '" + sceneDataRef + "'");
                return null;
            }
            // A frame within 0.05 is refreshed from the target instead of adding a near-duplicate.
            int idx = FindClosestFrame(frameNumber, 0.05F);
            if (idx > -1)
            {
                frames[idx].UpdateFrame(frameNumber, GetTargetObject());
                return frames[idx];
            }
            // Appended at the end; no sort or PreprocessSerials follows, unlike AddKeyFrame.
            frames.Add(new KeyFrame(frameNumber, GetTargetObject()));
            return frames[frames.Count - 1];
        }

        public void RemoveFrame(float frameNumber)
        {

            // Walks backwards so RemoveAt does not shift entries that have not been visited yet.
            // The preview particle is removed along with each frame within 0.05 of frameNumber.
            for (int i = frames.Count - 1; i > -1; --i)
            {
                if (Mathf.Abs(frames[i].frameNumber - frameNumber) < 0.05F)
                {
					particleContainer.RemoveFrame(frames[i]);
                    frames.RemoveAt(i);
                    --i;
                }
            }
        }

        /// <summary>
        /// Returns the first index in list order whose distance is strictly under minDistance,
        /// which is not always the nearest one. Example: with frames at 1.00 and 1.04, a query of
        /// 1.03 with minDistance 0.05 returns 0. The result is -1 when nothing is in range.
        /// </summary>
        public int FindClosestFrame(float frameNumber, float minDistance)
        {
            float testFrameDist;
            for (int i = 0; i < frames.Count; ++i)
            {
                KeyFrame frame = frames[i];
                testFrameDist = frame.frameNumber - frameNumber;
                if (testFrameDist < 0)
                {
                    testFrameDist = -testFrameDist;
                }
                if (testFrameDist < minDistance)
                {
                    return i;
                }
            }
            return -1;
        }


        /// <summary>
        /// These four methods forward to the frame lookups; FindEventAt uses FindFrameAt's 0.01
        /// tolerance.
        /// </summary>
        public int FindEventAt(float time)
        {
            return FindFrameAt(time, 0);
        }

        public int FindClosestFrameEvent(float frameNumber, float minDistance)
        {
            return FindClosestFrame(frameNumber, minDistance);
        }

        public int FindFirstFrameEventAt(float time)
        {
            return FindFirstFrameAt(time);
        }

        public int FindLastFrameEventAt(float time)
        {
            return FindLastFrameAt(time);
        }


        // Editor utility functions below this point.

        public void AddKeyFrame(float frametime)
        {
            // An empty track gets a frame copied from the target object.
            if (frames.Count == 0)
            {
                frames.Add(new KeyFrame(frametime, GetTargetObject()));
            }
            else
            {
                if (!HasKeyframe(frametime))
                {
                    // Finds the frame just before the insertion time. The new frame copies that
                    // frame's data at the new time. Example: with frames at 1 and 3, adding at 2
                    // stops at 3 (3 > 2.02), so posInsert is 0 and a copy of the frame at 1 is
                    // placed at 2.
                    int posInsert = -1;
                    for (int i = 0; i < frames.Count; ++i)
                    {
                        if (frames[i].frameNumber > frametime + 0.02F)
                        {
                            posInsert = i - 1;
                            break;
                        }
                    }
                    if (posInsert > -1 && posInsert < frames.Count)
                    {
                        KeyFrame frame = new KeyFrame(frames[posInsert]);
                        frame.frameNumber = frametime;
                        frames.Add(frame);
                    }
                    else if (posInsert == -1)
                    {
                        frames.Add(new KeyFrame(frametime, GetTargetObject()));
                    }
                }
                else
                {
                    // An existing frame near frametime is refreshed from the target in place.
                    int idx = FindFrameAt(frametime, 0);
                    if (idx > -1 && idx < frames.Count)
                    {
                        frames[idx].UpdateFrame(frametime, GetTargetObject());
                    }
                }
            }
            // The append-then-sort order keeps frames ascending. The cutscene's length is
            // recomputed afterwards, so cutscene must be set.
            frames.Sort(new KeyFrameSorter());
            PreprocessSerials(cutscene.FindLastFrameTime());
            cutscene.totalTime = cutscene.FindLastFrameTime();
        }

        /// <summary>
        /// Uses the same 0.05 tolerance as AddFrame and RemoveFrame.
        /// </summary>
        public bool HasKeyframe(float time)
        {
            return FindClosestFrame(time, 0.05F) > -1;
        }

        public KeyFrame CopyKeyFrame(KeyFrame src, float frameTime)
        {
            KeyFrame newFrame = null;
            // With no frame nearby, a copy is appended; otherwise the frame that FindFrameAt picks
            // is replaced.
            if (!HasKeyframe(frameTime))
            {
                newFrame = new KeyFrame(src);
                newFrame.frameNumber = frameTime;
                frames.Add(newFrame);
            }
            else
            {
                int idx = FindFrameAt(frameTime, 0);
                // Returns null if FindFrameAt finds nothing, for example when the nearby frame
                // lies more than 0.01 ahead of frameTime and no earlier frame exists.
                if (idx > -1)
                {
                    newFrame = new KeyFrame(src);
                    newFrame.frameNumber = frameTime;
                    frames[idx] = newFrame;
                }
            }
            frames.Sort(new KeyFrameSorter());
            PreprocessSerials(cutscene.FindLastFrameTime());
            cutscene.totalTime = cutscene.FindLastFrameTime();
            return newFrame;
        }

        public void ShiftKeyframes(int offset, float currentFrame)
        {
            int firstFrame = -1;
            // Shifts every frame from the first one at or after currentFrame by offset * 0.05.
            // Example: with frames at 1, 2 and 3, currentFrame 2 and offset 2, the frames at 2 and
            // 3 move to 2.1 and 3.1.
            firstFrame = FindFirstFrameAt(currentFrame) + 1;
            for (int i = firstFrame; i < frames.Count; ++i)
            {
                frames[i].frameNumber += 0.05f * offset;
            }
            // RemoveFrame runs after the shift, so only frames still within 0.05 of currentFrame
            // are deleted; with offset 0 the frame at currentFrame itself goes.
            RemoveFrame(currentFrame);
            PreprocessSerials(cutscene.FindLastFrameTime());
            cutscene.totalTime = cutscene.FindLastFrameTime();
        }

        // software particle creator that replaces the effects events
        public void UpdateEffects(float currentFrame)
        {
            if(this.targetType==TargetType.EFFECTS)
            {
				// Only effects tracks drive preview particles; other types ignore the call.
				particleContainer.CheckParticleEffects(currentFrame,frames);
            }            
        }

		public void RemoveParticles()
		{
			particleContainer.Clear();
		}

        public void UpdateParticlePositions()
        {
            for (int i = 0; i < frames.Count; ++i)
            {
                // Preview particle i takes frame i's transform, mapped through the scene anchor
                // when scene data exists.
                KeyFrame frame = frames[i];
                Vector3 position = frame.position;
                Quaternion rotation = frame.rotation;
                Vector3 scale = frame.scale;
                if (cutscene != null && cutscene.sceneData != null)
                {
                    AnchorTransformation(ref position, ref rotation, ref scale, cutscene.sceneData.anchor);
                }
                particleContainer.SetTransform(i, position, rotation, scale);
            }
        }

        public void SelectTrackGameObject()
        {
        }

        public void SetTargetGameObject(GameObject go, float frameTime)
        {
            SetTargetObject(go);
            // Snaps the new target to the frame at frameTime using the frame's raw values, without
            // anchor mapping.
            int idx = FindFrameAt(frameTime, 0);
            if (idx > -1 && idx < frames.Count)
            {
                KeyFrame frame = frames[idx];
                go.transform.position = frame.position;
                go.transform.rotation = frame.rotation;
            }
        }

        public void DrawTrackPath()
        {
        }

        /// <summary>
        /// Writes the target's current transform back into the frame at frameTime.
        /// </summary>
        public void UpdateKeyframeAt(float frameTime)
        {
            PreprocessSerials(cutscene.FindLastFrameTime());
            if (targetType == TargetType.GAMEOBJECT || targetType == TargetType.EFFECTS)
            {
                if (GetTargetObject() != null)
                {
                    int idx = FindFrameAt(frameTime, 0);
                    if (idx > -1 && idx < frames.Count)
                    {
                        KeyFrame frame = frames[idx];
                        Vector3 position = GetTargetObject().transform.position;
                        Quaternion rotation = GetTargetObject().transform.rotation;
                        Vector3 scale = GetTargetObject().transform.localScale;
                        // Converted out of anchor space, so ExecuteKeyFrame's AnchorTransform
                        // reproduces the pose the target has now.
                        if (cutscene.sceneData.anchor != null)
                        {
                            InverseAnchorTransformation(ref position, ref rotation, ref scale, cutscene.sceneData.anchor);
                        }
                        frame.position = position;
                        frame.rotation = rotation;
                        frame.scale = scale;
                    }
                }
            }
            // The second call rebuilds the splines from the transform just stored.
            PreprocessSerials(cutscene.FindLastFrameTime());
        }

        /// <summary>
        /// Returns the latest frame not more than 0.005 past currentFrame whose animationMode is
        /// above INSTANT_ANIMATION and whose animation is non-empty.
        /// </summary>
        public KeyFrame GetRunningAnimationFrame(float currentFrame)
        {
            int closeIdx = -1;
            for (int i = 0; i < frames.Count; ++i)
            {
                KeyFrame frame = frames[i];
                // Frame 0 with any non-empty animation is a fallback, chosen even if it lies after
                // currentFrame. When no frame qualifies, the result is null.
                if (i == 0 && frame.animation != string.Empty)
                {
                    closeIdx = i;
                }
                if (frame.frameNumber - 0.005F > currentFrame)
                {
                    break;
                }
                if (frame.animationMode > AnimationMode.INSTANT_ANIMATION && frame.animation != string.Empty)
                {
                    closeIdx = i;
                }
            }
            if (closeIdx == -1)
            {
                return null;
            }
            return frames[closeIdx];
        }

        public List<KeyFrame> GetTimeRange(float fromTime, float toTime)
        {
            List<KeyFrame> range = new List<KeyFrame>();
            if (frames == null || frames.Count == 0)
            {
                return range;
            }
            // A single-frame track yields an empty range.
            if (frames.Count == 1)
            {
                return range;
            }
            // Example: with frames at 0, 1, 2 and 3, fromTime 0.5 and toTime 2.5 give indexes 0 to
            // 2. A fromTime before the first frame gives -1 and an empty list.
            int firstFrame = FindFrameAt(fromTime, 0);
            int lastFrame = Math.Max(firstFrame, FindFrameAt(toTime, 0));
            if (firstFrame > -1)
            {
                for (int i = firstFrame; i <= lastFrame; ++i)
                {
                    range.Add(frames[i]);
                }
            }
            return range;
        }
        // Read the Keyframe as a control time and execute the appropriate Track Code
        private void ExecuteKeyFrame(int frameId, float frameNumber, bool isEditMode, float timeStep)
        {
            // Runs in two passes over targetType: first the transform, then the type-specific
            // action.
            if (frameId > -1)
            {
                switch (this.targetType)
                {
                    case TargetType.GAMEOBJECT:
                    case TargetType.EFFECTS:
                        if (GetTargetObject() == null)
                        {
                            break;
                        }
                        MotionType thisMotionType = this.motionType;
                        // Falls back to EXPLICIT on the last frame or on a non-tweened frame. This
                        // also ensures frameId + 1 exists for the INTERPOLATED and BEZIER cases.
                        if (frameId >= frames.Count - 1 || !frames[frameId].tween)
                        {
                            thisMotionType = MotionType.EXPLICIT;
                        }
                        // Effects always jump straight to the keyframe transform.
                        if (this.targetType == TargetType.EFFECTS)
                        {
                            thisMotionType = MotionType.EXPLICIT;
                        }
                        switch (thisMotionType)
                        {
                            case MotionType.EXPLICIT:
                                {
                                    KeyFrame frame = frames[frameId];
                                    GetTargetObject().transform.position = frame.position;
                                    GetTargetObject().transform.rotation = frame.rotation;
                                    GetTargetObject().transform.localScale = frame.scale;
                                    // The anchor is applied last because keyframe values are
                                    // stored relative to the scene anchor.
                                    AnchorTransform(GetTargetObject(), cutscene.sceneData.anchor);
                                }
                                break;
                            case MotionType.INTERPOLATED:
                                {
                                    KeyFrame frame = frames[frameId];
                                    KeyFrame nextFrame = frames[frameId + 1];
                                    // The blend factor uses the cutscene's current time, not the
                                    // frameNumber argument. Example: with this frame at 2, the
                                    // next at 4 and current time 3, (3 - 2) / (4 - 2) = 0.5, which
                                    // then goes through tweenCurve.
                                    float tween3 = cutscene.currentTime - frame.frameNumber;
                                    tween3 /= (nextFrame.frameNumber - frame.frameNumber);
                                    tween3 = frame.tweenCurve.Evaluate(tween3);
                                    if (!frame.tween)
                                    {
                                        tween3 = 0F;
                                    }
                                    GetTargetObject().transform.position = Vector3.Lerp(frame.position, nextFrame.position, tween3);
                                    GetTargetObject().transform.rotation = Quaternion.Lerp(frame.rotation, nextFrame.rotation, tween3);
                                    GetTargetObject().transform.localScale = Vector3.Lerp(frame.scale, nextFrame.scale, tween3);
                                    AnchorTransform(GetTargetObject(), cutscene.sceneData.anchor);
                                }
                                break;
                            case MotionType.BEZIER:
                                if (_splinePositions != null && _splineRotations != null)
                                {
                                    // Position, scale and orientation come from the splines at
                                    // frameNumber; rotation is rebuilt from the sampled forward
                                    // and up vectors.
                                    GetTargetObject().transform.position = _splinePositions.Evaluate(frameNumber);
                                    GetTargetObject().transform.localScale = _splineScale.Evaluate(frameNumber);

                                    KeyFrame frame = frames[frameId];
                                    KeyFrame nextFrame = frames[frameId + 1];
                                    float tween3 = cutscene.currentTime - frame.frameNumber;
                                    tween3 /= (nextFrame.frameNumber - frame.frameNumber);

                                    Vector3 forward = _splineForwards.Evaluate(frameNumber).normalized;
                                    Vector3 up = _splineUps.Evaluate(frameNumber).normalized;
                                    GetTargetObject().transform.rotation = Quaternion.LookRotation(forward, up);

                                    AnchorTransform(GetTargetObject(), cutscene.sceneData.anchor);
                                }
                                break;
                        }
                        break;
                }
                switch (this.targetType)
                {
                    case TargetType.GAMEOBJECT:
                        if (GetTargetObject() == null)
                        {
                            break;
                        }
                        // The same EXPLICIT fallback as the first pass decides whether a next
                        // frame and blend factor are passed on.
                        MotionType motionType = this.motionType;
                        if (frameId >= frames.Count - 1 || !frames[frameId].tween)
                        {
                            motionType = MotionType.EXPLICIT;
                        }
                        switch (motionType)
                        {
                            case MotionType.EXPLICIT:
                                {
                                    KeyFrame frame = frames[frameId];
                                    KeyFrame.ExecFrame_GameObject(this, frameNumber, 0, frame, null);
                                }
                                break;
                            case MotionType.INTERPOLATED:
                            case MotionType.BEZIER:
                                {
                                    KeyFrame frame = frames[frameId];
                                    KeyFrame nextFrame = frames[frameId + 1];
                                    float tween3 = cutscene.currentTime - frame.frameNumber;
                                    tween3 /= (nextFrame.frameNumber - frame.frameNumber);
                                    if (frame.tween)
                                    {
                                        tween3 = frame.tweenCurve.Evaluate(tween3);
                                    }
                                    KeyFrame.ExecFrame_GameObject(this, frameNumber, tween3, frame, nextFrame);
                                }
                                break;
                        }
                        break;
                    case TargetType.DOPE_SHEET:
                        KeyFrame animFrame = frames[frameId];
                        // The dope sheet action runs only outside edit mode.
                        if (!isEditMode)
                        {
                            KeyFrame.ExecFrame_DopeSheet(this, animFrame, cutscene.currentTime, cutscene.timeStep);
                        }
                        // In the editor, a DIALOG_NEXT frame shows the dialog line chosen by the
                        // dialogIdx from PreprocessSerials. An index out of range shows an empty
                        // string.
                        if (!Application.isPlaying && frames[frameId].type == KeyFrame.FrameEventType.DIALOG_NEXT)
                        {
                            string curDialogText = string.Empty;
                            int dialogId = frames[frameId].dialogIdx;
                            if (cutscene.dialogTexts != null && dialogId > -1 && dialogId < cutscene.dialogTexts.Length)
                            {
                                curDialogText = cutscene.dialogTexts[dialogId];
                            }
                            CinematicDialogRenderer.text = curDialogText;
                            // The renderer is added to the game camera once and reused afterwards.
                            if (DorteVan.GameCamera.gameObject.GetComponent<CinematicDialogRenderer>() == null)
                            {
                                DorteVan.GameCamera.gameObject.AddComponent<CinematicDialogRenderer>();
                            }
                        }
                        break;
                    case TargetType.EFFECTS:
                        {
                            KeyFrame frame = frames[frameId];
                            // Activates the particle that StartupTrack preloaded for this frame,
                            // moved to the frame transform mapped into anchor space. The bounds
                            // check covers the case where StartupTrack has not run.
                            if (!isEditMode && KeyFrame.CanFireEvent(this, frame, frameNumber, cutscene.timeStep))
                            {
                                Vector3 position = frame.position;
                                Quaternion rotation = frame.rotation;
                                Vector3 scale = Vector3.one;
                                AnchorTransformation(ref position, ref rotation, ref scale, cutscene.sceneData.anchor);
                                if (frameId < loadedParticles.Count && loadedParticles[frameId] != null)
                                {
                                    loadedParticles[frameId].transform.position = position;
                                    loadedParticles[frameId].transform.rotation = rotation;
                                    loadedParticles[frameId].SetActive(true);
                                }
                            }
                        }
                        break;
                    case TargetType.SOUND:
                        KeyFrame sndFrame = frames[frameId];
                        if (!isEditMode && KeyFrame.CanPlaySound(this, sndFrame, frameNumber, timeStep))
                        {
                            switch (sndFrame.soundAction)
                            {
                                case SoundAction.PLAY_NEW:
                                    if (Singleton<SoundManager>.GetInstance != null)
                                    {
                                        // Uses the sound player's adjusted volume when a player
                                        // exists, otherwise the frame's raw volume.
                                        float vol = sndFrame.soundVolume;
                                        if (Singleton<SoundManager>.GetInstance.GetSoundPlayer() != null)
                                        {
                                            vol = Singleton<SoundManager>.GetInstance.GetSoundPlayer().GetVolume(sndFrame.soundVolume, SoundCategory.CATEGORY_UNDEFINED);
                                        }
                                        GameObject soundObject = AudioPlayer.Play(cutscene, sndFrame.textArg, sndFrame.soundName, sndFrame.playIfPlaying, vol, sndFrame.soundStereo, sndFrame.soundPitch, cutscene.soundFadeType == Cutscene.SoundFadeType.FADE_ON_PLAY, cutscene.musicFadeTo, cutscene.soundFadeTo, false, sndFrame.soundFade);
                                        // Registered with the cutscene's disposables; loops go
                                        // through AddSoundLoop below.
                                        cutscene.disposables.AddSound(soundObject);
                                    }
                                    break;
                                case SoundAction.PLAY_NEW_LOOP:
                                    {
                                        GameObject soundObject =
                                            AudioPlayer.Play(cutscene, sndFrame.textArg, sndFrame.soundName, sndFrame.playIfPlaying,
                                                Singleton<SoundManager>.GetInstance.GetSoundPlayer().GetVolume(sndFrame.soundVolume,
                                                SoundCategory.CATEGORY_UNDEFINED),
                                                sndFrame.soundStereo, sndFrame.soundPitch, cutscene.soundFadeType == Cutscene.SoundFadeType.FADE_ON_PLAY,
                                                cutscene.musicFadeTo, cutscene.soundFadeTo, true, sndFrame.soundFade);
                                        cutscene.disposables.AddSoundLoop(soundObject);
                                    }
                                    break;
                                case SoundAction.ADJUST_PLAYING:
                                    {
                                        // Adjust and stop actions find the playing sound by the id
                                        // in textArg and do nothing if it is not found.
                                        GameObject soundObject = AudioPlayer.FindById(sndFrame.textArg);
                                        if (soundObject != null)
                                        {
                                            AudioSource audioSource = soundObject.GetComponent<AudioSource>();
                                            audioSource.volume = sndFrame.soundVolume;
                                            audioSource.panStereo = sndFrame.soundStereo;
                                            audioSource.pitch = sndFrame.soundPitch;
                                        }
                                    }
                                    break;
                                case SoundAction.STOP_SOUND:
                                    {
                                        GameObject soundObject = AudioPlayer.FindById(sndFrame.textArg);
                                        if (soundObject != null)
                                        {
                                            AudioSource audioSource = soundObject.GetComponent<AudioSource>();
                                            audioSource.Stop();
                                        }
                                    }
                                    break;
                                case SoundAction.STOP_SOUND_FADE_OUT:
                                    AudioPlayer.FadeOutSound(sndFrame.textArg);
                                    break;
                                case SoundAction.STOP_ALL:
                                    AudioPlayer.StopAllSounds();
                                    break;
                            }
                        }
                        break;
                }
                // Mark the frame as fired during playback
                if (Application.isPlaying)
                {
                    // Frames are marked fired only in play mode, so editor scrubbing can run them
                    // again. During play, NextFrame skips fired frames, and FindFrameAt returns -1
                    // once the last frame has fired.
                    frames[frameId].hasFired = true;
                }
            }
        }
    }
}
