using UnityEngine;

namespace DorteVan
{
    /// <summary>
    /// Fades the renderer's "_Intensity" up to fadeToIntensity after fadeInDelay, holds it for
    /// lifeTime, then fades it out and destroys the object. Nothing runs until StartingBeams is
    /// called.
    /// </summary>
    public class DecreaseIntensity : MonoBehaviour
    {
        [System.NonSerialized]
        bool started;//use for buffs with actual beams

        public float lifeTime = 10f;
        public float fadeInDelay = 5f;
        public float fadeToIntensity = 0.75f;
        public bool fadesIn = true;
        public float fadeOutSpeed = 1f;
        public float fadeInSpeed = 1f;

        float Intensity = 0.75f; //the increment/decrement value


        // Use this for initialization
        void Start()
        {

            if (fadesIn)
            {
                // Starts near zero so the fade-in is visible; without fadesIn the delay is cleared
                // and Intensity stays at 0.75.
                Intensity = 0.01f;
                this.GetComponent<Renderer>().material.SetFloat("_Intensity", Intensity);  //change material to the buff

            }
            else
            {
                fadeInDelay = 0;
            }

        }

        // Update is called once per frame
        void Update()
        {
            if (started)//for buff with actual beams 
            {

                //subtract the delay to get a delayed start for the buffs effect
                fadeInDelay -= TimeHandler.GetInstance().DeltaTime;

                //check if the total fade in is sufficient and if so start
                if (fadeInDelay <= 0 && Intensity <= fadeToIntensity)
                {
                    // Step is per frame, not per second: with fadeInSpeed 1 it takes about 74
                    // frames to climb from 0.01 to 0.75.
                    Intensity += fadeInSpeed * 0.01f;
                    this.GetComponent<Renderer>().material.SetFloat("_Intensity", Intensity);
                }

                //if the inital fade in delay has finished 
                if (fadeInDelay <= 0)
                {
                    // lifeTime only counts down once the delay has run out, so total time is
                    // fadeInDelay plus lifeTime plus the fade-out.
                    lifeTime -= TimeHandler.GetInstance().DeltaTime;
                    if (lifeTime <= 0)
                    {
                        //set the speed to zero incase it was set during initial fade in
                        fadeInSpeed = 0;

                        //decrement the intensity of the gameobject
                        Intensity -= fadeOutSpeed * 0.01f;

                        //apply the intensity to the gameobject
                        this.GetComponent<Renderer>().material.SetFloat("_Intensity", Intensity);

                        //if at zero destroy 
                        if (Intensity <= 0)
                        {
                            // Destroys the whole GameObject, not only this component.
                            GameObject.Destroy(gameObject);
                        }

                    }
                }
            }
        }
        public void StartingBeams()
        {
            Debug.Log("BeamFollow Triggered");
            started = true;
        }
    }
}
