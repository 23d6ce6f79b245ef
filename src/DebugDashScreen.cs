/*
 * Dashboard screen that lists the debug screen classes and opens the chosen one. Init scans the
 * assembly that holds UIDebugScreen for its subclasses, keeps those tagged with
 * DebugModuleAttribute as type-and-name items and wraps them in an adapter; Show then hands that
 * adapter to the scroll view. Selecting a row pushes that row's screen type through UIController.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Seltalio.UI;
using UnityEngine;

public class DebugDashScreen : UIScreen
{
	[SerializeField] private ScrollView _scrollView;
	[SerializeField] private GameObject _debugListItemPrefab;
	[SerializeField] private DebugListAdapter _debugListAdapter;

	[SerializeField] public Color32 oddColor; 
	[SerializeField] public Color32 evenColor; 
	
	
	private List<Type> _debugScreenTypes = new List<Type>();
	private List<DebugListItem> _debugListItems = new List<DebugListItem>();

	public override bool isFullyOpaque
	{
		get { return false; }
	}


	public override void Init(object preparePayload = null)
	{
		base.Init(preparePayload);

		// IsSubclassOf matches direct and indirect subclasses but not UIDebugScreen itself, and
		// only types in this one assembly are found.
		_debugScreenTypes = typeof(UIDebugScreen).Assembly.GetTypes().Where(type => type.IsSubclassOf(typeof(UIDebugScreen))).ToList();

		if (_debugScreenTypes != null)
		{
			foreach (var type in _debugScreenTypes)
			{
				// Classes without the attribute are left out, so a debug screen is listed only
				// once it carries DebugModule.
				var attribute = (DebugModuleAttribute)Attribute.GetCustomAttribute(type, typeof(DebugModuleAttribute));
				if (attribute != null)
					_debugListItems.Add(new DebugListItem(type, attribute.displayName));
			}
			
		}

		// The adapter is built only after the item list is complete.
		_debugListAdapter = new DebugListAdapter(_debugListItems, _debugListItemPrefab, this);
	}


	public class DebugListAdapter : ArrayAdapter<DebugListItem>
	{
		private GameObject _listItemPrefab;
		private DebugDashScreen _debugDashScreen;

		public DebugListAdapter(List<DebugListItem> items, GameObject listItemPrefab, DebugDashScreen debugDashScreen)
			: base(items)
		{
			_listItemPrefab = listItemPrefab;
			_debugDashScreen = debugDashScreen;
		}

		/// <summary>
		/// A container passed in is reused, and a new one is built from the prefab only when it is
		/// null; the controller is kept in the container's tag so reuse skips GetComponent.
		/// </summary>
		public override Container GetContainer(Container container, int dataIndex, bool isMeasurePass = false)
		{
			var item = container;
			var debugItem = GetItem(dataIndex);
			DebugListItemController controller;
			if (item == null)
			{
				item = new Container(_listItemPrefab);

				controller = item.model.GetComponent<DebugListItemController>();

				item.tag = controller;
			}

			controller = (DebugListItemController)item.tag;

			controller.displayNameLabel.text = debugItem.displayName;


			// The handler is reassigned on every bind, so a reused row opens the screen of the
			// item it now shows and not an earlier one.
			controller.onOpenClick = () =>
			{
				UIController.instance.PushScreen(debugItem.type);
			};

			// Alternating background color
			if (dataIndex % 2 == 0)
				controller._backgroundSprite.color = _debugDashScreen.oddColor;
			else
				controller._backgroundSprite.color = _debugDashScreen.evenColor;

			return item;
		}
	}


	public class DebugListItem
	{
		public Type type;
		public string displayName;

		public DebugListItem(Type type, string displayName)
		{
			this.type = type;
			this.displayName = displayName;
		}
	}

	public void CloseButtonClicked()
	{
		UIController.instance.GoBack();
	}

	public void CheatsButtonClicked()
	{
		UIController.instance.CreatePopup<CheatPopup>();
	}


	public override void Show(object preparePayload = null)
	{
		base.Show(preparePayload);
		// Anchors are refreshed before the adapter is attached, so rows are laid out after the
		// panel's anchors are updated.
		_scrollView.rootPanel.ResetAndUpdateAnchors();
		_scrollView.SetAdapter(_debugListAdapter);
	}
}



/// <summary>
/// Limited to classes; displayName is the row text the dashboard shows for that screen.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public sealed class DebugModuleAttribute : Attribute
{
	public string displayName;

	public DebugModuleAttribute(string displayName)
	{
		this.displayName = displayName;
	}
}
