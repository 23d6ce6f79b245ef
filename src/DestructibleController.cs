/*
 * Drives one breakable scene object from intact through smashing and dissolving, and back to
 * intact. TriggerSound plays a sound for the object's type and arms destruction for when the
 * object is disabled. OnDisable then calls Destruct, which raises onSmashed, spawns pickups,
 * disables colliders and triggers, and starts the dissolve countdown. Update advances that
 * countdown until onDissolved fires, and Reset reverses these steps. Awake builds a visual cue
 * from a prefab, EnableVisualCue fades it in or out, and Update keeps it facing the camera.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Seltalio.Common.Extensions;
using Seltalio.data;
using DorteVan;
using UnityEngine;

public class DestructibleController : MonoBehaviour, ICorrupted, IVisualCue
{
    private const float VISUAL_CUE_FADE_DURATION = 0.5f;

    /// <summary>
    /// Dissolve progress: Dissolv moves it from Waiting to Dissolving, Update moves it to Dissolved
    /// once the countdown drops below zero, and Reset returns it to Waiting.
    /// </summary>
    private enum DissolveState
    {
        Waiting,
        Dissolving,
        Dissolved
    }

    [SerializeField]
    private Destructible _destructible;

    private bool _dissolved;

    private DissolveState _dissolveState;

    private LazyAnimationList _lzAnim;

    [SerializeField]
    private GameObject _visualCuePrefab;

    [SerializeField]
    private GameObject _visualCueRoot;

    /// <summary>
    /// Root object of the instantiated visual cue; EnableVisualCue and Reset show and hide it as a
    /// whole.
    /// </summary>
    private GameObject _tutorialHandUI;

    private UIPanel _tutorialPanel;

    private VisualCueController _visualCueController;

    public GameObject AnimationToReset;

    public List<Collider> Colliders = new List<Collider>();

    public GameObject ColliderToActivate;

    public bool ManualReset;

    public GameObject ObjectToDisableWhenTriggered;

    public List<MeshRenderer> DissolvRenderers = new List<MeshRenderer>();

    [SerializeField]
    private bool isCorrupted;

    [SerializeField]
    public bool setUpFromEditor;

    public ProximitySheen SheenEffectScript;

    public Trigger2HoldEffect Trigger2HoldEffect;

    public Trigger2 Trigger2ToReset;

    public Trigger2 TriggerToExecute;

    public List<GameObject> TriggersToDissable = new List<GameObject>();

    /// <summary>
    /// SpawnLootEffects sets this while onSmashed runs inside Destruct, and it tells Destruct
    /// whether item pickups were already spawned; Destruct then clears it.
    /// </summary>
    [NonSerialized]
    private bool hasSpawnedLootEffect;

    /// <summary>
    /// TriggerSound arms this and Destruct clears it; if it is still set when the object is
    /// disabled, OnDisable runs the destruction.
    /// </summary>
    private bool destructOnDissable;

    /// <summary>
    /// Dissolve countdown: Dissolv sets it to 3, values of 1 and above act as a delay, and values
    /// below 1 are written to the renderers' _DissolveValue.
    /// </summary>
    private float _dissolveValue = -2f;

    /// <summary>
    /// Last value passed to EnableVisualCue; Awake hides the cue unless it is set.
    /// </summary>
    private bool showUIPanel;

    private Tweener _visualCueTweener;

    /// <summary>
    /// Raised when the dissolve finishes, or directly from OnDisable when destruction happens while
    /// the object is disabled; with no subscribers, Destruct schedules the object's removal
    /// instead.
    /// </summary>
    public event Action onDissolved;

    public event Action onSmashed;

    public bool destructed { get; private set; }

    /// <summary>
    /// Looks up LazyAnimationList on AnimationToReset on first use and caches it; while none is
    /// found it returns null and retries on the next access.
    /// </summary>
    public LazyAnimationList lazyAnimation
	{
		get
		{
			if (_lzAnim == null && AnimationToReset != null)
			{
				_lzAnim = AnimationToReset.GetComponent<LazyAnimationList>();
			}
			return _lzAnim;
		}
	}

    public Destructible destructible
	{
		get
		{
			return _destructible;
		}
		set
		{
			_destructible = value;
		}
	}

    /// <summary>
    /// Applies the corrupted look through a DestructibleCorruption on the same object; without that
    /// component, isCorrupted is left unchanged.
    /// </summary>
    public void EnableCorruption()
	{
		DestructibleCorruption corruption = base.gameObject.GetComponent<DestructibleCorruption>();
		if (corruption != null)
		{
			corruption.Process();
			isCorrupted = true;
		}
	}

	/// <summary>
	/// Restores the uncorrupted look; like EnableCorruption, it does nothing when the object has no
	/// DestructibleCorruption.
	/// </summary>
	public void DisableCorruption()
	{
		DestructibleCorruption corruption = base.gameObject.GetComponent<DestructibleCorruption>();
		if (corruption != null)
		{
			corruption.Reset();
			isCorrupted = false;
		}
	}

	private void Awake()
	{
		// The cue is parented under _visualCueRoot with zero local offset and identity world
		// rotation; Update later turns it toward the camera.
		_visualCueController = UnityEngine.Object.Instantiate(_visualCuePrefab).GetComponent<VisualCueController>();
		_visualCueController.transform.parent = _visualCueRoot.transform;
		_visualCueController.transform.localPosition = Vector3.zero;
		_visualCueController.transform.rotation = Quaternion.Euler(Vector3.zero);
		_tutorialPanel = _visualCueController.uiPanel;
		_tutorialHandUI = _visualCueController.gameObject;
		if (_tutorialPanel != null)
		{
			_tutorialPanel.gameObject.SetActive(false);
		}
		// For objects set up in the editor, this wires the Destructible's back references and
		// picks the corruption look from its corruptionState.
		if (setUpFromEditor && _destructible != null)
		{
			_destructible.destructibleGo = base.gameObject;
			_destructible.destructibleController = this;
			_destructible.SetupDestructable();
			if (_destructible.corruptionState == Destructible.CorruptionState.CORRUPTED)
			{
				EnableCorruption();
			}
			else
			{
				DisableCorruption();
			}
		}
		// showUIPanel is true only if EnableVisualCue(true) ran earlier, so the cue normally
		// starts hidden.
		if (_tutorialHandUI != null && !showUIPanel)
		{
			_tutorialHandUI.SetActive(false);
		}
	}

    private void OnDisable()
    {
        // Update does not run on a disabled object, so the dissolve cannot complete; onDissolved
        // is raised here directly instead.
        if (destructOnDissable)
        {
            Destruct();
            if (this.onDissolved != null)
            {
                this.onDissolved.SafeInvoke();
            }
        }
    }

    /// <summary>
    /// Marks the object destroyed and runs all the side effects of smashing; Reset undoes them.
    /// </summary>
    public virtual void Destruct()
    {
        destructOnDissable = false;
        destructed = true;
        Hero.statManager[Stat.DESTRUCTABLES_DESTROYED]++;
        // Stops the hero's movement target from pointing at an object that is about to break.
        if (Hero.ingameModel.GetComponent<LiMov2>().RunningToObject == base.gameObject)
        {
            Hero.ingameModel.GetComponent<LiMov2>().RunningToObject = null;
        }
        // SpawnLootEffects listens to onLoot only while onSmashed handlers run, so only loot
        // granted during the smash spawns pickups.
        Hero.lootManager.onLoot += SpawnLootEffects;
        if (onSmashed != null)
        {
            onSmashed.SafeInvoke();
        }
        Hero.lootManager.onLoot -= SpawnLootEffects;
        // If no loot pickups were spawned, this falls back to one pickup with RewardType.None;
        // corpses never get one.
        if (!hasSpawnedLootEffect && _destructible.type != Destructible.DestructibleType.Corpse)
        {
            ItemPickup.SpawnPickups(RewardType.None, base.transform.position, 1, 1f, false);
        }
        hasSpawnedLootEffect = false;
        // Without an onDissolved listener nothing else removes the object, so a DestroyAfterTime
        // with lifetime 6 is attached.
        if (this.onDissolved == null)
        {
            base.gameObject.AddComponent<DestroyAfterTime>().lifetime = 6f;
        }
        Dissolv();
        EnableVisualCue(false);
        for (int i = 0; i < Colliders.Count; i++)
        {
            if (Colliders[i] != null)
            {
                Colliders[i].enabled = false;
            }
        }
        for (int j = 0; j < TriggersToDissable.Count; j++)
        {
            TriggersToDissable[j].SetActive(false);
        }
        if (SheenEffectScript != null)
        {
            SheenEffectScript.SetSheenActive(false);
        }
        if (ObjectToDisableWhenTriggered != null)
        {
            ObjectToDisableWhenTriggered.SetActive(false);
        }
    }

    /// <summary>
    /// Arms destruction for OnDisable and plays the destroy sound for the object's type; types not
    /// listed play nothing.
    /// </summary>
    public void TriggerSound()
    {
        destructOnDissable = true;
        if (_destructible.type == Destructible.DestructibleType.Urn)
        {
            Singleton<SoundManager>.GetInstance.PlaySoundEvent("Interactibles_UrnDestroyed", false, false, null);
        }
        else if (_destructible.type == Destructible.DestructibleType.Barrel)
        {
            Singleton<SoundManager>.GetInstance.PlaySoundEvent("Interactibles_BarrelDestroyed", false, false, null);
        }
        else if (_destructible.type == Destructible.DestructibleType.Crate)
        {
            Singleton<SoundManager>.GetInstance.PlaySoundEvent("Interactibles_CrateDestroyed", false, false, null);
        }
        else if (_destructible.type == Destructible.DestructibleType.Corpse)
        {
            Singleton<SoundManager>.GetInstance.PlaySoundEvent("Interactibles_CorpseTriggered", false, false, null);
        }
        else if (_destructible.type == Destructible.DestructibleType.Healer)
        {
            Singleton<SoundManager>.GetInstance.PlaySoundEvent("Interactibles_HealthUrnDestroyed", false, false, null);
        }
        if (ObjectToDisableWhenTriggered != null)
        {
            ObjectToDisableWhenTriggered.SetActive(false);
        }
    }

    private void Update()
    {
        // Inspector toggle: setting ManualReset runs Reset once and clears itself.
        if (ManualReset)
        {
            ManualReset = false;
            Reset();
        }
        if (_dissolveState == DissolveState.Dissolving)
        {
            // Example: Dissolv sets 3, which falls by 1 per second without touching the materials,
            // so the visible dissolve starts after about 2 seconds; from 1 it falls by 0.3 per
            // second and takes about 3.3 seconds more to pass 0.
            if (_dissolveValue < 1f)
            {
                for (int i = 0; i < DissolvRenderers.Count; i++)
                {
                    if (DissolvRenderers[i] != null)
                    {
                        // Renderer.material gives each renderer its own material instance, so
                        // other objects sharing the material are unaffected.
                        DissolvRenderers[i].material.SetFloat("_DissolveValue", _dissolveValue);
                    }
                }
                _dissolveValue -= Time.deltaTime * 0.3f;
            }
            else
            {
                _dissolveValue -= Time.deltaTime;
            }
            if (_dissolveValue < 0f)
            {
                // Parking the value at -1 stops the countdown, so onDissolved is raised once per
                // Dissolv.
                _dissolveValue = -1f;
                _dissolveState = DissolveState.Dissolved;
                this.onDissolved.SafeInvoke();
            }
        }
        if (_tutorialHandUI != null && _tutorialHandUI.activeSelf)
        {
            // Zeroing the quaternion's x and z keeps only its turn about the vertical axis, so the
            // cue faces the camera without tilting.
            Quaternion rotation = Quaternion.LookRotation(-GameCamera.camera.transform.forward);
            rotation.x = 0f;
            rotation.z = 0f;
            _tutorialHandUI.transform.rotation = rotation;
            // The panel fades toward 1 in Explore and toward 0 in any other state, at 2 per
            // second, so a full fade takes 0.5 seconds.
            _tutorialPanel.alpha = Mathf.MoveTowards(_tutorialPanel.alpha, (GameController.gameStateManager.currentState == GameState.Explore) ? 1 : 0, Time.deltaTime * 2f);
        }
    }

    /// <summary>
    /// Returns the object to its intact state; ColliderToActivate, Trigger2ToReset and
    /// TriggerToExecute must be assigned.
    /// </summary>
    public virtual void Reset()
    {
        for (int i = 0; i < Colliders.Count; i++)
        {
            if (Colliders[i] != null)
            {
                Colliders[i].gameObject.SetActive(true);
            }
        }
        Debug.Log("Reset destructible");
        if (_tutorialHandUI != null)
        {
            DOTween.Kill(_tutorialHandUI);
            _visualCueController.visualCueWidget.alpha = 1f;
            _tutorialHandUI.SetActive(false);
        }
        base.gameObject.SetActive(true);
        destructed = false;
        // Setting time to 0, then playing and stopping, leaves the animation posed on its first
        // frame.
        if (lazyAnimation != null)
        {
            lazyAnimation["Take 001"].time = 0f;
            lazyAnimation.Play("Take 001");
            lazyAnimation.Stop("Take 001");
        }
        ColliderToActivate.SetActive(true);
        if (Trigger2HoldEffect != null)
        {
            Trigger2HoldEffect.Reset();
        }
        Trigger2ToReset.TriggerButtonStateValue = Trigger2.TriggerButtonState.UP;
        TriggerToExecute.ExecuteTrigger();
        // Releases the player from Cinematic status to Idle; other statuses are left alone.
        if (PlayerStatus.GetInstance().Status == StatusEnum.Cinematic)
        {
            PlayerStatus.GetInstance().Status = StatusEnum.Idle;
        }
        _dissolveState = DissolveState.Waiting;
        // 1 matches the start of the range the countdown writes, so the renderers return to their
        // look before the dissolve.
        for (int j = 0; j < DissolvRenderers.Count; j++)
        {
            DissolvRenderers[j].material.SetFloat("_DissolveValue", 1f);
        }
        for (int k = 0; k < Colliders.Count; k++)
        {
            if (Colliders[k] != null)
            {
                Colliders[k].enabled = true;
            }
        }
        for (int l = 0; l < TriggersToDissable.Count; l++)
        {
            TriggersToDissable[l].SetActive(true);
        }
        if (SheenEffectScript != null)
        {
            SheenEffectScript.SetSheenActive(true);
        }
        // Corruption visuals are removed here and are not reapplied.
        DestructibleCorruption corruption = base.gameObject.GetComponent<DestructibleCorruption>();
        if (corruption != null)
        {
            corruption.Reset();
        }
        if (ObjectToDisableWhenTriggered != null)
        {
            ObjectToDisableWhenTriggered.SetActive(true);
        }
    }

    public void Dissolv()
    {
        _dissolveValue = 3f;
        _dissolveState = DissolveState.Dissolving;
    }

    /// <summary>
    /// Records the request and kills any running fade so two fades never drive the alpha at once,
    /// then fades the cue widget in or out over 0.5 seconds.
    /// </summary>
    public void EnableVisualCue(bool enable)
    {
        showUIPanel = enable;
        if (_tutorialPanel != null && enable)
        {
            // The panel is only shown here; hiding it waits until the fade-out finishes.
            _tutorialPanel.gameObject.SetActive(enable);
        }
        if (!(_tutorialHandUI != null))
        {
            return;
        }
        if (_visualCueTweener != null && _visualCueTweener.IsPlaying())
        {
            _visualCueTweener.Kill();
        }
        if (enable)
        {
            _tutorialHandUI.SetActive(true);
            if (!MobileDeviceManager.CurrentSettings.useImageEffects)
            {
                // Without image effects, the whole hierarchy under the cue's parent is moved to
                // layer 0.
                _tutorialHandUI.transform.parent.gameObject.SetLayerRecursively(0);
            }
            UIWidget visualCueWidget = _visualCueController.visualCueWidget;
            _visualCueTweener = DOTween.To(delegate(float alpha)
            {
                visualCueWidget.alpha = alpha;
            }, 0f, 1f, 0.5f);
        }
        else
        {
            UIWidget visualCueWidget = _visualCueController.visualCueWidget;
            // The fade starts from the current alpha, so interrupting a fade-in does not first
            // jump to full opacity; the cue and panel are hidden only when it completes.
            _visualCueTweener = DOTween.To(delegate(float alpha)
            {
                visualCueWidget.alpha = alpha;
            }, visualCueWidget.alpha, 0f, 0.5f).OnComplete(delegate
            {
                _tutorialHandUI.SetActive(false);
                if (_tutorialPanel != null)
                {
                    _tutorialPanel.gameObject.SetActive(false);
                }
            });
        }
    }

    /// <summary>
    /// Handler for Hero.lootManager.onLoot that Destruct subscribes only while onSmashed runs; it
    /// spawns one pickup per loot item at this object.
    /// </summary>
    public void SpawnLootEffects(Action finishAction, List<Loot> lootItems)
    {
        if (lootItems != null && _destructible.type != Destructible.DestructibleType.Corpse)
        {
            for (int i = 0; i < lootItems.Count; i++)
            {
                ItemPickup.SpawnPickups(lootItems[i].reward.rewardType, base.transform.position, 1, 1f, true);
            }
            // Set even for an empty list, which also suppresses Destruct's fallback pickup.
            hasSpawnedLootEffect = true;
        }
    }
}
