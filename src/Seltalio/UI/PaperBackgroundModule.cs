/*
 * Provides a paper backdrop whose texture switches between a flat one and a highlighted one, and
 * exposes an anchor object for a material bar. On Init it draws a black shadow over its parent and
 * hides the close button.
 */
using UnityEngine;

namespace Seltalio.UI
{
    public partial class PaperBackgroundModule : UIModule
    {
	    public enum BackgroundType
	    {
		    Flat,
		    Highlighted
	    }

	    [SerializeField] private GameObject _closeButton;
	    [SerializeField] private Collider _closeButtonCollider;
	    [SerializeField] private UIEventTrigger _closeButtonTrigger;

	    [SerializeField] private UITexture _paperBackground;
	    [SerializeField] private Texture _background1;
	    [SerializeField] private Texture _background2;
	    [SerializeField] private UIWidget _shadow;
	    [SerializeField] private UIEventTrigger _bgTrigger;

	    [SerializeField] private GameObject _materialBarAnchor;

	    public GameObject materialBarAnchor
	    {
		    get { return _materialBarAnchor; }
	    }

	    /// <summary>
	    /// Any value outside the two cases leaves the current texture in place.
	    /// </summary>
	    public void SetBackground(BackgroundType type)
	    {
		    switch (type)
		    {
			    case BackgroundType.Flat:
				    _paperBackground.mainTexture = _background1;
				    break;
			    case BackgroundType.Highlighted:
				    _paperBackground.mainTexture = _background2;
				    break;
		    }
	    }

	    public override void Init(object preparePayload = null)
	    {
		    base.Init(preparePayload);

		    // The shadow gets a tiny black texture and is anchored to the parent with zero
		    // offsets, so it stretches to the parent's bounds.
		    _shadow.mainTexture = Resource.CreateTinyColoredTexture(Color.black);
		    _shadow.SetAnchor(transform.parent.gameObject, 0, 0, 0, 0);

		    // The close button is hidden and its collider disabled, so it can't take clicks.
		    _closeButton.SetActive(false);
		    _closeButtonCollider.enabled = false;
	    }
    }
}
