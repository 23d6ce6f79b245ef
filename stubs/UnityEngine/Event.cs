// Stand-in for the Unity engine's IMGUI Event (UnityEngine): the event being handled. No GUI events are sent, so
// Event.current is a standing Layout event unless a host sets another one.
namespace UnityEngine
{
	public class Event
	{
		private static Event s_Current = new Event();

		public Event()
		{
			type = EventType.Layout;
		}

		public Event(Event other)
		{
			if (other != null)
			{
				type = other.type;
				mousePosition = other.mousePosition;
				delta = other.delta;
				button = other.button;
				keyCode = other.keyCode;
				character = other.character;
				clickCount = other.clickCount;
				shift = other.shift;
				control = other.control;
				alt = other.alt;
			}
		}

		public static Event current
		{
			get { return s_Current; }
			set { s_Current = value ?? new Event(); }
		}

		public EventType type { get; set; }

		public Vector2 mousePosition { get; set; }

		public Vector2 delta { get; set; }

		public int button { get; set; }

		public KeyCode keyCode { get; set; }

		public char character { get; set; }

		public int clickCount { get; set; }

		public bool shift { get; set; }

		public bool control { get; set; }

		public bool alt { get; set; }

		public bool isMouse
		{
			get
			{
				return type == EventType.MouseDown || type == EventType.MouseUp || type == EventType.MouseMove
					|| type == EventType.MouseDrag || type == EventType.ScrollWheel;
			}
		}

		public bool isKey
		{
			get { return type == EventType.KeyDown || type == EventType.KeyUp; }
		}

		public void Use()
		{
			type = EventType.Used;
		}
	}
}
