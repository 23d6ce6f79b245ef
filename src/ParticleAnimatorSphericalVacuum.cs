/*
 * Each late frame, reads the live particles and points each one's velocity toward Vector3.up in
 * the particles' coordinates, scaled by a curve of its age. It then moves each particle, writes
 * them back and turns this object to face the main camera; with no main camera nothing changes.
 */
using UnityEngine;

public class ParticleAnimatorSphericalVacuum : MonoBehaviour 
{

	public float maxSpeed = 5;
	
	public AnimationCurve speedCurve;
	public ParticleSystem particleSystem;
	private ParticleSystem.Particle[] particles;
	
	void Start () 
	{
		particleSystem = (ParticleSystem)GetComponent( typeof( ParticleSystem ) );
	}
	

	void LateUpdate () 
	{
		InitializeIfNeeded();
		int ps = particleSystem.GetParticles(particles);
		
		if(Camera.main != null)
			{
			Vector3 cameraPosition = Camera.main.transform.position - particleSystem.transform.position;
			cameraPosition = particleSystem.transform.InverseTransformDirection(cameraPosition);
			cameraPosition.Normalize();

			for (int i=0;i<ps;i++)
			{
				Vector3 distance = (Vector3.up - particles[i].position);
				distance.Normalize();

				// The curve input is the fraction of life already used: with startLifetime 2 and
				// lifetime 0.5 it is 0.75, so speed is speedCurve(0.75) * maxSpeed.
				particles[i].velocity = distance * (speedCurve.Evaluate(((particles[i].startLifetime - particles[i].lifetime) / particles[i].startLifetime ))) * maxSpeed;
				particles[i].position += particles[i].velocity * Time.deltaTime;
			}
			
			particleSystem.SetParticles(particles, ps);
			transform.LookAt(Camera.main.transform.position, Vector3.up);


		}
		
	}
	
	void InitializeIfNeeded()
	{
		if (particleSystem == null) 
			particleSystem = GetComponent<ParticleSystem>();
		
		// The buffer grows to maxParticles so GetParticles can fill it, and it is never shrunk.
		if (particles == null || particles.Length < particleSystem.maxParticles)
			particles = new ParticleSystem.Particle[particleSystem.maxParticles];	
	}
	
}
