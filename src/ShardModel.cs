/*
 * Renders a shard as a 3D model. The mesh comes from the shard's level tier and the material from
 * its kind. Overdrive, dissolve and alpha are cached in fields and reapplied whenever the material
 * is swapped. The model can be attached to a UI widget; while attached, LateUpdate recenters its
 * renderers on the widget's transform every frame. The static size vectors are scales for the
 * places a shard is displayed.
 */
using System;

using UnityEngine;

using JetBrains.Annotations;

using Seltalio.Common.Extensions;
using Seltalio.UI;

using Seltalio.data;
using Resource = Seltalio.UI.Resource;

public class ShardModel : MonoBehaviour
{
	public static readonly Vector3 SOCKET_SIZE = new Vector3(88.0f, 88.0f, 88.0f);
	public static readonly Vector3 EVOLVE_SOCKET_SIZE = new Vector3(107.0f, 107.0f, 107.0f);
	public static readonly Vector3 SELECTOR_SIZE = new Vector3(150.0f, 150.0f, 150.0f);
	public static readonly Vector3 INFOSCREEN_SIZE = new Vector3(200.0f, 200.0f, 200.0f);
	public static readonly Vector3 BIGSOCKET_SIZE = new Vector3(185.0f, 185.0f, 185.0f);
	public static readonly Vector3 LOOT_SIZE = new Vector3(350.0f, 350.0f, 350.0f);
		
	[NonSerialized] public Shard shard;

	[SerializeField] Material _greenMaterial;
	[SerializeField] Material _springMaterial;
	[SerializeField] Material _redMaterial;
	[SerializeField] Material _orangeMaterial;
	[SerializeField] Material _blueMaterial;
	[SerializeField] Material _purpleMaterial;

	[SerializeField] Mesh[] _meshes;
	[SerializeField] MeshFilter _meshFilter;
	[SerializeField] MeshRenderer _meshRenderer;
	
	[SerializeField] GameObject _shardAnimationObject;

	bool _trackShardToWidget;
	bool _trackShardSizeToWidget;

	Transform __cachedTransform;
	Transform _cachedTransform
	{
		// Caches transform on first access and reuses it afterwards.
		get { return __cachedTransform ?? (__cachedTransform = transform); }
	}

	UIWidget _trackerWidget;
	Renderer[] _cachedRenderers;

	bool _hasSetupOnce;

	float _overdriveShard = 0;
	float _dissolveShard = 0;
	float _alphaShard = 0;

	public static ShardModel CreateShardModel(Transform parent, Shard sourceShard)
	{
		GameObject shardModelPrefab = Resources.Load<GameObject>(Resource.GetResourcePath("ShardModel", Resource.Type.Shard));

		GameObject go = UnityEngine.Object.Instantiate(shardModelPrefab);
		if (go == null)
		{
			return null;
		}

		go.transform.parent = parent;
		// Puts the model on the same layer as its parent.
		go.layer = parent.gameObject.layer;

		go.transform.Reset();

		Vector3 pos = go.transform.localPosition;
		go.transform.localPosition = pos;

		ShardModel model = go.GetComponent<ShardModel>();

		model.SetupModel(sourceShard, Vector3.one);

		return model;
	}

	/// <summary>
	/// When defaultScale is null, a uniform scale of 162 is used.
	/// </summary>
	public void SetupModel(Shard shardData, Vector3? defaultScale = null)
	{
		defaultScale = defaultScale ?? new Vector3(162.0f, 162.0f, 162.0f);
		transform.localScale = (Vector3)defaultScale;

		shard = shardData;

		Mesh targetMesh = GetMeshForLevel(shard.level);
		if (targetMesh != _meshFilter.sharedMesh)
		{
			_meshFilter.mesh = targetMesh;
		}

		// Assigning a new material drops the shader values set on the old one, which is why
		// SetShaderValues follows.
		_meshRenderer.material = GetMaterialForKind(shard.kind);

		// Only the first setup reads the three shader values from the prefab's material. On later
		// calls the cached values, including any set through SetOverdrive, SetDissolve or
		// SetAlpha, carry over to the new material.
		if (!_hasSetupOnce)
		{
			GetDefaultShaderValues();
			_hasSetupOnce = true;
		}
		
		SetShaderValues();
	}

	void SetShaderValues()
	{
		SetOverdrive(_overdriveShard);
		SetAlpha(_alphaShard);
		SetDissolve(_dissolveShard);
	}

	void GetDefaultShaderValues()
	{
		_overdriveShard = _meshRenderer.material.GetFloat("_overdrive");
		_dissolveShard = _meshRenderer.material.GetFloat("_Dissolve");
		_alphaShard = _meshRenderer.material.GetFloat("_Alpha");
	}
	
	public void SetOverdrive(float overdriveValue)
	{
		_overdriveShard = overdriveValue;
		_meshRenderer.material.SetFloat("_overdrive", _overdriveShard);
	}	
	
	public void SetDissolve(float dissolveValue)
	{
		_dissolveShard = dissolveValue;
		_meshRenderer.material.SetFloat("_Dissolve", _dissolveShard);
	}
	
	public void SetAlpha(float alpha)
	{
		_alphaShard = alpha;
		_meshRenderer.material.SetFloat("_Alpha", _alphaShard);
	}

	/// <summary>
	/// Starts following the widget and positions the model right away, without waiting for the next
	/// LateUpdate.
	/// </summary>
	public void SetTrackerWidget([NotNull] UIWidget wid)
	{
		_trackShardToWidget = true;
		_trackerWidget = wid;
		_trackShardSizeToWidget = false;

		TrackWidget();
	}

	public void UntrackWidget()
	{
		_trackShardToWidget = false;
		_trackerWidget = null;
		_trackShardSizeToWidget = false;
	}

	public void CalculateSize()
	{
		if (_trackShardSizeToWidget)
		{
			_cachedRenderers = _cachedRenderers ?? GetComponentsInChildren<Renderer>();
			_cachedTransform.FitRenderToWidget(_trackerWidget, _cachedRenderers);
		}
	}

	public void ActivateMovement(bool activate)
	{
		if (_meshRenderer != null)
		{
			_meshRenderer.material.SetFloat("_Movement", (activate) ? 1.0f : 0.0f);
		}
	}
	
	public void Shake(float time = 0.0f, float amount = 0.0f)
	{
		// Adds a Shaker component to the animation object on first use and reuses it afterwards.
		_shardAnimationObject.GetOrAdd<Shaker>().Shake(time, amount);
	}	
	
	public void StopShake()
	{
		_shardAnimationObject.GetOrAdd<Shaker>().StopShake();
	}

	void TrackWidget()
	{
		// Renderers are collected once and reused, so renderers added to the model later are not
		// included when centring.
		_cachedRenderers = _cachedRenderers ?? GetComponentsInChildren<Renderer>();
		CalculateSize();

		_cachedTransform.CenterRenderOnTransform(_trackerWidget.cachedTransform, _cachedRenderers);
	}

	[UsedImplicitly]
	void LateUpdate()
	{
		if (_trackShardToWidget)
		{
			TrackWidget();
		}
	}

	Mesh GetMeshForLevel(int level)
	{
		// _meshes is indexed by tier, so it needs an entry for every tier ShardData can return for
		// a level.
		return _meshes[ShardData.GetTierForLevel(level)];
	}

	Material GetMaterialForKind(Shard.Kind kind)
	{
		switch (kind)
		{
		case Shard.Kind.Life: return _greenMaterial;
		case Shard.Kind.Might: return _springMaterial;
		case Shard.Kind.Stamina: return _redMaterial;
		case Shard.Kind.Rage: return _orangeMaterial;
		case Shard.Kind.Wisdom: return _blueMaterial;
		case Shard.Kind.Chaos: return _purpleMaterial;
		}

		// Kinds not listed get a null material.
		return null;
	}
}
