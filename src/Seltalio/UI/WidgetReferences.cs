/*
 * Serializable list of GameObjects that Enable switches on or off together.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.Serialization;

namespace Seltalio.UI
{
	[Serializable]
	public class WidgetReferences
	{
		/// <summary>
		/// FormerlySerializedAs keeps data saved under the old name gameObjects; with an empty list
		/// Enable does nothing.
		/// </summary>
		[UsedImplicitly]
		[FormerlySerializedAs("gameObjects")]
		[SerializeField]
		private List<GameObject> _gameObjects = new List<GameObject>();

		public void Enable(bool activate)
		{
			foreach (var widget in _gameObjects)
			{
				widget.SetActive(activate);
			}
		}
	}
}
