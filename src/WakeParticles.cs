/*
 * Each frame moves this object under the Seltalio hero model at a fixed height and sets emission
 * from its horizontal speed.
 */
using UnityEngine;
using Seltalio;

public class WakeParticles : MonoBehaviour 
{
    public float        yPosition   = 1;
    public float        maxEmission = 6;
    public ParticleSystem particleSystem;

    Vector3 _prevPosition;
    
    void Update()
    {
        if (Seltalio.data.Hero.ingameModel != null)
        {
            var model = Seltalio.data.Hero.ingameModel;
            var pos   = model.transform.position;
            pos.y = yPosition;
            transform.position = pos;

            var delta = pos - _prevPosition;
            _prevPosition = pos;

            var scale = delta.magnitude / Time.deltaTime;
            // E.g. 0.2 units in 0.02 s is speed 10, giving 6 * 10 * 0.1 = 6 with maxEmission 6.
            particleSystem.emissionRate = maxEmission * scale * 0.1f;
         }
    }
}
