/*
 * Plain data holder pairing an AudioSource with its fade timer, speed and starting volume.
 */
using UnityEngine;
using DG.Tweening;

public class AudioPlayerFader
{
    public AudioSource audio;
    public float fadeTimer;
    public float fadeSpeed;
    public float fadeStartVolume;
}
