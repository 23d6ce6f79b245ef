/*
 * Finds the object named RandomDungeon when the scene starts, reapplies each tile's stored
 * lightmap data, then static-batches everything beneath it.
 */
using UnityEngine;

public class DungeonBatcher : MonoBehaviour {
  private void Start() {
    GameObject go = GameObject.Find("RandomDungeon");

    if (go == null) {
      Debug.Log("No Dungeon Found!!!");
      return;
    }

    foreach (WorldPositionsForLightProbs pos in go.GetComponentsInChildren<WorldPositionsForLightProbs>()) {
      pos.UpdateLightmapInformation();
    }

    StaticBatchingUtility.Combine(go);
  }
}
