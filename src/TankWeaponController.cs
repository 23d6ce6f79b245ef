/*
 * On Space, fires one projectile from the nozzle and plays the firing animation, ignoring presses
 * while that animation is still playing.
 */
using UnityEngine;

public class TankWeaponController : MonoBehaviour {

	public TankProjectile ProjectilePrefab;
	
	public Transform Nozzle;

	void Update () 
	{
		if(!GetComponent<Animation>().isPlaying && Input2.GetKeyDown(KeyCode.Space))
		{
			GetComponent<Animation>().Play();
			Instantiate(ProjectilePrefab,Nozzle.position, Nozzle.rotation);
		}
	}
	
}
