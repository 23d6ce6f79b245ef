// Stand-in for DOTween (DG.Tweening): Sequence, a timeline of tweens and callbacks. Append puts a
// tween after everything so far, Join starts it with the last one added, Insert at a given time;
// intervals push later items back and callbacks run when the timeline passes their time. Items run
// in time order; each loop of a Restart sequence first puts its tweens back to their start values.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
	public sealed class Sequence : Tween
	{
		private sealed class Item
		{
			public float time;
			public int order;
			public Tween tween;
			public TweenCallback callback;
			// Reached its end (or fired) in this pass.
			public bool done;
			// Put back to its start in this backward (yoyo) pass.
			public bool rewound;
		}

		private readonly List<Item> _items = new List<Item>();
		private float _lastInsertTime;
		private bool _sorted = true;

		internal Sequence()
		{
			easeType = Ease.Linear;
		}

		internal override bool Started
		{
			get
			{
				foreach (Item item in _items)
				{
					if (item.done || (item.tween != null && item.tween.Started))
					{
						return true;
					}
				}
				return false;
			}
		}

		public Sequence Append(Tween t)
		{
			return Add(duration, t);
		}

		public Sequence Join(Tween t)
		{
			return Add(_lastInsertTime, t);
		}

		public Sequence Insert(float atPosition, Tween t)
		{
			return Add(atPosition, t);
		}

		public Sequence AppendInterval(float interval)
		{
			if (CanChange())
			{
				_lastInsertTime = duration;
				duration += interval;
			}
			return this;
		}

		public Sequence PrependInterval(float interval)
		{
			if (CanChange())
			{
				foreach (Item item in _items)
				{
					item.time += interval;
				}
				_lastInsertTime += interval;
				duration += interval;
			}
			return this;
		}

		public Sequence AppendCallback(TweenCallback callback)
		{
			return InsertCallback(duration, callback);
		}

		public Sequence InsertCallback(float atPosition, TweenCallback callback)
		{
			if (CanChange() && callback != null)
			{
				AddItem(new Item { time = atPosition, callback = callback });
				_lastInsertTime = atPosition;
				duration = Math.Max(duration, atPosition);
			}
			return this;
		}

		private Sequence Add(float atPosition, Tween t)
		{
			// A null, killed or already nested tween, or the sequence itself, is refused here
			// without any message, unlike DOTween, which also logs an error when it refuses such a
			// tween.
			if (!CanChange() || t == null || !t.active || t.parent != null || t == this)
			{
				return this;
			}
			TweenManager.Remove(t);
			t.parent = this;
			t.isPlaying = false;
			AddItem(new Item { time = atPosition, tween = t });
			_lastInsertTime = atPosition;
			duration = Math.Max(duration, atPosition + t.NestedDuration);
			return this;
		}

		private bool CanChange()
		{
			return active && parent == null;
		}

		private void AddItem(Item item)
		{
			item.order = _items.Count;
			_items.Add(item);
			_sorted = false;
		}

		private void SortItems()
		{
			if (_sorted)
			{
				return;
			}
			_items.Sort((a, b) => a.time != b.time ? a.time.CompareTo(b.time) : a.order.CompareTo(b.order));
			_sorted = true;
		}

		internal override void Render(float time, bool backwards)
		{
			SortItems();
			if (!backwards)
			{
				for (int i = 0; i < _items.Count && active; i++)
				{
					Item item = _items[i];
					if (item.done || time < item.time)
					{
						continue;
					}
					item.rewound = false;
					if (item.callback != null)
					{
						item.done = true;
						InvokeCallback(item.callback);
					}
					else
					{
						float local = time - item.time;
						item.tween.RenderNested(local);
						item.done = local >= item.tween.NestedDuration;
					}
				}
			}
			else
			{
				for (int i = _items.Count - 1; i >= 0 && active; i--)
				{
					Item item = _items[i];
					if (item.tween == null || item.rewound || !item.tween.Started || time > item.time + item.tween.NestedDuration)
					{
						continue;
					}
					item.done = false;
					float local = time - item.time;
					item.tween.RenderNested(local > 0f ? local : 0f);
					item.rewound = local <= 0f;
				}
			}
		}

		internal override void RenderRewind()
		{
			SortItems();
			for (int i = _items.Count - 1; i >= 0; i--)
			{
				Item item = _items[i];
				item.done = false;
				item.rewound = false;
				if (item.tween != null && item.tween.Started)
				{
					item.tween.Rewind();
				}
			}
		}

		internal override void BeginLoop(int loopIndex)
		{
			if (loopType == LoopType.Restart)
			{
				RenderRewind();
			}
			else if (loopIndex % 2 == 0)
			{
				foreach (Item item in _items)
				{
					item.done = false;
				}
			}
		}

		internal override void Deactivate()
		{
			base.Deactivate();
			foreach (Item item in _items)
			{
				if (item.tween != null)
				{
					item.tween.active = false;
				}
			}
		}
	}
}
