using System;
using System.Collections.Generic;
using Seltalio.data;
using UnityEngine;

namespace Seltalio.UI
{
	/// <summary>
	/// A full screen on ScreenManager's stack. ScreenManager creates one instance per type from
	/// "ui/screens/&lt;TypeName&gt;", calls Init once, then Show with the push payload each time it
	/// comes on top and Hide when it is covered or popped. The screen stays active through Init,
	/// as subclasses build their rows there (AdDebugScreen finds labels in new children).
	/// A screen can host one open section (UIScreenSection) at a time; the back step closes that
	/// section before the screen. Hiding the screen leaves its section as it is, so the section is
	/// still open when the screen comes back.
	/// </summary>
	public abstract class UIScreen : UIModule
	{
		private readonly Dictionary<string, UIScreenSection> _sections = new Dictionary<string, UIScreenSection>();
		private UIScreenSection _activeSection;

		/// <summary>
		/// True when the screen hides the world completely, so the game camera may stop.
		/// </summary>
		public abstract bool isFullyOpaque { get; }

		/// <summary>
		/// True while a section is open, including its closing transition.
		/// </summary>
		public bool screenSectionActive
		{
			get { return _activeSection != null; }
		}

		/// <summary>
		/// Whether touches outside the widgets may steer the game while this screen is on top.
		/// </summary>
		public virtual bool HasGameTouchAvailable()
		{
			return false;
		}

		/// <summary>
		/// Screens react to game events by overriding this; the base ignores them.
		/// </summary>
		public virtual void OnEventFired(GameEvent gameEvent)
		{
		}

		#region Sections

		/// <summary>
		/// Creates the section from its module prefab ahead of time, so opening it later costs no
		/// load. The section stays hidden until opened.
		/// </summary>
		protected void PreloadScreenSection(string prefabName)
		{
			if (_sections.ContainsKey(prefabName))
			{
				return;
			}

			UIScreenSection section = CreateSection(prefabName);
			if (section != null)
			{
				section.Hide();
			}
		}

		/// <summary>
		/// Opens the section of type T over this screen: the callbacks are attached to its
		/// transition events (the caller removes them), it is shown with the payload and its
		/// TransitionIn starts. With reuseInstance the preloaded or earlier instance is taken,
		/// otherwise a fresh one is built.
		/// </summary>
		protected void OpenScreenSection<T>(out T section, bool reuseInstance, TransitionType transType, object payload,
			Action onTransitionInStarted, Action onTransitionInFinished, Action onTransitionOutStarted, Action onTransitionOutFinished)
			where T : UIScreenSection
		{
			string prefabName = typeof(T).Name;

			UIScreenSection existing;
			if (reuseInstance && _sections.TryGetValue(prefabName, out existing) && existing != null)
			{
				section = (T) existing;
			}
			else
			{
				if (_sections.TryGetValue(prefabName, out existing) && existing != null)
				{
					Destroy(existing.gameObject);
					_sections.Remove(prefabName);
				}

				section = (T) CreateSection(prefabName);
			}

			section.onTransitionInStarted += onTransitionInStarted;
			section.onTransitionInFinished += onTransitionInFinished;
			section.onTransitionOutStarted += onTransitionOutStarted;
			section.onTransitionOutFinished += onTransitionOutFinished;

			_activeSection = section;
			section.Show(payload);
			section.TransitionIn(transType);
		}

		/// <summary>
		/// Starts the open section's way out; it stops counting as open once its out-transition
		/// has finished.
		/// </summary>
		public void CloseScreenSection(TransitionType transType)
		{
			if (_activeSection != null)
			{
				_activeSection.TransitionOut(transType);
			}
		}

		private UIScreenSection CreateSection(string prefabName)
		{
			GameObject prefab = Resources.Load<GameObject>(Resource.GetResourcePath(prefabName, Resource.Type.Module));
			if (prefab == null)
			{
				Debug.LogError("Screen section prefab not found: " + prefabName);
				return null;
			}

			GameObject instance = NGUITools.AddChild(gameObject, prefab);
			instance.name = "_" + prefabName;

			UIScreenSection section = instance.GetComponent<UIScreenSection>();
			if (section == null)
			{
				Debug.LogError("Prefab " + prefabName + " carries no screen section");
				Destroy(instance);
				return null;
			}

			// Subscribed first, so the section no longer counts as open when the caller's own
			// out-finished handler runs.
			section.onTransitionOutFinished += () =>
			{
				if (_activeSection == section)
				{
					_activeSection = null;
				}
			};

			section.Init();
			_sections[prefabName] = section;
			return section;
		}

		#endregion
	}
}
