/*
 * Keeps a might effect object locked to a sword and visible only while the hero's heroic shard is
 * of the Might kind. Each LateUpdate copies position and rotation from the in-game sword model, or
 * from the cinematic sword when isCutsceneEffect is set. The effect therefore follows the sword's
 * pose for that frame. Visibility is polled every frame unless onlyInCombat is set; in that mode
 * combat start and end events take over. Travel events are subscribed in both modes.
 */
using UnityEngine;

public class migthShard : MonoBehaviour {

    public GameObject mightEffect;
    public bool onlyInCombat;
    public bool isCutsceneEffect;

    void LateUpdate() {
        // isCutsceneEffect picks the source: the in-game sword when false, the cinematic sword
        // when true. Each copy is taken component by component from that sword's transform.
        if ((Seltalio.data.Hero.sword != null) && !isCutsceneEffect) {
            if (Seltalio.data.Hero.sword.ingameModel != null) {
                mightEffect.transform.position = new Vector3(Seltalio.data.Hero.sword.ingameModel.transform.position.x, Seltalio.data.Hero.sword.ingameModel.transform.position.y,
                                                             Seltalio.data.Hero.sword.ingameModel.transform.position.z);
                mightEffect.transform.rotation = new Quaternion(Seltalio.data.Hero.sword.ingameModel.transform.rotation.x, Seltalio.data.Hero.sword.ingameModel.transform.rotation.y,
                                                                Seltalio.data.Hero.sword.ingameModel.transform.rotation.z, Seltalio.data.Hero.sword.ingameModel.transform.rotation.w);
            }
        }
        else if ((HeroGearCinematicController._cinematicSword != null) && isCutsceneEffect) {
            mightEffect.transform.position = new Vector3(HeroGearCinematicController._cinematicSword.transform.position.x, HeroGearCinematicController._cinematicSword.transform.position.y,
                                                             HeroGearCinematicController._cinematicSword.transform.position.z);
            mightEffect.transform.rotation = new Quaternion(HeroGearCinematicController._cinematicSword.transform.rotation.x, HeroGearCinematicController._cinematicSword.transform.rotation.y,
                                                                HeroGearCinematicController._cinematicSword.transform.rotation.z, HeroGearCinematicController._cinematicSword.transform.rotation.w);
        }

        // With onlyInCombat set, neither branch changes the object here, which leaves it to the
        // combat event handlers.
        if (Seltalio.data.Hero.shardManager != null) {
            // An equipped shard is not enough on its own: the heroic shard must be Might. With no
            // shard equipped, the effect is hidden.
            if (Seltalio.data.Hero.shardManager.IsAnyShardEquipped() && !onlyInCombat) {
                Seltalio.data.Shard heroicShard = Seltalio.data.Hero.shardManager.heroic;
                if (heroicShard != null && heroicShard.kind == Seltalio.data.Shard.Kind.Might) {
                    mightEffect.SetActive(true);
                } else {
                    mightEffect.SetActive(false);
                }
            } else if (!onlyInCombat) {
                mightEffect.SetActive(false);
            }
        }
    }

    void OnEnable() {
        Seltalio.data.Hero.OnTravel -= disableMightEffect;
        Seltalio.data.Hero.OnTravel -= enableMightEffect;

        // On travel, the disable handler runs before the enable handler, so a Might heroic shard
        // ends with the effect shown.
        Seltalio.data.Hero.OnTravel += disableMightEffect;
        Seltalio.data.Hero.OnTravel += enableMightEffect;

        if (onlyInCombat) {
            Seltalio.data.CombatManager.onCombatEnd -= disableMightEffect;
            Seltalio.data.CombatManager.onCombatStart -= enableMightEffect;

            Seltalio.data.CombatManager.onCombatStart += enableMightEffect;
            Seltalio.data.CombatManager.onCombatEnd += disableMightEffect;


        }
    }

    void OnDisable() {
        Seltalio.data.Hero.OnTravel -= disableMightEffect;
        Seltalio.data.Hero.OnTravel -= enableMightEffect;

        if (onlyInCombat) {
            Seltalio.data.CombatManager.onCombatEnd -= disableMightEffect;
            Seltalio.data.CombatManager.onCombatStart -= enableMightEffect;
        }
    }

    void enableMightEffect() {
        // Unlike the polling path, these handlers act only when the heroic shard is Might and
        // otherwise leave the object as it is.
        if (Seltalio.data.Hero.shardManager != null) {
            Seltalio.data.Shard heroicShard = Seltalio.data.Hero.shardManager.heroic;
            if (heroicShard != null && heroicShard.kind == Seltalio.data.Shard.Kind.Might) {
                mightEffect.SetActive(true);
            }
        }
    }

    void disableMightEffect() {
        if (Seltalio.data.Hero.shardManager != null) {
            Seltalio.data.Shard heroicShard = Seltalio.data.Hero.shardManager.heroic;
            if (heroicShard != null && heroicShard.kind == Seltalio.data.Shard.Kind.Might) {
                mightEffect.SetActive(false);
            }
        }
    }
}
