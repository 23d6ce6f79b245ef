/*
 * Module whose Setup call writes the given text into its button label.
 */
using Seltalio.Common.Extensions;
using UnityEngine;

namespace Seltalio.UI
{
public class StandardButtonModule : UIModule
{
    [SerializeField]
    private UILabel label;

    public void Setup(string labelText)
    {
        label.text = labelText;
    }
}
}
