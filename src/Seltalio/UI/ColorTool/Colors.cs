/*
 * Named UI colors, each exposed both as a static property and as an entry in a name-keyed
 * dictionary, so code can use a color directly or look it up by a string name. Get falls back to
 * magenta for a null, empty or unknown name, and GetColorNames lists the names a lookup accepts.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace Seltalio.UI.ColorTool
{
	public static class Colors
	{
		#region Color names.
		/// <summary>
		/// Components are 0–255 channel values divided by 255f; the float division matters, since
		/// 220/255 in integer math is 0.
		/// </summary>
		public static Color greenButtonText { get{ return new Color(220/255f,240/255f,120/255f,1f); } }
		public static Color orangeButtonText { get{ return new Color(1f,205/255f,100/255f,255/255f); } }
		public static Color blueButtonText { get{ return new Color(150/255f,238/255f,1f,1f); } }
		public static Color blueButtonTextShadow { get{ return new Color(0f,40/255f,50/255f,1f); } }
		public static Color orangeButtonTextShadow { get{ return new Color(55/255f,0f,0f,1f); } }
		public static Color greenButtonTextShadow { get{ return new Color(30/255f,45/255f,0f,1f); } }
		public static Color tutorialTitle { get{ return new Color(230/255f,170/255f,20/255f,1f); } }
		public static Color tutorialSubtitle { get{ return new Color(1f,235/255f,120/255f,1f); } }
		public static Color breadcrumbEffect { get{ return new Color(34/255f,0f,0f,1f); } }
		public static Color breadcrumbText { get{ return new Color(1f,215/255f,173/255f,1f); } }
		#endregion
		#region SetupColorDictionary
		/// <summary>
		/// The entries repeat the property values by hand, so a color changed or added above must
		/// also be changed here for Get to return it.
		/// </summary>
		private static readonly Dictionary<string, Color> NameToColor = new Dictionary<string, Color>
		{
			{"greenButtonText", new Color(220/255f,240/255f,120/255f,1f)},
			{"orangeButtonText", new Color(1f,205/255f,100/255f,255/255f)},
			{"blueButtonText", new Color(150/255f,238/255f,1f,1f)},
			{"blueButtonTextShadow", new Color(0f,40/255f,50/255f,1f)},
			{"orangeButtonTextShadow", new Color(55/255f,0f,0f,1f)},
			{"greenButtonTextShadow", new Color(30/255f,45/255f,0f,1f)},
			{"tutorialTitle", new Color(230/255f,170/255f,20/255f,1f)},
			{"tutorialSubtitle", new Color(1f,235/255f,120/255f,1f)},
			{"breadcrumbEffect", new Color(34/255f,0f,0f,1f)},
			{"breadcrumbText", new Color(1f,215/255f,173/255f,1f)},
		};
		#endregion
		public static string[] GetColorNames()
		{
			return (from c in NameToColor select c.Key).ToArray();
		}
		public static Color Get (string colorName)
		{
			if (string.IsNullOrEmpty(colorName))
			{
				return Color.magenta;
			}
			else if (NameToColor.ContainsKey(colorName) == false)
			{
				return Color.magenta;
			}
			else
			{
				return NameToColor[colorName];
			}
		}
	}
}
