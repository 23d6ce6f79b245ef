/*
 * UIScreen subclass that reports itself as not fully opaque; closing navigates back without a
 * transition.
 */
using UnityEngine;
using Seltalio.UI;

public class UIDebugScreen : UIScreen {
		public override bool isFullyOpaque {
				get {
						return false;
				}
		}
		
		public virtual void CloseButtonClick() {
				UIController.instance.GoBack (TransitionType.None);
		}	
}
