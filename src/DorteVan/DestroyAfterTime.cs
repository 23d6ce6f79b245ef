using UnityEngine;

namespace DorteVan {
/// <summary>
/// Counts TimeToDestroy down in scaled time, then spawns particleEffect and removes either this
/// object or objectToDestroy.
/// </summary>
public class DestroyAfterTime : MonoBehaviour {
	public float TimeToDestroy = 0;

	public GameObject particleEffect;
	public bool isChest = false;
	public GameObject objectToDestroy;
	public bool destoryThis = true;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		TimeToDestroy -= TimeHandler.GetInstance().DeltaTime;

		if (TimeToDestroy <= 0) {
			if (particleEffect != null)
			{
				Instantiate(particleEffect, transform.position, Quaternion.identity);
			}
				if (destoryThis) {
				if(!isChest)
				{
				Destroy(this.gameObject);
				}
				else
				{
					// Chests are hidden and this component disabled instead of destroyed;
					// disabling also stops the effect spawning again every frame.
					gameObject.SetActive(false);
					enabled = false;
				}
				}else{
					// When destoryThis is false this component is disabled after the timer runs out,
					// so particleEffect is spawned only once.
					if(objectToDestroy != null){
						Destroy(objectToDestroy);
					}
					enabled = false;
				}
		}

	}
}
}
