/*
 * Controls the ore stone that releases a shard. Start links every child ShardOre, including
 * inactive ones, to this controller. ShardOreIdle makes the stone bob and clickable, and
 * ShardClicked stops the bob and plays a tap sound. MakeShard places a shard model slightly
 * off-centre under the anchor, tints the light to the shard's colour and raises shardCreated.
 * ShardRevealed then slides the model to centre and restarts the bob, so it needs MakeShard to
 * have run first.
 */
using System;
using JetBrains.Annotations;

using Seltalio.Common.Extensions;
using Seltalio.Shards;
using Seltalio.UI;
using UnityEngine;

using Random = Seltalio.Common.Utility.KRandom;

using Resource = Seltalio.UI.Resource;

public class ShardOreController : MonoBehaviour
{
	public Color currentShardColor = Color.white;

	public bool shardOreClickable;

	[SerializeField] Transform _shardAnchor;
	[SerializeField] Light _shardLight;
	ShardModel _shardModel;

	public event Action shardCreated;
	public event Action onShardRevealed;

	[UsedImplicitly]
	void Start()
	{
		ShardOre[] ores = GetComponentsInChildren<ShardOre>(true);
		foreach (ShardOre ore in ores)
		{
			ore.SetOreController(this);
		}
	}

	public void ShardOreIdle()
	{
		shardOreClickable = true;
		WaterBob bob = GetComponent<WaterBob>();
		bob.enabled = true;
	}

	public void ShardClicked()
	{
		WaterBob bob = GetComponent<WaterBob>();
		// Resets the bob position, then disables the bob.
		bob.ResetPosition();
		bob.enabled = false;

		UIAudio.Play("UI_TapShardStone");
	}

	public void MakeShard(Seltalio.data.Shard shard)
	{
		GameObject shardModelPrefab = Resources.Load<GameObject>(Resource.GetResourcePath("ShardModel", Resource.Type.Shard));

		GameObject shardObject = UnityEngine.Object.Instantiate(shardModelPrefab);
		if (shardObject == null)
		{
			return;
		}

		shardObject.transform.parent = _shardAnchor;
		shardObject.transform.Reset();

		Vector3 pos = shardObject.transform.localPosition;
		// Starts the shard at x -0.2; ShardRevealed later tweens it to x 0 over 0.1 seconds.
		pos.x = -0.2f;
		shardObject.transform.localPosition = pos;

		_shardModel = shardObject.GetComponent<ShardModel>();

		_shardModel.SetupModel(shard, Vector3.one);

		currentShardColor = shard.lightColor;
		_shardLight.color = currentShardColor;

		shardCreated.SafeInvoke();
	}

	public void ShardRevealed()
	{
		onShardRevealed.SafeInvoke();

		Vector3 value = _shardModel.gameObject.transform.localPosition;
		value.x = 0;
		TweenPosition.Begin(_shardModel.gameObject, 0.1f, value);

		WaterBob bob = GetComponent<WaterBob>();
		// Switches the bob to a rotation of 5 at speed 2.5 for the revealed shard.
		bob.rotationAmount = 5.0f;
		bob.rotationSpeed = 2.5f;
		bob.enabled = true;

		UIAudio.Play("UI_ShardReleased");
	
	}

	public void Shake()
	{
		// Shakes the stone for 0.2 seconds, by 0.2 in x and y and by 30 around the y axis.
		iTween.ShakePosition(gameObject,
			new Vector3(0.2f, 0.2f, 0.0f),
			0.2f);

		iTween.ShakeRotation(gameObject,
			new Vector3(0.0f, 30.0f, 0.0f),
			0.2f);
	}
}
