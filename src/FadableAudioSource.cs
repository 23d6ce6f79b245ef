/*
 * Wraps a sibling AudioSource with fades driven by coroutines. The output volume is the product of
 * three factors: the caller's volume, the crossfade factor and the pause factor. Because of this,
 * fades and the caller's volume combine without overwriting each other, and UpdateVolume
 * recomputes the product whenever one changes. Fade and PauseFade are started and stopped by name,
 * so a new request cancels a running one of the same kind. CreateSource builds a GameObject with
 * this component, its fade settings and a clip loaded from Resources.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(AudioSource))]
public class FadableAudioSource : MonoBehaviour
{
	public const float  CROSSFADE_DURATION      = 3f;
	public const float  PAUSE_FADE_OUT_DURATION = 0.75f;
	public const float  PAUSE_FADE_OUT_CURVE_EXP= 0.95f;
	
	public 	enum FadeType 	 { FadeIn    = 0, FadeOut   = 1 };
	public 	enum PauseState  { Pause     = 0, Resume    = 1 };
	
	private float 			_fadeDuration      = CROSSFADE_DURATION;
	private float 			_fadeCurveExp      = PAUSE_FADE_OUT_CURVE_EXP;
	private float 			_pauseVolume       = 1;
	private float 			_fadeVolume        = 1;
	private float 			_volume            = 1;
	
	void Awake () {
		GetComponent<AudioSource>().playOnAwake = false;
	}
	
	void UpdateVolume ()
	{
		GetComponent<AudioSource>().volume = (_volume * _fadeVolume * _pauseVolume);
	}
	
	IEnumerator PauseFade(PauseState pauseState)
	{
		yield return null;
		if (pauseState == PauseState.Resume && !GetComponent<AudioSource>().isPlaying) {
			GetComponent<AudioSource>().Play();
		}
		for(float fadeTime= 0; fadeTime < PAUSE_FADE_OUT_DURATION; fadeTime+= Time.deltaTime) {
			float volbase = fadeTime/PAUSE_FADE_OUT_DURATION;
			if (pauseState == PauseState.Pause) 
				volbase = 1-volbase;
			// With exponent 0.95, a pause fade halfway through (volbase 0.5) gives about 0.52 of
			// full volume.
			_pauseVolume = Mathf.Pow(volbase, PAUSE_FADE_OUT_CURVE_EXP);
			UpdateVolume ();
			yield return null;
		}
		// The loop ends just before volbase reaches its end value, so after a fade-out the source
		// is paused rather than left playing near silence.
		if(pauseState == PauseState.Pause && GetComponent<AudioSource>().isPlaying) {
			GetComponent<AudioSource>().Pause();
		}
	}
	
	IEnumerator Fade(FadeType fadeType)
	{
		yield return null;
		float fadeTime= 0;
		// Time advances after the yield, so the first frame uses volbase 0: silent on a fade-in,
		// full on a fade-out.
		while(fadeTime< _fadeDuration)
		{
			float volbase = fadeTime/_fadeDuration;
			if (fadeType == FadeType.FadeOut) 
				volbase = 1-volbase;
			_fadeVolume = 
				Mathf.Pow(volbase, _fadeCurveExp);
			UpdateVolume ();
			yield return null;
			fadeTime+= Time.deltaTime;
		}
	}
	
	IEnumerator _FadeOutAndDestroy()
	{
		yield return StartCoroutine(Fade(FadeType.FadeOut));
		Destroy(gameObject);
	}
	
	public float volume
	{
		get { return _volume; }
		set {
			_volume = value;
			UpdateVolume();
		}
	}
	
	public AudioSource audioSource
	{
		get { return GetComponent<AudioSource>(); }
	}
	
	public void PlayAndFadeIn()
	{
		StopCoroutine("Fade");
		StartCoroutine("Fade", FadeType.FadeIn);
		Play();
	}
	
	public void Play(float delay = 0)
	{
		// A call while the clip is playing is ignored, so PlayAndFadeIn restarts the fade without
		// restarting the clip.
		if(!GetComponent<AudioSource> ().isPlaying) {
			GetComponent<AudioSource> ().PlayDelayed (delay);
		}
	}
	
	public void Pause(bool faded)
	{
		StopCoroutine("PauseFade");
		if (faded) {
			StartCoroutine("PauseFade", PauseState.Pause);
		}
		else {
			GetComponent<AudioSource>().Pause();
		}
	}
	
	public void Resume(bool faded)
	{
		StopCoroutine("PauseFade");
		// Resume only acts on a source that is not playing; a faded resume starts playback inside
		// PauseFade, where the pause factor ramps up from 0.
		if(!GetComponent<AudioSource>().isPlaying) {
			if(faded) {
				StartCoroutine("PauseFade", PauseState.Resume);
			}
			else {
				_pauseVolume = 1;
				UpdateVolume();
				GetComponent<AudioSource>().Play();
			}
		}
	}
	
	public void Stop()
	{
		StopCoroutine("Fade");
		StopCoroutine("PauseFade");
		GetComponent<AudioSource>().Stop ();
	}
	
	public void FadeOutAndDestroy()
	{
		StopCoroutine("Fade");
		StopCoroutine("PauseFade");
		// A source that is not playing is destroyed at once instead of waiting out a fade.
		if(GetComponent<AudioSource>().isPlaying) 
			StartCoroutine(_FadeOutAndDestroy());
		else
			Destroy(gameObject);
	}
	
	public void FadeOut()
	{
		StopCoroutine("Fade");
		StartCoroutine("Fade", FadeType.FadeOut);
	}
	
	public static FadableAudioSource CreateSource(string filename, float fadeDuration, float fadeCurveExp, string name= "")
	{
		GameObject gameObject = new GameObject("Fadable Audio Source: " + name);
		FadableAudioSource fadableAudioSource = gameObject.AddComponent<FadableAudioSource>();
		fadableAudioSource._fadeDuration = fadeDuration;
		fadableAudioSource._fadeCurveExp = fadeCurveExp;
		// audioSource
		gameObject.GetComponent<AudioSource>().clip = Resources.Load(filename) as AudioClip;
		return fadableAudioSource;
	}
}
