using System.Collections.Generic;
using Seltalio.Common.Extensions;
using JetBrains.Annotations;
using UnityEngine;

namespace Seltalio.data.strings
{
	/// <summary>
	/// Add this script to an object you want your text automatically localized,
	/// The term in the label will be translated to the current language as soon
	/// as the script is loaded using the term in the label
	/// </summary>
	[AddComponentMenu("Seltalio/StringDB Localize")]
	public class Localize : MonoBehaviour
	{
		public static string translationBuffer = string.Empty;

		public UILabel target;
		public List<EventDelegate> onLocalizeCallback = new List<EventDelegate>();
		
		[SerializeField]
		string _termKey = string.Empty;

		
		public string termKey
		{
			get
			{
				return _termKey; 
			}
			set
			{
				_termKey = value;
			}
		}
		
		#region Monobehaviour Methods
		
		[UsedImplicitly]
		void OnEnable()
		{
			// Translate immediately on enable, since a language change while disabled was not
			// received.
			OnLocalize();
			StringDB.OnLanguageChange += OnLocalize;
		}

		[UsedImplicitly]
		void OnDisable()
		{
			// Unsubscribe so a disabled or destroyed component is not called through the static
			// event.
			StringDB.OnLanguageChange -= OnLocalize;
		}
		
		#endregion
		
		public void OnLocalize()
		{
			// Also guards calls coming in through the event or from outside while inactive.
			if( !enabled || !gameObject.activeInHierarchy ) 
			{
				return;
			}
			
			if( target == null )
			{
				FindTarget();
			}
			
			if( target == null )
			{
				return;
			}
			
			// The key itself is translated each time, so a label never holds a stale translation
			// after a language change.
			string translation = _termKey;

			// Callbacks run after the buffer is filled and before the label is set, so they can
			// read or rewrite translationBuffer to alter the final text.
			translationBuffer = StringDB.Translate(translation);
			
			foreach (EventDelegate del in onLocalizeCallback)
			{
				del.Execute();	
			}

			target.text = translationBuffer;
		}
		
		private void FindTarget()
		{
			target = GetComponent<UILabel>();
		}
	}
}
