/*
 * Shows the payload text in a label, moves the popup to its parent's origin, and closes when the
 * close button is clicked.
 */
using UnityEngine;

/// <summary>
/// Used for tutorialization text.
/// </summary>
public class SimplePopup : Seltalio.UI.UIPopup<string>
{
    [SerializeField] private UILabel popupText;
    [SerializeField] private GameObject closeButton;

    protected override void SetupData(string payload)
    {
        popupText.text = payload;
        // Remove random positional offsets due to ancestral transformations.
        var pos = new Vector3(0, 0, 0);
        transform.localPosition = pos;
        UIEventListener.Get(closeButton).onClick += OnClickEvent;
    }

    void OnClickEvent(GameObject sender)
    {
        // Only a click from the close button closes the popup.
        if (sender == closeButton)
        {

            Close();
        }
    }

    public override string ToString()
    {
        return "[SimplePopup]";
    }
}
