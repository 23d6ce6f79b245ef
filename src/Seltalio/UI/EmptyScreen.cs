/*
 * Adds nothing to UIScreen except always reporting isFullyOpaque as false.
 */
using UnityEngine;

namespace Seltalio.UI
{
	public class EmptyScreen : UIScreen
	{
        public override bool isFullyOpaque
		{
			get
			{
				return false;
			}
		}
	}
}
