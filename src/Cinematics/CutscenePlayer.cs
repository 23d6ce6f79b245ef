/*
 * Drives one cutscene instance frame by frame: the owner calls Load and/or Play, then calls Update
 * every frame, and Update calls DestroyPlayer once the cutscene reports it has finished. Play
 * either completes setup at once or, when CutsceneObject.useAsyncLoading is on in play mode,
 * leaves UpdateLoading to advance a six-step loading sequence across frames, each step gated by
 * GameWrapper.DoneLoading. startCutscene, isAlowedToStart and (for async) hasLoaded must all be
 * set before Update executes tracks and advances time. The static CurrentCutsceneId records which
 * in-game player owns the cinematic state, so DestroyPlayer's teardown normally runs only for that
 * player.
 */
using UnityEngine;
using System;
using DorteVan;
using System.Runtime.InteropServices;
using Seltalio.data;
using Seltalio.Common.Extensions;

namespace Cinematics
{
    public class CutscenePlayer
    {
        /// <summary>
        /// Handlers added by the callback overload of Play accumulate with +=, and DestroyPlayer
        /// invokes them all; nothing in this class removes them.
        /// </summary>
        public Action onCutsceneEnded;
        /// <summary>
        /// Set by Load or Play; until it is true, Update only runs the fade countdowns and returns
        /// before loading or playback.
        /// </summary>
        public bool startCutscene = false;
        /// <summary>
        /// Set at the end of DestroyPlayer; afterwards Update returns right after UpdateLoading, so
        /// playback stops.
        /// </summary>
        public bool hasFinished = false;
        /// <summary>
        /// True once loading is complete, either set directly by the synchronous branch of Play or
        /// by the final step of UpdateLoading; with async loading Update will not play before it.
        /// </summary>
        public bool hasLoaded = false;
        /// <summary>
        /// Set by step 4 of UpdateLoading; while false UpdateLoading keeps stepping through
        /// sections, and once true it only waits for the final completion check.
        /// </summary>
        public bool hasStartedLoading = false;
        /// <summary>
        /// Step counter for UpdateLoading: 0 to 4 are the async steps and 5 means all of them ran;
        /// the synchronous branch of Play jumps straight to 5.
        /// </summary>
        public int loadingSection = 0;

        private Cutscene _cutscene;

        /// <summary>
        /// Shared by every player: holds the id of the in-game cutscene player that last claimed
        /// it, or Guid.Empty when none does; DestroyPlayer compares it with thisCutsceneId before
        /// tearing down.
        /// </summary>
        public static Guid CurrentCutsceneId = Guid.Empty;
        /// <summary>
        /// Generated fresh in the constructor, so two players never share an id.
        /// </summary>
        public Guid thisCutsceneId;

        public Cutscene cutscene
        {
            get { return _cutscene; }
            private set { _cutscene = value; }
        }

        /// <summary>
        /// Set only by the final step of UpdateLoading, unlike hasLoaded; it enables the delayed
        /// start fade in Update, so the synchronous path uses fadeInDelay instead.
        /// </summary>
        private bool isLoaded = false;

        /// <summary>
        /// Set only by Play; Load alone prepares and loads the cutscene, but Update will not
        /// execute tracks until Play is called.
        /// </summary>
        private bool isAlowedToStart = false;

        /// <summary>
        /// Makes the first played frame advance a fixed 1/30 s; reset by Load and Play.
        /// </summary>
        private bool firstFrame = true;

        /// <summary>
        /// Post-decremented every Update once isLoaded is set: starting at 1, the test sees 1 and
        /// then 0, so the start fade fires on the second loaded frame.
        /// </summary>
        private int startFadeDelay = 1;
        /// <summary>
        /// Copied from fadeWhenDone on the async branch of Play and cleared once the start fade has
        /// been issued.
        /// </summary>
        private bool useStartFadeIn = false;

        /// <summary>
        /// -1 means idle. Play sets it to 1 on the synchronous path; Update decrements 1 to 0 on
        /// the next frame and 0 to -1 on the one after, which is when the fade to transparent
        /// starts.
        /// </summary>
        private int fadeInDelay = -1;
        /// <summary>
        /// When true, DestroyPlayer on an in-game cutscene sends a fade-to-clear command through
        /// the cutscene's action-script interpreter.
        /// </summary>
        public bool useEndFadeOut = true;

        /// <summary>
        /// Guards every CheckSceneReferences call in this class, so it runs at most once per
        /// player, whichever of Load, Play or UpdateLoading reaches it first.
        /// </summary>
        bool hasCheckedSceneRef = false;


        /// <summary>
        /// Works on its own Cutscene created with ScriptableObject.CreateInstance and initialised
        /// from the given cutscene, then adds the caller's scene data to it; every playback flag
        /// this class sets goes to that new instance.
        /// </summary>
        public CutscenePlayer(Cutscene cutscene, SceneData sceneData)
        {
            _cutscene = ScriptableObject.CreateInstance<Cutscene>();
            _cutscene.Init(cutscene);
            _cutscene.sceneData.AddSceneData(sceneData);
            thisCutsceneId = Guid.NewGuid();
        }
 

        /// <summary>
        /// Runs the two fade countdowns every frame, then, only after the gates below pass,
        /// executes tracks and advances cutscene time. Tracks run before time is advanced, so each
        /// frame evaluates the time reached on the previous frame.
        /// </summary>
        public void Update ()
        {

            if (fadeInDelay >= 0)
            {
                fadeInDelay--;
                if (fadeInDelay < 0)
                {
                    GameCutscenes.FadeFromCurrentColor(new Color(0.0f, 0.0f, 0.0f, 0.0f), GameCutscenes.FadeOutDuration, false);
                }
            }

            if (isLoaded)
            {
                // The counter keeps decreasing on later frames; only clearing useStartFadeIn
                // limits the fade to once. When StartFlash is set, the fade is skipped and
                // useStartFadeIn stays set.
                if (startFadeDelay-- <= 0)
                {
                    if (useStartFadeIn)
                    {
                        if (cutscene != null && cutscene.sceneData != null && cutscene.sceneData.StartFlash == false)
                        {
                            GameCutscenes.FadeFromCurrentColor(new Color(0.0f, 0.0f, 0.0f, 0.0f), GameCutscenes.FadeOutDuration, false);
                            useStartFadeIn = false;
                        }
                    }
                }
            }

            if (!startCutscene)
                return;

            // Loading advances even while isAlowedToStart is false, which is how Load preloads
            // before Play.
            UpdateLoading();

            if (hasFinished)
                return;

            if (!isAlowedToStart)
                return;

            // With async loading in play mode, playback waits until UpdateLoading's final step has
            // set hasLoaded.
            if (Application.isPlaying && CutsceneObject.useAsyncLoading && !hasLoaded)
                return;

            if (cutscene != null)
            {
                if (cutscene.isPlaying)
                {
                    cutscene.ExecTracks(false);

                    // Example: the first frame adds 0.0333 s whatever Time.deltaTime is; later
                    // frames add the real frame time, such as 0.016 s at 60 fps.
                    if (firstFrame)
                    {
                        firstFrame = false;
                        cutscene.currentTime += 1.0f / 30.0f;
                        cutscene.timeStep = 1.0f / 30.0f;
                    }
                    else
                    {
                        cutscene.currentTime += Time.deltaTime;
                        cutscene.timeStep = Time.deltaTime;
                    }
                }

                // The return inside try still runs the finally block, so DestroyPlayer is called
                // whether the end steps succeed or throw; it sets hasFinished, so later Updates
                // return before reaching here.
                if (cutscene.hasFinished)
                {
                    try
                    {
                        LiMov2.GetInstance().ResetTargetForward();

                        if (cutscene.sceneData.EndFlash)
                            UIInterface.FadeFromColor(Color.white, 0.6f, true);

                        return;

                    }
                    catch
                    {
                        Debug.LogError("Try Failed");

                    }
                    finally
                    {
                        DestroyPlayer();
                    }


                }
            }

        }

        /// <summary>
        /// Prepares the cutscene without starting playback. It resets the loading sequence to
        /// section 0 and sets startCutscene, so Update begins stepping UpdateLoading, but it leaves
        /// isAlowedToStart false; a later Play sees startCutscene and only unlocks playback.
        /// Outside play mode, only firstFrame and StartNewCutscene take effect.
        /// </summary>
        public void Load(bool stopPlayer = false)
        {
            firstFrame = true;

            GameWrapper.StartNewCutscene(cutscene.cutsceneObject);

            if (Application.isPlaying)
            {
                loadingSection = 0;


                startCutscene = true;
                hasLoaded = false;
                hasStartedLoading = false;

                if (cutscene != null)
                {
                    if (cutscene.sceneData.StartFlash)
                        UIInterface.FadeFromColor(Color.white, 0.6f, true);

                    if (stopPlayer)
                        GameInterface.StopHero();

                    if (!hasCheckedSceneRef)
                    {
                        cutscene.sceneData.CheckSceneReferences(cutscene);
                    }

                    hasCheckedSceneRef = true;

                    // Only in-game cutscenes claim CurrentCutsceneId; other types pass
                    // DestroyPlayer's teardown check only when checkForCinematics is false.
                    if (cutscene.type == CutsceneType.INGAME)
                    {
                        CurrentCutsceneId = thisCutsceneId;
                    }
                }
                else
                {
                    Debug.LogError("Missing cutscene when loading");
                }
            }
        }

        /// <summary>
        /// Has three paths. If Load or an earlier Play already set startCutscene, it only unlocks
        /// playback. With async loading in play mode, it sets up the cutscene and leaves loading to
        /// UpdateLoading. Otherwise it completes every loading step at once, including
        /// StartupTracks, and marks loading as done.
        /// </summary>
        public void Play(bool stopPlayer = false, bool fadeWhenDone = false, bool fadeSoundDelayed = false)
        {

            RZExtensions.UnloadUnusedAssetsOnLowEnd();

            if (Singleton<SoundManager>.GetInstance.GetSoundPlayer() != null)
                Singleton<SoundManager>.GetInstance.GetSoundPlayer().WaitForPopups(fadeSoundDelayed);

            GameInterface.SetPauseStopRender(false);

            firstFrame = true;

            // Already loading or loaded: this skips setup, so StartNewCutscene and camera setup
            // are not repeated.
            if (startCutscene)
            {
                isAlowedToStart = true;
                cutscene.isPlaying = true;
                return;
            }

            GameWrapper.StartNewCutscene(cutscene.cutsceneObject);

            isAlowedToStart = true;

            // In-game cutscenes switch the game to the Cinematic state if it is not already there
            // and apply cinematic camera settings, which DestroyPlayer reverts.
            if (cutscene.type == CutsceneType.INGAME)
            {
                if (GameController.gameStateManager.currentState != GameState.Cinematic)
                    GameController.gameStateManager.TryCinematic(true);

                GameCamera.instance.ApplyCinematicCameraSettings(true);

                if (cutscene.modifyNearPlane)
                {
                    GameCamera.camera.nearClipPlane = cutscene.nearPlaneValue;
                }

            }
            


            if (Application.isPlaying && CutsceneObject.useAsyncLoading)
            {
                if (!isLoaded)
                {
                    cutscene.SetPlayMode(true, true);

                    // hasStartedLoading only becomes true in step 4 of UpdateLoading, so this
                    // reset happens unless loading has reached that step. UpdateLoading then
                    // repeats SetPlayMode, the id claim and StartupTracks as steps 1 to 3.
                    if (!hasStartedLoading)
                    {
                        loadingSection = 0;

                        startCutscene = true;
                        hasLoaded = false;
                        hasStartedLoading = false;
                    }

                    if (cutscene != null)
                    {
                        if (cutscene.sceneData.StartFlash)
                            UIInterface.FadeFromColor(Color.white, 0.6f, true);

                        if (stopPlayer)
                            GameInterface.StopHero();

                    }

                    if (!hasCheckedSceneRef)
                    {
                        cutscene.sceneData.CheckSceneReferences(cutscene);
                    }

                    hasCheckedSceneRef = true;

                    cutscene.SetPlayMode(true, true);

                    if (cutscene.type == CutsceneType.INGAME)
                    {
                        CurrentCutsceneId = thisCutsceneId;
                    }

                }
                // The start fade is deferred to Update, which issues it on the second frame after
                // the async load completes.
                useStartFadeIn = fadeWhenDone;
            }
            else
            {
                if (cutscene.sceneData == null)
                {
                    Debug.LogError("Scene data is null");
                }

                // Marks every loading step as done, so UpdateLoading does nothing and Update may
                // play on its next call. isLoaded stays false, so the start fade on this path goes
                // through fadeInDelay instead.
                loadingSection = 5;
                startCutscene = true;
                hasLoaded = true;
                hasStartedLoading = true;
                // Clears the async flag that UpdateLoading sets while stepping.
                GameWrapper.prepareAsync = false;

                if (cutscene != null)
                {
                    if (cutscene.sceneData.StartFlash)
                        UIInterface.FadeFromColor(Color.white, 0.6f, true);

                    if (stopPlayer)
                        GameInterface.StopHero();
                }

                if (!hasCheckedSceneRef)
                {
                    cutscene.sceneData.CheckSceneReferences(cutscene);
                }

                hasCheckedSceneRef = true;

                cutscene.SetPlayMode(true, true);

                if (cutscene.type == CutsceneType.INGAME)
                {
                    CurrentCutsceneId = thisCutsceneId;
                }

                // Runs here the step that the async path leaves to section 3 of UpdateLoading.
                cutscene.StartupTracks();


                // Skipped when StartFlash is set; then only the white flash fade runs.
                if (fadeWhenDone)
                {
                    if (cutscene != null && cutscene.sceneData != null && cutscene.sceneData.StartFlash == false)
                    {
                        fadeInDelay = 1;
                    }
                }

            }
           

        }

        /// <summary>
        /// Adds the callback to onCutsceneEnded before delegating, so it runs when DestroyPlayer
        /// ends the cutscene; with no cutscene, neither happens. Repeated calls add the callback
        /// again, and it then runs once per addition.
        /// </summary>
        public void Play(Action aEventToPlayWhenDone, bool stopPlayer = false, bool fadeWhenDone = false, bool fadeSoundDelayed = false)
        {
            RZExtensions.UnloadUnusedAssetsOnLowEnd();

            firstFrame = true;

            if (cutscene != null)
            {
                onCutsceneEnded += aEventToPlayWhenDone;
                Play(stopPlayer, fadeWhenDone, fadeSoundDelayed);
            }
        }

        /// <summary>
        /// Only clears isPlaying. Update then neither executes tracks nor advances time, but
        /// loading and finish checks still run.
        /// </summary>
        public void Pause()
        {
            if (cutscene != null)
                cutscene.isPlaying = false;
        }

        /// <summary>
        /// Like Pause, but also rewinds the cutscene time to 0.
        /// </summary>
        public void Stop()
        {
            if (cutscene != null)
            {
                cutscene.isPlaying = false;

                cutscene.SetTime(0.0f);
            }
        }

        /// <summary>
        /// Jumps to a label and evaluates the tracks once with timeStep 0, so the jump is applied
        /// without advancing time. Sounds are allowed or muted for this one evaluation, and
        /// allowSound is then set back to true whatever it was before.
        /// </summary>
        public void GotoLabel(string label, bool play = true, bool allowSounds = true)
        {
            if (cutscene != null)
            {
                cutscene.allowSound = allowSounds;
                cutscene.timeStep = 0.0f;
                cutscene.isPlaying = play;
                cutscene.ExecActionScript(ASTokens.GOTO_LABEL, label);
                cutscene.ExecTracks(false);
                cutscene.allowSound = true;
            }
        }

        /// <summary>
        /// Shuts the cutscene down without the teardown, callbacks or hasFinished flag that
        /// DestroyPlayer handles.
        /// </summary>
        public void Shutdown()
        {
            cutscene.Shutdown();
        }

        /// <summary>
        /// Ends the cutscene. With checkForCinematics true, the full teardown (player status, state
        /// change, transforms, object destruction, id release and Shutdown) runs only for an
        /// in-game cutscene whose player still owns CurrentCutsceneId; with false it runs for any
        /// type. Callbacks, hasFinished and asset unloading happen in every case.
        /// </summary>
        public void DestroyPlayer(bool checkForCinematics = true)
        {
            // Camera settings are reverted for every in-game cutscene, even when another player
            // now owns the id.
            if (cutscene.type == CutsceneType.INGAME)
            {
                GameCamera.instance.ApplyCinematicCameraSettings(false);
            }
       
            if (!checkForCinematics || cutscene.type == CutsceneType.INGAME)
            {
                if (!checkForCinematics || CurrentCutsceneId == this.thisCutsceneId)
                {


                    if (cutscene.type == CutsceneType.INGAME)
                    {
                        PlayerStatus.GetInstance().SetStatus(StatusEnum.Idle);
                    }
                    

                    // Exploration resumes when goToExploreWhenDone is set, except while the
                    // tutorial is not over and the current tutorial is NpcRelicTalk or
                    // PlaceRelicPiece.
                    if (Hero.playerProfile != null && !Hero.playerProfile.isTutorialOver)
                    {
                        if (TutorialManager.currentTutorial != null)
                        {
                            if (TutorialManager.currentTutorial.tutorialId != TutorialManager.TutorialId.NpcRelicTalk &&
                                TutorialManager.currentTutorial.tutorialId != TutorialManager.TutorialId.PlaceRelicPiece)
                            {
                                if (cutscene.goToExploreWhenDone)
                                    GameController.gameStateManager.TryExplore(false);
                            }
                        }
                        else
                        {
                            if (cutscene.goToExploreWhenDone)
                                GameController.gameStateManager.TryExplore(false);
                        }
                    }
                    else
                    {
                        if (cutscene.goToExploreWhenDone)
                            GameController.gameStateManager.TryExplore(false);
                    }

                    if (cutscene.MatchTransformsOnExit)
                    {
                        // The camera-behind-hero flag comes from the static
                        // Cutscene.lastCreatedCutscene, while the other flags come from this
                        // player's cutscene.
                        GameWrapper.DoIngameGameObjectTransforming(Cutscene.lastCreatedCutscene.placeCameraBehindHero, cutscene.placeHeroWhenDone, cutscene.placeXariel, cutscene.type);
                    }
                        

                    // Points the cutscene object at this player's instance before its cinematic
                    // objects are destroyed.
                    cutscene.cutsceneObject.cutscene = cutscene;
                    GameWrapper.DestroyCinematicsObjects(cutscene.cutsceneObject);


                    // Releasing the id means a second checked DestroyPlayer on this player skips
                    // the teardown block.
                    CurrentCutsceneId = Guid.Empty;

                    cutscene.Shutdown();
                }
            }

            if (cutscene.type == CutsceneType.INGAME)
            {
                if(useEndFadeOut)
                    cutscene.asInterpreter.ExecCmd(ASTokens.FADE_FROM_COLOR, "(0,0,0,0)&" + GameCutscenes.FadeOutDuration.ToString());
            }
            
            if (onCutsceneEnded != null)
                onCutsceneEnded.SafeInvoke();

            // Makes later Update calls return before playback and finish handling.
            hasFinished = true;

            RZExtensions.UnloadUnusedAssetsOnLowEnd();
        }

        /// <summary>
        /// Resumes by jumping to the cutscene's PausedGoToLabel with playback and sound enabled;
        /// Pause itself only stops time.
        /// </summary>
        public void Unpause()
        {
            GotoLabel(cutscene.PausedGoToLabel, true, true);
        }

        /// <summary>
        /// A step machine advanced once per Update call, with each step waiting for
        /// GameWrapper.DoneLoading. Steps 0 to 4 check scene references, set play mode, claim
        /// CurrentCutsceneId for in-game cutscenes, start the tracks and mark loading as started,
        /// and a final call at section 5 marks it loaded. So at least six Update calls pass before
        /// async playback can begin. It does nothing without async loading or once hasLoaded is
        /// set.
        /// </summary>
        private void UpdateLoading()
        {
            if (CutsceneObject.useAsyncLoading)
            {
                if (!hasLoaded)
                {
                    if (!hasStartedLoading)
                    {
                        // Set on every stepping frame; read and cleared by the final step.
                        GameWrapper.prepareAsync = true;

                        if (GameWrapper.DoneLoading(cutscene.cutsceneObject) && loadingSection == 0)
                        {
                            if (!hasCheckedSceneRef)
                            {
                                cutscene.sceneData.CheckSceneReferences(cutscene);
                            }

                            hasCheckedSceneRef = true;

                            loadingSection++;
                        }
                        else if (GameWrapper.DoneLoading(cutscene.cutsceneObject) && loadingSection == 1)
                        {
                            cutscene.SetPlayMode(true, true);

                            loadingSection++;
                        }
                        else if (GameWrapper.DoneLoading(cutscene.cutsceneObject) && loadingSection == 2)
                        {
                            if (cutscene.type == CutsceneType.INGAME)
                            {
                                CurrentCutsceneId = thisCutsceneId;
                            }


                            loadingSection++;

                        }
                        else if (GameWrapper.DoneLoading(cutscene.cutsceneObject) && loadingSection == 3)
                        {
                            cutscene.StartupTracks();

                            loadingSection++;
                        }
                        else if (GameWrapper.DoneLoading(cutscene.cutsceneObject) && loadingSection == 4)
                        {
                            hasStartedLoading = true;

                            loadingSection++;
                        }
                    }
                    else
                    {
                        if (GameWrapper.DoneLoading(cutscene.cutsceneObject) && hasStartedLoading && loadingSection == 5)
                        {
                            hasLoaded = true;
                            // The flag is read before it is cleared, so scene references are
                            // checked here only if an earlier step left it set and the check has
                            // not run yet.
                            bool prepare = GameWrapper.prepareAsync;
                            GameWrapper.prepareAsync = false;
                            isLoaded = true;


                            if (prepare)
                            {
                                if (!hasCheckedSceneRef)
                                {
                                    cutscene.sceneData.CheckSceneReferences(cutscene);
                                }
                                hasCheckedSceneRef = true;
                            }
                        }

                    }
                }
           
            
            }

        }

    }
}
