using UnityEngine;

namespace DorteVan
{
	/// <summary>
	/// Marks the camera whose position a cubemap bake uses for the background (layer 18) pass.
	/// </summary>
	public class BackgroundCamera : MonoBehaviour
	{
	}
}
