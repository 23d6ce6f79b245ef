/*
 * Animates the float shader property named by property on this Renderer's material. Start writes
 * the initial value. Once Starting() is called or startOverride is set, and fadeInDelay has run
 * out on TimeHandler time, each Update moves fadeToPropertyValue toward propertyMaxValue and
 * writes it to the material; fadeToPropertyValue holds the current value.
 */
using UnityEngine;

namespace DorteVan
{
    public class EditMaterial : MonoBehaviour
    {

        [System.NonSerialized]
        public bool started;//use for buffs with actual beams
        public string property = string.Empty;
        public float fadeToPropertyValue = 0;
        public bool startOverride = false;
        public bool easeIn = false;
        public bool reverse = false;

        public float fadeInDelay = 5f;
        public float fadeInSpeed = 1f;

        public float propertyMaxValue = 1;


        // Use this for initialization
        void Start()
        {
            GetComponent<Renderer>().material.SetFloat(property, fadeToPropertyValue);
        }

        // Update is called once per frame
        void Update()
        {
            if (started || startOverride)//for buff with actual beams 
            {


                //subtract the delay to get a delayed start for the buffs effect
                fadeInDelay -= TimeHandler.GetInstance().DeltaTime;

                if (fadeInDelay <= 0)
                {
                    // Linear mode adds fadeInSpeed * 0.8 * DeltaTime per frame: speed 1 at 0.02 s
                    // frames adds 0.016, so 0 to 1 takes about 63 frames and stops once the value
                    // passes the max. Ease-in lerps by that same fraction of the remaining gap, so
                    // 0 becomes 0.016 and then about 0.0317, approaching the max without passing
                    // it.
                    if (propertyMaxValue >= fadeToPropertyValue && reverse == false)
                    {
                        if (easeIn == false)
                        {
                            fadeToPropertyValue += fadeInSpeed * .8f * TimeHandler.GetInstance().DeltaTime;
                            GetComponent<Renderer>().material.SetFloat(property, fadeToPropertyValue);
                        }
                        else
                        {
                            fadeToPropertyValue = Mathf.Lerp(fadeToPropertyValue, propertyMaxValue, fadeInSpeed * .8f * TimeHandler.GetInstance().DeltaTime);
                            GetComponent<Renderer>().material.SetFloat(property, fadeToPropertyValue);
                        }

                    }
                    // Reverse runs while the value is at or above the max; the linear step only
                    // heads downward when fadeInSpeed is negative.
                    if (propertyMaxValue <= fadeToPropertyValue && reverse == true)
                    {
                        if (easeIn == false)
                        {
                            fadeToPropertyValue += fadeInSpeed * .8f * TimeHandler.GetInstance().DeltaTime;
                            GetComponent<Renderer>().material.SetFloat(property, fadeToPropertyValue);
                        }
                        else
                        {
                            fadeToPropertyValue = Mathf.Lerp(fadeToPropertyValue, propertyMaxValue, fadeInSpeed * .8f * TimeHandler.GetInstance().DeltaTime);
                            GetComponent<Renderer>().material.SetFloat(property, fadeToPropertyValue);
                        }
                    }
                }
            }
        }
        public void Starting()
        {
            started = true;
        }
        /// <summary>
        /// Only the field is reset; the material sees the new value on the next write.
        /// </summary>
        public void SetStartValue()
        {
            fadeToPropertyValue = 0;
        }
    }

}
