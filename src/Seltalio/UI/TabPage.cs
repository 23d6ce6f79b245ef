/*
 * Empty component that only marks a game object as a tab page.
 */
using UnityEngine;

namespace Seltalio.UI
{
	public class TabPage : MonoBehaviour
	{
	}
}
