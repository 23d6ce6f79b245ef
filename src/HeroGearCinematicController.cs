/*
 * Dresses a separate cinematic hero in the equipped armour, sword and helmet, once at start and in
 * that order. Armour loads asynchronously with the same tier and level scheme as in-game, but into
 * an instance field rather than a shared static. The sword and helmet are new instances of the
 * gear's models, tagged CinematicObject and given their anchors' layers. For the armour material,
 * it first tries to reuse what the in-game hero already shows and loads one only when that fails.
 */
using UnityEngine;
using Seltalio.Common.Extensions;

public class HeroGearCinematicController : MonoBehaviour
{
	/// <summary>
	/// Static, so the latest instantiated cinematic sword can be reached from other code. Each
	/// SetSword that finds a sword model overwrites it.
	/// </summary>
	public static GameObject _cinematicSword;
	public GameObject[] _misc;
	public Transform _helmetAnchor;
    /// <summary>
    /// SetSwordPositionHand reassigns this to the hand or back anchor, and SetSword parents the
    /// sword to whatever it holds at the time.
    /// </summary>
    public Transform _swordAnchor;

	#region Private Members


    private GameObject _helmet;
    private GameObject _sword;

	private bool _showOnlyArmor;

    [SerializeField]
	private Transform _swordAnchorBack;

    [SerializeField]
	private Transform _swordAnchorHand;

	private int _currentArmorTierIndex = -1;
	private int _previousArmorTierIndex = -1;
	
	#endregion


	// Use this for initialization
	void Start ()
	{
        SetArmor();
        SetSword();
		SetHelmet();
	}

	private bool isUpdatingArmor = false;
	private GameObject shadow = null;
	private GameObject armorGo = null;
	
	private void SetArmor ()
	{
		if (this.isUpdatingArmor) return;
		this.isUpdatingArmor = true;

		// A hero with no armour item is treated as level 1, which gives levelIndex 0 and tier 0.
		int levelIndex = Seltalio.data.Hero.armor == null ? 0 : Seltalio.data.Hero.armor.level-1;
		this._previousArmorTierIndex = this._currentArmorTierIndex;
		this._currentArmorTierIndex = Mathf.FloorToInt(levelIndex / 3.0f); // 3 is the number of different models.

		Seltalio.UI.GearAssets.LoadAsyncMesh(
			this._currentArmorTierIndex, 
			this.armorGo,
			Seltalio.data.GearType.Armor, 
			Seltalio.UI.GearAssets.Placement.Cinematic, 
			delegate(Object newMesh)
			{
				// Unlike the in-game version, the guard clears as soon as the mesh arrives, before
				// the material and shadow are set up.
				this.isUpdatingArmor = false;

				if (this.armorGo != newMesh as GameObject)
				{
					if (this.armorGo != null)
					{
						Destroy(this.armorGo);
					}

					this.armorGo = newMesh as GameObject;
					this.armorGo.tag = "CinematicObject";
					// The armour goes under hero_FBXfacial, whose Animation is set to always
					// animate so the rig keeps posing the armour even when culled.
					this.armorGo.transform.parent = childObj.GetGameObject("hero_FBXfacial", this.gameObject.transform);
					this.armorGo.transform.parent.GetComponent<Animation>().cullingType = AnimationCullingType.AlwaysAnimate;
					this.armorGo.transform.localScale = Vector3.one;
					this.armorGo.transform.localPosition = Vector3.zero;
					this.armorGo.transform.localRotation = Quaternion.identity;
					this.armorGo.layer = LayerMask.NameToLayer("Player");
					SkinnedMeshRenderer armorSmr = this.armorGo.GetComponent<SkinnedMeshRenderer>();
					
					if (armorSmr != null)
					{
						armorSmr.rootBone = childObj.GetGameObject("Angel_spine_low_jnt", this.gameObject.transform);
						armorSmr.probeAnchor = childObj.GetGameObject("LigthProbeAnchorPoint", this.gameObject.transform);
						armorSmr.updateWhenOffscreen = true;
					}

					DorteVan.BoneList boneList = this.armorGo.GetComponent<DorteVan.BoneList>();
					
					if (boneList != null)
					{
						boneList.LinkUpBones(1);
					}

					// The index wraps at the number of cinematic materials: with one for each of
					// the 24 levels, level 5 gives index 4 % 24 = 4.
					int materialIndex = levelIndex % Seltalio.UI.GearAssets.Count(Seltalio.data.GearType.Armor, Seltalio.UI.GearAssets.Placement.Cinematic);

					// The material comes from the first source that works: the upgrade effect's
					// base material when an effect exists, otherwise the first shared material of
					// the in-game hero's armour at the same tier. An effect with no base material
					// skips the second source, and when neither source supplies a material, it is
					// loaded by index.
					bool alreadyHaveMaterial = false;
					
					if (LiMov2.GetInstance() != null)
					{
						DorteVan.HeroGearIngameController heroGear = LiMov2.GetInstance().gameObject.GetComponent<DorteVan.HeroGearIngameController>();
						
						if (heroGear != null)
						{
							GameObject[] armours = heroGear.GetArmours();
							
							if (this._currentArmorTierIndex >= 0 && this._currentArmorTierIndex < armours.Length &&
							    heroGear.GetArmours()[this._currentArmorTierIndex] != null)
							{
								SkinnedMeshRenderer smr = heroGear.GetArmours()[this._currentArmorTierIndex].gameObject.GetComponent<SkinnedMeshRenderer>();
								
								if (smr != null)
								{
									if (ArmorUpgradeEffect.current != null)
									{
										if (ArmorUpgradeEffect.current.GetBaseMaterial() != null)
										{
											UpdateArmorCallback(ArmorUpgradeEffect.current.GetBaseMaterial());
											alreadyHaveMaterial = true;
										}
									}
									else if (smr.sharedMaterials[0] != null)
									{
										UpdateArmorCallback(smr.sharedMaterials[0]);
										alreadyHaveMaterial = true;
									}
								}
							}
						}
					}
					
					// if we didn't already have a material we need to get it.
					if (!alreadyHaveMaterial)
					{
						Seltalio.UI.GearAssets.LoadAsyncMaterial(materialIndex, Seltalio.data.GearType.Armor, Seltalio.UI.GearAssets.Placement.Cinematic, UpdateArmorCallback, null);
					}

					// As in-game, the shadow is parented under the armour with its own shader
					// material, so it is destroyed along with that armour.
					Seltalio.UI.GearAssets.LoadAsyncShadowMesh(
						levelIndex,
						this.shadow, 
						Seltalio.data.GearType.Armor, 
						Seltalio.UI.GearAssets.Placement.Cinematic,
						delegate(Object loaded) {
							if (this.shadow != loaded as GameObject)
							{
								this.shadow = loaded as GameObject;
								this.shadow.tag = "CinematicObject";
								this.shadow.transform.parent = this.armorGo.transform;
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

								DorteVan.BoneList shadowBoneList = this.shadow.GetComponent<DorteVan.BoneList>();
								
								if (shadowBoneList != null)
								{
									shadowBoneList.LinkUpBones(2);
								}
							}
						}, 
						null);
				}
			}, 
			delegate
			{
				this.isUpdatingArmor = false;
			}, 
			true);
	}
	
	private void SetSword ()
	{
		// Any previous sword is destroyed before a new one is made, even when _showOnlyArmor then
		// stops the method here.
		if (this._sword != null)
		{
			this._sword.Destroy();
		}

		if (this._showOnlyArmor)
		{
			return;
		}

		if (Seltalio.data.Hero.sword != null && Seltalio.data.Hero.sword.uiModel != null)
		{
			// A new instance of the UI model is made, leaving the gear item's model untouched. It
			// takes the anchor's layer throughout its hierarchy.
			this._sword = GameObject.Instantiate(Seltalio.data.Hero.sword.uiModel);
			HeroGearCinematicController._cinematicSword = this._sword;

			if (this._sword != null)
			{
				this._sword.tag = "CinematicObject";
				Transform swordTransform = this._sword.transform;
				swordTransform.parent = this._swordAnchor;
				swordTransform.gameObject.SetLayerRecursively(this._swordAnchor.gameObject.layer);
				swordTransform.Reset();

				GearController swordController = this._sword.GetComponent<GearController>();
				
				if (swordController != null)
				{
					swordController.OffsetToPivot();
				}
				
				this._sword.SetActive(true);
			}
		}
	}
	
	private void SetHelmet ()
	{
		if (this._helmet != null)
		{
			this._helmet.Destroy();
		}

		if (this._showOnlyArmor)
		{
			return;
		}
		
		// The in-game model is instantiated, and the copy loses its FlashEffectMesh and
		// GearHeatEffect components and every material slot past the first. For example, a helmet
		// with three materials keeps only materials[0].
		if (Seltalio.data.Hero.helmet != null && Seltalio.data.Hero.helmet.ingameModel != null)
		{
			this._helmet = GameObject.Instantiate(Seltalio.data.Hero.helmet.ingameModel);
			
			if (this._helmet != null)
			{
				MeshRenderer helmetRenderer = this._helmet.GetComponent<MeshRenderer>();
				FlashEffectMesh helmetEffect = this._helmet.GetComponent<FlashEffectMesh>();
				GearHeatEffect helmetHeatEffect = this._helmet.GetComponent<GearHeatEffect>();
				
				if (helmetEffect != null)
				{
					Destroy(helmetEffect);
				}
				
				if (helmetHeatEffect != null)
				{
					Destroy(helmetHeatEffect);
				}
				
				if (helmetRenderer != null)
				{
					helmetRenderer.probeAnchor = childObj.GetGameObject("LigthProbeAnchorPoint", this.gameObject.transform);
					helmetRenderer.enabled = true;
					
					Material[] materials = helmetRenderer.sharedMaterials;
					
					if (materials.Length >= 1)
					{
						helmetRenderer.sharedMaterials = new Material[] { materials[0] };
					}
				}
				
				Transform helmetTransform = this._helmet.transform;
				helmetTransform.parent = this._helmetAnchor;
				helmetTransform.gameObject.SetLayerRecursively(this._helmetAnchor.gameObject.layer);
				helmetTransform.Reset();

				GearController helmetController = this._helmet.GetComponent<GearController>();
				
				if (helmetController != null)
				{
					helmetController.OffsetToPivot();
					helmetController.RotateToPivot();
				}
				
				this._helmet.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Fills every slot of the cinematic armour's renderer with the given material. Unlike the
	/// in-game version, it raises no event, and it needs armorGo to be set.
	/// </summary>
	private void UpdateArmorCallback (Object item)
	{
		Material mat = item as Material;
		SkinnedMeshRenderer skin = this.armorGo.GetComponent<SkinnedMeshRenderer>();
		Material[] materials = skin.materials;
		
		for (int i = 0; i < materials.Length; i++)
		{
			materials[i] = mat;
		}
		
		skin.materials = materials;
	}

	public void SetDisplayMode ()
	{
		Animation heroAnimation = this.GetComponentInChildren<Animation>();
		// Plays idle on the first Animation found among the children and stops all other clips.
		heroAnimation.Play("idle", PlayMode.StopAll);
	}
	
	/// <summary>
	/// Unlike the in-game method, this reattaches even when the position is unchanged, and it moves
	/// the sword at once without a blend. The flag is set before the null check, but with no sword
	/// the anchor keeps its old value.
	/// </summary>
	public void SetSwordPositionHand (bool aShouldBeInHands)
	{
        this.swordIsInHands = aShouldBeInHands;

		if (this._sword == null)
		{
			return;
		}
		
		if (this.swordIsInHands)
		{
			this._swordAnchor = this._swordAnchorHand;
		}
		else
		{
			this._swordAnchor = this._swordAnchorBack;
		}
		
		Transform swordTransform = this._sword.transform;
		swordTransform.parent = this._swordAnchor;
		swordTransform.Reset();

		GearController swordController = this._sword.GetComponent<GearController>();

		if (swordController != null)
		{
			swordController.OffsetToPivot();
		}
	}

    public GameObjectLinkList childObj = new GameObjectLinkList();
    
    public bool swordIsInHands;
}
