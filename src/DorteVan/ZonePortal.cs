/*
 * Shows or hides a portal to another zone depending on whether a game feature is unlocked. It
 * fades a _Visibility shader value on per-renderer material copies and switches linked objects on
 * or off. Start picks the id to watch, taken either from the zone field or from featureId and
 * remapped by the current scene type into replacedFeatureId. It then subscribes to
 * FeatureUnlockSystem's unlock and lock events and sets the initial state with no fade. Later
 * matching events fade the portal in or out over about four seconds. Opening may also play a
 * camera motion and a gatekeeper cutscene at the nearest active enemy spawn. OnDestroy
 * unsubscribes and destroys the material copies.
 */
using Cinematics;
using Seltalio.data;
using System.Collections;
using UnityEngine;
using UnityEngine.Serialization;

namespace DorteVan
{
    public class ZonePortal : MonoBehaviour
    {
        /// <summary>
        /// Chooses in Start whether the watched id comes from the zone field (ZONE_ID) or from the
        /// featureId string (FEATURE_ID).
        /// </summary>
        public enum FlagType
        {
            ZONE_ID,
            FEATURE_ID
        }
        /// <summary>
        /// Optional; played on opening only when set, active in the hierarchy, the player is not in
        /// Cinematic status and the destination is neither sanctum.
        /// </summary>
        public CutsceneObject cameraMotion;
        /// <summary>
        /// Each renderer gets its own material copy in Start, and the fades write to those copies.
        /// </summary>
        public MeshRenderer[] meshRenderers;
        /// <summary>
        /// Set active exactly when the portal is open, in Start and on each matching lock or
        /// unlock.
        /// </summary>
        public GameObject[] gameObjects;
        public FlagType listernerType;
        [FormerlySerializedAs("zone")]
        public Zone.ZoneId zone;
        /// <summary>
        /// Optional object that is active only while the portal is open.
        /// </summary>
        public GameObject zoneTriggerObject;
        /// <summary>
        /// When true, Start opens the portal whatever the unlock state.
        /// </summary>
        public bool overrideTurnOff;
        /// <summary>
        /// Read only with FEATURE_ID; when empty, Start subscribes to no events and the portal
        /// stays closed unless overrideTurnOff is set.
        /// </summary>
        public string featureId = string.Empty;

        /// <summary>
        /// The id compared against unlock and lock events; it stays null when ReplaceZone has no
        /// entry for this zone.
        /// </summary>
        public string replacedFeatureId { get; private set; }

        /// <summary>
        /// Seconds left before PlayCutscene is tried again; any negative value means no retry is
        /// pending.
        /// </summary>
        private float playDelayed = -1f;
        /// <summary>
        /// Current open state; checked so that repeated unlock or lock events do nothing.
        /// </summary>
        private bool _open;
        /// <summary>
        /// Per-renderer material copies, indexed like meshRenderers; null after OnDestroy.
        /// </summary>
        private Material[] materials;

        void Start()
        {
            // Reading material gives each renderer its own instance, so changing _Visibility
            // leaves other objects that use the asset untouched. The copies are kept for
            // SetMaterialProperties and for OnDestroy to destroy.
            materials = new Material[meshRenderers.Length];
            for (int i = 0; i < meshRenderers.Length; i++)
            {
                materials[i] = meshRenderers[i].material;
                meshRenderers[i].material = materials[i];
            }

            switch (listernerType)
            {
                case FlagType.FEATURE_ID:
                    {
                        if (featureId != string.Empty)
                        {
                            // Takes the text between the first and second '|': "a|b|c" gives "b".
                            // With no '|', items[1] is out of range and throws.
                            string[] items = featureId.Split('|');
                            ReplaceFeature(items[1]);

                            FeatureUnlockSystem.onFeatureUnlock += UnlockFeature;
                            FeatureUnlockSystem.onFeatureLock += LockFeature;
                            // The initial state comes straight from the current unlock status,
                            // with no fade.
                            _open = FeatureUnlockSystem.IsGameFeatureUnlocked(replacedFeatureId);
                        }
                    }
                    break;

                case FlagType.ZONE_ID:
                    {
                        // Derives replacedFeatureId from the zone and the scene type before the
                        // status is read.
                        ReplaceZone();


                        FeatureUnlockSystem.onFeatureUnlock += UnlockFeature;
                        FeatureUnlockSystem.onFeatureLock += LockFeature;
                        _open = FeatureUnlockSystem.IsGameFeatureUnlocked(replacedFeatureId);
                    }
                    break;
            }

            if (overrideTurnOff)
            {
                // overrideTurnOff is true here, so this always opens the portal.
                _open = overrideTurnOff;
            }

            if (_open)
            {
                // Snaps visibility fully on or off; only later changes fade.
                SetMaterialProperties(1.0f);
                if (zoneTriggerObject != null)
                {
                    zoneTriggerObject.SetActive(true);
                }
            }
            else
            {
                SetMaterialProperties(0.0f);
                if (zoneTriggerObject != null)
                {
                    zoneTriggerObject.SetActive(false);
                }
            }

            // enable/disable game objects
            for (int i = 0; i < gameObjects.Length; i++)
            {
                gameObjects[i].SetActive(_open);
            }
        }

        void Update()
        {
            // Counts down a pending retry. When the time left would reach zero this frame,
            // PlayCutscene runs once and the timer is cleared. A retry that again finds no spawn
            // does not reschedule, because playDelayed is still positive during that call. For
            // example, 3 s at 60 fps retries after about 180 frames.
            if (playDelayed > 0f)
            {
                if (playDelayed - Time.deltaTime <= 0f)
                {
                    PlayCutscene();
                    playDelayed = -1f;
                }
                else
                {
                    playDelayed -= Time.deltaTime;
                }
            }
        }

        void OnDestroy()
        {
            // Removing the handlers stops the static events from calling into a destroyed
            // component; removing a handler that was never added has no effect.
            FeatureUnlockSystem.onFeatureUnlock -= UnlockFeature;
            FeatureUnlockSystem.onFeatureLock -= LockFeature;

            // The material copies made in Start are not freed with the object, so they are
            // destroyed here; materials is null if Start never ran.
            if (materials != null)
            {
                for (int i = 0; i < materials.Length; i++)
                {
                    Destroy(materials[i]);
                }
            }
            materials = null;
        }

        void UnlockFeature(string unlockedFeatureId)
        {
            // Acts only on the watched id and only while closed, so a repeated unlock event is
            // ignored.
            if (unlockedFeatureId == replacedFeatureId && !_open)
            {
                _open = true;
                StartCoroutine(FadePortalVisibility());
                // As in Start, zoneTriggerObject may be unset.
                if (zoneTriggerObject != null)
                {
                    zoneTriggerObject.SetActive(true);
                }

                // The camera motion is skipped during cinematics and for portals that lead to
                // either sanctum.
                if (PlayerStatus.GetInstance().Status != StatusEnum.Cinematic && cameraMotion != null && zone != Zone.ZoneId.InnerSanctum && zone != Zone.ZoneId.OuterSanctum)
                {
                    if (cameraMotion.gameObject.activeInHierarchy)
                    {
                        cameraMotion.Play();
                    }
                }

                // enable/disable game objects
                for (int i = 0; i < gameObjects.Length; i++)
                {
                    gameObjects[i].SetActive(_open);
                }

                // Runs after the linked objects are enabled, and may schedule one retry if no
                // spawn is near.
                PlayCutscene();
            }
        }

        void LockFeature(string lockedFeatureId)
        {
            // Counterpart of UnlockFeature for closing; there is no camera motion or cutscene.
            if (lockedFeatureId == replacedFeatureId && _open)
            {
                _open = false;
                // Starts at full visibility and reaches zero after about four seconds.
                StartCoroutine(FadeOutPortalVisibility());
                if (zoneTriggerObject != null)
                {
                    zoneTriggerObject.SetActive(false);
                }
                // enable/disable game objects
                for (int i = 0; i < gameObjects.Length; i++)
                {
                    gameObjects[i].SetActive(_open);
                }
            }
        }

        /// <summary>
        /// Opens the portal for a matching zone id instead of a feature id, with the same steps as
        /// UnlockFeature.
        /// </summary>
        void Unlock(Zone.ZoneId zoneId)
        {
            if (!_open && zoneId == zone)
            {
                _open = true;
                StartCoroutine(FadePortalVisibility());
                zoneTriggerObject.SetActive(true);

                if (PlayerStatus.GetInstance().Status != StatusEnum.Cinematic && cameraMotion != null && zoneId  != Zone.ZoneId.InnerSanctum && zoneId != Zone.ZoneId.OuterSanctum)
                {
                    if (cameraMotion.gameObject.activeInHierarchy)
                    {
                        cameraMotion.Play();
                    }
                }

                // enable/disable game objects
                for (int i = 0; i < gameObjects.Length; i++)
                {
                    gameObjects[i].SetActive(_open);
                }

                PlayCutscene();
            }
        }

        /// <summary>
        /// Finds the nearest active child of the object named ENEMY_SPAWNS_ROOT within range and
        /// plays this zone's gatekeeper cutscene there. If that object is missing, nothing happens.
        /// If it exists but no child is in range, a retry three seconds later is scheduled unless
        /// one is already pending.
        /// </summary>
        private void PlayCutscene()
        {
            Transform spawn = null;
            // Squared-distance limit: a spawn 9 units away (81) qualifies and one 10 units away
            // (100) does not, so the reach is about 9.5 units.
            float closestSpawn = 90f;
            // Locate active spawn points
            GameObject root = GameObject.Find("ENEMY_SPAWNS_ROOT");
            if (root != null)
            {
                for (int i = 0; i < root.transform.childCount; i++)
                {
                    Transform t = root.transform.GetChild(i);
                    // Inactive spawn points are skipped.
                    if (t.gameObject.activeInHierarchy)
                    {
                        float distance = Vector3.SqrMagnitude(t.position - transform.position);
                        if (distance < closestSpawn)
                        {
                            closestSpawn = distance;
                            spawn = t;
                        }
                    }
                }
                if (spawn != null)
                {
                    // Only Mountain1, Forest1 and Swamp1 have a cutscene; for other zones a found
                    // spawn leads to nothing.
                    if (zone == Zone.ZoneId.Mountain1)
                    {
                        GameCutscenes.PlayGateKeeperMountain(spawn.gameObject, this.gameObject);
                    }
                    else if (zone == Zone.ZoneId.Forest1)
                    {
                        GameCutscenes.PlayGateKeeperForest(spawn.gameObject, this.gameObject);
                    }
                    else if (zone == Zone.ZoneId.Swamp1)
                    {
                        GameCutscenes.PlayGateKeeperSwamp(spawn.gameObject, this.gameObject);
                    }
                }
                else
                {
                    // Keeps a countdown that is already running instead of restarting it.
                    if (playDelayed < 0f)
                    {
                        playDelayed = 3f;
                    }
                }
            }

        }

        /// <summary>
        /// Fades in from zero. Each frame adds a quarter of the frame time, so full visibility
        /// takes about four seconds, e.g. about 240 frames at 60 fps.
        /// </summary>
        private IEnumerator FadePortalVisibility()
        {
            float time = 0;
            while (time < 1.0)
            {
                // The last step may pass 1; SetMaterialProperties clamps it.
                time += Time.deltaTime * 0.25f;
                SetMaterialProperties(time);
                yield return null;
            }
            yield break;
        }

        private IEnumerator FadeOutPortalVisibility()
        {
            float time = 0;
            while (time < 1.0)
            {
                time += Time.deltaTime * 0.25f;
                // On the last step 1 - time may drop below 0; the clamp holds it at 0.
                SetMaterialProperties(1.0f - time);
                yield return null;
            }
            yield break;
        }

        /// <summary>
        /// Writes one _Visibility value to every per-renderer copy, so Start must have filled
        /// materials first.
        /// </summary>
        private void SetMaterialProperties(float value)
        {
            // Clamps out-of-range values from the fades, e.g. 1.03 becomes 1.
            value = Mathf.Clamp01(value);
            for (int i = 0; i < materials.Length; i++)
            {
                materials[i].SetFloat("_Visibility", value);
            }
        }

        // Debug method
        [ContextMenu("Open")]
        void DebugOpen()
        {
        }

        /// <summary>
        /// Sets replacedFeatureId from a table keyed on the current zone type and this portal's
        /// destination zone. Pairs that are not in the table leave it unchanged.
        /// </summary>
        private void ReplaceZone()
        {
            // OUTER_SANCTUM is the default, and it is also used when the scene name matches no
            // zone, after an error is logged.
            ZoneType type = ZoneType.OUTER_SANCTUM;
            // SceneLoader's current scene is used when set; otherwise the active Unity scene's
            // name is matched against each zone's internal name.
            if (SceneLoader.currentScene != null)
            {
                type = SceneLoader.currentScene.type;
            }
            else
            {
                string sceneName = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
                if (sceneName == Zone.GetZoneInternalName(Zone.ZoneId.OuterSanctum))
                {
                    type = ZoneType.OUTER_SANCTUM;
                }
                else if (sceneName == Zone.GetZoneInternalName(Zone.ZoneId.InnerSanctum))
                {
                    type = ZoneType.INNER_SANCTUM;
                }
                else if (sceneName == Zone.GetZoneInternalName(Zone.ZoneId.Forest1))
                {
                    type = ZoneType.FOREST;
                }
                else if (sceneName == Zone.GetZoneInternalName(Zone.ZoneId.Mountain1))
                {
                    type = ZoneType.MOUNTAIN_ZONE;
                }
                else if (sceneName == Zone.GetZoneInternalName(Zone.ZoneId.Swamp1))
                {
                    type = ZoneType.SWAMP;
                }
                else
                {
                    Debug.LogError("Unable to find matching scene for potal.", this.gameObject);
                }
            }

            // Each zone type maps only the destinations listed; FOREST, for instance, maps only
            // Mountain1 and OuterSanctum.
            if (type == ZoneType.OUTER_SANCTUM)
            {
                if (this.zone == Zone.ZoneId.Mountain1)
                {
                    this.replacedFeatureId = "2d0a1065-26cf-4667-a631-03aa6e5fe653";
                }
                else if (this.zone == Zone.ZoneId.Forest1)
                {
                    this.replacedFeatureId = "6b20ec3f-2307-4ff1-94f1-50089936b7c4";
                }
                else if (this.zone == Zone.ZoneId.Swamp1)
                {
                    this.replacedFeatureId = "0279d08b-5dca-49ed-ae8a-dada0fe4a2dc";
                }
                else if (this.zone == Zone.ZoneId.InnerSanctum)
                {
                    this.replacedFeatureId = "87fed2ec-2aba-4453-ab58-fc16c379b1fb";
                }
            }
            else if (type == ZoneType.FOREST)
            {
                if (this.zone == Zone.ZoneId.Mountain1)
                {
                    this.replacedFeatureId = "86bee385-7cbe-4c5f-be73-2595be014569";
                }
                else if (this.zone == Zone.ZoneId.OuterSanctum)
                {
                    this.replacedFeatureId = "338fda66-c654-46eb-aed4-8ba0e3908dcc";
                }
            }
            else if (type == ZoneType.MOUNTAIN_ZONE)
            {
                if (this.zone == Zone.ZoneId.OuterSanctum)
                {
                    this.replacedFeatureId = "c4e60531-555e-45cb-99c5-90b1c2deea4a";
                }
                else if (this.zone == Zone.ZoneId.Forest1)
                {
                    this.replacedFeatureId = "bb5b8f5c-b634-43fc-a484-e2c313c640ac";
                }
                else if (this.zone == Zone.ZoneId.Swamp1)
                {
                    this.replacedFeatureId = "e847b08c-7d57-424b-9a96-0b7ec00f7051";
                }
            }
            else if (type == ZoneType.SWAMP)
            {
                if (this.zone == Zone.ZoneId.OuterSanctum)
                {
                    this.replacedFeatureId = "f29b6b8c-09bf-4c09-87a9-d9ede04f3bc9";
                }
                else if (this.zone == Zone.ZoneId.Mountain1)
                {
                    this.replacedFeatureId = "a1ffa0bc-287a-4a58-a56e-433b0f913a8a";
                }
            }
            else if (type == ZoneType.INNER_SANCTUM)
            {
                if (this.zone == Zone.ZoneId.OuterSanctum)
                {
                    this.replacedFeatureId = "fe15a339-aa93-418c-9454-83fce2845c25";
                }
            }

        }

        /// <summary>
        /// Remaps the name taken from featureId according to the current zone type. The field first
        /// takes the name itself, so a name with no entry for that zone type passes through
        /// unchanged. The same input maps to different results in different zone types.
        /// </summary>
        private void ReplaceFeature(string featureName)
        {
            this.replacedFeatureId = featureName;

            if (SceneLoader.currentScene.type == ZoneType.OUTER_SANCTUM)
            {
                if (featureName == "10ff37bb-28f8-4c0e-b4ef-4670b12d033e")
                {
                    this.replacedFeatureId = "2d0a1065-26cf-4667-a631-03aa6e5fe653";
                }
                else if (featureName == "76675328-3cec-4b53-94df-8e53ea7e1145")
                {
                    this.replacedFeatureId = "6b20ec3f-2307-4ff1-94f1-50089936b7c4";
                }
                else if (featureName == "b0a0d0ee-a240-4f02-9bc8-ee56b72797ff")
                {
                    this.replacedFeatureId = "0279d08b-5dca-49ed-ae8a-dada0fe4a2dc";
                }
                else if (featureName == "49921ffa-88ea-45a5-b8e0-80054f568f11")
                {
                    this.replacedFeatureId = "87fed2ec-2aba-4453-ab58-fc16c379b1fb";
                }
            }
            else if (SceneLoader.currentScene.type == ZoneType.FOREST)
            {
                if (featureName == "10ff37bb-28f8-4c0e-b4ef-4670b12d033e")
                {
                    this.replacedFeatureId = "86bee385-7cbe-4c5f-be73-2595be014569";
                }
                else if (featureName == "0b4d8945-a36c-4d33-8eb1-237fe8e7e62e")
                {
                    this.replacedFeatureId = "338fda66-c654-46eb-aed4-8ba0e3908dcc";
                }
            }
            else if (SceneLoader.currentScene.type == ZoneType.MOUNTAIN_ZONE)
            {
                if (featureName == "0b4d8945-a36c-4d33-8eb1-237fe8e7e62e")
                {
                    this.replacedFeatureId = "c4e60531-555e-45cb-99c5-90b1c2deea4a";
                }
                else if (featureName == "76675328-3cec-4b53-94df-8e53ea7e1145")
                {
                    this.replacedFeatureId = "bb5b8f5c-b634-43fc-a484-e2c313c640ac";
                }
            }
            else if (SceneLoader.currentScene.type == ZoneType.SWAMP)
            {
                if (featureName == "0b4d8945-a36c-4d33-8eb1-237fe8e7e62e")
                {
                    this.replacedFeatureId = "f29b6b8c-09bf-4c09-87a9-d9ede04f3bc9";
                }
                else if (featureName == "10ff37bb-28f8-4c0e-b4ef-4670b12d033e")
                {
                    this.replacedFeatureId = "a1ffa0bc-287a-4a58-a56e-433b0f913a8a";
                }
            }
            else if (SceneLoader.currentScene.type == ZoneType.INNER_SANCTUM)
            {
                if (featureName == "0b4d8945-a36c-4d33-8eb1-237fe8e7e62e")
                {
                    this.replacedFeatureId = "fe15a339-aa93-418c-9454-83fce2845c25";
                }
            }
        }
    }
}
