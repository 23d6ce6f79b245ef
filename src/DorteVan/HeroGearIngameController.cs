/*
 * Keeps the in-game hero's equipped gear on its rig. When the base class reports a sword, helmet
 * or armour change, the overrides parent the gear's shared model to an anchor or bone and then
 * raise the model-changed event. Armour arrives in stages: the mesh loads by tier, then its shadow
 * mesh and its material load by level index, each in its own callback. The armour object sits in a
 * static field, so all instances share and replace the same one. The sword moves between a hand
 * and a back anchor through SetSwordPositionHand and CheckSword, and LateUpdate can blend it
 * toward the target anchor before reparenting it.
 */
using System;
using UnityEngine;
using Seltalio.Common.Extensions;

namespace DorteVan
{
    public class HeroGearIngameController : HeroGearController
    {
        [NonSerialized]
        public bool swordIsInHands = true;

        [SerializeField]
        private Transform _swordAnchorBack;

        [SerializeField]
        private Transform _swordAnchorHand;

        [SerializeField]
        private GameObject _wings;

        [SerializeField]
        private GameObject _wrathEffects;

        /// <summary>
        /// Static, so every instance reads and replaces the same armour object, including
        /// UpdateArmorCallback. A newly loaded, different mesh destroys the old one first.
        /// </summary>
        public static GameObject currentArmor;
        public GameObjectLinkList childObj = new GameObjectLinkList();

        private GameObject _helmet;
        private GameObject _sword;

        private bool _renderersShown = true;

        private Vector3 position;
        private Quaternion rotation;

        private int counter;

        private Animation anim;

        /// <summary>
        /// Found by name in LateUpdate. The lookup repeats each frame until it returns a bone.
        /// </summary>
        private Transform swordHandBone;

        private bool isUpdatingArmor;
        private GameObject shadow;

        /// <summary>
        /// Both tiers start at -1, so the first armour update with a level of 1 or more counts as a
        /// tier change. A level of 0 gives FloorToInt(-1 / 3.0) = -1 and does not.
        /// </summary>
        private int _currentArmorTierIndex = -1;
        private int _previousArmorTierIndex = -1;


        private Vector3 offset = Vector3.zero;

        private float transferDuration = 10f;

        private const float transferTime = 0.1f;

        void Start()
        {
            // The anchors are swapped only when both are assigned and both names point the wrong
            // way. One mismatched name leaves them as assigned.
            if (_swordAnchorBack != null && _swordAnchorHand != null)
            {
                //HACK:: THis is a quick fix for a broken jewel animation that does not use the correct hand.
                if (_swordAnchorBack.name.ToLower().Contains("hand") && _swordAnchorHand.name.ToLower().Contains("back"))
                {
                    Transform temp = _swordAnchorBack;
                    _swordAnchorBack = _swordAnchorHand;
                    _swordAnchorHand = temp;
                }

            }
        }

        private void LateUpdate()
        {
            if (swordHandBone == null)
            {
                swordHandBone = childObj.GetGameObject("Angel_rt_index_a_jnt", this.transform);
            }

            // During the blend, t is transferDuration / transferTime. At 0.05 s into the 0.1 s
            // transfer, the sword sits halfway between its stored start pose and the anchor. Lerp
            // clamps t at 1.
            if (transferDuration < 0.1f)
            {
                Vector3 worldPos = this._swordAnchor.transform.position;
                //HACK:: THis is a quick fix for a broken jewel animation that does not use the correct hand.
                if (swordHandBone != null && _swordAnchor == _swordAnchorBack)
                {
                    // This compares squared distance, so 0.015 means the hand bone must be more
                    // than about 0.12 units from the back anchor before the sword targets the bone
                    // instead.
                    if ((swordHandBone.transform.position - _swordAnchorBack.transform.position).sqrMagnitude > 0.015f)
                    {
                        worldPos = swordHandBone.transform.position;
                    }
                }

                transferDuration += Time.deltaTime;
                _sword.transform.position = Vector3.Lerp(position, worldPos + _sword.transform.rotation * offset, transferDuration / transferTime);
                _sword.transform.rotation = Quaternion.Lerp(rotation, _swordAnchor.transform.rotation, transferDuration / transferTime);

                // When the blend finishes, the sword is parented to the anchor. Because
                // transferDuration only grows from here, later frames skip the blend and the sword
                // simply follows the anchor.
                if (transferDuration >= transferTime)
                {
                    _sword.transform.parent = _swordAnchor;
                    _sword.transform.Reset();

                    GearController swordController = _sword.GetComponent<GearController>();

                    if (swordController != null)
                    {
                        swordController.OffsetToPivot();
                    }
                }
            }
        }

        void Update()
        {
        }

        #region Overridden methods.

        protected override void UpdateArmor()
        {
            // Guards against overlapping loads. A call made while an earlier load is pending
            // returns without effect, and both load callbacks clear the flag.
            if (this.isUpdatingArmor)
            {
                return;
            }

            this.isUpdatingArmor = true;

            int levelIndex = Seltalio.data.Hero.armor.level - 1;
            this._previousArmorTierIndex = this._currentArmorTierIndex;
            // Three armour levels share one mesh tier. Level 7 gives levelIndex 6 and tier
            // FloorToInt(6 / 3.0) = 2, while levels 1 to 3 all give tier 0.
            this._currentArmorTierIndex = Mathf.FloorToInt(levelIndex / 3.0f); // 3 is the number of different models.

            Seltalio.UI.GearAssets.LoadAsyncMesh(
                this._currentArmorTierIndex,
                HeroGearIngameController.currentArmor,
                Seltalio.data.GearType.Armor,
                Seltalio.UI.GearAssets.Placement.Ingame,
                delegate(UnityEngine.Object newMesh)
                {
                    // When the loader hands back the object already in use, the mesh setup is
                    // skipped, but the material is still requested below.
                    if (HeroGearIngameController.currentArmor != newMesh as GameObject)
                    {
                        if (HeroGearIngameController.currentArmor != null)
                        {
                            Destroy(HeroGearIngameController.currentArmor);
                        }

                        GameObject armour = newMesh as GameObject;
                        HeroGearIngameController.currentArmor = armour;
                        // The armour goes to the origin under HeroFBX, and its renderer takes the
                        // spine joint as root bone and the named probe point as light probe
                        // anchor.
                        armour.transform.parent = childObj.GetGameObject("HeroFBX", this.gameObject.transform);
                        armour.transform.localScale = Vector3.one;
                        armour.transform.localPosition = Vector3.zero;
                        armour.transform.localRotation = Quaternion.identity;
                        armour.layer = LayerMask.NameToLayer("Player");
                        SkinnedMeshRenderer armorSmr = armour.GetComponent<SkinnedMeshRenderer>();

                        if (armorSmr != null)
                        {
                            armorSmr.rootBone = childObj.GetGameObject("Angel_spine_low_jnt", this.gameObject.transform);
                            armorSmr.probeAnchor = childObj.GetGameObject("LigthProbeAnchorPoint", this.gameObject.transform);
                            armorSmr.updateWhenOffscreen = true;
                        }

                        BoneList boneList = armour.GetComponent<BoneList>();

                        if (boneList != null)
                        {
                            boneList.LinkUpBones(1);
                        }

                        int materialIndex = levelIndex % Seltalio.UI.GearAssets.Count(Seltalio.data.GearType.Armor, Seltalio.UI.GearAssets.Placement.Ingame);

                        // The shadow is requested only for a new armour mesh and is parented under
                        // it. Destroying that armour therefore also destroys its shadow.
                        Seltalio.UI.GearAssets.LoadAsyncShadowMesh(
                            levelIndex,
                            this.shadow,
                            Seltalio.data.GearType.Armor,
                            Seltalio.UI.GearAssets.Placement.Ingame,
                            delegate(UnityEngine.Object loaded)
                            {
                                if (this.shadow != loaded as GameObject)
                                {
                                    this.shadow = loaded as GameObject;
                                    this.shadow.transform.parent = armour.transform;
                                    this.shadow.transform.localScale = new Vector3(7.28f, 7.28f, 7.28f);
                                    this.shadow.transform.localPosition = Vector3.zero;
                                    this.shadow.transform.localRotation = Quaternion.identity;
                                    this.shadow.layer = LayerMask.NameToLayer("ShadowKastor");
                                    SkinnedMeshRenderer shadowSmr = this.shadow.GetComponent<SkinnedMeshRenderer>();

                                    if (shadowSmr != null)
                                    {
                                        shadowSmr.rootBone = childObj.GetGameObject("Angel_spine_low_jnt", this.gameObject.transform);
                                        shadowSmr.updateWhenOffscreen = true;
                                        shadowSmr.reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;
                                        shadowSmr.useLightProbes = false;
                                        Material shadowMaterial = new Material(Shader.Find("Release/FX/Shadow Mesh"));
                                        shadowMaterial.name = "Created In HeroGearInGameController";
                                        shadowSmr.material = shadowMaterial;
                                    }

                                    BoneList shadowBoneList = this.shadow.GetComponent<BoneList>();

                                    if (shadowBoneList != null)
                                    {
                                        shadowBoneList.LinkUpBones(2);
                                    }
                                }
                            },
                            null);
                    }

                    // The modulo wraps levelIndex into 0 to Count - 1, so each level below Count
                    // gets its own material while several levels share a mesh. UpdateArmorCallback
                    // applies the result.
                    Seltalio.UI.GearAssets.LoadAsyncMaterial(levelIndex % Seltalio.UI.GearAssets.Count(Seltalio.data.GearType.Armor, Seltalio.UI.GearAssets.Placement.Ingame), Seltalio.data.GearType.Armor, Seltalio.UI.GearAssets.Placement.Ingame, UpdateArmorCallback, null);

                    // The guard clears once the material is requested, before it arrives, so a new
                    // update may start while the material is still loading.
                    this.isUpdatingArmor = false;
                },
                delegate
                {
                    this.isUpdatingArmor = false;
                },
                false);
        }

        protected override void UpdateSword()
        {
            if (Seltalio.data.Hero.sword == null)
            {
                return;
            }

            // The gear item's own in-game model is used directly, not a copy, so reparenting here
            // moves that shared object.
            this._sword = Seltalio.data.Hero.sword.ingameModel;

            if (this._sword == null)
            {
                Log.Error("_sword did not load properly.");
                return;
            }

            Transform swordTransform = this._sword.transform;
            // The sword goes to whichever anchor _swordAnchor currently holds, hand or back. It is
            // reset before OffsetToPivot adjusts it.
            swordTransform.parent = this._swordAnchor;
            swordTransform.Reset();

            // The probe anchor is found under the first child of the hero's in-game model.
            swordTransform.GetComponent<Renderer>().probeAnchor = Seltalio.data.Hero.ingameModel.transform.GetChild(0).FindChild("LigthProbeAnchorPoint");

            GearController swordController = this._sword.GetComponent<GearController>();

            if (swordController != null)
            {
                swordController.OffsetToPivot();
            }

            this._sword.layer = 0;
            this._sword.SetActive(true);
            this.OnModelUpdated();
        }

        protected override void UpdateHelmet() 
        {
            // Like the sword, the helmet's shared model moves onto its anchor. It also gets
            // RotateToPivot, and its whole hierarchy goes to layer 0, not just the root.
            this._helmet = Seltalio.data.Hero.helmet.ingameModel;
            
            if (this._helmet == null)
            {
                Log.Error("_helmet did not load properly.");
                return;
            }

            Transform helmetTransform = this._helmet.transform;
            helmetTransform.parent = this._helmetAnchor;
            helmetTransform.Reset();

            helmetTransform.GetComponent<Renderer>().probeAnchor = Seltalio.data.Hero.ingameModel.transform.GetChild(0).FindChild("LigthProbeAnchorPoint");


            
            GearController helmetController = this._helmet.GetComponent<GearController>();

            if (helmetController != null)
            {
                helmetController.OffsetToPivot();
                helmetController.RotateToPivot();
            }

            this._helmet.SetLayerRecursively(0);
            this._helmet.SetActive(true);
            this.OnModelUpdated();
        }

        #endregion

        /// <summary>
        /// Fills every slot of the armour renderer with the loaded material, then assigns the array
        /// back because the getter returns a copy. The event fires only on a tier change: level 4
        /// to 5 keeps tier 1 and stays silent, while level 6 to 7 moves from tier 1 to tier 2 and
        /// notifies.
        /// </summary>
        private void UpdateArmorCallback(UnityEngine.Object item)
        {
            Material mat = item as Material;
            SkinnedMeshRenderer skin = HeroGearIngameController.currentArmor.GetComponent<SkinnedMeshRenderer>();
            Material[] materials = skin.materials;
            
            for (int i = 0; i < materials.Length; i++)
            {
                materials[i] = mat;
            }
            
            skin.materials = materials;

            if (this._previousArmorTierIndex != this._currentArmorTierIndex)
            {
                this.OnModelUpdated();
            }
        }

        public void HideRenderers(bool hide)
        {
            // Runs only when the request differs from the current state. With gear shown,
            // HideRenderers(true) hides it, and a second HideRenderers(true) does nothing.
            if (hide == this._renderersShown)
            {
                this._renderersShown = !hide;

                if (_helmet != null)
                {
                    var renderers = _helmet.GetComponentsInChildren<Renderer>();
                    if (renderers != null)
                    {
                        foreach (var renderer in renderers)
                        {
                            renderer.enabled = this._renderersShown;
                        }
                    }
                }

                if (_sword != null)
                {
                    var renderers = _sword.GetComponentsInChildren<Renderer>();
                    if (renderers != null)
                    {
                        foreach (var renderer in renderers)
                        {
                            renderer.enabled = this._renderersShown;
                        }
                    }
                }

                // Touches only the armour's root renderer, not the shadow child.
                if (HeroGearIngameController.currentArmor != null)
                {
                    HeroGearIngameController.currentArmor.GetComponent<Renderer>().enabled = this._renderersShown;
                }

                // Expects every _misc entry to carry a Renderer on its root object.
                for (int i = 0; i < _misc.Length; i++)
                {
                    _misc[i].GetComponent<Renderer>().enabled = this._renderersShown;
                }
            }
        }

        public void AnimateWings()
        {
            this.GetComponent<AngelWingsController>().ShowWings();
        }

        public void WrathEffect(bool aValue)
        {
            _wrathEffects.SetActive(aValue);
        }


        /// <summary>
        /// Acts only on a change of position. The flag and anchor switch even with no sword loaded,
        /// so a later UpdateSword attaches the sword to the chosen anchor.
        /// </summary>
        public void SetSwordPositionHand(bool aShouldBeInHands)
        {
            if (this.swordIsInHands != aShouldBeInHands)
            {
                this.swordIsInHands = aShouldBeInHands;

                if (this.swordIsInHands)
                {
                    this._swordAnchor = this._swordAnchorHand;
                }
                else
                {
                    this._swordAnchor = this._swordAnchorBack;
                }
                if (this._sword == null)
                {
                    return;
                }
                
                Transform swordTransform = this._sword.transform;
                swordTransform.parent = this._swordAnchor;
                swordTransform.Reset();

                GearController swordController = this._sword.GetComponent<GearController>();

                if (swordController != null)
                {
                    swordController.OffsetToPivot();
                }

                this.transferDuration = 3f;
            }
        }
        
        
        /// <summary>
        /// Reattaches a sword whose parent disagrees with the flag, then returns the flag. It
        /// inverts the flag first so SetSwordPositionHand sees a change. With swordIsInHands true
        /// and the sword on the back anchor, the flag becomes false, and SetSwordPositionHand(true)
        /// sets it back to true and moves the sword to the hand anchor.
        /// </summary>
        public bool CheckSword()
        {
            if (this._sword == null)
            {
                return this.swordIsInHands;
            }

            if (this.swordIsInHands)
            {
                if (this._sword.transform.parent != this._swordAnchorHand)
                {
                    this.swordIsInHands = false;
                    this.SetSwordPositionHand(true);
                }
            }
            else
            {
                if (this._sword.transform.parent != this._swordAnchorBack)
                {
                    this.swordIsInHands = true;
                    this.SetSwordPositionHand(false);
                }
            }

            return this.swordIsInHands;
        }

        public GameObject[] GetArmours()
        {
            return new GameObject[] {};
        }
    }
}
