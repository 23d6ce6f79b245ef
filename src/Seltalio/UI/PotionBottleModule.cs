/*
 * Shows the bottle graphic for one potion slot. Init stores the slot index and instantiates the
 * potion prefab under the bottle widget. UpdatePotionState sets the fluid level, the fire and a
 * lock overlay that is created on first need. Show applies the state at once and subscribes so
 * later changes animate, and Hide unsubscribes. On the SUPER_LOW preset with at most 1024 MB of
 * memory, the bottle texture is loaded on Show and released on Hide. Lock taps, explosions and
 * placement are passed on to the overlay only when it exists.
 */
using System;
using JetBrains.Annotations;
using Seltalio.data;
using UnityEngine;
using Seltalio.Common.Extensions;

namespace Seltalio.UI
{
	public class PotionBottleModule : UIModule
	{
		[SerializeField]
		private UIWidget _bottleWidget;

		private LockedStateModule _lockedStateModule;

		private PotionController _potionController;

		[SerializeField]
		private GameObject _potionPrefab;

		/// <summary>
		/// -1 means no slot has been assigned.
		/// </summary>
		private int _potionIndex = -1;

		public UIWidget tutorialMessageTarget
		{
			get
			{
				return _bottleWidget;
			}
		}
		
		public Potion potion
		{
			get
			{
                // With no slot, every access builds a new Potion set to Locked, so the bottle
                // draws the lock overlay.
                if(_potionIndex == -1)
                {
                    Potion placeholder = new Potion(Potion.PotionState.Empty);
                    placeholder.state = Potion.PotionState.Locked;
                    return placeholder;
                }
				return Hero.potionManager.potions[_potionIndex];
			}
		}

		public override void Init (object preparePayload = null)
		{
			if ( preparePayload != null )
			{
				_potionIndex = ( int )preparePayload ;
			}
			// Every UpdatePotionState branch except Disabled uses this controller, so Init must
			// run before Show.
			_potionController = NGUITools.AddChild( _bottleWidget.gameObject, _potionPrefab ).GetComponent<PotionController>() ;

		}

		public override void Show ( object preparePayload = null )
		{
			base.Show( preparePayload ) ;

			// instant is true so the bottle opens at its final fluid level; changes that arrive
			// through HandlePotionStateChange animate.
			UpdatePotionState( true );

			// systemMemorySize is in megabytes; 1024 qualifies and 1536 does not. Hide repeats the
			// same test to undo this.
			if( MobileDeviceManager.CurrentPresetType == MobileDeviceManager.PresetType.SUPER_LOW &&
				SystemInfo.systemMemorySize <= 1024 )
			{
				LoadTextures() ;
			}

			potion.onPotionStateChanged += HandlePotionStateChange ;
		}

		private void UnloadTextures()
		{
			// Clearing the reference lets UnloadUnusedAssets free the texture; the lookup goes by
			// child name, and a missing child throws NullReferenceException.
			_bottleWidget.transform.FindChild( "Potion(Clone)" ).FindChild( "panel" ).FindChild( "Texture" ).GetComponent<UITexture>().mainTexture = null ;
			Resources.UnloadUnusedAssets() ;
		}
		
		private void LoadTextures()
		{
			// Loads only when the slot is empty, so a repeated Show does not load the texture
			// again.
			if( _bottleWidget.transform.FindChild( "Potion(Clone)" ).FindChild( "panel" ).FindChild( "Texture" ).GetComponent<UITexture>().mainTexture == null )
			{
				_bottleWidget.transform.FindChild( "Potion(Clone)" ).FindChild( "panel" ).FindChild( "Texture" ).GetComponent<UITexture>().mainTexture = Resources.Load<Texture>( "OnDemandResources/potion01_2d_nicki" ) ;
			}
		}

		private void HandlePotionStateChange( Potion.PotionState state )
		{
			UpdatePotionState() ;
		}

		/// <summary>
		/// Fluid levels: Empty 0, Brewing 0.7 with fire, Full 1 without fire, and Locked and
		/// ExplodingLock 1 with the lock overlay.
		/// </summary>
		private void UpdatePotionState( bool instant = false )
		{
			switch ( potion.state )
			{
				case Potion.PotionState.Empty:
				{
					if ( _lockedStateModule ) _lockedStateModule.Hide() ;
					_potionController.SetFluidLevel( 0.0f, instant ) ;
					break ;
				}
				case Potion.PotionState.Brewing:
				{
					if ( _lockedStateModule ) _lockedStateModule.Hide() ;
					_potionController.SetFluidLevel( 0.7f, instant ) ;
					_potionController.EnableFire( true );
					break ;
				}
				case Potion.PotionState.Full:
				{
					if ( _lockedStateModule ) _lockedStateModule.Hide() ;
					_potionController.EnableFire( false );
					_potionController.SetFluidLevel( 1.0f, instant ) ;
					break ;
				}
				case Potion.PotionState.Locked:
				{
					_potionController.SetFluidLevel( 1.0f, instant ) ;
					if ( _lockedStateModule == null )
					{
						// Created on the first locked state and reused afterwards; other states
						// hide it if it exists.
						_lockedStateModule = ModuleFactory.CreateModule<LockedStateModule>( _bottleWidget.gameObject, string.Empty ) ;
					}
					_lockedStateModule.Show( _bottleWidget ) ;
					break ;
				}
				case Potion.PotionState.Disabled:
				{
					// Disabled deactivates this module's whole GameObject instead of drawing a
					// level.
					base.gameObject.SetActive(false);
					break;
				}
				case Potion.PotionState.ExplodingLock:
				{
					_potionController.SetFluidLevel( 1.0f, instant ) ;
					if ( _lockedStateModule == null )
					{
						_lockedStateModule = ModuleFactory.CreateModule<LockedStateModule>( _bottleWidget.gameObject, string.Empty ) ;
					}
					_lockedStateModule.Show( _bottleWidget ) ;
					break ;
				}
			}
		}

		public override void Hide()
		{
			base.Hide();

			// An ExplodingLock potion is set to Full when hidden, so a later Show draws it as
			// full.
			FinishAnimationOnPotion();

			if( MobileDeviceManager.CurrentPresetType == MobileDeviceManager.PresetType.SUPER_LOW &&
				SystemInfo.systemMemorySize <= 1024 )
			{
				UnloadTextures() ;
			}

			potion.onPotionStateChanged -= HandlePotionStateChange ;
		}

		private void FinishAnimationOnPotion()
		{
			if (potion.state == Potion.PotionState.ExplodingLock)
			{
				potion.state = Potion.PotionState.Full;
			}
		}

		/// <summary>
		/// Called from the UIWidget
		/// </summary>
		[UsedImplicitly]
		public void LockTapped()
		{
			// Taps are ignored unless the overlay exists and is active in the hierarchy.
			if ( _lockedStateModule && _lockedStateModule.gameObject.activeInHierarchy )
			{
				_lockedStateModule.ApplyTap() ;
			}
		}

		public void ExplodeLock( Action onCompleted )
		{
			if ( _lockedStateModule != null )
			{
				// If no overlay was ever created, onCompleted is not called.
				_lockedStateModule.Explode( onCompleted ) ;
			}
		}

		public void AdjustLockPlacement()
		{
			if ( _lockedStateModule != null )
			{
				_lockedStateModule.AdjustPlacement() ;
			}
		}
	}
}
