/*
 * Builds a seeded level of tinted cube blocks and shows an on-screen button that rolls a new one.
 * Generate removes the previous blocks and materials, builds a tiled noise height field, draws a
 * 5×5×5 grid of random values, and turns each cell into a chain of blocks that sit on that field.
 * The seed drives every random choice. The New Level button derives the next seed and settings
 * from the current seed.
 */
using UnityEngine;

public class BlockBasher : MonoBehaviour {
  public Material material;

  /// <summary>
  /// Lazily builds one material per grid cell (125 in all). Each is a copy of the inspector
  /// material with both colour slots set to one of three random colours, with channels scaled into
  /// [0.1, 0.9). The array is rebuilt only after Generate or OnDestroy set it to null.
  /// </summary>
  private Material[] materials {
    get {
      int i, j;
      // create me three saturated colors
      PRNG prng = new PRNG(seed);
      Color[] sats = new Color[3];
      for(i = 0; i < sats.Length; i++) {
        Color saturated = new Color();
        saturated.r = prng.Next01() * 0.8f + 0.1f;
        saturated.g = prng.Next01() * 0.8f + 0.1f;
        saturated.b = prng.Next01() * 0.8f + 0.1f;
        sats[i] = saturated;
      }

      if(_materials == null || _materials.Length == 0) {
        _materials = new Material[GRID_SIZE * GRID_SIZE * GRID_SIZE];
        for(i = 0; i < _materials.Length; i++) {
          _materials[i] = new Material(material);
          _materials[i].CopyPropertiesFromMaterial(material);
          // Truncation gives a palette index of 0 to 2. For example, 0.7 * 3 = 2.1 picks index 2.
          j = (int)(prng.Next01() * sats.Length);
          _materials[i].SetColor("_Color", sats[j]);
          _materials[i].SetColor("_Color2", sats[j]);
        }
      }
      return _materials;
    }
  }
  private PerlinField _perlinField;
  private Material[] _materials;
  private GameObject _parentObject;
  private const int GRID_SIZE = 5;
  /// <summary>
  /// The parent is created by the first block placed. A destroyed Unity object compares equal to
  /// null, so after Generate or OnDestroy the next access makes a fresh one.
  /// </summary>
  private GameObject parentObject {
    get {
      if(_parentObject == null) {
        _parentObject = new GameObject("_Blocks");
      }
      return _parentObject;
    }
  }

  void Start() {
    Generate();
  }

  void OnDestroy() {
    if(_parentObject != null) {
      DestroyImmediate(_parentObject);
      // The materials are clones owned by this component, so they must be destroyed here.
      // Destroying the parent removes only the cubes.
      for(int i = 0; i < _materials.Length; i++) {
        DestroyImmediate(_materials[i]);
      }
      _materials = null;
    }
  }

  void OnGUI() {
    DrawGUI();
  }
  
  string _levelName = string.Empty;
  void DrawGUI() {
    // The label is a quarter of the screen wide, centred, and 80 pixels above the bottom edge. The
    // button has the same size and sits right beside it.
    Rect rect = new Rect(Screen.width / 2 - Screen.width / 8, Screen.height - 80, Screen.width / 4, 30);
    GUI.Label(rect, _levelName, GUI.skin.box);
    rect.x += rect.width;
    if(GUI.Button(rect, "New Level")) {
      PRNG prng = new PRNG(seed);
      // get a new seed
      this.seed = (int)(prng.Next());
      // If Next01 stays below 1, density becomes 2 to 4, maxHeight 1 to 7, and angular variance 0
      // to 19 degrees.
      this.density = (int)(prng.Next01() * 3) + 2;
      this.maxHeight = (int)(prng.Next01() * 7) + 1;
      this.angularVarianceDegrees = (int)(prng.Next01() * 20);

      this.Generate();
    }
  } 

  [UnityEngine.ContextMenu("Generate")]
  void Generate() {
    // delete old stuff
    if(_parentObject != null) {
      DestroyImmediate(_parentObject);
      for(int i = 0; i < _materials.Length; i++) {
        DestroyImmediate(_materials[i]);
      }
      _materials = null;
    }

    // deteremine our perlin field
    _perlinField = new PerlinField(128, 128, new PRNG(seed));

    // The field must exist before blocks are made, because GenerateBlocks samples it for every
    // block height.
    float[,,] grid = GetGrid3(seed);
    CreateFromGrid3(grid);
    _levelName = NameGen.GetRandomName(seed);
  }

  /// <summary>
  /// Fills the grid with one Next01 value per cell, with x varying fastest. Each value later sets a
  /// cell's block count and chain seed.
  /// </summary>
  float[, ,] GetGrid3(int seed) {
    PRNG rnd = new PRNG(seed);

    float[, ,] grid = new float[GRID_SIZE,GRID_SIZE,GRID_SIZE];
    for(int z = 0; z < GRID_SIZE; z++) {
      for(int y = 0; y < GRID_SIZE; y++) {
        for(int x = 0; x < GRID_SIZE; x++) {
          grid[x, y, z] = rnd.Next01();
        }
      }
    }
    return grid;
  }

  /// <summary>
  /// Cells are visited in the same order as GetGrid3, so materialIndex runs from 0 to 124. Cells
  /// are spaced 20 units apart in x and z. The value of y is ignored, so the five cells in a column
  /// share a base point.
  /// </summary>
  void CreateFromGrid3(float[, ,] grid) {
    int materialIndex = 0;
    for(int z = 0; z < GRID_SIZE; z++) {
      for(int y = 0; y < GRID_SIZE; y++) {
        for(int x = 0; x < GRID_SIZE; x++) {
          // make a position
          Vector3 cellPosition = transform.position;
          cellPosition[0] += x * 20;
          cellPosition[1] = 0;
          cellPosition[2] += z * 20;

          GenerateBlocks(cellPosition, grid[x, y, z], materials[materialIndex]);
          materialIndex++;
        }
      }
    }
  }

  

  void GenerateBlocks(Vector3 position, float gridValue, Material mat) {
    // gridValue scaled by density and truncated: density 3 and gridValue 0.7 give 2 blocks.
    int blockCount = (int)(gridValue * density);
    Vector3 pos = position;
    Vector3 scale = new Vector3();
    Vector3 rot = new Vector3();
    var dir = Vector3.forward;
    // Seeded from gridValue, so equal grid values give identical chains.
    PRNG rnd = new PRNG(((long) (gridValue * 548732)));
    for(int i = 0; i < blockCount; i++) {
      // Width and depth fall in [0.2, 8.2). The next step moves up to half of sqrMagnitude either
      // way along dir: scale (4, 2, 4) gives 36, so the offset lies in [-18, 18).
      scale[0] = (float)(rnd.Next01() * 8) + 0.2f;
      scale[1] = (float)(rnd.Next01() * maxHeight) + 0.2f;
      scale[2] = (float)(rnd.Next01() * 8) + 0.2f;
      // make the position
      pos += dir * (rnd.Next01() - 0.5f) * scale.sqrMagnitude;

      // now get our heights
      float height = 0;
      // Coordinates wrap into [0, 1), so heights repeat every 200 units; for example, x = 50 gives
      // -0.25, which wraps to 0.75. Two squarings raise the value to the fourth power, so 1.875
      // becomes about 12.4.
      height = _perlinField.channel.GetPixel01((pos[0] - 100) / 200f, (pos[2] - 100) / 200f);
      height *= height;
      height *= height;
      pos[1] = height;
      pos[1] = Mathf.Abs(pos[1]);

      // generate some angular variance
      rot[0] = (rnd.Next01() * 2 - 1) * angularVarianceDegrees;
      rot[1] = rnd.Next01() * 359;
      rot[2] = (rnd.Next01() * 2 - 1) * angularVarianceDegrees;
      

      // finally, make it happen
      GameObject block = GameObject.CreatePrimitive(PrimitiveType.Cube);
      block.transform.position = pos;
      block.transform.rotation = Quaternion.Euler(rot);
      block.transform.localScale = scale;
      block.tag = "ParkourEnabled";
      block.GetComponent<Renderer>().sharedMaterial = mat;
      block.transform.parent = this.parentObject.transform;
      // The next block steps along this block's rotated forward axis, so the chain turns with each
      // yaw.
      dir = block.transform.forward;

      // About 40% of blocks get motion. Drawing its seed from rnd shifts every later draw in the
      // chain.
      if(rnd.Next01() < 0.4f) {
        BlockMotion motion = block.AddComponent<BlockMotion>();
        motion.Randomize(rnd.Next());
      }
    }
  }

  /// <summary>
  /// A tiled value-noise map. Random layers at full, 1/2, 1/4 and 1/8 resolution are summed with
  /// weights 0.125, 0.25, 0.5 and 1.
  /// </summary>
  public class PerlinField {
    public int width;
    public int height;
    public Channel channel;

    public class Channel {
      public float[,] _v;
      public int width;
      public int height;
      public Channel(int width, int height) {
        this.width = width;
        this.height = height;
        this._v = new float[width, height];
      }

      public float GetPixel(int x, int y) {
        return _v[x, y];
      }

      /// <summary>
      /// Negative values lose their integer part and gain 1, and % 1 folds values above 1. For
      /// example, 1.3 becomes 0.3, which is index 38 of 128.
      /// </summary>
      public float GetPixel01(float x, float y) {
        while(x < 0) {
          x -= (int)x;
          x++;
        }
        while(y < 0) {
          y -= (int)y;
          y++;
        }
        x %= 1;  // could be def simplified
        y %= 1;

        return _v[(int)(x * width), (int)(y * height)];
      }

      public void SetPixel(int x, int y, float value) {
        _v[x, y] = value;
      }

      public void SetPixel01(float x, float y, float value) {
        while(x < 0) {
          x -= (int)x;
          x++;
        }
        while(y < 0) {
          y -= (int)y;
          y++;
        }
        x %= 1;  // could be def simplified
        y %= 1;

        _v[(int)(x * width), (int)(y * height)] = value;
      }
    }

    public PerlinField(int width, int height, PRNG rnd) {
      this.width = width;
      this.height = height;
      this.channel = new Channel(width, height);
      this.Generate(rnd);
    }

    void Generate(PRNG rnd) {
      // build different sized channels
      Channel chan8 = new Channel(width / 8, height / 8);
      Channel chan4 = new Channel(width / 4, height / 4);
      Channel chan2 = new Channel(width / 2, height / 2);

      this.channel = new Channel(width, height);

      // build out our chans
      int x, y;
      // Each coarse cell gets a value once, in the first row of its band, when x crosses into it.
      // Its draws are interleaved with the full-resolution draws in one fixed order.
      int pct8 = -1;
      int pct4 = -1;
      int pct2 = -1;
      int y8 = -1;
      int y4 = -1;
      int y2 = -1;
      for(y = 0; y < height; y++) {
        if(y / 8 > y8) {
          y8++;
          pct8 = -1;
        }
        if(y / 4 > y4) {
          y4++;
          pct4 = -1;
        }
        if(y / 2 > y2) {
          y2++;
          pct2 = -1;
        }
        for(x = 0; x < width; x++) {
          if(x / 8 > pct8) {
            pct8++;
            chan8.SetPixel(pct8, y8, rnd.Next01());
          }
          if(x / 4 > pct4) {
            pct4++;
            chan4.SetPixel(pct4, y4, rnd.Next01());
          }
          if(x / 2 > pct2) {
            pct2++;
            chan2.SetPixel(pct2, y2, rnd.Next01());
          }

          channel.SetPixel(x, y, rnd.Next01());
        }
      }

      // add them all together
      float plusX = 1f / width;
      float plusY = 1f / height;
      for(float cy = 0; cy < 1; cy += plusY) {
        for(float cx = 0; cx < 1; cx += plusX) {
          float q = channel.GetPixel01(cx, cy) * 0.125f + chan2.GetPixel01(cx, cy) * 0.25f + chan4.GetPixel01(cx, cy) * 0.5f + chan8.GetPixel01(cx, cy);
          channel.SetPixel01(cx, cy, q);
        }
      }
    }
  }

  [Range(0.1f, 13)]
  public float maxHeight = 3;
  [Range(1, 10)]
  public int density = 10;
  [Range(0, 90)]
  public float angularVarianceDegrees = 7f;
  /// <summary>
  /// Changes take effect only after Generate runs again.
  /// </summary>
  public int seed = 12345;
}
