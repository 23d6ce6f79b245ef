/*
 * Runs a treasure chest's life cycle. Awake builds a floating visual cue under _visualCueRoot, and
 * StartOpeningChest hides it and lowers the music. ChestOpen finishes the opening: it restores the
 * music, fires onChestOpen while listening for loot to spawn pickups, returns the game to
 * exploring and starts a dissolve. Update drives that dissolve frame by frame, swapping in
 * dissolve materials on its first frame and tracking them in linkList, and keeps the cue turned
 * toward the camera. Reset undoes the opening, and the corruption methods forward to a
 * DestructibleCorruption component.
 */
using DG.Tweening;
using DorteVan;
using System.Collections.Generic;
using UnityEngine;
using Seltalio.data;

public class ChestController : MonoBehaviour, ICorrupted, IVisualCue
{
    /// <summary>
    /// Seconds for the cue panel's alpha to tween in or out.
    /// </summary>
    const float VISUAL_CUE_FADE_DURATION = 0.5f;

    [SerializeField]
    private GameObject _visualCuePrefab;
    
    [SerializeField]
    private GameObject _visualCueRoot;

    //Visual cue 3D instance
    private GameObject _visualCueGo;

    //Visual cue UI Panel
    private UIPanel _visualCueUIPanel;

    private VisualCueController _visualCueController;
 

    public System.Action onChestOpen;
    /// <summary>
    /// Added disabled in Start and enabled by ChestOpen with a 4 s timer, so the chest removes
    /// itself after opening.
    /// </summary>
    DorteVan.DestroyAfterTime _DestroyAfterTime;
    public List<MeshRenderer> DissolvRenderers = new List<MeshRenderer>();
    public List<MeshRenderer> FadeRenderers = new List<MeshRenderer>();
    /// <summary>
    /// The value -1 means no dissolve is running. Dissolv sets it to 2 to start one.
    /// </summary>
    private float _dissolvValue = -1;
    private float _fadeValue = -1;
    /// <summary>
    /// Inspector switch: when set, the next Update clears it and calls Reset.
    /// </summary>
    public bool ManualReset;
    public Material DissolveMaterial;

    public GameObject AnimationToReset;

    public List<Collider> Colliders = new List<Collider>();
    public List<GameObject> TriggersToDissable = new List<GameObject>();
    public GameObject ColliderToActivate;
    public Trigger2HoldEffect Trigger2HoldEffect;
    public DorteVan.Trigger2 Trigger2ToReset;
    public DorteVan.Trigger2 TriggerToExecute;

    /// <summary>
    /// Pairs a renderer's original shared material with the dissolve copy that replaced it, so
    /// Reset can restore the original and destroy the copy.
    /// </summary>
    private class materialLinker
    {
        public Material OldMat;
        public Material NewMat;
        public GameObject Owner;
    }
    private List<materialLinker> linkList = new List<materialLinker>();
    public GameObject EffectToDissable;

    public ProximitySheen SheenEffectScript;
    /// <summary>
    /// True once the current dissolve has swapped in its materials. Reset only restores materials
    /// when it is set.
    /// </summary>
    bool started = false;
    private LazyAnimationList _lzAnim;
    /// <summary>
    /// Looked up on AnimationToReset on first use, then cached.
    /// </summary>
    public LazyAnimationList lazyAnimation
    {
        get
        {
            if (_lzAnim == null)
            {
                _lzAnim = AnimationToReset.GetComponent<LazyAnimationList>();
            }
            return _lzAnim;
        }
    }
    /// <summary>
    /// Decides whether ChestOpen delays the return to exploring. It is set by SetCelebration or by
    /// the popup's active state.
    /// </summary>
    private bool hasCelebration = false;
    private bool hasSpawnedLootEffect = false;
    private bool showUIPanel = false;

    void Awake()
    {
        // Parents the new cue under _visualCueRoot at zero local offset with a zero world
        // rotation, and caches its panel and GameObject for EnableVisualCue.
        _visualCueController = Instantiate(_visualCuePrefab).GetComponent<VisualCueController>();
        _visualCueController.transform.parent = _visualCueRoot.transform;
        _visualCueController.transform.localPosition = Vector3.zero;
        _visualCueController.transform.rotation = Quaternion.Euler(Vector3.zero);
        _visualCueUIPanel = _visualCueController.uiPanel;
        _visualCueGo = _visualCueController.gameObject;
    }

    void Start()
    {
        // Added disabled so it only counts down after ChestOpen enables it.
        _DestroyAfterTime = gameObject.AddComponent<DorteVan.DestroyAfterTime>();
        _DestroyAfterTime.enabled = false;
    }

    void Update()
    {
        if (_visualCueGo != null && _visualCueGo.activeSelf)
        {
            // Points the cue along the camera's reversed forward, then zeroes the quaternion's x
            // and z components so only its y and w parts are kept.
            Quaternion rotateTowardsCamera = Quaternion.LookRotation(-DorteVan.GameCamera.camera.transform.forward);
            rotateTowardsCamera.x = 0;
            rotateTowardsCamera.z = 0;
            _visualCueGo.transform.rotation = rotateTowardsCamera;
        }

        if (ManualReset)
        {
            ManualReset = false;
            Reset();
        }

        // Timeline: Dissolv sets dissolve to 2 and fade to 1. While dissolve is at least 1 it
        // falls at 1 per second with nothing written, for about 1 s. Below 1, shader values are
        // written each frame as dissolve falls 0.6/s (about 1.7 s) and fade falls 1/s, clamped to
        // 0–1. Below 0 both return to -1, about 2.7 s in, inside the 4 s destroy timer.
        if (_dissolvValue != -1)
        {
            if (!started)
            {
                started = true;
                // On the first dissolve frame each usable renderer gets its own dissolve material.
                // Renderers with no material or shader, or with the self-illuminated world
                // deformable shader, keep theirs.
                foreach (MeshRenderer Mesh in DissolvRenderers)
                {
                    if (Mesh == null || Mesh.sharedMaterial == null || Mesh.sharedMaterial.shader == null)
                    {
                        continue;
                    }
                    if (Mesh.sharedMaterial.shader.name.Contains("World Deformable Self Iluminated"))
                    {
                        continue;
                    }
                    replaceMaterial(Mesh);
                }
            }
            if (_dissolvValue < 1)
            {
                for (int i = 0; i < DissolvRenderers.Count; i++)
                {
                    DissolvRenderers[i].material.SetFloat("_DissolveValue", _dissolvValue);
                }
                for (int i = 0; i < FadeRenderers.Count; i++)
                {
                    FadeRenderers[i].material.SetFloat("_FadeAmount", Mathf.Clamp01(_fadeValue));
                }
                _dissolvValue -= Time.deltaTime * 0.6f;
                _fadeValue -= Time.deltaTime * 1f;
            }
            else
            {
                _dissolvValue -= Time.deltaTime * 1f;
            }


            if (_dissolvValue < 0)
            {
                _dissolvValue = -1;
                _fadeValue = -1;
                // The effect turned on by ChestOpen is turned off when the dissolve finishes.
                if (EffectToDissable.activeSelf)
                {
                    EffectToDissable.SetActive(false);
                }
            }
        }
    }

    public void StartOpeningChest()
    {
        // Hides the cue, plays the trigger sound and fades the music to the explore UI volume.
        // ChestOpen later fades it back to 1.
        EnableVisualCue(false);

        Singleton<SoundManager>.GetInstance.PlaySoundEvent("Interactibles_ChestTriggered", this.gameObject.transform.position);
        float fadeDuration = Singleton<SoundManager>.GetInstance.GetSoundPlayer().m_soundValues.GetValue(SoundValues.SOUND_VALUE_NAMES.Fade_Duration);
        float musicVolume = Singleton<SoundManager>.GetInstance.GetSoundPlayer().m_soundValues.GetValue(SoundValues.SOUND_VALUE_NAMES.UI_Explore_Volume);
        Singleton<SoundManager>.GetInstance.GetSoundPlayer().FadeMasterMusic(musicVolume, fadeDuration);
    }

    public void ChestOpen()
    {
        if (!EffectToDissable.activeSelf)
        {
            EffectToDissable.SetActive(true);
        }

        // Clears the hero's run-to target.
        Hero.ingameModel.GetComponent<LiMov2>().RunningToObject = null;
        _DestroyAfterTime.TimeToDestroy = 4.0f;
        _DestroyAfterTime.enabled = true;
        _DestroyAfterTime.isChest = true;
        float fadeDuration = Singleton<SoundManager>.GetInstance.GetSoundPlayer().m_soundValues.GetValue(SoundValues.SOUND_VALUE_NAMES.Fade_Duration);
        Singleton<SoundManager>.GetInstance.GetSoundPlayer().FadeMasterMusic(1.0f, fadeDuration);
        Seltalio.UI.CelebrationPopup popup = null;
        if (UIController.instance !=  null)
        {
            // Includes inactive children, so a hidden popup is still found. The first match is
            // used.
            Seltalio.UI.CelebrationPopup[] found = UIController.instance.transform.GetComponentsInChildren<Seltalio.UI.CelebrationPopup>(true);
            if (found.Length > 0)
            {
                popup = found[0];
            }
        }

        if (onChestOpen != null)
        {
            // The loot handler is attached only while onChestOpen runs, so only loot granted
            // during that call spawns pickups here.
            Hero.lootManager.onLoot += SpawnLootEffects;
            onChestOpen();
            Hero.lootManager.onLoot -= SpawnLootEffects;

            // With no loot event, one generic pickup still appears at the chest. The flag is then
            // cleared for the next opening.
            if (!hasSpawnedLootEffect)
                ItemPickup.SpawnPickups(RewardType.None, transform.position, 1, 1f);

            hasSpawnedLootEffect = false;
        }

        if (popup != null)
        {
            // When a popup exists, its active state overrides any earlier SetCelebration call.
            // With no popup, that call's value stands.
            hasCelebration = popup.gameObject.activeSelf;
        }

        if (hasCelebration)
        {
            //Trick to ensure that any cutscene prev to chest is exited first
            Invoke("ExploreDelayed", 0.5f);
        }
        else
        {
            // Without a celebration, the game returns to exploring at once and the screen fades
            // from its current colour to clear.
            GameController.gameStateManager.TryExplore();
            GameCutscenes.FadeFromCurrentColor(new Color(0, 0, 0, 0), GameCutscenes.FadeOutDuration);
        }

        // After the dissolve starts, colliders, listed triggers and the sheen are switched off so
        // the chest can't be used again until Reset.
        Dissolv();
        for (int i = 0; i < Colliders.Count; i++)
        {
            Colliders[i].enabled = false;
        }

        for (int i = 0; i < TriggersToDissable.Count; i++)
        {
            TriggersToDissable[i].SetActive(false);
        }

        if (SheenEffectScript != null)
        {
            SheenEffectScript.SetSheenActive(false);
        }
    }

    public void Reset()
    {
        // Original shared materials go back and the dissolve copies are destroyed. This is skipped
        // when no dissolve has swapped them in.
        if (started)
        {
            foreach (materialLinker materialList in linkList)
            {
                materialList.Owner.GetComponent<MeshRenderer>().sharedMaterial = materialList.OldMat;
                Object.Destroy(materialList.NewMat);
            }
            linkList.Clear();
        }

        started = false;
        // Reactivates the chest, plays the "Closed" clip and re-enables the collider object. The
        // hold effect and the trigger button are then put back to their up state.
        gameObject.SetActive(true);
        lazyAnimation.Play("Closed");
        ColliderToActivate.SetActive(true);

        Trigger2HoldEffect.Reset();
        Trigger2ToReset.TriggerButtonStateValue = DorteVan.Trigger2.TriggerButtonState.UP;
        if (TriggerToExecute != null)
        {
            TriggerToExecute.ExecuteTrigger();
        }

        // Shader values return to 1, the level the visible dissolve and fade start from.
        for (int i = 0; i < DissolvRenderers.Count; i++)
        {
            DissolvRenderers[i].material.SetFloat("_DissolveValue", 1);
        }
        for (int i = 0; i < FadeRenderers.Count; i++)
        {
            FadeRenderers[i].material.SetFloat("_FadeAmount", 1);
        }
        for (int i = 0; i < Colliders.Count; i++)
        {
            Colliders[i].enabled = true;
        }

        for (int i = 0; i < TriggersToDissable.Count; i++)
        {
            TriggersToDissable[i].SetActive(true);
        }

        if (SheenEffectScript != null)
        {
            SheenEffectScript.SetSheenActive(true);
        }

        //Remove corruption from chest and it's contents
        var corruption = gameObject.GetComponent<DestructibleCorruption>();
        if (corruption != null)
        {
            corruption.Reset();
        }
    }

    public void EnableCorruption()
    {
        // Any existing cutscene component is removed first. A fresh one, set to PlayShowChest, is
        // added only while the feature with this id is not both unlocked and used.
        var cutsceneWithFeature = gameObject.GetComponent<PlayCutsceneWithFeature>();
        if (cutsceneWithFeature != null) Destroy(cutsceneWithFeature);

        if (!FeatureUnlockSystem.IsGameFeatureUnlocked("1b8b48b4-bb98-4555-9649-f2ba52c4ed12") ||
            !FeatureUnlockSystem.IsGameFeatureUsed("1b8b48b4-bb98-4555-9649-f2ba52c4ed12"))
        {
            cutsceneWithFeature = gameObject.AddComponent<PlayCutsceneWithFeature>();
            cutsceneWithFeature.featureTypeId = "1b8b48b4-bb98-4555-9649-f2ba52c4ed12";
            cutsceneWithFeature.playCutscene = PlayCutsceneWithFeature.cutsceneToPlay.PlayShowChest;
            cutsceneWithFeature.Init();
        }
        
        var corruption = gameObject.GetComponent<DestructibleCorruption>();
        if (corruption != null)
        {
            // Process runs on the corruption component, if present. DisableCorruption and Reset
            // call its Reset instead.
            corruption.Process();
        }
    }

    public void DisableCorruption()
    {
        //Remove corruption from chest and it's contents
        var corruption = gameObject.GetComponent<DestructibleCorruption>();
        if (corruption != null)
        {
            corruption.Reset();
        }
    }

    public void Dissolv()
    {
        // Starting above 1 gives the one-second hidden phase before shader values change; see
        // Update.
        _dissolvValue = 2.0f;
        _fadeValue = 1.0f;
    }

    public void ExploreDelayed()
    {
        // The same return to exploring as ChestOpen's direct path, run 0.5 s later through Invoke
        // when a celebration popup is up.
        GameController.gameStateManager.TryExplore();
        GameCutscenes.FadeFromCurrentColor(new Color(0, 0, 0, 0), GameCutscenes.FadeOutDuration);
    }

    public void SetCelebration(Seltalio.UI.UIPopupI input)
    {
        // Makes ChestOpen take the delayed ExploreDelayed path unless an existing popup's inactive
        // state overrides it.
        hasCelebration = true;
    }

    public void replaceMaterial(MeshRenderer DisMesh)
    {
        // Each renderer is swapped at most once per dissolve. A repeat call for the same
        // GameObject returns early.
        foreach (materialLinker materialList in linkList)
        {
            if (materialList.Owner == DisMesh.gameObject)
            {
                //We allready did this object
                return;
            }
        }

        Material OldMat = DisMesh.sharedMaterial;
        // The copy is built from DissolveMaterial and takes the old main texture. It also takes
        // the mask and second main texture when the old material has them set.
        Material NewMat = Object.Instantiate(DissolveMaterial);
        NewMat.SetTexture("_MainTex", OldMat.GetTexture("_MainTex"));
        if (OldMat.HasProperty("_Mask"))
        {
            Texture newMask = OldMat.GetTexture("_Mask");
            if (newMask != null)
            {
                NewMat.SetTexture("_Mask", newMask);
            }
        }
        if (OldMat.HasProperty("_MainTex2"))
        {
            Texture newMainTex2 = OldMat.GetTexture("_MainTex2");
            if (newMainTex2 != null)
            {
                NewMat.SetTexture("_MainTex2", newMainTex2);
            }
        }
        DisMesh.sharedMaterial = NewMat;

        // Recorded so Reset can restore OldMat and destroy NewMat.
        linkList.Add(new materialLinker());
        linkList[linkList.Count - 1].OldMat = OldMat;
        linkList[linkList.Count - 1].NewMat = NewMat;
        linkList[linkList.Count - 1].Owner = DisMesh.gameObject;
    }

    public void EnableVisualCue(bool enable = true)
    {
        // The panel is activated here only when enabling. When disabling, it is hidden after the
        // fade-out finishes.
        showUIPanel = enable;
        if (_visualCueUIPanel != null && enable) 
        {
            _visualCueUIPanel.gameObject.SetActive(enable);
        }

        if (_visualCueGo != null)
        {
            // A running tween is killed without completing, so an interrupted fade-out does not
            // reach its OnComplete and deactivate the cue.
            if (_visualCueTweener != null && _visualCueTweener.IsPlaying())
            {
                _visualCueTweener.Kill(false);
            }

            if (enable)
            {
                _visualCueGo.SetActive(true);
                UIPanel panel = _visualCueController.uiPanel;
                _visualCueTweener = DOTween.To((a) =>{panel.alpha = a;}, 0, 1, VISUAL_CUE_FADE_DURATION);
            }
            else
            {
                UIPanel panel = _visualCueController.uiPanel;
                // Fades out from the current alpha, so an interrupted fade-in fades back from
                // where it stopped. Both the cue and its panel are deactivated at the end.
                _visualCueTweener = DOTween.To((a) =>{panel.alpha = a;}, panel.alpha, 0, VISUAL_CUE_FADE_DURATION);
                _visualCueTweener.OnComplete(() =>
                {
                    _visualCueGo.SetActive(false);
                    _visualCueUIPanel.gameObject.SetActive(false);
                });
            }
        }
    }

    public void SpawnLootEffects(System.Action finishAction, List<Loot> lootItems)
    {
        // Each loot item spawns one pickup of its reward type at a random offset of up to ±0.5
        // horizontally and ±0.2 vertically. Any non-null list, even an empty one, sets the flag,
        // so ChestOpen skips its fallback pickup.
        if (lootItems != null)
        {
            // Prepare Effects
            for (int i = 0; i < lootItems.Count; i++)
                ItemPickup.SpawnPickups(lootItems[i].reward.rewardType, transform.position + new Vector3(Random.Range(-0.5f, 0.5f), Random.Range(-0.2f, 0.2f), Random.Range(-0.5f, 0.5f)), 1, 1f);

            hasSpawnedLootEffect = true;
        }
    }

    /// <summary>
    /// The current cue fade tween, killed before a new one starts.
    /// </summary>
    private Tweener _visualCueTweener;
}
