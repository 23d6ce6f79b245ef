/*
 * On start, and only when the game world has a current dungeon, instantiates one of two effect
 * prefabs. The corrupted effect is used if the dungeon is corrupted or the hero has a relic quest
 * for its entrance, otherwise the normal effect. The effect is parented here or to overrideParent
 * and reset to an identity local transform. The component then disables itself in every case.
 */
using UnityEngine;

public class InsideDungeonObjectSpawner : MonoBehaviour {
	public GameObject corruptedEffect;
	public GameObject normalEffect;
	public Transform overrideParent;

	// Use this for initialization
	void Start () {
		if (Seltalio.data.GameController.world != null && Seltalio.data.GameController.world.currentZone != null && Seltalio.data.GameController.world.currentZone.currentDungeon != null) {
			GameObject effect = null;
			if (Seltalio.data.GameController.world.currentZone.currentDungeon.isCorrupted || Seltalio.data.Hero.HasRelicQuest(Seltalio.data.GameController.world.currentZone.currentDungeon.entrance)) {
				effect = Instantiate(corruptedEffect);
			} else {
				effect = Instantiate(normalEffect);
			}
			if (overrideParent == null) {
				effect.transform.parent = this.transform;
			} else {
				effect.transform.parent = overrideParent;
			}
			effect.transform.localPosition = Vector3.zero;
			effect.transform.localRotation = Quaternion.identity;
			effect.transform.localScale = Vector3.one;
		}
		this.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
