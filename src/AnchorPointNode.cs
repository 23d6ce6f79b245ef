/*
 * Keeps this object at an anchor point above its parent. While the anchor sits inside an active
 * volume from AnchorPointVolume.anchorPointVolumes, the object is moved by re-mapping the anchor's
 * volume-local position through that volume's stored matrix. It also tints every "HeroShader"
 * material under the parent with the volume's fake light, and sets them back to black when no
 * volume holds the anchor. LateUpdate only does this work when the parent moved or rotated, or
 * when a flag was raised by volumesChanged, a hero gear model update, or
 * AnchorPointVolume.instance appearing after Start.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnchorPointNode : MonoBehaviour
{
	public AnchorPointVolume currentVolume;

	public Vector3 worldOffset = new Vector3(0f, 1.5f, 0f);

	public Vector3 anchorLocalPosition;

	public List<Material> fakeLightReceivers;

	public bool isHero;

	/// <summary>
	/// One-shot flag: the hero gear subscriptions are made in the first LateUpdate after volumes
	/// are available, not in Start.
	/// </summary>
	private bool subscribeToAmorCallbacks = true;

	public bool showAnchorGizmo;

	/// <summary>
	/// Stops the rest position from being rewritten and the materials from being blackened every
	/// frame while the anchor is outside all volumes.
	/// </summary>
	private bool anchorIsReset;

	/// <summary>
	/// Parent pose from the last frame; TransformChange compares against it and refreshes it.
	/// </summary>
	private Vector3 lastPosition;

	private Quaternion lastRotation;

	private bool updateVolume;

	private bool awaitVolumes;

	private bool updateMaterials;

	/// <summary>
	/// Only raises a flag, so the renderer rescan runs once in the next LateUpdate however many
	/// gear pieces fire.
	/// </summary>
	public void MaterialUpdates()
	{
		this.updateMaterials = true;
	}

	private void GetFakeLightReceivers()
	{
		// Searches the parent's whole hierarchy, skipping inactive objects. The old receivers are
		// blackened before the list is cleared, so materials that drop out don't keep a stale
		// light.
		Renderer[] componentsInChildren = this.transform.parent.GetComponentsInChildren<Renderer>(false);
		this.ResetFakeLight();
		this.fakeLightReceivers.Clear();
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			Material[] sharedMaterials = componentsInChildren[i].sharedMaterials;
			for (int j = 0; j < sharedMaterials.Length; j++)
			{
				// These are shared materials, so the colours set later reach every renderer using
				// them. Each material is listed once, even when several renderers share it.
				if (sharedMaterials[j] != null && sharedMaterials[j].shader.name.Contains("HeroShader") && !this.fakeLightReceivers.Contains(sharedMaterials[j]))
				{
					this.fakeLightReceivers.Add(sharedMaterials[j]);
				}
			}
		}
	}

	private void Start()
	{
		// The offset is applied once, in world space, and the resulting parent-local position
		// becomes the rest anchor. With the default offset, the rest anchor is 1.5 units above the
		// starting point.
		this.transform.position += this.worldOffset;
		this.anchorLocalPosition = this.transform.localPosition;
		this.lastPosition = this.transform.parent.position;
		this.lastRotation = this.transform.parent.rotation;
		if (AnchorPointVolume.instance != null)
		{
			AnchorPointVolume.volumesChanged += VolumesChanged;
		}
		else
		{
			this.awaitVolumes = true;
		}
		this.GetFakeLightReceivers();
		// Forces the first LateUpdate to look for a volume even if the parent never moves.
		this.updateVolume = true;
	}

	private void LateUpdate()
	{
		if (this.subscribeToAmorCallbacks && !this.awaitVolumes)
		{
			if (this.isHero)
			{
				// Removing the handler before adding it keeps it registered only once. Removing a
				// handler that isn't registered does nothing.
				Seltalio.data.Hero.helmet.onUpdateModel -= MaterialUpdates;
				Seltalio.data.Hero.armor.onUpdateModel -= MaterialUpdates;
				Seltalio.data.Hero.sword.onUpdateModel -= MaterialUpdates;
				Seltalio.data.Hero.helmet.onUpdateModel += MaterialUpdates;
				Seltalio.data.Hero.armor.onUpdateModel += MaterialUpdates;
				Seltalio.data.Hero.sword.onUpdateModel += MaterialUpdates;
			}
			this.subscribeToAmorCallbacks = false;
		}
		if (this.updateMaterials)
		{
			this.GetFakeLightReceivers();
			this.updateMaterials = false;
		}
		if (this.awaitVolumes && AnchorPointVolume.instance != null)
		{
			AnchorPointVolume.volumesChanged += VolumesChanged;
			this.awaitVolumes = false;
			this.updateVolume = true;
		}
		// TransformChange also stores the new parent pose, so movement is seen only once.
		if (!this.TransformChange(this.lastPosition, this.lastRotation) && !this.updateVolume)
		{
			return;
		}
		this.updateVolume = false;
		if (AnchorPointVolume.instance != null)
		{
			if (this.currentVolume != null && !this.currentVolume.isActive)
			{
				this.currentVolume = null;
			}
			Vector3 volumeLocalAnchorPosition;
			if (this.currentVolume != null)
			{
				// Uses the rest anchor through the parent's matrix, not the current position,
				// which may already be displaced by a volume.
				volumeLocalAnchorPosition = this.currentVolume.transform.InverseTransformPoint(this.transform.parent.localToWorldMatrix.MultiplyPoint(this.anchorLocalPosition));
				if (!this.currentVolume.localVolumeBounds.Contains(volumeLocalAnchorPosition) || !this.currentVolume.isActive)
				{
					this.currentVolume = null;
					this.UpdateCurrentVolume();
				}
			}
			else
			{
				this.UpdateCurrentVolume();
			}
			if (this.currentVolume == null)
			{
				if (!this.anchorIsReset)
				{
					this.transform.localPosition = this.anchorLocalPosition;
					this.anchorIsReset = true;
					this.ResetFakeLight();
				}
			}
			else
			{
				if (this.anchorIsReset)
				{
					this.anchorIsReset = false;
				}
				// Recomputed because UpdateCurrentVolume may have switched to a different volume.
				volumeLocalAnchorPosition = this.currentVolume.transform.InverseTransformPoint(this.transform.parent.localToWorldMatrix.MultiplyPoint(this.anchorLocalPosition));
				Matrix4x4 storedVolumeLocalToWorld = this.currentVolume.storedVolumeLocalToWorld;
				// Maps through the volume's storedVolumeLocalToWorld rather than its current
				// transform, so any difference between the two matrices moves the anchor by that
				// much.
				this.OffsetAnchor(volumeLocalAnchorPosition, storedVolumeLocalToWorld);
				if (this.currentVolume.setFakeLights)
				{
					this.UpdateFakeLight(volumeLocalAnchorPosition);
				}
			}
		}
		else if (!this.anchorIsReset)
		{
			this.transform.localPosition = this.anchorLocalPosition;
			this.ResetFakeLight();
			this.anchorIsReset = true;
		}
	}

	private void OffsetAnchor(Vector3 volumeLocalAnchorPosition, Matrix4x4 offsetMatrix)
	{
		this.transform.position = offsetMatrix.MultiplyPoint(volumeLocalAnchorPosition);
	}

	private void ResetFakeLight()
	{
		if (this.fakeLightReceivers != null)
		{
			for (int i = 0; i < this.fakeLightReceivers.Count; i++)
			{
				if (this.fakeLightReceivers[i] != null)
				{
					// Black is the "no fake light" value, the same value set on reset and on
					// destroy.
					this.fakeLightReceivers[i].SetColor("_FakeLightColor", Color.black);
				}
			}
		}
	}

	private void UpdateFakeLight(Vector3 volumeLocalAnchorPosition)
	{
		if (this.fakeLightReceivers != null)
		{
			float lightFade = 1f;
			// Converts the world-space fade distance into volume-local units on each axis.
			Vector3 fadeWidth = new Vector3(this.currentVolume.fakeLightFadeDistance / this.currentVolume.transform.localScale.x, this.currentVolume.fakeLightFadeDistance / this.currentVolume.transform.localScale.y, this.currentVolume.fakeLightFadeDistance / this.currentVolume.transform.localScale.z);
			// Each axis stays at 1 until |p| passes 0.5 minus the fade width, then falls linearly
			// to 0 at 0.5. For example, fade distance 1 and scale.x 10 give a width of 0.1, and x
			// = 0.45 gives 1 - (0.45 - 0.4) / 0.1 = 0.5. The three axes multiply.
			lightFade = Mathf.Clamp(1f - (Mathf.Abs(volumeLocalAnchorPosition.x) - (0.5f - fadeWidth.x)) / fadeWidth.x, 0f, 1f);
			lightFade *= Mathf.Clamp(1f - (Mathf.Abs(volumeLocalAnchorPosition.y) - (0.5f - fadeWidth.y)) / fadeWidth.y, 0f, 1f);
			lightFade *= Mathf.Clamp(1f - (Mathf.Abs(volumeLocalAnchorPosition.z) - (0.5f - fadeWidth.z)) / fadeWidth.z, 0f, 1f);
			for (int i = 0; i < this.fakeLightReceivers.Count; i++)
			{
				if (this.fakeLightReceivers[i] != null)
				{
					this.fakeLightReceivers[i].SetColor("_FakeLightColor", this.currentVolume.fakeLightColor);
					// The fade scales only the direction vector. The colour is always the volume's
					// full colour.
					this.fakeLightReceivers[i].SetVector("_FakeLightDir", this.currentVolume.fakeLightDirection * lightFade);
				}
			}
		}
	}

	private void UpdateCurrentVolume()
	{
		// The first active volume in list order that contains the anchor wins. Receivers are
		// cleared before the new volume's light is applied.
		for (int i = 0; i < AnchorPointVolume.anchorPointVolumes.Count; i++)
		{
			Vector3 volumeLocalAnchorPosition = AnchorPointVolume.anchorPointVolumes[i].transform.InverseTransformPoint(this.transform.parent.localToWorldMatrix.MultiplyPoint(this.anchorLocalPosition));
			if (AnchorPointVolume.anchorPointVolumes[i].localVolumeBounds.Contains(volumeLocalAnchorPosition) && AnchorPointVolume.anchorPointVolumes[i].isActive)
			{
				this.currentVolume = AnchorPointVolume.anchorPointVolumes[i];
				this.ResetFakeLight();
				break;
			}
		}
	}

	/// <summary>
	/// The parameters shadow the fields of the same name. The fields are updated only when the pose
	/// changed.
	/// </summary>
	private bool TransformChange(Vector3 lastPosition, Quaternion lastRotation)
	{
		if (lastPosition != this.transform.parent.position || lastRotation != this.transform.parent.rotation)
		{
			this.lastPosition = this.transform.parent.position;
			this.lastRotation = this.transform.parent.rotation;
			return true;
		}
		return false;
	}

	public void VolumesChanged()
	{
		this.updateVolume = true;
	}

	private void OnDestroy()
	{
		// Receivers are shared materials that outlive this component, so their fake light is
		// cleared here.
		this.ResetFakeLight();
		if (AnchorPointVolume.instance != null)
		{
			AnchorPointVolume.volumesChanged -= VolumesChanged;
		}
		if (this.isHero && Seltalio.data.Hero.helmet != null && Seltalio.data.Hero.armor != null && Seltalio.data.Hero.sword != null)
		{
			Seltalio.data.Hero.helmet.onUpdateModel -= MaterialUpdates;
			Seltalio.data.Hero.armor.onUpdateModel -= MaterialUpdates;
			Seltalio.data.Hero.sword.onUpdateModel -= MaterialUpdates;
		}
	}
}
