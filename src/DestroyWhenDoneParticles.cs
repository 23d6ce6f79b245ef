/*
 * At Start, gathers this object's ParticleSystem and, if checkChildren is set, those in its
 * children. Destroys the GameObject on the first frame in which none of them is playing.
 */
using UnityEngine;


using System.Collections.Generic;



public class DestroyWhenDoneParticles : MonoBehaviour {



	[System.NonSerialized] List<ParticleSystem> particles;

	public bool checkChildren = true;



	// Use this for initialization

	void Start()

	{

		if (particles == null) particles = new List<ParticleSystem>();



		var ps = GetComponent<ParticleSystem>();

		if (ps != null) particles.Add( ps );



		if (checkChildren) particles.AddRange( GetComponentsInChildren<ParticleSystem>() );

	}

	

	// Update is called once per frame

	void Update()

	{

		for (int i = 0; i < particles.Count; i++)

		{

			// Destroyed entries count as finished, and an empty list destroys the object on the
			// first Update.
			if ( particles[i] != null && particles[i].isPlaying ) return;

		}



		Destroy( gameObject );

	}

}
