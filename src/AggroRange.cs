/*
 * Tracks how close the hero is to this enemy and raises one of four events whenever that distance
 * band changes; it also scales and spins an optional range-indicator model. Each frame, Update
 * waits out a short grace period after level load and a per-enemy start delay. It skips the check
 * during cinematics, combat or pause, and otherwise calls UpdateProximity. UpdateProximity
 * measures squared distance, maps it to a ProximityState and, on a change, lets SetState fire the
 * matching event. A hero travel event runs the same check outside cinematics and combat.
 */
using System;
using Seltalio.Common.Extensions;
using Seltalio.data;
using UnityEngine;

/// <summary>
/// Class <c>AggroRange</c> is used on all enemies.
/// 
/// The class deals with the aggro-range.
/// 
/// Other classes subscribe to the events this class fires.
/// </summary>
public class AggroRange : MonoBehaviour
{
	/// <summary>
	/// Enum <c>ProximityState</c> of if the Hero is approaching the enemy model.
	/// </summary>
	public enum ProximityState
	{
		/// <summary>
		/// Null has no case in SetState, so setting it raises no event.
		/// </summary>
		Null,
		OutOfRange,
		FarProximity,
		NearProximity,
		VeryNearProximity,
	}


	public event Action OnFarProximity;

	public event Action OnLeaveProximity;

	public event Action OnNearProximity;

	public event Action OnUpdateProximity;

	public event Action OnUpdateProximityCinematic;

	public event Action OnVeryNearProximity;

	/// <summary>
	/// Vertical gap in world units within which the full band check runs when ignoreYDif is false.
	/// </summary>
	private const float MAX_Y_DIFFERENCE = 1.5f;

	private Transform _rangeModelChild;

	public bool ignoreYDif;

	/// <summary>
	/// Seconds Update counts down before the first proximity check; it only ticks outside cinematic
	/// and combat states.
	/// </summary>
	private float _delayedStart = 1.0f;

	[UnityEngine.SerializeField]
	private float _farProximity = 25.0f;

	/// <summary>
	/// While true, ShowModel ignores every call that does not pass overrideFuture.
	/// </summary>
	private bool isOverriden;

	[UnityEngine.SerializeField]
	private float _nearProximity = 20.0f;

	/// <summary>
	/// Starting at OutOfRange means a first check with the hero far away changes nothing and raises
	/// no leave event.
	/// </summary>
	private ProximityState _state = ProximityState.OutOfRange;

	[UnityEngine.SerializeField]
	private float _veryNearProximity = 12.0f;

	[UnityEngine.SerializeField]
	private float bigRotationPerSec = 10f;

	[NonSerialized]
	private bool isCinematic;

	public Transform rangeModel;

	[UnityEngine.SerializeField]
	private float smallRotationPerSec = -3f;

	/// <summary>
	/// Property <c>state</c> is the current proximity state.
	/// </summary>
	public ProximityState state
	{
		get
		{
			return this._state;
		}
	}

	/// <summary>
	/// Property <c>veryNearProximity</c> is the very near range.
	/// </summary>
	public float veryNearProximity
	{
		get
		{
			return this._veryNearProximity;
		}
	}

	private void CheckUpOnLabel()
	{
		if (PlayerStatus.GetInstance().Status != StatusEnum.Cinematic && PlayerStatus.GetInstance().Status != StatusEnum.Combat)
		{
			try
			{
				// Any exception from the check is caught and dropped here.
				this.UpdateProximity(false);
			}
			catch
			{

			}
		}
	}

	/// <summary>
	/// With the defaults 12/20/25 the squared limits are 144/400/625; a distance of 15 gives 225,
	/// which fails the first test and passes the second, so NearProximity. A distance of exactly 12
	/// gives 144, which is not below 144, so it also lands in NearProximity.
	/// </summary>
	private ProximityState GetPlayerProximityState(float sqrDistance)
	{
		// Inner bands are tested first, so if SetRanges makes veryNear larger than near, the near
		// band can never be returned.
		if (sqrDistance < this._veryNearProximity * this._veryNearProximity)
		{
			return ProximityState.VeryNearProximity;
		}
		if (sqrDistance < this._nearProximity * this._nearProximity)
		{
			return ProximityState.NearProximity;
		}
		if (sqrDistance < this._farProximity * this._farProximity)
		{
			return ProximityState.FarProximity;
		}
		return ProximityState.OutOfRange;
	}

	private void OnDisable()
	{
		// Matches the subscription in OnEnable, so a disabled enemy is not checked on travel.
		Hero.OnTravel -= new System.Action(CheckUpOnLabel);
	}

	private void OnEnable()
	{
		Hero.OnTravel += new System.Action(CheckUpOnLabel);
	}

	/// <summary>
	/// Random value for delayed start of aggro Range functions, for performance.
	/// </summary>
	public void SetDelayedStart(float aTime)
	{
		this._delayedStart = aTime;
	}

	/// <summary>
	/// Scale the model to be the same as enemys aggro-range.
	/// </summary>
	public void SetModelScales()
	{
		if (rangeModel != null)
		{
			float modelScale = this.veryNearProximity;
			// Compensates for this object's own x scale: veryNear 12 on an object scaled 2 gives a
			// model scale of 6.
			modelScale /= base.transform.localScale.x;
			this.rangeModel.localScale = Vector3.one * modelScale;
		}
	}

	/// <summary>
	/// Setting the range dynamicly.
	/// </summary>
	public void SetRanges(float veryNear, float near, float far)
	{
		// Values are not checked for order; they apply on the next UpdateProximity, but the model
		// keeps its old scale until SetModelScales runs.
		this._veryNearProximity = veryNear;
		this._nearProximity = near;
		this._farProximity = far;
	}

	private void SetState()
	{
		switch (this._state)
		{
			case ProximityState.OutOfRange:
				OnLeaveProximity.SafeInvoke();
				break;

			case ProximityState.FarProximity:
				OnFarProximity.SafeInvoke();
				break;

			case ProximityState.NearProximity:
				OnNearProximity.SafeInvoke();
				break;

			case ProximityState.VeryNearProximity:
				OnVeryNearProximity.SafeInvoke();
				break;
		}
	}

	public void ShowModel(bool show, bool overrideFuture = false, bool overrideValue = false)
	{
		if (this.rangeModel != null)
		{
			// A call with overrideFuture and overrideValue both true locks the current visibility;
			// later plain calls are ignored until another overrideFuture call passes overrideValue
			// false.
			if (overrideFuture || !this.isOverriden)
			{
				this.isOverriden = overrideValue;
				this.rangeModel.gameObject.SetActive(show);

				RaycastHit raycastHit;
				// Inside a dungeon, a ray cast from one unit above the model, reaching two units
				// down, snaps the model to the floor it hits, lifted 0.01 so it sits just above
				// the surface.
				if (Hero.isInsideDungeon && Physics.Raycast(this.rangeModel.position + Vector3.up, Vector3.down, out raycastHit, 2.0f))
				{
					this.rangeModel.position = raycastHit.point + new Vector3(0f, 0.01f, 0f);						
				}
			}
		}
	}

	private void Start()
	{
		if (this.rangeModel != null)
		{
			this.rangeModel.gameObject.SetActive(false);
		}

		this.SetModelScales();

		// Invoke finds DelayedInit by its string name, so renaming that method silently stops the
		// tag check.
		Invoke("DelayedInit", 0.5f);
	}

	public void DelayedInit()
	{
		this.isCinematic = this.CompareTag("CinematicObject");
	}

	public void Update()
	{
		// Same 0.5 second grace as in UpdateProximity; UpdateModel does not run during it either.
		if (Time.timeSinceLevelLoad < 0.5f)
		{
			return;
		}

		this.UpdateModel();

		if (PlayerStatus.GetInstance().Status == StatusEnum.Cinematic || PlayerStatus.GetInstance().Status == StatusEnum.Combat || this.isCinematic)
		{
			// A cinematic-tagged object disables this component, which stops its Update; others
			// stay enabled and keep returning here.
			base.enabled = !this.isCinematic;

			if (this.OnUpdateProximityCinematic != null && CombatManager.currentEnemy != null)
			{
				// Fires for every enemy except the one currently in combat.
				if (CombatManager.currentEnemy.enemyGo != base.gameObject)
				{
					this.OnUpdateProximityCinematic.Invoke();
				}
			}
			return;
		}
		else if (this._delayedStart > 0f)
		{
			// The delay only starts counting once gameplay is outside cinematic and combat states.
			this._delayedStart -= Time.deltaTime;
			return;
		}

		if (TimeHandler.GetInstance().isPause)
		{
			return;
		}

		// Runs every unpaused frame, and OnUpdateProximity fires each frame after it whether or
		// not the state changed.
		this.UpdateProximity(false);

		if (this.OnUpdateProximity != null)
		{
			this.OnUpdateProximity.Invoke();
		}
	}

	private void UpdateModel()
	{
		if (this.rangeModel != null && rangeModel.gameObject.activeSelf)
		{
			// When the model hangs under another object, that parent is forced flat each frame and
			// the model spins about local z; otherwise the model is tilted itself and spins about
			// y. At 10 degrees per second and 60 frames, each frame adds about 0.17 degrees,
			// wrapped by % 360.
			if (this.rangeModel.parent != null && this.rangeModel.parent != transform)
			{
				this.rangeModel.parent.rotation = Quaternion.Euler(-90f, 0f, 0f);

				this.rangeModel.localEulerAngles = new Vector3(0f, 0f, (this.rangeModel.localEulerAngles.z + Time.deltaTime * this.bigRotationPerSec) % 360f);
			}
			else
			{
				this.rangeModel.localEulerAngles = new Vector3(-90f, (this.rangeModel.localEulerAngles.y + Time.deltaTime * this.bigRotationPerSec) % 360f, 0f);
			}

			if (this._rangeModelChild == null)
			{
				// Fetched once while the model is active; GetChild(0) requires the model to have
				// at least one child.
				this._rangeModelChild = this.rangeModel.GetChild(0);

				this._rangeModelChild.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Check the distance from the player to the enemies.
	/// </summary>
	public void UpdateProximity(bool setYToFar = false)
	{
		if (Time.timeSinceLevelLoad < 0.5f)
		{
			return;
		}

		// With the hero dead, SetState runs on every call, not only on change, so OnLeaveProximity
		// repeats.
		if (!Hero.isAlive)
		{
			this._state = ProximityState.OutOfRange;
			this.SetState();
			return;
		}

		if (!this.ignoreYDif)
		{
			// Within 1.5 units vertically, every band change is applied.
			if (Mathf.Abs(base.transform.position.y - Hero.ingameModel.transform.position.y) < MAX_Y_DIFFERENCE)
			{
				float sqrDistance = Vector3.SqrMagnitude(Hero.ingameModel.transform.position - base.transform.position);
				ProximityState proximityState = this.GetPlayerProximityState(sqrDistance);
				if (this._state != proximityState)
				{
					this._state = proximityState;
					this.SetState();
				}
			}
			else if (setYToFar)
			{
				// Forces OutOfRange and fires the leave event even if the state was already
				// OutOfRange.
				this._state = ProximityState.OutOfRange;
				this.SetState();
			}
			else
			{
				// With a large height gap, only a change to OutOfRange is applied; entering or
				// moving between bands is ignored.
				float sqrDistance = Vector3.SqrMagnitude(Hero.ingameModel.transform.position - base.transform.position);
				ProximityState proximityState = this.GetPlayerProximityState(sqrDistance);
				if (this._state != proximityState)
				{
					//if we leave proximity
					if (proximityState == ProximityState.OutOfRange)
					{
						//positivt y skall bara processas om den inte redan är i proximity range.
						this._state = proximityState;
						this.SetState();
					}
				}
			}
		}
		else
		{
			// Height is ignored, so the check uses full 3D distance only.
			float sqrDistance = Vector3.SqrMagnitude(Hero.ingameModel.transform.position - base.transform.position);
			ProximityState proximityState = this.GetPlayerProximityState(sqrDistance);
			if (this._state != proximityState)
			{
				this._state = proximityState;
				this.SetState();
			}
		}
	}
}
