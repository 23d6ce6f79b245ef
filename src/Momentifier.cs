/*
 * Gives an input value momentum: nonzero input moves it by input × attack × deltaTime, clamped to
 * minValue..maxValue, and zero input eases it back toward zero at decay per second.
 */
using System;
using UnityEngine;

[Serializable]
public class Momentifier
{
    private float current;
    private float lastSampleTime;

    public float minValue = -1;
    public float maxValue = 1;
    public float attack = 1;
    public float decay = 1;

    public Momentifier(float minValue, float maxValue, float attack, float decay)
    {
        this.minValue = minValue;
        this.maxValue = maxValue;
        this.attack = attack;
        this.decay = decay;
    }

    public float GetValue(float inputVal)
    {
        if (inputVal == 0)
        {
            // Decay uses the time since the last call and stops at zero; e.g. 0.5 with decay 1
            // after 0.2 s becomes 0.3.
            if (Mathf.Sign(current) > 0)
                current = Mathf.Max(0, current - (decay*(Time.time - lastSampleTime)));
            else
                current = Mathf.Min(0, current + (decay*(Time.time - lastSampleTime)));
        }
        else
        {
            current = Mathf.Clamp(current + inputVal * Time.deltaTime * attack, minValue, maxValue);
        }
        lastSampleTime = Time.time;

        return current;
    }
}
