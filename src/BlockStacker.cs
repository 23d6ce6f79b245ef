/*
 * Fills a width × length × height box with cubes spaced one unit apart under a new parent. Each
 * cube is scaled to blockSize, so gaps of 1 − blockSize remain; the defaults make 2,700 cubes.
 */
using UnityEngine;

public class BlockStacker : MonoBehaviour {
  [UnityEngine.HideInInspector]
  public GameObject blockParent;
  public int width = 30;
  public int length = 30;
  public int height = 3;
  public float blockSize = 0.8f;

  [UnityEngine.ContextMenu("Generate")]
  void Generate() {
    if (blockParent != null) {
      // Destroy in play mode, DestroyImmediate in the editor, where Destroy cannot be used.
      if (Application.isPlaying) Destroy(blockParent); else DestroyImmediate(blockParent);
    }
    blockParent = new GameObject("Blocks");
    
    for(int z = 0; z < length; z++) {
      for(int x = 0; x < width; x++) {
        for(int y = 0; y < height; y++) {
          var block = GameObject.CreatePrimitive(PrimitiveType.Cube);
          block.transform.parent = blockParent.transform;
          block.transform.position = new Vector3(x, y, z);
          block.transform.localScale = new Vector3(blockSize, blockSize, blockSize);
        }
      }
    }
  }
}
