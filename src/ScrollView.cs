using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A list on a clipped NGUI panel that only keeps containers for the items in view. Items are laid
/// out one after another along the scroll axis from the start edge of the clip region, each as
/// long as its measured size. Scrolling moves the panel and its clip offset in opposite
/// directions (as NGUI does), so the content stays put under a fixed window; whoever moves the
/// panel, the list brings the items now in view and recycles those that left, once per frame.
/// A looping list repeats its items endlessly in both directions.
/// </summary>
public class ScrollView : MonoBehaviour
{
	private enum Direction
	{
		Vertical,
		Horizontal
	}

	[SerializeField]
	private Direction _direction = Direction.Vertical;

	[SerializeField]
	private bool _loop;

	[SerializeField]
	private UIPanel _rootPanel;

	private ListAdapter _adapter;

	private float[] _starts = new float[0];
	private float[] _sizes = new float[0];
	private float _contentLength;

	/// <summary>
	/// In view, keyed by position in the (possibly repeating) list.
	/// </summary>
	private readonly SortedDictionary<int, Container> _active = new SortedDictionary<int, Container>();
	private readonly List<Container> _activeList = new List<Container>();
	private readonly Dictionary<int, List<Container>> _recycled = new Dictionary<int, List<Container>>();
	private readonly Dictionary<int, Container> _measureContainers = new Dictionary<int, Container>();
	private readonly Dictionary<Container, int> _modelTypes = new Dictionary<Container, int>();
	private readonly Dictionary<Container, object> _items = new Dictionary<Container, object>();
	private readonly List<int> _wanted = new List<int>();
	private readonly List<int> _leaving = new List<int>();

	/// <summary>
	/// The clipped panel the list scrolls; this object's own panel, added if there is none.
	/// </summary>
	public UIPanel rootPanel
	{
		get
		{
			if (_rootPanel == null)
			{
				_rootPanel = GetComponent<UIPanel>();
				if (_rootPanel == null)
				{
					_rootPanel = gameObject.AddComponent<UIPanel>();
				}
			}
			return _rootPanel;
		}
	}

	/// <summary>
	/// Total length of all items along the scroll axis (the width of a horizontal list).
	/// </summary>
	public float scrollViewWidth
	{
		get { return _contentLength; }
	}

	private bool horizontal
	{
		get { return _direction == Direction.Horizontal; }
	}

	private float viewLength
	{
		get { return horizontal ? rootPanel.width : rootPanel.height; }
	}

	/// <summary>
	/// How far the view has scrolled from the start of the list.
	/// </summary>
	private float scrollPosition
	{
		get { return horizontal ? rootPanel.clipOffset.x : -rootPanel.clipOffset.y; }
	}

	/// <summary>
	/// Replaces the adapter: every container of the previous one is dropped, the items are measured
	/// and the view starts at the first item.
	/// </summary>
	public void SetAdapter(ListAdapter adapter)
	{
		if (_adapter != null)
		{
			_adapter.onDataSetChanged -= HandleDataSetChanged;
		}

		DestroyContainers();

		_adapter = adapter;
		if (_adapter != null)
		{
			_adapter.onDataSetChanged += HandleDataSetChanged;
		}

		MeasureItems();
		SetScrollPosition(0f);
		Refresh();
	}

	/// <summary>
	/// The containers in view, in list order. The list is rebuilt on every layout pass.
	/// </summary>
	public List<Container> GetActiveContainers()
	{
		return _activeList;
	}

	public Container GetFirstVisibleContainerOnScreen()
	{
		return _activeList.Count > 0 ? _activeList[0] : null;
	}

	/// <summary>
	/// Scrolls so the item sits at the given edge (or the middle) of the view, without scrolling
	/// past either end of a list that does not loop.
	/// </summary>
	public void SetSelection(int index, ContainerPos pos = ContainerPos.Top)
	{
		MeasureIfCountChanged();
		if (!IsValidIndex(index))
		{
			return;
		}

		float position = _starts[index];
		switch (pos)
		{
			case ContainerPos.Center:
				position += (_sizes[index] - viewLength) * 0.5f;
				break;
			case ContainerPos.Bottom:
				position += _sizes[index] - viewLength;
				break;
		}

		if (!_loop)
		{
			position = Mathf.Clamp(position, 0f, Mathf.Max(0f, _contentLength - viewLength));
		}

		SetScrollPosition(position);
		Refresh();
	}

	/// <summary>
	/// Scrolls so the item's leading edge sits offset units from the start edge of the view; a
	/// positive offset on the first item leaves space before it.
	/// </summary>
	public void SetSelectionFromTop(int index, float offset)
	{
		MeasureIfCountChanged();
		if (!IsValidIndex(index))
		{
			return;
		}

		SetScrollPosition(_starts[index] - offset);
		Refresh();
	}

	private void LateUpdate()
	{
		if (_adapter != null)
		{
			MeasureIfCountChanged();
			Refresh();
		}
	}

	/// <summary>
	/// Items added to or removed from the adapter's list without a data-set change notice are
	/// picked up here.
	/// </summary>
	private void MeasureIfCountChanged()
	{
		if (_adapter != null && _adapter.GetCount() != _starts.Length)
		{
			RecycleAll();
			MeasureItems();
		}
	}

	/// <summary>
	/// NGUI sends drags over the list's collider here; the list follows the finger along its axis.
	/// </summary>
	private void OnDrag(Vector2 delta)
	{
		if (_adapter == null)
		{
			return;
		}

		float position = scrollPosition - (horizontal ? delta.x : -delta.y);
		if (!_loop)
		{
			position = Mathf.Clamp(position, Mathf.Min(0f, scrollPosition), Mathf.Max(Mathf.Max(0f, _contentLength - viewLength), scrollPosition));
		}

		SetScrollPosition(position);
		Refresh();
	}

	private bool IsValidIndex(int index)
	{
		return _adapter != null && index >= 0 && index < _starts.Length;
	}

	private void SetScrollPosition(float position)
	{
		float delta = position - scrollPosition;
		Vector2 clipOffset = rootPanel.clipOffset;
		Vector3 panelPosition = rootPanel.transform.localPosition;

		if (horizontal)
		{
			clipOffset.x += delta;
			panelPosition.x -= delta;
		}
		else
		{
			clipOffset.y -= delta;
			panelPosition.y += delta;
		}

		rootPanel.clipOffset = clipOffset;
		rootPanel.transform.localPosition = panelPosition;
	}

	private void HandleDataSetChanged()
	{
		RecycleAll();
		MeasureItems();
		Refresh();
	}

	/// <summary>
	/// Fills one measuring container per model type with each item in turn, so every item's size
	/// is known before any is placed.
	/// </summary>
	private void MeasureItems()
	{
		int count = _adapter != null ? _adapter.GetCount() : 0;
		_starts = new float[count];
		_sizes = new float[count];
		_contentLength = 0f;

		for (int i = 0; i < count; i++)
		{
			int modelType = _adapter.GetModelType(i);

			Container measure;
			_measureContainers.TryGetValue(modelType, out measure);
			Container filled = _adapter.GetContainer(measure, i, true);
			if (filled != measure)
			{
				if (measure != null)
				{
					Destroy(measure.model);
					_measureContainers.Remove(modelType);
				}
				if (filled != null)
				{
					ParentModel(filled);
					_measureContainers[modelType] = filled;
				}
			}

			_starts[i] = _contentLength;
			_sizes[i] = 0f;
			if (filled != null)
			{
				filled.Measure();
				filled.model.SetActive(false);
				_sizes[i] = Mathf.Max(0f, horizontal ? filled.width : filled.height);
			}
			_contentLength += _sizes[i];
		}
	}

	/// <summary>
	/// Keeps exactly the items overlapping the view active: those that left are recycled, those
	/// that came in are bound and placed.
	/// </summary>
	private void Refresh()
	{
		int count = _starts.Length;
		List<int> wanted = _wanted;
		wanted.Clear();

		if (count > 0)
		{
			float viewStart = scrollPosition;
			float viewEnd = viewStart + viewLength;

			if (_loop && _contentLength > 0f)
			{
				// Walks whole repeats of the list that overlap the view.
				int firstCycle = Mathf.FloorToInt(viewStart / _contentLength);
				int lastCycle = Mathf.FloorToInt(viewEnd / _contentLength);
				for (int cycle = firstCycle; cycle <= lastCycle; cycle++)
				{
					for (int i = 0; i < count; i++)
					{
						if (Overlaps(cycle * _contentLength + _starts[i], _sizes[i], viewStart, viewEnd))
						{
							wanted.Add(cycle * count + i);
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (Overlaps(_starts[i], _sizes[i], viewStart, viewEnd))
					{
						wanted.Add(i);
					}
				}
			}
		}

		List<int> leaving = _leaving;
		leaving.Clear();
		foreach (int key in _active.Keys)
		{
			if (!wanted.Contains(key))
			{
				leaving.Add(key);
			}
		}
		foreach (int key in leaving)
		{
			Recycle(_active[key]);
			_active.Remove(key);
		}

		foreach (int key in wanted)
		{
			Container container;
			bool bound = false;
			if (!_active.TryGetValue(key, out container))
			{
				container = Bind(ToDataIndex(key));
				if (container == null)
				{
					continue;
				}
				_active.Add(key, container);
				bound = true;
			}
			Place(container, key, bound);
		}

		_activeList.Clear();
		_activeList.AddRange(_active.Values);
	}

	/// <summary>
	/// An item without size (nothing measurable in its prefab) counts as in view when its place is.
	/// </summary>
	private static bool Overlaps(float start, float size, float viewStart, float viewEnd)
	{
		if (size <= 0f)
		{
			return start >= viewStart && start < viewEnd;
		}
		return start < viewEnd && start + size > viewStart;
	}

	private int ToDataIndex(int key)
	{
		int count = _starts.Length;
		return ((key % count) + count) % count;
	}

	private Container Bind(int dataIndex)
	{
		int modelType = _adapter.GetModelType(dataIndex);
		object item = _adapter.GetItemObject(dataIndex);

		Container recycled = null;
		List<Container> pool;
		if (_recycled.TryGetValue(modelType, out pool) && pool.Count > 0)
		{
			// The container that showed this item takes it back, so a container keeps its item
			// across a data-set change; else the one recycled last.
			int at = pool.FindIndex(pooled => Equals(_items[pooled], item));
			if (at < 0)
			{
				at = pool.Count - 1;
			}
			recycled = pool[at];
			pool.RemoveAt(at);
		}

		Container container = _adapter.GetContainer(recycled, dataIndex, false);
		if (recycled != null && container != recycled)
		{
			_modelTypes.Remove(recycled);
			_items.Remove(recycled);
			Destroy(recycled.model);
		}

		if (container == null)
		{
			return null;
		}

		ParentModel(container);
		_modelTypes[container] = modelType;
		_items[container] = item;
		container.dataIndex = dataIndex;
		return container;
	}

	/// <summary>
	/// onPositionContainer runs once per binding, matching the one onRecycleContainer call when
	/// the container leaves.
	/// </summary>
	private void Place(Container container, int key, bool justBound)
	{
		int dataIndex = container.dataIndex;
		int cycle = (key - dataIndex) / Mathf.Max(1, _starts.Length);
		float start = cycle * _contentLength + _starts[dataIndex];
		float size = _sizes[dataIndex];

		Vector4 clip = rootPanel.baseClipRegion;
		Vector3 position = container.modelTransform.localPosition;
		if (horizontal)
		{
			position.x = clip.x - rootPanel.width * 0.5f + start + size * 0.5f;
			position.y = clip.y;
		}
		else
		{
			position.x = clip.x;
			position.y = clip.y + rootPanel.height * 0.5f - start - size * 0.5f;
		}

		container.modelTransform.localPosition = position;
		container.left = start;
		container.top = start;

		if (justBound)
		{
			container.model.SetActive(true);
			if (container.onPositionContainer != null)
			{
				container.onPositionContainer();
			}
		}
	}

	private void Recycle(Container container)
	{
		if (container.onRecycleContainer != null)
		{
			container.onRecycleContainer();
		}

		container.model.SetActive(false);

		int modelType;
		if (!_modelTypes.TryGetValue(container, out modelType))
		{
			modelType = 0;
		}

		List<Container> pool;
		if (!_recycled.TryGetValue(modelType, out pool))
		{
			pool = new List<Container>();
			_recycled.Add(modelType, pool);
		}
		pool.Add(container);
	}

	private void RecycleAll()
	{
		foreach (Container container in _active.Values)
		{
			Recycle(container);
		}
		_active.Clear();
		_activeList.Clear();
	}

	private void DestroyContainers()
	{
		foreach (Container container in _active.Values)
		{
			Destroy(container.model);
		}
		foreach (List<Container> pool in _recycled.Values)
		{
			foreach (Container container in pool)
			{
				Destroy(container.model);
			}
		}
		foreach (Container container in _measureContainers.Values)
		{
			Destroy(container.model);
		}

		_active.Clear();
		_activeList.Clear();
		_recycled.Clear();
		_measureContainers.Clear();
		_modelTypes.Clear();
		_items.Clear();
	}

	private void ParentModel(Container container)
	{
		Transform parent = rootPanel.transform;
		if (container.modelTransform.parent != parent)
		{
			container.modelTransform.parent = parent;
			container.modelTransform.localScale = Vector3.one;
			container.model.layer = gameObject.layer;
		}
	}
}
