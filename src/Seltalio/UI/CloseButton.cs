/*
 * On click, asks the UI controller to go back without any transition.
 */
using Seltalio.data;

using UnityEngine;

namespace Seltalio.UI
{
    public class CloseButton : MonoBehaviour
    {
        private void OnClick()
        {
            UIController.instance.GoBack(TransitionType.None);
        }
    }
}
