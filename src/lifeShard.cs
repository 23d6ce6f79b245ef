/*
 * Shows or hides a life effect object depending on whether the hero's heroic shard is of the Life
 * kind. Without onlyInCombat, Update polls the shard manager every frame. With onlyInCombat,
 * Update leaves the object alone and combat start and end events toggle it, while travel events
 * drive it in both modes.
 */
using UnityEngine;

public class lifeShard : MonoBehaviour {

    public GameObject lifeEffect;
    public bool onlyInCombat;

    void Update() {
        if (Seltalio.data.Hero.shardManager != null) {
            if (Seltalio.data.Hero.shardManager.IsAnyShardEquipped() && !onlyInCombat) {
                Seltalio.data.Shard heroicShard = Seltalio.data.Hero.shardManager.heroic;
                if (heroicShard != null && heroicShard.kind == Seltalio.data.Shard.Kind.Life) {
                    lifeEffect.SetActive(true);
                } else {
                    lifeEffect.SetActive(false);
                }
            } else if(!onlyInCombat) {
                lifeEffect.SetActive(false);
            }
        }
    }

    void OnEnable() {
        // Removing the handlers first keeps a repeated enable from registering the same handler
        // twice.
        Seltalio.data.Hero.OnTravel -= disableLifeEffect;
        Seltalio.data.Hero.OnTravel -= enableLifeEffect;

        // Both handlers test the same condition and run in this order, so travel with a Life
        // heroic shard leaves the effect active.
        Seltalio.data.Hero.OnTravel += disableLifeEffect;
        Seltalio.data.Hero.OnTravel += enableLifeEffect;

        if (onlyInCombat) {
            Seltalio.data.CombatManager.onCombatEnd -= disableLifeEffect;
            Seltalio.data.CombatManager.onCombatStart -= enableLifeEffect;

            Seltalio.data.CombatManager.onCombatStart += enableLifeEffect;
            Seltalio.data.CombatManager.onCombatEnd += disableLifeEffect;


        }
    }

    void OnDisable() {
        Seltalio.data.Hero.OnTravel -= disableLifeEffect;
        Seltalio.data.Hero.OnTravel -= enableLifeEffect;

        // The flag is read again here, so it must still hold its enable-time value for these
        // removals to match the additions.
        if (onlyInCombat) {
            Seltalio.data.CombatManager.onCombatEnd -= disableLifeEffect;
            Seltalio.data.CombatManager.onCombatStart -= enableLifeEffect;
        }
    }

    /// <summary>
    /// Changes nothing unless the heroic shard is Life.
    /// </summary>
    void enableLifeEffect() {
        Seltalio.data.Shard heroicShard = Seltalio.data.Hero.shardManager.heroic;
        if (heroicShard != null && heroicShard.kind == Seltalio.data.Shard.Kind.Life) {
            lifeEffect.SetActive(true);
        }
    }

    void disableLifeEffect() {
        Seltalio.data.Shard heroicShard = Seltalio.data.Hero.shardManager.heroic;
        if (heroicShard != null && heroicShard.kind == Seltalio.data.Shard.Kind.Life) {
            lifeEffect.SetActive(false);
        }
    }
}
