/*
 * On Init, gives the shadow widget a solid black texture and anchors it to the parent with zero
 * offsets so it fills the parent's area. It also hides the close button and disables its collider.
 * It exposes the material bar anchor for other code to use.
 */
using UnityEngine;

public partial class LeatherBackgroundModule : Seltalio.UI.UIModule
{
    [SerializeField]
    private GameObject _closeButton;

    [SerializeField]
    private Collider _closeButtonCollider;

    [SerializeField]
    private UIEventTrigger _closeButtonTrigger;

    [SerializeField]
    private GameObject _materialBarAnchor;

    [SerializeField]
    private UIWidget _shadow;

    [SerializeField]
    private UIEventTrigger _bgTrigger;

    public GameObject materialBarAnchor { get { return _materialBarAnchor; } }

    public override void Init(object preparePayload)
    {
        base.Init(preparePayload);
        _shadow.mainTexture =
            Seltalio.UI.Resource.CreateTinyColoredTexture(Color.black);
        _shadow.SetAnchor(transform.parent.gameObject, 0, 0, 0, 0);

        _closeButton.SetActive(false);
        _closeButtonCollider.enabled = false;
    }
}
