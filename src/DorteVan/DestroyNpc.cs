/*
 * After TimeToDestroy runs down on TimeHandler time, spawns particleEffect and then deactivates or
 * destroys the NPC that NPCData reports, if there is one.
 */
using UnityEngine;
using Seltalio.data;
namespace DorteVan {
public class DestroyNpc : MonoBehaviour {

	public float TimeToDestroy = 0;
	
	public GameObject particleEffect;
	public bool dissable = false;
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
			if(NPCData.NpcExist())
			{
				if(dissable){ NPCData.GetNpc().SetActive(false);}
				else{Destroy(NPCData.GetNpc());}
			}
			// Disabling the component makes all of this happen only once.
			enabled = false;
		}
		
	}
}
}
