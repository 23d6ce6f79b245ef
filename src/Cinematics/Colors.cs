/*
 * Holds one shared static, fully opaque orange Color, components 0–1.
 */
using UnityEngine;

namespace Cinematics {
	public class Colors {
		public static Color COLOR_ORANGE = new Color(1.00f, 0.40f, 0.12f, 1.0f);
	}
}
