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

		public static Event current
		{
			get { return s_Current; }
			set { s_Current = value ?? new Event(); }
		}

		public EventType type { get; set; }

		public Vector2 mousePosition { get; set; }

		public Vector2 delta { get; set; }

		public int button { get; set; }

		public bool isMouse
		{
			get
			{
				return type == EventType.MouseDown || type == EventType.MouseUp || type == EventType.MouseMove
					|| type == EventType.MouseDrag || type == EventType.ScrollWheel;
			}
		}
	}
}
