/*
 * Sets up how one enemy looks: which armour group and pieces show, which single weapon is active,
 * its theme tint, and timed dissolve and fade-in effects. Both SetVariation overloads run TryInit
 * and then DeactivateGear on every armour group. When there are armour groups, they set up group 0
 * through SetUpGear and store 0 in activeArmor, which activeGear, HasArmor, ReAddBrokenArmor and
 * the dissolve methods read. Start caches the body and weapon materials that ResetAfterDissolve
 * puts back after an effect. DissolveParts and FadeInParts give the body, weapons and active
 * armour a copy of a Resources material that carries their textures and colours, then attach a
 * script holding the old material.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using Seltalio.data;

public class EnemyVariation : MonoBehaviour 
{
	[HideInInspector]
	public Color OriginalTint;

	[HideInInspector]
	public List<TintInfo> TintInfoList = new List<TintInfo>();

	public GameObject[] WeaponList;

	/// <summary>
	/// -1 until a SetVariation call with at least one armour group sets it to 0; the dissolve
	/// methods force 0 for ShardKeeper enemies.
	/// </summary>
	[HideInInspector]
	private int activeArmor = -1;

	private EnemyController _EnemyController;

    public ArmorGroup[] armors;
    
    public GameObject Body;
    public Texture2D[] BodyTextures;

    [Tooltip("Dont add anything here its added during start up")]
	public Material OriginalBodyMaterial;

    [Tooltip("Dont add anything here its added during start up")]
    public Material[] OriginalWeaponMaterials;

    private Renderer myBodyRenderer;

    /// <summary>
    /// Share of armour to show, from 0 to 1, chosen from the difficulty index by the first
    /// SetVariation overload and reused by ReAddBrokenArmor.
    /// </summary>
    public float armorCoverage = 1;
	/// <summary>
	/// Value returned by SetUpGear; ReAddBrokenArmor passes it back in the argument slot that
	/// SetVariation uses for specificArmor.
	/// </summary>
	private string armorVaiationId = string.Empty;
	/// <summary>
	/// Stored so that ReAddBrokenArmor can rebuild the gear with the same hit points.
	/// </summary>
	private float maxHp;

	/// <summary>
	/// The group set up is always index 0, whatever this holds; the second overload passes a
	/// clamped copy of its argument to SetUpGear.
	/// </summary>
	private int armorToUse;
	private int armorCompletion;

    [Serializable]
    public class TintInfo
	{
		public bool TintRimLight;
		public string DemonName = "empty";
		public Color DemonColor = Color.black;
	}

    [Serializable]
	public class ArmorGroup
	{
		public EnemyGear avalableGear = new EnemyGear();
	}

	/// <summary>
	/// Indexes armors with activeArmor, so it throws while that is -1; the dissolve methods check
	/// the range first.
	/// </summary>
	public EnemyGear activeGear{
		get{
			return armors[activeArmor].avalableGear;
		}
	}

	/// <summary>
	/// Looks up EnemyController once and caches it in _EnemyController, which several methods then
	/// read directly.
	/// </summary>
	public EnemyController enemyController{
		get{
			if (_EnemyController == null)
            {
                _EnemyController = GetComponent<EnemyController>();
			}

			return _EnemyController;
		}
	}
	
	/// <summary>
	/// Cached lookup of the Renderer on Body; Body must be assigned before first use.
	/// </summary>
	public Renderer BodyRenderer{
        get{
            if(myBodyRenderer == null){
                myBodyRenderer = Body.GetComponent<Renderer>();
            }
            return myBodyRenderer;
        }
    }

	void Start () 
	{
		// Reading .material gives this renderer its own instance, and that instance is what
		// ResetAfterDissolve restores.
		OriginalBodyMaterial = BodyRenderer.material;
		
		for(int i = 0; i < armors.Length; i++){
			armors[i].avalableGear.InitMaterials();
		}

        // Keeps any weapon materials that FadeInParts already captured if it ran first.
        if (OriginalWeaponMaterials.Length == 0)
        {
            SetupOriginalWeaponMaterials();
        }
    }

	void OnDestroy()
	{
		// Paired with InitMaterials in Start, for every armour group.
		for(int i = 0; i < armors.Length; i++){
			armors[i].avalableGear.DestroyMaterials();
		}
	}

	#region Editor Tools

	[ContextMenu("Set full armor")]
	public void SetFullArmor()
	{
		// Uses the second overload with maxHp 100, group 0, completion 100, no specific armour and
		// weapon 0.
		SetVariation(100, 0, 100, string.Empty, 0);
	}

	public void SetNoArmor(){
		// Uses the first overload with maxHp 300 and weapon 0; coverage still comes from the
		// enemy's difficulty index and is 0 only for index 0 or less, or for a nemesis.
		SetVariation(300, Seltalio.data.EnemyData.Difficulty.Easy, 0, enemyController.enemy, string.Empty);
	}

    public void SetWeapon(int weaponId)
    {
        if (WeaponList.Length > 0)
        {
            // Negative ids pick a random weapon and ids that are too large clamp to the last; with
            // 3 weapons, 5 activates index 2 and every other weapon is hidden.
            weaponId = RandomClamp(0, WeaponList.Length, weaponId);

            for (int i = 0; i < WeaponList.Length; i++)
            {
                WeaponList[i].SetActive(weaponId == i);
            }
        }
    }

    public void SetTint(string aThemeId)
    {
        // Themes are matched by id in order and every match is applied, so with duplicate ids the
        // last one wins; an unknown id changes nothing.
        for(int i = 0; i < EnemyFactory.enemyThemeData.themes.Count; i++)
        {
            if (aThemeId == EnemyFactory.enemyThemeData.themes[i].id)
            {
                Color _color = EnemyFactory.enemyThemeData.themes[i].tintColor;

                if (Body != null)
                {
                    SkinnedMeshRenderer _skinned = Body.GetComponent<SkinnedMeshRenderer>();
                    if (Body.GetComponent<SkinnedMeshRenderer>() != null && _skinned.sharedMaterial != null)
                    {
                        // Material and sharedMaterial are both replaced with new copies before
                        // tinting, so the colour lands on materials owned by this renderer instead
                        // of on a shared asset.
                        _skinned.material = new Material(_skinned.material);
                        _skinned.material.SetColor("_TintColor", _color);

                        _skinned.sharedMaterial = new Material(_skinned.sharedMaterial);
                        _skinned.sharedMaterial.SetColor("_TintColor", _color);
                    }
                }

                // A SkinnedMeshRenderer is also a Renderer, so a skinned body is copied and tinted
                // again here.
                if (Body != null)
                {
                    Renderer _renderer = Body.GetComponent<Renderer>();
                    if (_renderer != null && _renderer.sharedMaterial != null)
                    {
                        _renderer.material = new Material(_renderer.material);
                        _renderer.material.SetColor("_TintColor", _color);

                        _renderer.sharedMaterial = new Material(_renderer.sharedMaterial);
                        _renderer.sharedMaterial.SetColor("_TintColor", _color);
                    }
                }

                // Only the first armour group is tinted; with an empty armors array no armour is tinted.
                for (int j = 0; armors.Length > 0 && j < armors[0].avalableGear.myArmorPices.Count; j++)
                {
                    // Armour pieces get only a sharedMaterial copy, tinted with the same colour.
                    Renderer _renderer = armors[0].avalableGear.myArmorPices[j].myArmor.GetComponent<Renderer>();
                    if (_renderer != null && _renderer.sharedMaterial != null)
                    {
                        _renderer.sharedMaterial = new Material(_renderer.sharedMaterial);
                        _renderer.sharedMaterial.SetColor("_TintColor", _color);
                    }
                }

                for (int j = 0; armors.Length > 0 && j < armors[0].avalableGear.myArmorMustHavePices.Count; j++)
                {
                    Renderer _renderer = armors[0].avalableGear.myArmorMustHavePices[j].myArmor.GetComponent<Renderer>();
                    if (_renderer != null && _renderer.sharedMaterial != null)
                    {
                        _renderer.sharedMaterial = new Material(_renderer.sharedMaterial);
                        _renderer.sharedMaterial.SetColor("_TintColor", _color);
                    }
                }
            }
        }


    }

	public void ResetTint()
    {
        // Unlike SetTint, this tints the existing materials without copying them: the body through
        // sharedMaterial, and the group 0 armour through .material, which gives each piece its own
        // instance.
        Color _color = OriginalTint;

        if (Body != null && Body.GetComponent<Renderer>() != null && Body.GetComponent<Renderer>().sharedMaterial != null)
        {
            Body.GetComponent<Renderer>().sharedMaterial.SetColor("_TintColor", _color);
        }

        if (armors.Length > 0)
        {
            for (int i = 0; i < armors[0].avalableGear.myArmorPices.Count; i++)
            {
                if (armors[0].avalableGear.myArmorPices[i].myArmor.GetComponent<Renderer>() != null && armors[0].avalableGear.myArmorPices[i].myArmor.GetComponent<Renderer>().material != null)
                {
                    armors[0].avalableGear.myArmorPices[i].myArmor.GetComponent<Renderer>().material.SetColor("_TintColor", _color);
                }

            }
            for (int i = 0; i < armors[0].avalableGear.myArmorMustHavePices.Count; i++)
            {
                if (armors[0].avalableGear.myArmorMustHavePices[i].myArmor.GetComponent<Renderer>() != null && armors[0].avalableGear.myArmorMustHavePices[i].myArmor.GetComponent<Renderer>().material != null)
                {
                    armors[0].avalableGear.myArmorMustHavePices[i].myArmor.GetComponent<Renderer>().material.SetColor("_TintColor", _color);
                }

            }
        }     
    }

	#endregion

	#region EnemyVariation Methods

	public void SetVariation(float maxHp, EnemyData.Difficulty difficulty, int weaponId, Seltalio.data.Enemy enemy, string specificArmor = ""){

		// Coverage comes from the difficulty colour index: 0 or less gives 0, 1 gives 0.2, 2 gives
		// 0.6, and 3 or more gives 1. For example, index 2 passes 0.6 to SetUpGear.
		int index = DifficultyData.GetIndexForColor(enemy);
		armorCoverage = 1;

		if (index <= 0)
		{						
			armorCoverage = 0;
		}
		else if (index == 1 )
		{
			armorCoverage = 0.2f;
		}
		else if (index == 2 )
		{
			armorCoverage = 0.6f;
		}
		else if (index >= 3)
		{
			armorCoverage = 1f;
		}
		else
		{
			Debug.LogError("Difficulty index out of bounds: " + index, gameObject);
		}

		// Nemesis enemies get no coverage-based armour; their must-have pieces are switched on at
		// the end instead.
		if(enemy.isNemesis){
			armorCoverage = 0;
		}

		this.maxHp = maxHp;
		armorCompletion = 0;
		
		// TryInit runs on every group before any DeactivateGear call, so all groups are hidden
		// before group 0 is set up.
		for(int j = 0; j < armors.Length; j++){
			armors[j].avalableGear.TryInit();
		}	
		
		for(int j = 0; j < armors.Length; j++){
				armors[j].avalableGear.DeactivateGear();
		}
		
		if(armors.Length > 0){

			int groupIndex = 0;

			armorToUse = RandomClamp(0, armors.Length, armorToUse);
			ArmorGroup armorGroup = armors[groupIndex];
			// activeArmor is set only after the hiding step, so HasArmor is true from here on.
			activeArmor = groupIndex;

			if(armorGroup != null){
				// The returned id is kept for ReAddBrokenArmor.
				armorVaiationId = armorGroup.avalableGear.SetUpGear(maxHp, armorCoverage, specificArmor);
			}
		}

		if(WeaponList.Length > 0){
			
			// A weaponId of -1, the engine's default, selects a random weapon.
			weaponId = RandomClamp(0, WeaponList.Length, weaponId);
			
			for(int i = 0; i < WeaponList.Length; i++){
				WeaponList[i].SetActive(weaponId == i);
			}
		}

		if(enemy.isNemesis){
			// Runs after DeactivateGear, so the must-have pieces in every group reappear for a
			// nemesis even though its coverage is 0.
			for(int i = 0; i < armors.Length; i++){
				for(int j = 0; j < armors[i].avalableGear.myArmorMustHavePices.Count; j++){
					armors[i].avalableGear.myArmorMustHavePices[j].myArmor.SetActive(true);
				}
			}
		}
	}
	
	/// <summary>
	/// Takes the group, completion and specific armour directly instead of deriving coverage from
	/// difficulty, and finishes by applying the enemy's theme tint.
	/// </summary>
	public void SetVariation(float maxHp, int armorToUse, int armorCompletion, string specificArmor, int weaponId){

		this.maxHp = maxHp;
		
		this.armorToUse = armorToUse;
		this.armorCompletion = armorCompletion;

		for(int j = 0; j < armors.Length; j++){
			armors[j].avalableGear.TryInit();
		}	
		

		for(int j = 0; j < armors.Length; j++){
			armors[j].avalableGear.DeactivateGear();
		}


		if(armors.Length > 0){
			
			int groupIndex = 0;
			
			// The parameter shadows the field here, so the clamped value goes only to SetUpGear
			// while this.armorToUse keeps the raw argument.
			armorToUse = RandomClamp(0, armors.Length, armorToUse);
			ArmorGroup armorGroup = armors[groupIndex];
			activeArmor = groupIndex;
			
			if(armorGroup != null){
				armorVaiationId = armorGroup.avalableGear.SetUpGear(maxHp, armorToUse, armorCompletion, specificArmor);
			}
		}

		if(WeaponList.Length > 0){
			weaponId = RandomClamp(0, WeaponList.Length, weaponId);
			
			for(int i = 0; i < WeaponList.Length; i++){
				WeaponList[i].SetActive(weaponId == i);
			}
		}

		// Reads the field, not the lazy property, so no tint is applied until something has filled
		// the controller cache.
		if(_EnemyController != null && _EnemyController.enemy != null)
		{
            SetTint(_EnemyController.enemy.enemyThemeId);
        }
	}

	public void EnableCorruption(bool showBillbord)
	{
		// Does nothing if the GameObject has no EnemyCorruption.
		EnemyCorruption curEnemyCorruption = gameObject.GetComponent<EnemyCorruption>();
		
		if(curEnemyCorruption != null){
			curEnemyCorruption.Process(this, showBillbord);
		}
	}

	public bool HasArmor()
	{
		// True only when activeArmor is a valid index into armors.
		return activeArmor >= 0 && activeArmor < armors.Length;
	}

	public void ReAddBrokenArmor()
	{
		// Rebuilds the active group with the stored hit points and coverage, passing the previous
		// id back; nemesis enemies keep their gear as it is.
		if(HasArmor() && !enemyController.enemy.isNemesis){
			armorVaiationId = armors[activeArmor].avalableGear.SetUpGear(maxHp, armorCoverage, armorVaiationId);
		}
	}

	#endregion

	#region DissolvingParts

    /// <summary>
    /// Undoes the dissolve and fade-in effects: restores the body material, removes the effect
    /// scripts from Body and the weapons, shows and restores each weapon, resets the armour
    /// dissolve and reapplies OriginalTint.
    /// </summary>
    public void ResetAfterDissolve()
    {  
		BodyRenderer.material = OriginalBodyMaterial;
		var disolvingScripts = Body.GetComponents<DisolvingScript>();
        foreach (var disolvingScript in disolvingScripts)
        {
			// Destroy removes the scripts at the end of the frame, not at once.
			Destroy(disolvingScript);
		}
		
		var fadeInDisolvingScripts = Body.GetComponents<FadeInDisolvingScript>();				
		foreach (var fadeInDisolvingScript in fadeInDisolvingScripts)
        {
			Destroy(fadeInDisolvingScript);
		}

		// Weapons are indexed by OriginalWeaponMaterials, so WeaponList must be at least as long.
		for (int i = 0; i < OriginalWeaponMaterials.Length; i++)
        {
			WeaponList[i].SetActive(true);
			WeaponList[i].GetComponent<Renderer>().sharedMaterial = OriginalWeaponMaterials[i];
			DisolvingScript disolve = WeaponList[i].GetComponent<DisolvingScript>();
			if (disolve != null)
            {
				Destroy(disolve);
			}

			FadeInDisolvingScript fadeIn = WeaponList[i].GetComponent<FadeInDisolvingScript>();
			if (fadeIn != null)
            {
				Destroy(fadeIn);
			}
		}
		
		
		
		for (int i = 0; i < armors.Length; i++)
        {
			armors[i].avalableGear.ResetDissolve();
		}

		ResetTint();
    }

	public void RemoveDissolveParts()
	{
		// When the field is null the lazy property fills it, so this check passes whenever an
		// EnemyController exists.
		if(_EnemyController == null && enemyController == null)
        {
			Debug.LogError("No controller avalable");
			return;
		}

		// ShardKeeper enemies are treated as having armour group 0 active.
		if (_EnemyController.EnemyType == Seltalio.data.EnemyData.EnemyType.ShardKeeper)
        {
			activeArmor = 0;
		}

		DisolvingScript disolveMainScript = Body.gameObject.GetComponent<DisolvingScript>();
		if(disolveMainScript != null)
        {
			disolveMainScript.RemoveDissolve();
		}

		// GetComponentsInChildren also returns Body's own component, so Body's script is reached
		// here as well as above.
		DisolvingScript[] disolveScripts = Body.gameObject.GetComponentsInChildren<DisolvingScript>();
		if (disolveScripts != null)
        {
			foreach (var disolveScript in disolveScripts)
			{
				disolveScript.RemoveDissolve();
			}
		}

		FadeInDisolvingScript fadeInMainScript = Body.gameObject.GetComponent<FadeInDisolvingScript>();
		if(fadeInMainScript != null)
        {
			fadeInMainScript.RemoveDissolve();
		}

		FadeInDisolvingScript[] fadeInscripts = Body.gameObject.GetComponentsInChildren<FadeInDisolvingScript>();
		if (fadeInscripts != null)
        {
			foreach (var fadeInscript in fadeInscripts)
			{
				fadeInscript.RemoveDissolve();
			}
		}	
	}

	public void DissolveParts(bool isCorrupt, Action completeCallback = null, bool dissableWhenDone = false)
	{
		if(_EnemyController == null && enemyController == null){
			Debug.LogError("No controller avalable");
			return;
		}
		
		if(_EnemyController.EnemyType == Seltalio.data.EnemyData.EnemyType.ShardKeeper){
			activeArmor = 0;
		}

		// The corrupt variant is chosen by isCorrupt; both variants are loaded from a Resources
		// folder at call time.
		string materialPath = isCorrupt ? "DorteVan/Materials/DissolveForBlockerCorrupt" : "DorteVan/Materials/DissolveForBlocker";
		Material disolveMaterial = Resources.Load(materialPath) as Material;

		GameObject enemy = gameObject;	
		var currentMaterial = BodyRenderer.sharedMaterial;
		var newMaterial = InstantiateMaterialAndMove(disolveMaterial, currentMaterial);
		if (isCorrupt)
        {
			// Only the body keeps the corrupt second texture; weapons and armour get just the
			// copied base properties.
			CopyTextureProperty(currentMaterial, newMaterial, "_MainTex2");
        }		
		BodyRenderer.sharedMaterial = newMaterial;
		
		// Only the body's script gets the Enemy reference and completeCallback. It starts after 2
		// s, while weapons and armour start after 0.7 s.
		DisolvingScript disolve = Body.gameObject.AddComponent<DisolvingScript>();
		disolve.Enemy = gameObject;
		disolve.oldMaterial = currentMaterial;
		disolve._TimeUntilStartDisolving = 2f;
		disolve.callback = completeCallback;
		disolve.disableWhenDone = dissableWhenDone;
		disolve.ResetFade(1f);

		GameObject[] WeaponList = enemy.GetComponent<EnemyVariation>().WeaponList;
		for(int i = 0; i < WeaponList.Length; i++)
		{
			currentMaterial = WeaponList[i].GetComponent<Renderer>().sharedMaterial;
			newMaterial = InstantiateMaterialAndMove(disolveMaterial, currentMaterial);
			WeaponList[i].GetComponent<Renderer>().sharedMaterial = newMaterial;

			disolve = WeaponList[i].gameObject.AddComponent<DisolvingScript>();
			disolve.oldMaterial = currentMaterial;	
			disolve._TimeUntilStartDisolving = 0.7f;
			disolve.disableWhenDone = dissableWhenDone; 
			disolve.ResetFade(1f);
		}
		
		// Armour is dissolved only when activeArmor indexes a group, for example after
		// SetVariation or after the ShardKeeper override above.
		if(activeArmor != -1 && armors.Length > activeArmor){

			for(int i = 0; i < activeGear.myArmorPices.Count; i++){
				var armorPiece = activeGear.myArmorPices[i];
				AddDissolve(armorPiece.myArmor, disolveMaterial, newMaterial, dissableWhenDone);
			}

			for(int i = 0; i < activeGear.myArmorMustHavePices.Count; i++){
				var armorPiece = activeGear.myArmorMustHavePices[i];
				AddDissolve(armorPiece.myArmor, disolveMaterial, newMaterial, dissableWhenDone);
			}
		}
		
	}

    public void FadeInParts(bool isCorrupt)
    {
	    // Captures the weapon originals before their materials are swapped below, so
	    // ResetAfterDissolve restores the real materials rather than fade-in copies.
	    if (OriginalWeaponMaterials.Length == 0)
	    {
		    SetupOriginalWeaponMaterials();
	    }

		string materialPath = "DorteVan/Materials/FadeInDissolver";
		Material disolveMaterial = Resources.Load(materialPath) as Material;

		GameObject enemy = gameObject;	
		var currentMaterial = BodyRenderer.sharedMaterial;
		var newMaterial = InstantiateMaterialAndMove(disolveMaterial, currentMaterial);
		if (isCorrupt)
        {
			CopyTextureProperty(currentMaterial, newMaterial, "_MainTex2");
        }
		BodyRenderer.sharedMaterial = newMaterial;

		var disolve = Body.gameObject.GetComponent<DisolvingScript>();
		if (disolve != null)
        {
			// Any dissolve on the body is disabled, not removed; ResetAfterDissolve removes it
			// later.
			disolve.enabled = false;
		}		

		FadeInDisolvingScript fadeIn = Body.gameObject.AddComponent<FadeInDisolvingScript>();
		fadeIn.Enemy = gameObject;
		fadeIn._TimeUntilStartDisolving = 0f;
		fadeIn.oldMaterial = currentMaterial;
		// The fade-in on each part is set with no delay and started through RunOnce.
		fadeIn.RunOnce();

		GameObject[] WeaponList = enemy.GetComponent<EnemyVariation>().WeaponList;
		for (int i = 0; i < WeaponList.Length; i++) 
		{
			currentMaterial = WeaponList[i].GetComponent<Renderer>().sharedMaterial;
			newMaterial = InstantiateMaterialAndMove(disolveMaterial, currentMaterial);
			WeaponList[i].GetComponent<Renderer>().sharedMaterial = newMaterial;

			fadeIn = WeaponList[i].gameObject.AddComponent<FadeInDisolvingScript>();
			fadeIn._TimeUntilStartDisolving = 0f;
			fadeIn.oldMaterial = currentMaterial;
			fadeIn.RunOnce();
		}
		
		if (activeArmor != -1 && armors.Length > activeArmor)
        {
			for (int i = 0; i < activeGear.myArmorPices.Count; i++) 
			{
				AddFadeInDissolve(activeGear.myArmorPices[i].myArmor, disolveMaterial, newMaterial);
			}

			for (int i = 0; i < activeGear.myArmorMustHavePices.Count; i++)
            {
				AddFadeInDissolve(activeGear.myArmorMustHavePices[i].myArmor, disolveMaterial, newMaterial);
			}
		}
	}

	/// <summary>
	/// Forces every fade-in script on the body, weapons and active armour to dissolve value 1;
	/// parts without one are skipped.
	/// </summary>
	public void FinishFadeOnParts(bool isCorrupt)
	{
		var enemy = gameObject;

		var fadeIn = Body.gameObject.GetComponent<FadeInDisolvingScript>();
		if (fadeIn != null)
        {
			fadeIn.SetDissolveValue(1f);
		}
		foreach (GameObject weapon in enemy.GetComponent<EnemyVariation>().WeaponList)
		{
			fadeIn = weapon.gameObject.GetComponent<FadeInDisolvingScript>();
			if (fadeIn != null) {
				fadeIn.SetDissolveValue(1f);
			}
		}
		
		if (activeArmor != -1 && armors.Length > activeArmor)
        {
			for (var i = 0; i < activeGear.myArmorPices.Count; i++) 
			{
				var armor = activeGear.myArmorPices[i].myArmor;
				fadeIn = armor.GetComponent<FadeInDisolvingScript>();
				if (fadeIn != null) {
					fadeIn.SetDissolveValue(1f);
				}
			}

			for (var i = 0; i < activeGear.myArmorMustHavePices.Count; i++)
            {
				var armor = activeGear.myArmorMustHavePices[i].myArmor;
				fadeIn = armor.GetComponent<FadeInDisolvingScript>();
				if (fadeIn != null) {
					fadeIn.SetDissolveValue(1f);
				}
			}
		}
	}

	/// <summary>
	/// Copies the object's look onto a clone of the effect material: _MainTex and _Color always,
	/// _Mask if the source has it, and _TintColor if the clone has it.
	/// </summary>
	Material InstantiateMaterialAndMove(Material disolveMaterial, Material currentMaterial)
	{
		Material newMaterial = Instantiate(disolveMaterial);
		newMaterial.SetTexture("_MainTex", currentMaterial.GetTexture("_MainTex"));
		if (currentMaterial.HasProperty("_Mask"))
        {
			newMaterial.SetTexture("_Mask", currentMaterial.GetTexture("_Mask"));
		} else
        {
			// A missing _Mask only logs a message; the clone keeps its own mask texture.
			Debug.Log("Material does not have property: \"_Mask\"", gameObject);
		}
		newMaterial.SetColor("_Color", currentMaterial.GetColor("_Color"));
		if (newMaterial.HasProperty("_TintColor"))
        {
			newMaterial.SetColor("_TintColor", currentMaterial.GetColor("_TintColor"));
		}		
		return newMaterial;
	}

	/// <summary>
	/// Values below minValue pick a random index in [minValue, maxValue), and all others are capped
	/// at maxValue - 1. With (0, 3): -1 gives 0, 1 or 2; 1 stays 1; 7 gives 2.
	/// </summary>
	int RandomClamp(int minValue, int maxValue, int testValue)
	{
		int retVal = testValue;

		if(testValue < minValue)
		{
			retVal = new System.Random().Next(minValue, maxValue);
		}else{
			retVal = Mathf.Min(testValue, maxValue - 1);
		}

		return retVal;
	}
	
	void AddDissolve(GameObject dissolvingObj, Material disolveMaterial, Material newMaterial, bool dissableWhenDone)
    {
		FadeInDisolvingScript fadeIn = dissolvingObj.GetComponent<FadeInDisolvingScript>();
		// A fade-in still on the piece is disabled, not removed.
		if (fadeIn)
        {
			fadeIn.enabled = false;
		}
		
		var material = dissolvingObj.GetComponent<Renderer>().sharedMaterial;
		newMaterial = InstantiateMaterialAndMove(disolveMaterial, material);
		dissolvingObj.GetComponent<Renderer>().sharedMaterial = newMaterial;		
		
		// Unlike the body's script, this one gets no ResetFade call.
		DisolvingScript disolve = dissolvingObj.AddComponent<DisolvingScript>();
		disolve.oldMaterial = material;	
		disolve._TimeUntilStartDisolving = 0.7f;	
		disolve.disableWhenDone = dissableWhenDone;
	}

	/// <summary>
	/// Mirror of AddDissolve: disables any dissolve script on the piece and starts a fade-in on a
	/// copy of its material.
	/// </summary>
	void AddFadeInDissolve(GameObject dissolvingObj, Material disolveMaterial, Material newMaterial)
    {
		var disolve = dissolvingObj.GetComponent<DisolvingScript>();
		if (disolve)
        {
			disolve.enabled = false;
		}
		
		var material = dissolvingObj.GetComponent<Renderer>().sharedMaterial;
		newMaterial = InstantiateMaterialAndMove(disolveMaterial, material);
		dissolvingObj.GetComponent<Renderer>().sharedMaterial = newMaterial;
		
		FadeInDisolvingScript fadeIn = dissolvingObj.AddComponent<FadeInDisolvingScript>();
		fadeIn._TimeUntilStartDisolving = 0f;
		fadeIn.oldMaterial = material;
		fadeIn.RunOnce();
	}

	IEnumerator PlayEffectAfterTimeIE(float aTime, string aEffect, Vector3 aPosition){

		// WaitForSeconds counts scaled time, and the coroutine stops if this GameObject is
		// disabled or destroyed, since it runs on this component.
		yield return new WaitForSeconds(aTime);
		Singleton<EffectManager>.GetInstance.PlayEffect(aEffect, aPosition, false);
	}
	
	IEnumerator UnPause(float aTime, GameObject aAnimation, string aAnimationName)
	{
		yield return new WaitForSeconds(aTime);
		
		// Sets the named clip back to normal speed.
		aAnimation.GetComponent<Animation>()[aAnimationName].speed = 1f;
	}

	IEnumerator UnPause(float aTime, LazyAnimationList aAnimation, float aOriginalSpeed)
	{
		yield return new WaitForSeconds(aTime);
		
		// Uses whichever animation was last played when the wait ends, not when it began.
		aAnimation[aAnimation.LastPlayedAnimation].speed = aOriginalSpeed;
	}
	
	public void UnPauseAfterTime(float aTime, LazyAnimationList aAnimation, float aOriginalSpeed)
	{
		StartCoroutine(UnPause(aTime, aAnimation, aOriginalSpeed));
	}
	
	public void UnPauseAfterTime(float aTime, GameObject aAnimation, string aAnimationName)
	{
		StartCoroutine(UnPause(aTime, aAnimation, aAnimationName));
	}
	
	public void PlayEffectAfterTime(float aTime, string aEffect, Vector3 aPosition)
	{
		StartCoroutine(PlayEffectAfterTimeIE(aTime, aEffect, aPosition));
	}

	void CopyTextureProperty(Material src, Material dst, string property)
	{
		dst.SetTexture(property, src.GetTexture(property));
	}

    void SetupOriginalWeaponMaterials()
    {
		OriginalWeaponMaterials = new Material[WeaponList.Length];

		for (int i = 0; i < WeaponList.Length; i++)
        {
			// Stores each weapon's shared material for ResetAfterDissolve; reading .material then
			// gives the renderer its own copy, so later edits leave the stored material untouched.
			OriginalWeaponMaterials[i] = WeaponList[i].GetComponent<Renderer>().sharedMaterial;
			WeaponList[i].GetComponent<Renderer>().material = WeaponList[i].GetComponent<Renderer>().material;
		}
    }
    #endregion

}
