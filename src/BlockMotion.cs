/*
 * Makes a block oscillate its position or rotation over time. Randomize picks the motion type,
 * wave shape, speed and distance from a seed. Start records the transform and its starting
 * position. Update then calls HandleMotion every frame.
 */
using UnityEngine;

public class BlockMotion : MonoBehaviour {
  public Motion motion1 = new Motion();

  void Start() {
    this.motion1.transform = transform;
    this.motion1.position = transform.position;
  }

  void Update() {
    this.motion1.HandleMotion();
  }

  public void Randomize(long seed) {
    PRNG rand = new PRNG(seed);
    motion1.type = (Motion.MotionType)Mathf.RoundToInt(rand.Next01() * System.Enum.GetNames(typeof(Motion.MotionType)).Length);
    motion1.waveType = (Motion.WaveType)Mathf.RoundToInt(rand.Next01() * System.Enum.GetNames(typeof(Motion.WaveType)).Length);
    motion1.speed = rand.Next01() * 1.8f + 0.1f;
    motion1.distance = rand.Next01() * 0.4f + 0.1f;
  }

  [System.Serializable]
  public class Motion {
    public enum MotionType {
      TRANSLATION, ROTATION
    }
    public enum WaveType {
      SINE, SAW, SQUARE
    }
    public MotionType type;
    public WaveType waveType;
    public Transform transform;
    public Vector3 position;
    public float distance = 0.1f;
    public float speed = 1;
    public Vector3 vector = Vector3.up;

    public void HandleMotion() {
      float wave = WaveAt(Time.time * speed);
      switch(type) {
        case MotionType.TRANSLATION:
          // The offset is applied from the position captured in Start, so the block swings around
          // where it was placed.
          this.transform.position = this.position + vector * wave * distance;
          break;
        case MotionType.ROTATION:
          // Rotation replaces the whole orientation with up to ±30 degrees about vector. This
          // discards the block's initial tilt and yaw.
          this.transform.eulerAngles = vector * wave * 30;
          break;
      }
    }

    public float WaveAt(float phase) {
      switch(waveType) {
        case WaveType.SINE: return Mathf.Sin(phase);
        // Triangle wave of period 4: 1 at phase=0, -1 at phase=2.
        case WaveType.SAW: return Mathf.Abs((phase % 4)-2) - 1;
        default:
        // This is a square wave of period 2 that takes only 0 or 1. Phase 0 gives 1 and phase 1
        // gives 0.
        case WaveType.SQUARE: return Mathf.RoundToInt(Mathf.Abs(((phase * 0.5f) % 1) * 2 - 1));
      }
    }
  }
}
