using UnityEngine;
using Seltalio.Common.Extensions;
using Seltalio.data;
using DorteVan;

namespace Seltalio.UI
{
    [SelectionBase]
    public class HeroGearUIController : HeroGearController
    {
        public static GameObject currentArmor;

        // Hero hat, sword
        GameObject _helmet;
        GameObject _sword;

        bool _showOnlyArmor;

        bool isUpdatingArmor;

        int _currentArmorTierIndex = -1;
        int _previousArmorTierIndex = -1;

        protected override void UpdateArmor()
        {
            // Only one armor load runs at a time; calls made while a load is pending are dropped,
            // not queued.
            if (isUpdatingArmor == true) return;
            isUpdatingArmor = true;

            // Armor level is 1-based; the zero-based index drives both the mesh tier and the
            // texture choice.
            int levelIndex = data.Hero.armor.level-1;

            // The previous tier is kept so the material callback can tell whether the mesh tier
            // actually changed.
            _previousArmorTierIndex = _currentArmorTierIndex;
            // Three armor levels share one mesh tier, e.g. levels 1-3 give tier 0 and levels 4-6
            // give tier 1.
            _currentArmorTierIndex = Mathf.FloorToInt(levelIndex / 3f);

            GearAssets.LoadAsyncMesh(_currentArmorTierIndex, currentArmor, GearType.Armor, GearAssets.Placement.UI, (newMesh) => {

                // The flag clears as soon as the mesh arrives, before the material load, so a new
                // armor update may start while the material is still loading.
                isUpdatingArmor = false;

                // Mesh must be different from the old one
                // This was added so that when loading the same mesh, only material will be updated. At the moment we don't need new mesh, but later maybe we will.
                if (currentArmor != (newMesh as GameObject))
                {
                    // Destroy old mesh
                    if (currentArmor != null)
                    {
                        GameObject.Destroy(currentArmor);
                    }
                    
                    // Cast(?), etc. set parent and transform
                    GameObject newMeshGo = newMesh as GameObject;

                    currentArmor = newMeshGo;
                    // Parenting under the hero model is needed before the bone links below, which
                    // look up joints inside this hierarchy.
                    newMeshGo.transform.parent = gameObject.transform.FindInChildren("HeroFBX");
                    // Don't copy scale. We use scale to adjust armor to current hero armor
                    newMeshGo.transform.localScale = Vector3.one;
                    newMeshGo.transform.localPosition = Vector3.zero;
                    newMeshGo.transform.localRotation = Quaternion.identity;
                    // The armor must sit on the menu model's layer to be drawn by the menu camera.
                    newMeshGo.layer = LayerMask.NameToLayer("3DGUIBack");

                    // Setup skinnedmeshrenderer
                    SkinnedMeshRenderer skinMesh = newMeshGo.GetComponent<SkinnedMeshRenderer>();
                    if (skinMesh != null)
                    {
                        skinMesh.rootBone = gameObject.transform.FindInChildren("Angel_spine_low_jnt");
                        skinMesh.probeAnchor = gameObject.transform.FindInChildren("LigthProbeAnchorPoint");
                        // Keeps the skinned armor updating even when its bounds are outside the
                        // view.
                        skinMesh.updateWhenOffscreen = true;
                    }

                    // Link up bones
                    DorteVan.BoneList boneList = newMeshGo.GetComponent<DorteVan.BoneList>();
                    if (boneList != null)
                    {
                        boneList.LinkUpBones(1);
                    }
                }

                // Set armor texture
                int currentTextureIndex = levelIndex % GearAssets.Count(GearType.Armor, GearAssets.Placement.UI);
                GearAssets.LoadAsyncMaterial(currentTextureIndex, GearType.Armor, GearAssets.Placement.UI, UpdateArmorCallback);
            }, 
            () => {
                // The failure path must also clear the flag, or every later armor update would be
                // ignored.
                isUpdatingArmor = false;
            },
            false);
        }
        protected override void UpdateSword()
        {
            // If hero already wear a sword
            if (_sword != null) { _sword.Destroy(); }

            // If hero don't want to show new weapon
            if (_showOnlyArmor == true) { return; }

            // Create a new sword
            _sword = Instantiate(data.Hero.sword.uiModel);

            // Make sure the sword created successfully
            if (_sword != null)
            {
                // Parent sword to swords anchor point
                // Restart local rotation, position and scale
                Transform swordsTransform = _sword.transform;
                swordsTransform.parent = _swordAnchor;
                // Takes the anchor's layer so the sword renders with the menu model.
                swordsTransform.gameObject.SetLayerRecursively(_swordAnchor.gameObject.layer);
                // Local transform is reset after parenting, so the sword sits exactly at the
                // anchor.
                swordsTransform.Reset();

                // Sword offset and alignment to pivot
                GearController swordController = _sword.GetComponent<GearController>();
                if (swordController != null)
                {
                    swordController.OffsetToPivot();
                }

                _sword.SetActive(true);
                OnModelUpdated();
            }
        }
        protected override void UpdateHelmet()
        {
            // If hero already wear a helmet
            if (_helmet != null) { _helmet.Destroy(); }
            
            // If hero don't want to show new helmet
            if (_showOnlyArmor == true) { return; }

            // Create a new helmet
            _helmet = Instantiate(data.Hero.helmet.uiModel);
            
            // Make sure the helmet created successfully
            if (_helmet != null)
            {
                // Parent helmet to helmets anchor point
                // Restart local rotation, position and scale
                Transform helmetTransform = _helmet.transform;
                helmetTransform.parent = _helmetAnchor;
                helmetTransform.gameObject.SetLayerRecursively(_helmetAnchor.gameObject.layer);
                helmetTransform.Reset();
                
                // Helmet offset and alignment to pivot
                GearController helmetController = _helmet.GetComponent<GearController>();
                if (helmetController != null)
                {
                    helmetController.OffsetToPivot();
                    // Unlike the sword, the helmet is also rotated to match its pivot.
                    helmetController.RotateToPivot();
                }
                
                _helmet.SetActive(true);
                OnModelUpdated();
            }
        }

        /// <summary>
        /// Applies one material to every slot of the current armor mesh; assumes currentArmor
        /// exists and has a SkinnedMeshRenderer.
        /// </summary>
        void UpdateArmorCallback(Object item)
        {
            Material newArmorMaterial = item as Material;

            // Take new textures and apply them
            SkinnedMeshRenderer skinMesh = currentArmor.GetComponent<SkinnedMeshRenderer>();
            Material[] meshMaterials = skinMesh.materials;
            for (int m = 0; m < meshMaterials.Length; m++)
            {
                meshMaterials[m] = newArmorMaterial;
            }
            skinMesh.materials = meshMaterials;

            // The model-updated notice is raised only on a tier change; a texture-only change
            // within the same tier raises none.
            if (_previousArmorTierIndex != _currentArmorTierIndex)
            {
                OnModelUpdated();
            }
        }

        /// <summary>
        /// Plays the idle clip on the first Animation found among the children; there must be one.
        /// </summary>
        public void SetDisplayMode() {
            Animation anim = this.GetComponentInChildren<Animation>();
            anim.Play("idle", PlayMode.StopSameLayer);
        }
    }
}
