/*
 * Spawns combat visual effects and sounds around the hero, the current opponent and the camera,
 * drawing them from named GameObjectPools, from Resources prefabs, or from EffectData records
 * looked up in EffectPackage. The enum PlayEffect dispatcher and the named helpers pick a pool or
 * prefab and place it at a given point, a bone or an offset from the enemy. Prefab spawns go
 * through InstantiatePrefab, which parents each new instance under one lazily created "Effects"
 * object. Many entry points first check the isActive flag; ExecuteEffectData holds it on for one
 * call when overrideActivator is set. AngelRage and AngelShardBuff cache hero skeleton objects in
 * fields, and the Set* methods swap the wrath pool names that the hit and ending effects read.
 */
using System;
using UnityEngine;
using DG.Tweening;
using DorteVan;
using Seltalio.data;

public class EffectManager : Singleton<EffectManager> {

    /// <summary>
    /// Set by AngelRage. The Slice cases read it to choose the rage slash pool over the normal one.
    /// </summary>
    public bool _AngelRage;
    /// <summary>
    /// Written by AngelShardBuff to track whether the shard buff is on; this class never reads it.
    /// </summary>
    public bool _AngelShardRage;
    /// <summary>
    /// When true, the enum PlayEffect returns before its switch, so none of the enum effects play,
    /// not only the slashes.
    /// </summary>
    public bool noSwipeParticles;
	/// <summary>
	/// Master switch checked at entry by the InstantiatePrefab overloads and several Play methods;
	/// HitEffect, PreHitEffect, the direct parry helpers, PlayPooledEffect, SnowStepEffect and the
	/// blood and smoke methods do not check it.
	/// </summary>
	public bool isActive = true;
    /// <summary>
    /// WeaponRage, BodyRage and ShardRoot are found once in the hero hierarchy and then reused; a
    /// destroyed object compares equal to null in Unity, so the lookups run again after the hero
    /// model is replaced.
    /// </summary>
    private GameObject WeaponRage;    
    private GameObject BodyRage;    
    private GameObject ShardRoot;    
    /// <summary>
    /// Both snow step objects are created on first use by SnowStepEffect and reused on each later
    /// step.
    /// </summary>
    private GameObject _SnowStepLeftObject;
    private GameObject _SnowStepRightObject;
    /// <summary>
    /// Created only by the prefab-based InstantiatePrefab; dummyGo and SnowStepEffect read its
    /// transform, so at least one prefab must have been instantiated before they run.
    /// </summary>
    private GameObject _EffectParentGameObject;
	/// <summary>
	/// Pool names read by HitEffect, PreHitEffect and the SliceEndWrath case; each can be replaced
	/// through its Set method and reset by calling that method with no argument.
	/// </summary>
	private string wrathHitEffectName = "Wrath_HitEffect";
	private string wrathPreHitEffectName = "Wrath_PreHitEffect";
	private string wrathEnding = "Wrath Ending";
	
    /// <summary>
    /// Creates the dummy object on first access and places it under the effects parent, which must
    /// already exist.
    /// </summary>
    GameObject dummyGo { get { if (_dummyGo == null) { _dummyGo = new GameObject("DummyGo"); _dummyGo.transform.parent = _EffectParentGameObject.transform; } return _dummyGo; } }
    private GameObject _dummyGo;

    /// <summary>
    /// One-shot flag: the next ParryEffect or PerfectParryEffect call also spawns the fireball hit
    /// at the parry point and then clears it.
    /// </summary>
    public bool PlayFireballDestroyedOnNextParry;

    /// <summary>
    /// Turning rage on notifies the ingame controller, spawns the start burst and shows BodyRage.
    /// Turning it off only hides BodyRage and clears the flag.
    /// </summary>
    public void AngelRage(bool aRage)
    {
        if (aRage)
        {
            Hero.ingameController.WrathEffect(true);

            GameObjectPool RecallEffect = GameObjectPool.GetPool( "Wrath_Start" );
            if ( RecallEffect != null )
            {
                // The burst spawns 1.57 units above the hero model's origin.
                RecallEffect.GetInstance( Hero.ingameModel.transform.position + new Vector3( 0, 1.57f, 0 ) );
            }
			
			//If
			//  there is no weapon rage
			//  and there is no body rage then search gemeobjects and select
			
            if (WeaponRage == null && BodyRage == null)
            {
                // The lookup runs only while WeaponRage and BodyRage are both null, so once
                // AngelShardBuff has cached WeaponRage a null BodyRage is not searched for here
                // again. Any missing link in the child chain throws; the catch logs it and leaves
                // BodyRage null.
                try
                {
                    BodyRage = Hero.ingameModel.transform.GetChild(0).transform.FindChild("Angel_Skeleton_grp").FindChild("BodyRage").GetChild(0).gameObject;
                }
                catch(Exception e)
                {
                    Log.Error("Use BoneMapper instead of 'FindChild()' \n" + e.Message);
                }
            }
			
            // If the lookup failed, BodyRage is null and SetActive throws into the log; _AngelRage
            // is still set to true below, so slashes switch to the rage pool anyway.
            try
            {
                BodyRage.SetActive(true);
            }
            catch (Exception e)
            {
                Log.Error("Bg with wrath" + e);
            }
            _AngelRage = true;
        }
        else
        {
            if (BodyRage != null)
                BodyRage.SetActive(false);
            _AngelRage = false;
        }
    }

    /// <summary>
    /// Turning the buff on caches the rage and shard objects and asks the ShardParticles on
    /// ShardRoot to show the named effect for aDuration. Turning it off asks the same component to
    /// hide it.
    /// </summary>
    public void AngelShardBuff(string shardEffect, bool aRage, float aDuration)
    {        
        if (aRage)
        {
            // The lookup runs whenever ShardRoot is not cached yet, including after AngelRage
            // has cached BodyRage.
            if (ShardRoot == null)
            {
                // The three assignments run in order, so if the WeaponRage chain fails, BodyRage
                // and ShardRoot stay set and the catch only retries WeaponRage. A failure while
                // finding BodyRage or ShardRoot also lands in the catch.
                try
                {
                    BodyRage = Hero.ingameModel.transform.GetChild(0).transform.FindChild("Angel_Skeleton_grp").FindChild("BodyRage").GetChild(0).gameObject;
                    ShardRoot = Hero.ingameModel.transform.GetChild(0).transform.FindChild("Angel_Skeleton_grp").FindChild("ShardRoot").gameObject;
                    WeaponRage = Hero.ingameModel.transform.GetChild(0).transform.FindChild("swordHandConstrain").FindChild("WeaponRage").GetChild(0).gameObject;
                }
                catch (Exception e)
                {
                    Log.Error("Use BoneMapper instead of 'FindChild()' \n" + e.Message);
                    // Fallback path for WeaponRage under sword_joint_01. It is not inside a try,
                    // so if this chain is missing too, the exception leaves the method.
                    WeaponRage = Hero.ingameModel.transform.GetChild(0).transform.FindChild("sword_joint_01").FindChild("WeaponRage").GetChild(0).gameObject;
                }
            }         

            try
            {
                // ShardRoot is still null if its lookup threw; then nothing is toggled, but the
                // flag below is still set.
                if (ShardRoot != null)
                {
                    ShardParticles shardParticles = ShardRoot.GetComponent<ShardParticles>();                    
                    if (shardParticles != null)
                    {                        
                        shardParticles.ToggleEffect(shardEffect, true, aDuration);                        
                    }
                }                
            }
            catch (Exception e)
            {
                Log.Error("Bg with wrath" + e);
            }
            _AngelShardRage = true;
        }
        else
        {
            // Off only acts on a cached ShardRoot; the skeleton is not searched again here.
            if (ShardRoot != null)
            {
                ShardParticles shardParticles = ShardRoot.GetComponent<ShardParticles>();
                shardParticles.ToggleEffect(shardEffect, false, aDuration);
            }
            _AngelShardRage = false;
        }
    }

    /// <summary>
    /// Dispatches an enum effect to a helper or to inline spawn code. aRotation is a roll angle in
    /// degrees, used by the slice cases only.
    /// </summary>
    public void PlayEffect(EffectEnum aEffect, Vector3 aPosition, float aRotation = 0)
    {
        if (!isActive) return;
		if(noSwipeParticles)
		{
			return;
		}
        switch (aEffect)
        {
            case EffectEnum.Parry:                
                
                ParryEffect(aPosition);

                break;

            case EffectEnum.ParryPerfect:
                
                PerfectParryEffect(aPosition);                

                break;

            case EffectEnum.ParryDamage:

                ParryDamageEffect(aPosition);
                                
                break;

            case EffectEnum.Hit:                
                HitEffect(aPosition);                
                break;

            case EffectEnum.SmalHit:
                break;

            case EffectEnum.HitRight:
                break;

            case EffectEnum.HitLeft:
                break;

            case EffectEnum.SliceParry:
                break;

            case EffectEnum.SliceEndWrath:

                // The two slice scripts draw the cut, and the mesh one is given true for the wrath
                // variant.
                SlashEffectScript.DoSlice(aRotation);
                SlashEffectMeshScript.DoSlice(aRotation, true);

                // Each cast below throws InvalidCastException when the current opponent is not a
                // BlockerOpponent.
                CombatAction.GetInstance()._CurOpponent.SetNextState();
                CombatAction.GetInstance()._CurOpponent.PushEvent(new ActionState(CombatOpponent.STATE_STUN_END, true, null));
                ((BlockerOpponent)CombatAction.GetInstance()._CurOpponent).Update();

                if (!((BlockerOpponent)CombatAction.GetInstance()._CurOpponent).isBarrierAcitve )
                {
                    // The pool is fetched before SetWrathEnding resets the name. This spawn
                    // therefore uses whatever name an earlier SetWrathEnding call chose, and later
                    // calls go back to the default.
                    GameObjectPool wEnd = GameObjectPool.GetPool(wrathEnding);
						
					SetWrathEnding("Wrath Ending");
						
                    if (wEnd != null)
                    {
                        GameObject endingEffect = wEnd.GetInstance(aPosition).gameObject;
                        endingEffect.transform.LookAt(GameCamera.camera.transform.position);
                        // After facing the camera, the effect is rolled about its own forward axis
                        // once on this line and again on the next, so the total roll is twice
                        // aRotation; for example 30 gives 60 degrees.
                        endingEffect.transform.RotateAround(endingEffect.transform.position, endingEffect.transform.forward, aRotation);
                        endingEffect.transform.RotateAround(endingEffect.transform.position, endingEffect.transform.forward, aRotation);
                    }
                    else
                    {
                        Debug.LogError("Missing wrath pool object " + wrathEnding);
                    }
                }                
                break;

            case EffectEnum.Slice:
                
            // Slice has no body of its own and falls through, so Slice and SliceBig share this
            // code.
            case EffectEnum.SliceBig:
               
                // The rage slash is used only when rage is on and the opponent's barrier is down.
                // With rage on and the barrier up, the Slash_Fire_power pool is used.
                bool wrath = false;
                if (_AngelRage && !((BlockerOpponent)CombatAction.GetInstance()._CurOpponent).isBarrierAcitve )
                {
                    wrath = true;
                }

                GameObject slice = null;
                if (!wrath)
                {
                    GameObjectPool pool = GameObjectPool.GetPool("Slash_Fire_power");
                    if (pool != null)
                    {
                        slice = pool.GetInstance(aPosition).gameObject;
                    }
                }
                else
                {
                    GameObjectPool pool = GameObjectPool.GetPool("Slash_Rage");
                    if (pool != null)
                    {
                        slice = pool.GetInstance(aPosition).gameObject;
                    }
                }

                if (slice != null)
                {
					// The slash faces a point 1.4 units above the hero's origin and is then rolled
					// twice by aRotation, like the wrath ending.
					Vector3 aLookPoint = Hero.ingameModel.transform.position +  new Vector3(0,1.4f,0);
					
					slice.transform.LookAt(aLookPoint);
                    slice.transform.RotateAround(slice.transform.position, slice.transform.forward, aRotation);
                    slice.transform.RotateAround(slice.transform.position, slice.transform.forward, aRotation);
                }

                // The mesh slice is drawn even when no pooled slash could be spawned.
                SlashEffectMeshScript.DoSlice(aRotation, wrath);
                break;

            case EffectEnum.DemonRoar:                
                if (CombatAction.GetInstance() != null && CombatAction.GetInstance().Enemy != null)
                {
                }
                break;

            case EffectEnum.AngelSlideLeft:
                // Plays the Dash Metal particles under both heels. A missing child in either path
                // throws, because FindChild returns null and the next call dereferences it.
                if (Hero.ingameModel != null)
                {                    
                    GameObject heroShoesLeft = Hero.ingameModel.transform.FindChild("Skeleton_GRP").FindChild("L_RF_Heel_bind").FindChild("Dash Metal").gameObject;                    
                    GameObject heroShoesRight = Hero.ingameModel.transform.FindChild("Skeleton_GRP").FindChild("R_RF_Heel_bind").FindChild("Dash Metal").gameObject;                    

                    heroShoesLeft.GetComponent<ParticleSystem>().Play();
                    heroShoesRight.GetComponent<ParticleSystem>().Play();
                }
                break;

            case EffectEnum.DemonTakeOff:
                // Both take-off dust systems are direct children of the enemy root, and both are
                // played together.
                if (CombatAction.GetInstance() != null && CombatAction.GetInstance().Enemy != null)
                {
                    GameObject flyingDustParticleLeft = CombatAction.GetInstance().Enemy.transform.FindChild("Boss 1 Special Attack Take Off1").gameObject;                    
                    flyingDustParticleLeft.GetComponent<ParticleSystem>().Play();

                    GameObject flyingDustParticleRight = CombatAction.GetInstance().Enemy.transform.FindChild("Boss 1 Special Attack Take Off2").gameObject;                   
                    flyingDustParticleRight.GetComponent<ParticleSystem>().Play();
                }
                break;

            case EffectEnum.DemonLand:
                if (CombatAction.GetInstance() != null && CombatAction.GetInstance().Enemy != null)
                {
                }
                break;
            case EffectEnum.BlockerSpecialHit:
                if (CombatAction.GetInstance() != null && CombatAction.GetInstance().Enemy != null)
                {
                    // The effect spawns at the SwordFollow bone when it can be found through the
                    // checked path; otherwise it uses the position the caller passed in.
                    Transform demonTransform = CombatAction.GetInstance().Enemy.transform;
                    if(demonTransform.Find("nurbsCircle1_PH") != null && demonTransform.Find("nurbsCircle1_PH").transform.FindChild("nurbsCircle1_SN") != null 
                        && demonTransform.Find("nurbsCircle1_PH").transform.FindChild("nurbsCircle1_SN").FindChild("nurbsCircle1").FindChild("joint10").FindChild("SwordFollow") != null)
                    {
                        aPosition = demonTransform.Find("nurbsCircle1_PH").transform.FindChild("nurbsCircle1_SN").FindChild("nurbsCircle1").FindChild("joint10").FindChild("SwordFollow").position ;
                    }
                    
                    InstantiatePrefab("DorteVan/Prefabs/Combat/CombatEffects/BlockerDemon/FX_Blocker_SpecialAttack_01",aPosition,Quaternion.identity);
                }   
                break;
            case EffectEnum.BlockerMagicSpecialHit:
                if (CombatAction.GetInstance() != null && CombatAction.GetInstance().Enemy != null)
                {
                    Transform demonTransform = CombatAction.GetInstance().Enemy.transform;
                    // The explosion spawns 4.5 units in front of the enemy along its forward axis,
                    // with no rotation.
                    aPosition = demonTransform.position + demonTransform.forward * 4.5f;
                    InstantiatePrefab("DorteVan/Prefabs/Combat/CombatEffects/FireExplosion", aPosition, Quaternion.identity);

                }
                break;
            case EffectEnum.BlockerMagicSpecialCharge:
                if (CombatAction.GetInstance() != null && CombatAction.GetInstance().Enemy != null)
                {
                    Transform demonTransform = CombatAction.GetInstance().Enemy.transform;
                    // Offset in the enemy's own axes: 4.967883 units straight up, 1.4 units to its
                    // left (negative right) and 2.7 units forward.
                    aPosition = demonTransform.position + new Vector3(0,4.9678830f,0) + demonTransform.right * -1.4f + demonTransform.forward * 2.7f;                  
                    InstantiatePrefab("DorteVan/Prefabs/Combat/CombatEffects/Boss 1 Special Charge", aPosition, Quaternion.identity);

                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// LookAt aims the effect at the camera, and negating forward then turns it to point away from
    /// the camera.
    /// </summary>
    public void ParryEffect(Vector3 aEffectPosition)
    {
        GameObjectPool poolParted = GameObjectPool.GetPool("ParryParticle_TakeDamage");
        if (poolParted != null)
        {
            // The normal parry uses the same ParryParticle_TakeDamage pool as ParryDamageEffect;
            // only the fireball follow-up differs.
            GameObject parry = poolParted.GetInstance(aEffectPosition).gameObject;
            parry.transform.LookAt(GameCamera.camera.transform.position);
            parry.transform.forward = -parry.transform.forward;
        }
        if (PlayFireballDestroyedOnNextParry)
        {
            // Spawns the extra fireball hit and clears the flag, so the next parry plays without
            // it.
            ParryFireBallParryEffect(aEffectPosition);
            PlayFireballDestroyedOnNextParry = false;
        }
    }

    public void PerfectParryEffect(Vector3 aEffectPosition)
    {
        GameObjectPool poolPartedPerfect = GameObjectPool.GetPool("ParryParticle_Perfect");
        if (poolPartedPerfect != null)
        {
            // Same facing as ParryEffect (away from the camera), but from the perfect-parry pool;
            // it also consumes the fireball flag.
            GameObject parryPerfect = poolPartedPerfect.GetInstance(aEffectPosition).gameObject;
            parryPerfect.transform.LookAt(GameCamera.camera.transform.position);
            parryPerfect.transform.forward = -parryPerfect.transform.forward;
        }
        if (PlayFireballDestroyedOnNextParry)
        {
            ParryFireBallParryEffect(aEffectPosition);
            PlayFireballDestroyedOnNextParry = false;
        }
    }

    /// <summary>
    /// Same spawn and facing as ParryEffect, without the fireball follow-up.
    /// </summary>
    public void ParryDamageEffect(Vector3 aEffectPosition)
    {
        GameObjectPool poolParted = GameObjectPool.GetPool("ParryParticle_TakeDamage");
        if (poolParted != null)
        {
            GameObject parry = poolParted.GetInstance(aEffectPosition).gameObject;
            parry.transform.LookAt(GameCamera.camera.transform.position);
            parry.transform.forward = -parry.transform.forward;
        }
    }

    public void ParryFireBallParryEffect(Vector3 aEffectPosition)
    {
        GameObjectPool poolFireBallParry = GameObjectPool.GetPool("Nemesis_FireballHit");
        if (poolFireBallParry != null)
        {
            // The fireball hit keeps the pool's own orientation; only its position is set.
            GameObject parryFireBall = poolFireBallParry.GetInstance(aEffectPosition).gameObject;
        }
    }
    
    public void ParryDemonTakeHitEffect(Vector3 aEffectPosition)
    {
        if (!isActive) return;
    }

    public void AddBurningEffectToPlayer()
    {

    }

    public void WrathHitEffect(Vector3 aPosition, Quaternion aRotation)
    {
        if (!isActive) return;
        // Uses Instantiate directly instead of InstantiatePrefab, so the explosion is not parented
        // under the effects object.
        Instantiate(Resources.Load("DorteVan/Prefabs/Combat/CombatEffects/HitAndParry/Rath_Attack_Explosion" ), aPosition, aRotation );
    }

    public void DemonDeathEffect( Vector3 aPosition, Quaternion aRotation )
    {
        if (!isActive) return;
        InstantiatePrefab( "DorteVan/Prefabs/Combat/CombatEffects/HitAndParry/Demon_killed", aPosition, aRotation );
    }

    /// <summary>
    /// Spawns only while CombatAction reports wrath active and the opponent's barrier is down;
    /// otherwise the hit draws nothing. The cast throws when the current opponent is not a
    /// BlockerOpponent.
    /// </summary>
    public void HitEffect(Vector3 aEffectPosition)
    {
		if (CombatAction.GetInstance().GetIsWrathActive() && !((BlockerOpponent)CombatAction.GetInstance()._CurOpponent).isBarrierAcitve)
		{
			GameObjectPool pool = GameObjectPool.GetPool(wrathHitEffectName);
			if (pool != null)
			{
				GameObject hitEffect = pool.GetInstance(aEffectPosition).gameObject;
				hitEffect.transform.LookAt(GameCamera.camera.transform.position);
				hitEffect.transform.forward = -hitEffect.transform.forward;
			}
		}
    }
	
	/// <summary>
	/// Each setter's default argument is the field's starting value, so calling it with no argument
	/// restores the default pool name.
	/// </summary>
	public void SetHitEffect(string aHitEffect = "Wrath_HitEffect")
	{
		wrathHitEffectName = aHitEffect;		
	}
	public void SetPreHitEffect(string aHitEffect = "Wrath_PreHitEffect")
	{
		wrathPreHitEffectName = aHitEffect;		
	}
	public void SetWrathEnding(string aWrathEnding = "Wrath Ending")
	{
		wrathEnding = aWrathEnding;		
	}

    /// <summary>
    /// Skips spawning while the opponent's barrier is up. The effect is turned toward the camera,
    /// and unlike the hit effect its forward is not negated.
    /// </summary>
    public void PreHitEffect(Vector3 aEffectPosition)
    {
        if (((BlockerOpponent)CombatAction.GetInstance()._CurOpponent).isBarrierAcitve )
        {
            return;
        }
        GameObjectPool pool = GameObjectPool.GetPool(wrathPreHitEffectName);
        if (pool != null)
        {
            GameObject preHitEffect = pool.GetInstance(aEffectPosition).gameObject;
            preHitEffect.transform.LookAt(GameCamera.camera.transform.position);
            preHitEffect.transform.forward = preHitEffect.transform.forward;
        }
    }
	
	public void HeroHitEffect(Vector3 aEffectPosition)
	{
        if (!isActive) return;
        // The hero hit keeps the pool's orientation and is placed at the given point only.
        GameObjectPool poolCombo = GameObjectPool.GetPool("HeroHitEffect");
        if (poolCombo != null)
        {
            GameObject comboHit = poolCombo.GetInstance(aEffectPosition).gameObject;            
        }
	}

    public void PhysicsMaterialEffect(PhysicMaterial physicMaterial, Transform transform, bool useRotation = true) 
	{
        // Looks up the effect by the physic material's name. With useRotation false, the
        // default-constructed Quaternion is passed instead of the transform's rotation.
        // overrideActivator is not passed, so nothing spawns while inactive.
        EffectData data = EffectPackage.GetByPhysicMaterial(physicMaterial.name);
        if (data != null) 
        {
            this.ExecuteEffectData(data, transform.position, useRotation ? transform.rotation : new Quaternion());
        }
	}

    public GameObject PlayEffect(string particleName, Vector3 position, bool overrideActivator = false)
    {
        // overrideActivator lets callers spawn while isActive is false; it is passed on so
        // ExecuteEffectData also lets the spawn through.
        if (!overrideActivator && !this.isActive)
        {
            return null;
        }

        EffectData data = EffectPackage.GetByName(particleName);
        if (data != null)
        {
            return this.ExecuteEffectData(data, position, Quaternion.identity, overrideActivator);
        }
        return null;        
    }

    public GameObject PlayEffect(string particleName, Vector3 position, Vector3 rotation, bool overrideActivator = false)
    {
        if (!overrideActivator && !this.isActive)
        {
            return null;
        }

        EffectData data = EffectPackage.GetByName(particleName);
        if (data != null) 
        {
            // The rotation argument is Euler angles in degrees, converted with Quaternion.Euler.
            return this.ExecuteEffectData(data, position, Quaternion.Euler(rotation), overrideActivator);
        }
        return null;        
    }

    /// <summary>
    /// Spawns from the pool named particleName at aParent's position. The catch swallows any
    /// failure here, including a missing PooledParticleSystem component, and logs only a warning.
    /// </summary>
    public void PlayPooledEffect(string particleName, Transform aParent)
    {
        try
        {
            if (aParent != null)
            {
                GameObjectPool pool = GameObjectPool.GetPool(particleName);
                if (pool != null)
                {
                    GameObject pooledEffect = pool.GetInstance(aParent.transform.position).gameObject;
                    // The parent the pool gave the instance is stored in OriginalParent before any
                    // reparenting below.
                    pooledEffect.GetComponent<PooledParticleSystem>().OriginalParent = pooledEffect.transform.parent;

                    // Unless ForceWorldSpace is set, the effect is made a child of aParent so it
                    // moves with it; otherwise it stays at the spawn position in world space.
                    if (!pooledEffect.GetComponent<PooledParticleSystem>().ForceWorldSpace)
                    {
                        pooledEffect.transform.position = aParent.transform.position;
                        pooledEffect.transform.parent = aParent;
                    }
                }
            }
            else
            {
                Debug.LogWarning("Missing parrent for effect " + particleName);
            }
        }
        catch
        {
            Debug.LogWarning("Bugg playing pooled effect:" + particleName);
        }
    }

    /// <summary>
    /// The sound plays first, even when the data has no prefab path, and in that case null is
    /// returned. The prefab is loaded from the ResourcePool "Effects" group and spawned; fixed and
    /// relative offsets are applied, then an EffectSatellite gets the duration.
    /// </summary>
    public GameObject ExecuteEffectData(EffectData data, Vector3 position, Quaternion rotation, bool overrideActivator = false)
    {
        if (!overrideActivator && !this.isActive)
        {
            return null;
        }

        Debug.DrawLine(position, position + Vector3.up * 30, Color.red);
        string path = data.GetPath();

        // A named sound event takes priority, and the enum sound plays only when soundName is null
        // or empty.
        if (!string.IsNullOrEmpty(data.soundName))
        {
            SoundManager.GetInstance.PlaySoundEvent(data.soundName, position, true, false);
		}
        else
        {
            SoundManager.GetInstance.Play(data.sound, position);
        }

        if (string.IsNullOrEmpty(path))
        {
            return null;
        }

        var resource = ResourcePool.Load("Effects", path);
        // InstantiatePrefab returns null while isActive is false, so isActive is held on for this
        // call when overrideActivator is true.
        bool wasActive = this.isActive;
        GameObject instance;
        try
        {
            // Forces the flag on for this one call; the finally block restores the old value even
            // if instantiation throws.
            this.isActive = wasActive || overrideActivator;
            instance = this.InstantiatePrefab(resource, position, rotation);
        }
        finally
        {
            this.isActive = wasActive;
        }
        // instance is never null here: with the flag on, InstantiatePrefab either returns an
        // object or throws. Fixed axes replace coordinates; the relative block runs after it and
        // adds to them. For example, fixed Y 2 with relative Y 0.5 ends at Y 2.5.
        if (data.useFixedPositions)
        {
            var pos = instance.transform.position;
            if (data.useFixedPosX)
            {
                pos.x = data.fixedPosX;
            }
            if (data.useFixedPosY)
            {
                pos.y = data.fixedPosY;
            }
            if (data.useFixedPosZ)
            {
                pos.z = data.fixedPosZ;
            }

            instance.transform.position = pos;
        }
        if (data.useRelativePositions) 
        {
            var pos = instance.transform.position;
            if (data.useRelativePosX) 
            {
                pos.x += data.relativePosX;
            }
            if (data.useRelativePosY)
            {
                pos.y += data.relativePosY;
            }
            if (data.useRelativePosZ)
            {
                pos.z += data.relativePosZ;
            }

            instance.transform.position = pos;
        }
        // A new EffectSatellite is added on every call and given the duration from the data.
        var satellite = instance.AddComponent<EffectSatellite>();
        satellite.duration = data.duration;

        // The data's ForceWorldSpace is copied only when the prefab has a PooledParticleSystem.
        if (instance.GetComponent<PooledParticleSystem>() != null)
        {
            instance.GetComponent<PooledParticleSystem>().ForceWorldSpace = data.ForceWorldSpace;
        }

        return instance;
    }

    /// <summary>
    /// Both snow objects are created on the first step under the effects parent, which must already
    /// exist. A left step only plays the footstep sound. A right step also moves the right snow
    /// object to the toe joint found through the named chain and restarts its particles.
    /// </summary>
    public void SnowStepEffect(bool aIsLeft)
    {
        if (_SnowStepLeftObject == null)
        {
            _SnowStepLeftObject = Instantiate(Resources.Load("DorteVan/Prefabs/Effects/Hero Step Snow")) as GameObject;
            _SnowStepLeftObject.name = "SnowStepLeft";
            _SnowStepLeftObject.transform.parent = _EffectParentGameObject.transform;
        }

        if (_SnowStepRightObject == null)
        {
            _SnowStepRightObject = Instantiate(Resources.Load("DorteVan/Prefabs/Effects/Hero Step Snow")) as GameObject;
            _SnowStepRightObject.name = "SnowStepRight";
            _SnowStepRightObject.transform.parent = _EffectParentGameObject.transform;
        }

        if (aIsLeft)
        {
            SoundManager.GetInstance.Play(SoundType.ANGEL_FOOTSTEP, false, false);
        }
        else
        {
            SoundManager.GetInstance.Play(SoundType.ANGEL_FOOTSTEP, false, false);
            Transform aTrans = Hero.ingameModel.transform.FindChild("charName_Skeleton_grp").FindChild("charName_spine_low_jnt").FindChild("charName_hip_jnt").FindChild("charName_lf_upLeg_jnt").FindChild("charName_lf_knee_jnt").FindChild("charName_lf_ankle_jnt").FindChild("charName_lf_ball_jnt").Find("charName_lf_toe_jnt");
            _SnowStepRightObject.transform.position = new Vector3(aTrans.transform.position.x, aTrans.transform.position.y, aTrans.transform.position.z);
            // Stop followed by Play restarts a system that is still emitting from its first step.
            _SnowStepRightObject.GetComponent<ParticleSystem>().Stop();
            _SnowStepRightObject.GetComponent<ParticleSystem>().Play();
        }
    }

    /// <summary>
    /// Picks a trail prefab from the attack state and spawns it at TrailSpawn's position and
    /// rotation. Combo and pivot states reuse the Right and Left trails, and any state not listed
    /// spawns nothing. C# == on strings compares their contents.
    /// </summary>
    public void RageTrail(string attackString)
    {
        Transform trailSpawn = Hero.ingameModel.transform.GetChild(0).transform.FindChild("Angel_rig_grp").FindChild("TrailSpawn");

        if (attackString == HeroController.STATE_ATTACK_UP)
        {
            InstantiatePrefab( "DorteVan/Prefabs/Combat/CombatEffects/RageAttackTrails/FX_HeroAttackRage_Up", trailSpawn.position, trailSpawn.rotation );
        }
        else if (attackString == HeroController.STATE_ATTACK_DOWN)
        {
            InstantiatePrefab( "DorteVan/Prefabs/Combat/CombatEffects/RageAttackTrails/FX_HeroAttackRage_Down", trailSpawn.position, trailSpawn.rotation );
        }
        else if ( attackString == HeroController.STATE_ATTACK_RIGHT )
        {
            InstantiatePrefab( "DorteVan/Prefabs/Combat/CombatEffects/RageAttackTrails/FX_HeroAttackRage_Right", trailSpawn.position, trailSpawn.rotation );
        }
        else if ( attackString == HeroController.STATE_ATTACK_RIGHT_UP )
        {
            InstantiatePrefab( "DorteVan/Prefabs/Combat/CombatEffects/RageAttackTrails/FX_HeroAttackRage_RightUp", trailSpawn.position, trailSpawn.rotation );
        }
        else if ( attackString == HeroController.STATE_ATTACK_RIGHT_DOWN )
        {
            InstantiatePrefab( "DorteVan/Prefabs/Combat/CombatEffects/RageAttackTrails/FX_HeroAttackRage_RightDown", trailSpawn.position, trailSpawn.rotation );
        }
        else if ( attackString == HeroController.STATE_ATTACK_RIGHT_COMBO || attackString == HeroController.STATE_ATTACK_RIGHT_PIVOT )
        {
            InstantiatePrefab( "DorteVan/Prefabs/Combat/CombatEffects/RageAttackTrails/FX_HeroAttackRage_Right", trailSpawn.position, trailSpawn.rotation );
        }
        else if ( attackString == HeroController.STATE_ATTACK_LEFT )
        {
            InstantiatePrefab( "DorteVan/Prefabs/Combat/CombatEffects/RageAttackTrails/FX_HeroAttackRage_Left", trailSpawn.position, trailSpawn.rotation );
        }
        else if ( attackString == HeroController.STATE_ATTACK_LEFT_UP )
        {
            InstantiatePrefab( "DorteVan/Prefabs/Combat/CombatEffects/RageAttackTrails/FX_HeroAttackRage_LeftUp", trailSpawn.position, trailSpawn.rotation );
        }
        else if ( attackString == HeroController.STATE_ATTACK_LEFT_DOWN )
        {
            InstantiatePrefab( "DorteVan/Prefabs/Combat/CombatEffects/RageAttackTrails/FX_HeroAttackRage_LeftDown", trailSpawn.position, trailSpawn.rotation );
        }
        else if ( attackString == HeroController.STATE_ATTACK_LEFT_COMBO || attackString == HeroController.STATE_ATTACK_LEFT_PIVOT )
        {
            InstantiatePrefab( "DorteVan/Prefabs/Combat/CombatEffects/RageAttackTrails/FX_HeroAttackRage_Left", trailSpawn.position, trailSpawn.rotation );
        }
        else if ( attackString == HeroController.STATE_ATTACK_HARD_HIT_UP_COMBO )
        {
            InstantiatePrefab("DorteVan/Prefabs/Combat/CombatEffects/RageAttackTrails/FX_HeroAttackRage_DownCombo", trailSpawn.position, trailSpawn.rotation);
        }
    }

    public GameObject InstantiatePrefab(string path)
    {
        if (!isActive) return null;
        // Spawns at the world origin with no rotation.
        return InstantiatePrefab(path, Vector3.zero, Quaternion.identity);
    }

    public GameObject InstantiatePrefab(string path, Vector3 position, Quaternion rotation)
    {
        if (!isActive) return null;
        // Resources.Load returns null for a path that does not exist.
        return InstantiatePrefab(UnityEngine.Resources.Load(path), position, rotation);
    }

    public GameObject InstantiatePrefab(UnityEngine.Object prefab, Vector3 position, Quaternion rotation)
    {
        if (!isActive) return null;
        // Instantiate with a null prefab (for example, a Resources path that does not exist) throws;
        // a non-GameObject asset makes instance null and the parenting below throws.
        GameObject instance = UnityEngine.Object.Instantiate(prefab, position, rotation) as GameObject;

        if (_EffectParentGameObject == null)
        {
            // This is the only place the shared effects parent is created; every instance from
            // this method is parented to it.
            _EffectParentGameObject = new GameObject("Effects");
        }

        instance.transform.parent = _EffectParentGameObject.transform;

        return instance;
    }

    /// <summary>
    /// Spawns the killingEffect pool at a bone and rotates it by the last attack. overrideBone,
    /// when given, is used as that bone and the opponent is not looked up. Otherwise the bone named
    /// "KillingEffect" is taken from the opponent's bone list; that name is fixed, and the
    /// killingEffect argument only names the pool.
    /// </summary>
    public void StartBloodEffectOnEnemy(string aLastAttackState, GameObject enemy = null, GameObject overrideBone = null, string killingEffect = "KillingEffect")
    {        
        BlockerOpponent aOpponent = null;
        if (overrideBone == null)
        {
            // The cast throws when the current opponent is not a BlockerOpponent. It is skipped
            // entirely when an override bone is given.
            aOpponent = (BlockerOpponent)CombatAction.GetInstance()._CurOpponent;
        }        

        if (enemy == null)
        {
            enemy = CombatAction.GetInstance().Enemy;
        }

		if (aOpponent != null || overrideBone != null)
		{
			if (enemy != null)
			{
				if (overrideBone != null || aOpponent.boneList != null)
				{						
					GameObject killEffect = overrideBone;								
					if (overrideBone == null)
					{
						// The bone list is pointed at this enemy before the bone is read from it.
						aOpponent.boneList.SetGameObject(enemy);
						killEffect = aOpponent.boneList.GetBone(enemy, "KillingEffect");
					}
					
					GameObjectPool KillingEffect = GameObjectPool.GetPool(killingEffect);
					if (KillingEffect != null)
					{
						GameObject bloodEffect = KillingEffect.GetInstance(killEffect.transform.position).gameObject;

						// The bone transform is handed to the pooled system as FollowObject, and
						// the effect starts with the enemy's rotation.
						bloodEffect.GetComponent<PooledParticleSystem>().FollowObject = killEffect.transform;
						bloodEffect.transform.rotation = enemy.transform.rotation;
			
                        // Degrees swung about the world up axis through the enemy's position.
                        // Right-side attacks swing by -30. Up and left-side attacks first turn 180
                        // degrees in place, then swing by +30. Any other state, such as
                        // STATE_ATTACK_DOWN, keeps the enemy's rotation.
                        float rotationSpeed = 30.0f;
						if (HeroController.STATE_ATTACK_RIGHT == aLastAttackState ||
							HeroController.STATE_ATTACK_RIGHT_UP == aLastAttackState ||
							HeroController.STATE_ATTACK_RIGHT_DOWN == aLastAttackState)
						{
							bloodEffect.transform.Rotate(bloodEffect.transform.forward, 0, Space.Self);
							bloodEffect.transform.RotateAround(enemy.transform.position, Vector3.up, -rotationSpeed);
						}
						if (HeroController.STATE_ATTACK_UP == aLastAttackState ||
						   HeroController.STATE_ATTACK_LEFT_UP == aLastAttackState ||
						   HeroController.STATE_ATTACK_LEFT == aLastAttackState ||
						   HeroController.STATE_ATTACK_LEFT_DOWN == aLastAttackState)
						{
							bloodEffect.transform.Rotate(bloodEffect.transform.forward, 180, Space.Self);
							bloodEffect.transform.RotateAround(enemy.transform.position, Vector3.up, rotationSpeed);
						}
					}
				}
				else
				{			
					Debug.LogError("Warning there is no oponent to spawn blood on");
				}
			}
			else
			{
				Debug.LogError("Warning there is no oponent to spawn blood on");
			}
		}
		else
		{
			Debug.LogError("Warning there is no oponent to spawn blood on");
		}
    }

    /// <summary>
    /// Listed Nemesis identifiers get no smoke at all. Other enemies get one smoke 0.5 units above
    /// the KillingEffect bone. Non-Wanderers also get two more, placed one unit to the enemy's
    /// right and left of that same bone and following the arm bones. A missing CombatAction, enemy
    /// or bone list is logged instead.
    /// </summary>
    public void DemonSmokeEffect()
    {
        if (CombatAction.GetInstance() != null)
        {
            if (CombatAction.GetInstance().EnemyControllerScript.enemy.uniqueID == EnemyData.UniqueEnemyIdentifier.NemesisCorruptedState0
               ||
               CombatAction.GetInstance().EnemyControllerScript.enemy.uniqueID == EnemyData.UniqueEnemyIdentifier.NemesisCorruptedState1
               ||
               CombatAction.GetInstance().EnemyControllerScript.enemy.uniqueID == EnemyData.UniqueEnemyIdentifier.NemesisCorruptedState2
               ||
               CombatAction.GetInstance().EnemyControllerScript.enemy.uniqueID == EnemyData.UniqueEnemyIdentifier.NemesisCorruptedState3
               ||
               CombatAction.GetInstance().EnemyControllerScript.enemy.uniqueID == EnemyData.UniqueEnemyIdentifier.NemesisCorruptedState05
               ||
               CombatAction.GetInstance().EnemyControllerScript.enemy.uniqueID == EnemyData.UniqueEnemyIdentifier.NemesisCorruptedState15
               ||
               CombatAction.GetInstance().EnemyControllerScript.enemy.uniqueID == EnemyData.UniqueEnemyIdentifier.NemesisNonCorrupted
               ||
               CombatAction.GetInstance().EnemyControllerScript.enemy.uniqueID == EnemyData.UniqueEnemyIdentifier.NemesisNonCorruptedTutorial )
            {
                return;
            }

            if (CombatAction.GetInstance().Enemy != null)
            {                
                // The cast throws when the current opponent is not a BlockerOpponent.
                BlockerOpponent aOpponent = (BlockerOpponent)CombatAction.GetInstance()._CurOpponent;                

                if (aOpponent.boneList != null)
                {
                    aOpponent.boneList.SetGameObject(CombatAction.GetInstance().Enemy);
                    GameObject killedSmoke = aOpponent.boneList.GetBone(CombatAction.GetInstance().Enemy, "KillingEffect");
                    GameObject killedSmokeLeft = aOpponent.boneList.GetBone(CombatAction.GetInstance().Enemy, "KillingEffectArmLeft");
                    GameObject killedSmokeRight = aOpponent.boneList.GetBone(CombatAction.GetInstance().Enemy, "KillingEffectArmRight");
                    spawnSmoke(killedSmoke.transform.position + new Vector3(0, 0.5f, 0), killedSmoke.transform);
                    if (CombatAction.GetInstance().EnemyControllerScript.EnemyType != EnemyData.EnemyType.Wanderer)
                    {
                        // Both arm smokes start from the KillingEffect bone's position, not from
                        // the arm bones; only FollowObject uses the arm bones.
                        spawnSmoke(killedSmoke.transform.position + new Vector3(0, 0, 0) + CombatAction.GetInstance().Enemy.transform.right * 1, killedSmokeLeft.transform);
                        spawnSmoke(killedSmoke.transform.position + new Vector3(0, 0, 0) + -CombatAction.GetInstance().Enemy.transform.right * 1, killedSmokeRight.transform);
                    }
                }
                else
                {
                    Debug.LogError("missing bone list for enemy in DemonSmokeEffect", aOpponent.GetGameObject());
                }
            }
            else
            {
                Debug.LogError("Missing enemy in combat action for DemonSmokeEffect");
            }
        }
        else
        {
            Debug.LogError("Missing combat action for DemonSmokeEffect");
        }
    }

    public void spawnSmoke(Vector3 aPos, Transform aFollow = null)
    {
        // aFollow may be null, and it is handed to the pooled system unchanged as FollowObject.
        GameObjectPool pool = GameObjectPool.GetPool("Dissolve Smoke");
        if (pool != null)
        {
            GameObject smoke = pool.GetInstance(aPos).gameObject;
            smoke.GetComponent<PooledParticleSystem>().FollowObject = aFollow;
        }
    }

	/// <summary>
	/// Static editor helper. GetComponentsInChildren includes the object itself but, by default,
	/// only active children, and Play(true) also starts each system's child systems.
	/// </summary>
	public static void ForcePlayInEditMode(GameObject effectGameObject)
	{
		if (effectGameObject != null)
		{
			foreach (ParticleSystem ps in effectGameObject.GetComponentsInChildren<ParticleSystem>())
			{
				ps.Play(true);
			}
		}
	}
}
