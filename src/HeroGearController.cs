/*
 * Ties a hero's gear models to its equipped sword, helmet and armour. At start it subscribes a
 * virtual hook to each item's model-update event, calls every hook once, and unsubscribes on
 * destroy. The hooks do nothing here; subclasses override them and call OnModelUpdated to raise
 * onModelChanged.
 */
using UnityEngine;
using System;
using Seltalio.Common.Extensions;


public class HeroGearController : MonoBehaviour
{
	public event Action onModelChanged;

	[SerializeField]
	protected GameObject[] _misc;
	
	[SerializeField]
	protected Transform _helmetAnchor;
	
	[SerializeField]
	protected Transform _swordAnchor;

	private bool _attached;

	private void Start ()
	{
		this.AttachGearItems();
	}

	private void OnDestroy ()
	{
		this.DetachGearItems();
	}

	public void AttachGearItems ()
	{
		// The flag stops a second call from subscribing the hooks twice. DetachGearItems clears
		// it.
		if (!this._attached)
		{
			this._attached = true;

			// A missing gear item is skipped so the other items are still subscribed, and the
			// refresh calls below still run.
			try
			{
				if (Seltalio.data.Hero.sword != null)
				{
					Seltalio.data.Hero.sword.onUpdateModel += this.UpdateSword;
				}

				if (Seltalio.data.Hero.helmet != null)
				{
					Seltalio.data.Hero.helmet.onUpdateModel += this.UpdateHelmet;
				}

				if (Seltalio.data.Hero.armor != null)
				{
					Seltalio.data.Hero.armor.onUpdateModel += this.UpdateArmor;
				}
			}
			catch (Exception e)
			{
				Debug.LogError(e.Message);
			}

			// These run even when an item is null, so overrides have to cope with a missing sword,
			// helmet or armour.
			this.UpdateSword();
			this.UpdateHelmet();
			this.UpdateArmor();
		}
	}
	
	public void DetachGearItems ()
	{
		if (this._attached)
		{
			this._attached = false;

			if (Seltalio.data.Hero.sword != null)
			{
				Seltalio.data.Hero.sword.onUpdateModel -= this.UpdateSword;
			}
			
			if (Seltalio.data.Hero.armor != null)
			{
				Seltalio.data.Hero.armor.onUpdateModel -= this.UpdateArmor;
			}
			
			if (Seltalio.data.Hero.helmet != null)
			{
				Seltalio.data.Hero.helmet.onUpdateModel -= this.UpdateHelmet;
			}
		}
	}
	
	protected virtual void UpdateArmor () { }
	
	protected virtual void UpdateSword () { }
	
	protected virtual void UpdateHelmet () { }

	protected void OnModelUpdated ()
	{
		this.onModelChanged.SafeInvoke();
	}
}
