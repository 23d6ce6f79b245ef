/*
 * Drives a destructible scene item that the hero hits. Each hit through ReceiveTrigger counts
 * toward interactionCount and makes the visible hideObject bounce, until the last hit shrinks it
 * away and raises OnDestruct. The coroutines that animate hideObject's scale share normalScale.
 * Bounces shrink it permanently, and Restore resets it from the size recorded in Start. A
 * breathing loop runs while the item is intact and no bounce is running, and the bounce and regrow
 * animations restart it when they end.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System;
using Seltalio.Common.Extensions;

/// <summary>
/// This class is specifically handle by the scene objects for destructible items
/// </summary>
[ExecuteInEditMode]
public class SubdestructibleController : MonoBehaviour {

    #region Constants
    private const float ATTACHMENT_Y_OFFSET = 0.5f;
    private const float ATTACHMENT_WIDTH = 0.25f;
    private const float SHRINK_DURATION = 0.2f;
    private const float BOUNCE_DURATION = 0.2f;
    private const float BOUNCE_SCALE = 0.75f;
    private const float BOUNCE_SCALE_LOSS = 0.85f;
    private const float SINK_DURATION = 1f;
    private const float SINK_HEIGHT = 1.7f;
    private const float DISSOLVE_DURATION = 2f;
    private const float BREATH_DURATION = 4f;
    private const float BREATH_ENLARGEMENT = 1.25f;
    private const float SHAKE_DURATION = 0.5f;
    private const float SHAKE_DISTANCE = 0.125f;
    private const int SHAKES_PER_SECOND = 3;
    #endregion

    #region Inspector Controllers
    [HeaderAttribute("Interaction")]
    [SerializeField]
    private Renderer spike;
    /// <summary>
    /// Set once the final hit lands and cleared by Restore; while set, further triggers are ignored
    /// and breathing stops.
    /// </summary>
    [NonSerialized]
    public bool destructed = false;
    /// <summary>
    /// Destruction happens when the running count equals this, so with 3 the first two hits bounce
    /// and the third shrinks.
    /// </summary>
    [SerializeField]
    private int interactionCount = 1;
    [SerializeField]
    private GameObject hideObject;
    [SerializeField]
    private Collider interactionCollider;
    /// <summary>
    /// Not serialized, so it must be assigned before Start runs for the attachment line to be
    /// drawn.
    /// </summary>
    [NonSerialized]
    public Transform tower;
    [SerializeField]
    private ParticleSystem explosion;
    [HeaderAttribute("Animation")]
	[SerializeField]
    private bool canSink = false;
	[SerializeField]
	private bool breathing = false;
	[SerializeField]
	[HeaderAttribute("Tower Attachment")]
	private bool attachmentToTower = false;
    [SerializeField]
	private Material attachmentMaterial;
	[HeaderAttribute("Lock")]
	public bool locked = false;
	[SerializeField]
	private GameObject lockObject;
	#endregion

    #region Private Variables
    private int _currentInteractionCount = 0;
    private LineRenderer _lr;
    /// <summary>
    /// Non-null only while a bounce runs; AnimateBreath checks it each frame and exits, so the two
    /// never drive the scale together.
    /// </summary>
    private Coroutine _bounceCoroutine;
    /// <summary>
    /// Current target size of hideObject; each bounce multiplies it by BOUNCE_SCALE_LOSS.
    /// </summary>
    private Vector3 normalScale = Vector3.one;
    private Vector3 _restScale = Vector3.one;
    #endregion

    private Action<SubdestructibleController> bin;
    /// <summary>
    /// Subscribers run after the shrink finishes and hideObject is deactivated, not at the moment
    /// of the final hit.
    /// </summary>
    public event Action<SubdestructibleController> OnDestruct
    {
        add
        {
            lock (this) { this.bin = (Action<SubdestructibleController>)Delegate.Combine(this.bin, value); }
        }
        remove
        {
            lock (this) { this.bin = (Action<SubdestructibleController>)Delegate.Remove(this.bin, value); }
        }
    }

    // Use this for initialization
    void Start() {
		if(attachmentToTower && tower != null) {
            CreateAttachment();
        }
        
        normalScale = hideObject.transform.localScale;
        _restScale = normalScale;
        StartCoroutine(AnimateBreath());
    }

   //<summary>
   // Trigger hit
   //<summary>
    void ReceiveTrigger() {
        if (destructed)
            return;

        // Cleared before the locked check, so a hit on a locked item clears it too.
        UIInterface.TouchAvailable = false;

        if (locked)
        {
            StartCoroutine(AnimateShake());
            return;
        }

        _currentInteractionCount++;

        // Flattening the target to the hero's height keeps the look rotation horizontal, so the
        // hero turns to face this item without tilting.
        Vector3 dir = transform.position;
        dir.y = Seltalio.data.Hero.ingameModel.transform.position.y;
        LiMov2.GetInstance().SetPositionRotation(Seltalio.data.Hero.ingameModel.transform.position, Quaternion.LookRotation(dir - Seltalio.data.Hero.ingameModel.transform.position));

        if (_currentInteractionCount == interactionCount)
        {
            destructed = true;
            if (explosion)
            {
                explosion.Stop();
                explosion.Play();
            }
            StartCoroutine(AnimateShrink(false, delegate()
            {
                hideObject.SetActive(false);
                bin.SafeInvoke(this);
            }));
        }
        else
        {
            // The breathing loop sees this handle and exits; the bounce restarts breathing when it
            // ends.
            _bounceCoroutine = StartCoroutine(AnimateBounce());
        }
    }

    public void Sink() {
        if (canSink && gameObject.activeInHierarchy) {
            StartCoroutine(AnimateDissolve());
        }
    }

    public void Restore() {
		if(destructed) {
	        destructed = false;
	        _currentInteractionCount = 0;
	        hideObject.SetActive(true);
	        // Grows back to the authored size captured in Start.
	        normalScale = _restScale;
	        StartCoroutine(AnimateShrink(true));
			// Runs after hideObject is reactivated, because GetComponentsInChildren skips inactive
			// objects by default.
			foreach(var collider in GetComponentsInChildren<Collider>()) {
	        	collider.enabled = true;
			}
		}
    }

    public void Unlock() {
		if(locked) {
			locked = false;
			lockObject.SetActive(false);
		}
    }

    /// <summary>
    /// Handlers for the attachment between tower and this item
    /// </summary>
    private void CreateAttachment() {
		// Create main object
		var attachment = new GameObject("Attachment");
		attachment.transform.parent = transform;
		attachment.transform.Reset();

		// Add renderer
		_lr = attachment.AddComponent<LineRenderer>();
		_lr.SetWidth(ATTACHMENT_WIDTH, ATTACHMENT_WIDTH);
		_lr.sharedMaterial = attachmentMaterial;
		_lr.SetVertexCount(2);
		_lr.useWorldSpace = false;

		// Add points
		var from = Vector3.zero;
		from.y += ATTACHMENT_Y_OFFSET;

		// Converted to local space because useWorldSpace is off; the line is fixed once here and
		// then moves with this object.
		var to = transform.InverseTransformPoint(tower.position);
		to.y += ATTACHMENT_Y_OFFSET;

		_lr.SetPosition(0, from);
		_lr.SetPosition(1, to);
	}

    #region Animations
    IEnumerator AnimateShrink(bool visible, Action finishAction = null) {
		var start = hideObject.transform.localScale;
		var end = visible ? normalScale : Vector3.zero;

		for(var t = 0f; t < SHRINK_DURATION; t += Time.deltaTime) {
			hideObject.transform.localScale = Vector3.Lerp(start, end, Mathf.SmoothStep(0, 1, t / SHRINK_DURATION));
			yield return null;
		}

		// The loop stops before t reaches the duration, so this snaps to the exact end scale.
		hideObject.transform.localScale = end;
        finishAction.SafeInvoke();
        if(visible) {
            StartCoroutine(AnimateBreath());
        }
    }
	IEnumerator AnimateBounce() {
		var start = hideObject.transform.localScale;
		var end = normalScale * BOUNCE_SCALE;
		var t = 0f;
		var halfDuration = BOUNCE_DURATION / 2;
		while(t < halfDuration) {

			hideObject.transform.localScale = Vector3.Lerp(start, end, Mathf.SmoothStep(0, 1, t / halfDuration));
			yield return null;
			t += Time.deltaTime;
		}

		// The loss lasts until Restore: from 1, the first bounce dips to 0.75 and settles at 0.85,
		// the second dips to 0.6375 and settles at 0.7225.
		normalScale *= BOUNCE_SCALE_LOSS;

		t = 0f;
		while(t < halfDuration) {

			hideObject.transform.localScale = Vector3.Lerp(end, normalScale, Mathf.SmoothStep(0, 1, t / halfDuration));
			yield return null;
			t += Time.deltaTime;
		}


		hideObject.transform.localScale = normalScale;
        _bounceCoroutine = null;

        StartCoroutine(AnimateBreath());
    }

    /// <summary>
    /// Moves the whole object, not just hideObject, down 1.7 world units over one second.
    /// </summary>
    IEnumerator AnimateSink() {
        var start = transform.position;
        var end = start;
        end.y -= SINK_HEIGHT;

        for (var t = 0f; t < SINK_DURATION; t += Time.deltaTime)
        {
            transform.position = Vector3.Lerp(start, end, Mathf.SmoothStep(0, 1, t / SINK_DURATION));
            yield return null;
        }

        transform.position = end;
    }


    IEnumerator AnimateDissolve() {
		for(var t = 0f; t < DISSOLVE_DURATION; t += Time.deltaTime) {
	        // Renderer.material returns a per-renderer instance, so this two-second fade from 1 to
	        // 0 affects only this item.
	        spike.material.SetFloat("_DissolveValue", Mathf.Lerp(1, 0, t / DISSOLVE_DURATION));
	        if (_lr) {
	        	_lr.material.SetFloat("_DissolveValue", Mathf.Lerp(1, 0, t / DISSOLVE_DURATION));
	        }
	        yield return null;
	    }

		spike.material.SetFloat("_DissolveValue", 0);
	    if (_lr) {
	    	_lr.material.SetFloat("_DissolveValue", 0);
	    }
	}

	IEnumerator AnimateBreath() {
		if(!breathing) {
			yield break;
		}

		// A random delay of up to 1.95 seconds keeps several items from breathing in step.
		yield return new WaitForSeconds(UnityEngine.Random.Range(0f, 1.95f));

		var t = 0f;
		// Captured once, so a later change to normalScale shows only after breathing restarts.
		var low = normalScale;
		var high = normalScale * BREATH_ENLARGEMENT;
		while(!destructed && _bounceCoroutine == null) {
            // Vector3.Lerp clamps its factor, so in each 4-second period the scale rises to 1.25
            // times and back during the first 2 seconds, then rests at low while the sine is
            // negative.
            hideObject.transform.localScale = Vector3.Lerp(low, high, Mathf.Sin(t / BREATH_DURATION * 2 * Mathf.PI));
			yield return null;

			t += Time.deltaTime;
			while(t > BREATH_DURATION) {
				t -= BREATH_DURATION;
			}
		}
	}

    IEnumerator AnimateShake() {
        for (var t = 0f; t < SHAKE_DURATION; t += Time.deltaTime)
        {
            // The phase covers three full cycles within 0.5 seconds, up to 0.125 units along local
            // x; the reset below assumes a resting local position of zero.
            hideObject.transform.localPosition = new Vector3(SHAKE_DISTANCE * Mathf.Sin(t / SHAKE_DURATION * SHAKES_PER_SECOND * 2 * Mathf.PI), 0,0);
            yield return null;
        }

        hideObject.transform.localPosition = Vector3.zero;
    }

    #endregion
}
