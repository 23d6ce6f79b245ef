/*
 * Declares ZoneController, a class with no members.
 */
using Seltalio.UI;
using UnityEngine;

namespace Seltalio.data
{
	public class ZoneController
	{
	}
}
