/*
 * Base for on-screen tags that follow a target transform seen through the game camera and switch
 * between visual states. Subclasses fill in the information and the per-frame animation, and raise
 * onReadyForRelease when the tag can be given back.
 */
using System;
using System.Collections.Generic;
using Seltalio;
using Seltalio.Common;
using Seltalio.Common.Extensions;
using Seltalio.data;
using DorteVan;
using UnityEngine;

namespace Seltalio.UI
{
	public abstract class NameTag : MonoBehaviour
	{
		[SerializeField]
		protected UIPanel _animatingPanel;

		protected State _currentState;

		[SerializeField]
		protected UILabel _nameLabel;

		[SerializeField]
		protected UIPanel _panel;

		[SerializeField]
		protected UISprite _portraitFrame;

		protected bool _trackingTarget = true;

		protected Transform _target;

		protected Camera _targetCamera;

		public State inspectorState;

		public bool modifyState;

		public Transform target
		{
			get
			{
				return _target;
			}
		}

		public event Action<NameTag> onReadyForRelease;

		public virtual void SetTarget(Transform target)
		{
			// Reads the camera at this moment and resets the state to Hidden.
			_target = target;
			_targetCamera = GameCamera.camera;
			SetState(State.Hidden);
		}

		public virtual void Reset()
		{
		}

		public void CinematicHide(bool hidden)
		{
			gameObject.SetActive(!hidden);
		}

		public abstract void SetInformation(Payload payload);

		/// <summary>
		/// Any state change reactivates the object, including after CinematicHide(true).
		/// </summary>
		public virtual void SetState(State state)
		{
			if (!gameObject.activeSelf)
			{
				gameObject.SetActive(true);
			}
			_currentState = state;
		}

		public bool CompareTarget(Transform t)
		{
			return t == _target;
		}

		protected virtual void Update()
		{
			// Setting modifyState in the inspector applies inspectorState once on the next frame
			// and then clears the flag.
			if (modifyState)
			{
				SetState(inspectorState);
				modifyState = false;
			}
			AnimateFrame();
		}

		protected virtual void AnimateFrame()
		{
		}

		protected void ReadyForRelease()
		{
			onReadyForRelease.SafeInvoke(this);
		}

		public enum State
		{
			NotSet,

			Hidden,
			
			Simple,

			Detail,

			Release
		}

		public enum Kind
		{
			Enemy,
			Dungeon,
			DailyEnemy,
			CorruptedEnemy
		}

		public class Payload
		{
			public DungeonEntrance dungeonEntrance;

			public string dungeonSize;

			public Enemy enemy;

			public bool isTrackingTarget;

			public string title;

			public bool isCorrupted
			{
				get
				{
					// An enemy takes priority; with neither an enemy nor a dungeon entrance set,
					// the result is false.
					if (enemy != null)
					{
						return enemy.isCorrupted;
					}

					return (dungeonEntrance != null) && dungeonEntrance.isCorrupted;
				}
			}
		}
	}

	public class NameTagCompare : IEqualityComparer<NameTag.Kind>
	{
		public bool Equals(NameTag.Kind x, NameTag.Kind y)
		{
			return x == y;
		}

		/// <summary>
		/// Hashes a kind to its underlying int value, so each kind gets its own hash.
		/// </summary>
		public int GetHashCode(NameTag.Kind obj)
		{
			return (int) obj;
		}
	}
}
