/*
 * Shows a count badge: the count is written with invariant culture, and both the label and the
 * background are hidden when it is zero.
 */
using System.Globalization;

using UnityEngine;

namespace Seltalio.UI
{
    public class BreadcrumbIndicator : MonoBehaviour
    {
        #region Public Methods

        public void SetAmount(int amount)
        {
            amountLabel.text = amount.ToString(CultureInfo.InvariantCulture);
            // Negative counts stay visible, since only zero hides the badge.
            amountLabel.enabled = (amount != 0);
            backgroundSprite.enabled = (amount != 0);
        }
        #endregion Public Methods
     
        #region Fields

        [SerializeField]
        private UISprite backgroundSprite;

        [SerializeField]
        private UILabel amountLabel;

        #endregion Fields
    }
}
