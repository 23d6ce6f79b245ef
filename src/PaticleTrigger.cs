/*
 * Keeps the particle system stopped at start and plays it when any collider enters this trigger.
 */
using UnityEngine;
using PigeonCoopToolkit.Utillities;

public class PaticleTrigger : MonoBehaviour
{
    public ParticleSystem myPar;
     
      void Start()
      {
          myPar.Stop();
      }
      
     void OnTriggerEnter(Collider other)
     {
         myPar.Play();
     }
      
	void Play()
	{
		myPar.Play();
	}
}
