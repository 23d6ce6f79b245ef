// Stand-in for the Unity engine's Input (UnityEngine): no devices; a test or host feeds keys and touches
// through the Feed methods below. What is fed takes effect in the next frame
// (the first frame whose Time.frameCount is past the one it was fed in): a key fed down reads GetKeyDown in that
// frame and GetKey until fed up, then GetKeyUp for one frame. Touches persist: a Began or Moved touch reads
// Stationary in later frames until moved or ended, and an Ended touch is gone the frame after. While
// simulateMouseWithTouches is on, the first touch also drives mouse button 0 and the mouse position.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		private static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();
		private static readonly List<Touch> s_Touches = new List<Touch>();
		private static readonly List<Pending> s_Pending = new List<Pending>();
		private static Vector3 s_MousePosition;
		private static int s_Frame = -1;

		static Input()
		{
			simulateMouseWithTouches = true;
		}

		private struct Pending
		{
			public int fedFrame;
			public int delay;
			public Action apply;
		}

		public static bool simulateMouseWithTouches { get; set; }

		// The touches fed below stand for a touch screen.
		public static bool touchSupported
		{
			get { return true; }
		}

		public static Vector3 mousePosition
		{
			get
			{
				Sync();
				return s_MousePosition;
			}
		}

		public static int touchCount
		{
			get
			{
				Sync();
				return s_Touches.Count;
			}
		}

		public static Touch GetTouch(int index)
		{
			Sync();
			if (index < 0 || index >= s_Touches.Count)
			{
				throw new ArgumentException("Index out of bounds.");
			}
			return s_Touches[index];
		}

		public static bool GetKey(KeyCode key)
		{
			Sync();
			return s_Held.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			Sync();
			return s_Down.Contains(key);
		}

		public static bool GetKeyUp(KeyCode key)
		{
			Sync();
			return s_Up.Contains(key);
		}

		public static bool GetMouseButton(int button)
		{
			return GetKey(MouseKey(button));
		}

		public static bool GetMouseButtonDown(int button)
		{
			return GetKeyDown(MouseKey(button));
		}

		public static bool GetMouseButtonUp(int button)
		{
			return GetKeyUp(MouseKey(button));
		}

		// "Horizontal"/"Vertical" from the held arrow or WASD keys, else 0.
		public static float GetAxis(string axisName)
		{
			Sync();
			if (axisName == "Horizontal")
			{
				return KeyAxis(KeyCode.RightArrow, KeyCode.D, KeyCode.LeftArrow, KeyCode.A);
			}
			if (axisName == "Vertical")
			{
				return KeyAxis(KeyCode.UpArrow, KeyCode.W, KeyCode.DownArrow, KeyCode.S);
			}
			return 0f;
		}

		// ---- feeding (not part of the engine's API) ----

		// The key goes down (true) or up (false) in the next frame.
		public static void FeedKey(KeyCode key, bool down)
		{
			Queue(0, () => SetHeld(key, down));
		}

		// The key goes down in the next frame and up in the frame after.
		public static void FeedKeyTap(KeyCode key)
		{
			Queue(0, () => SetHeld(key, true));
			Queue(1, () => SetHeld(key, false));
		}

		// A finger touches down (phase Began) at the position in the next frame.
		public static void FeedTouchBegin(int fingerId, Vector2 position)
		{
			Queue(0, () =>
			{
				RemoveTouch(fingerId);
				s_Touches.Add(new Touch { fingerId = fingerId, position = position, rawPosition = position, phase = TouchPhase.Began, tapCount = 1, deltaTime = Time.unscaledDeltaTime });
				MouseFromTouches();
			});
		}

		// The finger moves (phase Moved, deltaPosition from where it was) in the next frame.
		public static void FeedTouchMove(int fingerId, Vector2 position)
		{
			Queue(0, () =>
			{
				int i = FindTouch(fingerId);
				if (i < 0)
				{
					return;
				}
				Touch t = s_Touches[i];
				t.position = position;
				t.phase = TouchPhase.Moved;
				t.deltaTime = Time.unscaledDeltaTime;
				s_Touches[i] = t;
				MouseFromTouches();
			});
		}

		// The finger lifts (phase Ended) in the next frame; it is gone the frame after.
		public static void FeedTouchEnd(int fingerId)
		{
			Queue(0, () => EndTouch(fingerId, TouchPhase.Ended));
		}

		private static void Queue(int delay, Action apply)
		{
			Sync();
			s_Pending.Add(new Pending { fedFrame = Time.frameCount, delay = delay, apply = apply });
		}

		// On the first call in a new frame: last frame's edges are cleared, touches age, and what was fed before
		// this frame (and is due) is applied.
		private static void Sync()
		{
			int frame = Time.frameCount;
			if (frame == s_Frame)
			{
				return;
			}
			s_Frame = frame;
			s_Down.Clear();
			s_Up.Clear();
			AgeTouches();
			List<Pending> due = new List<Pending>();
			for (int i = 0; i < s_Pending.Count; i++)
			{
				Pending p = s_Pending[i];
				if (frame > p.fedFrame + p.delay)
				{
					due.Add(p);
					s_Pending.RemoveAt(i);
					i--;
				}
			}
			foreach (Pending p in due)
			{
				p.apply();
			}
		}

		private static void SetHeld(KeyCode key, bool down)
		{
			if (down)
			{
				if (s_Held.Add(key))
				{
					s_Down.Add(key);
				}
			}
			else if (s_Held.Remove(key))
			{
				s_Up.Add(key);
			}
		}

		private static void AgeTouches()
		{
			for (int i = s_Touches.Count - 1; i >= 0; i--)
			{
				Touch t = s_Touches[i];
				if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
				{
					s_Touches.RemoveAt(i);
					continue;
				}
				t.phase = TouchPhase.Stationary;
				s_Touches[i] = t;
			}
		}

		private static void EndTouch(int fingerId, TouchPhase phase)
		{
			int i = FindTouch(fingerId);
			if (i < 0)
			{
				return;
			}
			Touch t = s_Touches[i];
			t.phase = phase;
			s_Touches[i] = t;
			MouseFromTouches();
		}

		private static void RemoveTouch(int fingerId)
		{
			int i = FindTouch(fingerId);
			if (i >= 0)
			{
				s_Touches.RemoveAt(i);
			}
		}

		private static int FindTouch(int fingerId)
		{
			for (int i = 0; i < s_Touches.Count; i++)
			{
				if (s_Touches[i].fingerId == fingerId)
				{
					return i;
				}
			}
			return -1;
		}

		private static void MouseFromTouches()
		{
			if (!simulateMouseWithTouches || s_Touches.Count == 0)
			{
				return;
			}
			Touch t = s_Touches[0];
			s_MousePosition = new Vector3(t.position.x, t.position.y, 0f);
			SetHeld(KeyCode.Mouse0, t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled);
		}

		private static float KeyAxis(KeyCode plus1, KeyCode plus2, KeyCode minus1, KeyCode minus2)
		{
			float v = 0f;
			if (s_Held.Contains(plus1) || s_Held.Contains(plus2))
			{
				v += 1f;
			}
			if (s_Held.Contains(minus1) || s_Held.Contains(minus2))
			{
				v -= 1f;
			}
			return v;
		}

		private static KeyCode MouseKey(int button)
		{
			if (button < 0 || button > 6)
			{
				throw new ArgumentException("Invalid mouse button index.");
			}
			return KeyCode.Mouse0 + button;
		}
	}
}
