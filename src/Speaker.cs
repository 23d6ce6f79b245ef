using UnityEngine;

public class Speaker : MonoBehaviour 
{
	public bool playOnStart = false;
	public bool PlaySound;
	public SoundType sound = SoundType.NONE;

	private GameObject _TempListeningObject;
	private bool       _StartedPlayingSound = false;
	
	#if UNITY_EDITOR
	
	void	OnDrawGizmos()
	{
		Gizmos.DrawIcon(transform.position, "speaker.tga", true);

		if (_TempListeningObject != null &&  !_TempListeningObject.GetComponent<AudioSource>().isPlaying)
		{
			DestroyImmediate(_TempListeningObject);
		}


		if(PlaySound)
		{
			_TempListeningObject = new GameObject("EditoAudioPlayer", typeof(AudioSource));
			
			AudioClip clip = SoundManager.GetAudioClip(sound);
			AudioSource source = _TempListeningObject.GetComponent<AudioSource>();
			
			setSource(ref source, clip, 1.0f);
			
			source.Play();
			
			PlaySound = false;
		}
	}
	
	private void setSource(ref AudioSource source, AudioClip clip, float volume)
	{
		source.rolloffMode   = AudioRolloffMode.Logarithmic;
		source.dopplerLevel  = 0.2f;
		source.minDistance   = 150f;
		source.maxDistance   = 1500f;
		source.clip          = clip;
		source.volume        = volume;
	}
	
	#endif
	
	// Use this for initialization
	void Start()
    {
		_StartedPlayingSound = false;
	}
	
	// Update is called once per frame
	void Update ()
    {
		if (playOnStart && !_StartedPlayingSound)
        {
			Singleton<SoundManager>.GetInstance.Play(this.sound);
			
			_StartedPlayingSound = true;
		}
	}
	
	void Execute ()
    {
		Singleton<SoundManager>.GetInstance.Play(sound);
	}
}
