/*
 * Holds tips as a ScriptableObject, each tip listing the feature ids it requires. The object is
 * cached in a static field and reloaded from resources whenever that field is null or destroyed.
 * GetRandomTip keeps the tips whose required features are all unlocked and translates the key of
 * the element GetRandomElement picks. PrintAllTipNames logs the keys of the same filtered tips.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using Seltalio.Common.Extensions;
using Seltalio.data.strings;
using Seltalio.UI;

namespace Seltalio.data
{
	public class Tips : ScriptableObject
	{
		[Serializable]
		public class Tip
		{
			public List<string> requiredFeatures = new List<string>();
			public string localizationKey = string.Empty;
		}

		public List<Tip> tips = new List<Tip>();

		static Tips _datasource;
		public static Tips datasource
		{
			get
			{
				if ( !_datasource )
				{
					_datasource = Resources.Load< Tips >( Resource.GetResourcePath( "TipData", Resource.Type.Data ) );
				}

				return _datasource;
			}
		}

		public String GetRandomTip()
		{
			// A tip with no required features always qualifies, since All over an empty list is
			// true.
			var unlockedTips = tips.Where( tip => tip.requiredFeatures.All( FeatureUnlockSystem.IsGameFeatureUnlocked ) ).ToList();
			if ( unlockedTips.Count > 0 )
			{
				return StringDB.Translate( unlockedTips.GetRandomElement().localizationKey );
			}
			else
			{
				return String.Empty;
			}
		}

		public void PrintAllTipNames()
		{
			var unlockedTips = tips.Where( tip => tip.requiredFeatures.All( FeatureUnlockSystem.IsGameFeatureUnlocked ) ).ToList();

			foreach ( Tips.Tip tip in unlockedTips )
			{
				Debug.Log(tip.localizationKey);
			}

		}
	}
}
