using UnityEngine;
using System.Collections.Generic;

public class Speaker3D : MonoBehaviour
{

    private AudioSource _AudioSource;
    public string SoundEventName = string.Empty;
    public PlayTypeEnum PlayType;
    public List<AudioClip> AudioClips = new List<AudioClip>();

    public float TriggerAfterTime = -1.0f;
    public float _delayCounter;

    public float RandomDelay = 0;
    public bool RandomPitch = false;

    #if UNITY_EDITOR
    void OnDrawGizmos()
    {
        Gizmos.DrawIcon(transform.position, "speaker.tga", true);
    }
    #endif

    public void SetSoundEvent(string aSoundEventName)
    {
        this.SoundEventName = aSoundEventName;

        SoundData tempSoundData = Singleton<SoundManager>.GetInstance.GetSoundData(SoundEventName);

        if (tempSoundData != null)
        {
            
            PlayType = tempSoundData.PlayType;
            if (this.GetComponent<AudioSource>() == null)
            {
                gameObject.AddComponent<AudioSource>();
            }

            RandomPitch = tempSoundData.RandomPitch;

            AudioClips.Clear();

            for (int i = 0; i < tempSoundData.SoundsList.Count; i++)
            {
                AudioClips.Add(tempSoundData.SoundsList[i]);
            }
                                                                     
            _AudioSource = GetComponent<AudioSource>();
            if (tempSoundData.PlayType == PlayTypeEnum.LOOP || tempSoundData.PlayType == PlayTypeEnum.LOOP_2D)
            {
                if (tempSoundData.SoundsList.Count > 0)
                {
                    _AudioSource.clip = tempSoundData.SoundsList[0];
                }

                RandomDelay = tempSoundData.RandomDelayValue;

                _AudioSource.enabled = true;
                _AudioSource.loop = false;
                _AudioSource.playOnAwake = false;
                _AudioSource.loop = true;
                _AudioSource.playOnAwake = true;

                if (RandomPitch)
                {
                    float randomPitch = UnityEngine.Random.Range(1, 100) / 100f * 2f - 1f;
                    _AudioSource.pitch = Mathf.Pow(1.05946f, randomPitch);
                }

                destroyTrigger2();

                if (RandomDelay == 0)
                {
                    Play();
                }
            }

            if (tempSoundData.PlayType == PlayTypeEnum.PLAY_ONCE)
            {
                if (tempSoundData.SoundsList.Count > 0)
                {

                    _AudioSource.clip = tempSoundData.SoundsList[0];
                }

                _AudioSource.enabled = true;
                _AudioSource.loop = false;
                _AudioSource.playOnAwake = false;
                _AudioSource.volume = tempSoundData.Volume / 100;

                destroyTrigger2();
                DorteVan.Trigger2 tempTrigger2 = gameObject.AddComponent<DorteVan.Trigger2>();
                tempTrigger2.inputType = DorteVan.Trigger2.TriggerInputType.PLAYER_DISTANCE;
                tempTrigger2.repeatType = DorteVan.Trigger2.TriggerRepeat.ONCE;
                tempTrigger2.targetGameObjects.Add(gameObject);
                tempTrigger2.triggerHeroStopWhenTrigger = false;
                tempTrigger2.showGizmos = true;
                tempTrigger2.sendMessage = "Play";

            }


            if (tempSoundData.PlayType == PlayTypeEnum.PLAY_RANDOM)
            {
                RandomDelay = tempSoundData.RandomDelayValue;

                if (tempSoundData.SoundsList.Count > 0)
                {

                    _AudioSource.clip = tempSoundData.SoundsList[0];
                }

                _AudioSource.enabled = true;
                _AudioSource.loop = false;
                _AudioSource.playOnAwake = false;
                
                destroyTrigger2();
            }

            if (tempSoundData.PlayType == PlayTypeEnum.PLAY_PARTICLE_EFFECT)
            {
                RandomDelay = tempSoundData.RandomDelayValue;

                if (tempSoundData.SoundsList.Count > 0)
                {

                    _AudioSource.clip = tempSoundData.SoundsList[0];
                }
                _AudioSource.enabled = true;
                _AudioSource.loop = false;
                _AudioSource.playOnAwake = false;

                destroyTrigger2();
            
            }
        
        }
    }


    private void destroyTrigger2()
    {

        DorteVan.Trigger2 tempTrigger2 = this.GetComponent<DorteVan.Trigger2>();

        if (tempTrigger2 != null)
        {
            DestroyImmediate(tempTrigger2);
        }
    }


    private AudioSource _AudioSourceComponent;

    void Start()
    {
        //for backwards compabalbiliy, should only used when not defined in editor
        SetSoundEvent(SoundEventName);

        _AudioSourceComponent = this.GetComponent<AudioSource>();

        Singleton<SoundManager>.GetInstance.Add3dSound(this.GetComponent<AudioSource>());
    }

	public GameObject lookForParticlesAt;

    private float psTimeLastFrame = 0;

    private UnityEngine.ParticleSystem _ps;

    void Update()
    {

        if (PlayType == PlayTypeEnum.PLAY_RANDOM)
        {
            if (!_AudioSourceComponent.isPlaying)
            {
                _delayCounter -= TimeHandler.GetInstance().DeltaTime;
            }

            if (_delayCounter <= 0)
            {
                Play();
                _delayCounter = UnityEngine.Random.Range(0, (int)RandomDelay);                
            }
        }

        if (PlayType == PlayTypeEnum.LOOP || PlayType == PlayTypeEnum.LOOP_2D)
        {
            if (RandomDelay != 0)
            {
                if (!_AudioSourceComponent.isPlaying)
                {
                    _delayCounter -= Time.deltaTime;

                                   
                    if (_delayCounter <= 0)
                    {
                        Play();
                        _delayCounter += UnityEngine.Random.Range(0, (int)RandomDelay);
						Debug.Log("_delayCounter:" + _delayCounter + " RandomDelay: " + RandomDelay);
                    }
                }
            }
        }

        if (PlayType == PlayTypeEnum.PLAY_PARTICLE_EFFECT)
        {

            if (_ps == null)
            {
				if(lookForParticlesAt != null)
				{
                	_ps = lookForParticlesAt.GetComponent<UnityEngine.ParticleSystem>();
				}
				else
				{
					_ps = this.GetComponent<UnityEngine.ParticleSystem>();
				}
            }

            if (_ps == null)
            {
				
				if(lookForParticlesAt != null)
				{
	                _ps = lookForParticlesAt.GetComponentInChildren<UnityEngine.ParticleSystem>();
				}
				else
				{
					_ps = this.GetComponentInChildren<UnityEngine.ParticleSystem>();
				}
            }

            if (_ps != null)
            {

                if (psTimeLastFrame > _ps.time)
                {
                    if(RandomDelay > 0)
                    {
                         _delayCounter = RandomDelay;
                    }
                    else
                    {
                        Play();
                    }
                }
                psTimeLastFrame = _ps.time;
                if (_delayCounter > 0)
                {
                    _delayCounter -= Time.deltaTime;
                    if (_delayCounter <= 0)
                    {
                        Play();
                        _delayCounter = -1;
                    }
                }
            }
            else
            {
                UnityEngine.Debug.LogError("There is no effect to play", gameObject);
                enabled = false;
            }

        }
    }

    public void Play()
    {


        AudioSource source = GetComponent<AudioSource>();

        if (RandomPitch)
        {
            float randomPitch = UnityEngine.Random.Range(1, 100) / 100f * 2f - 1f;
            source.pitch = Mathf.Pow(1.05946f, randomPitch);
        }

        if (AudioClips.Count > 0)
        {
            source.clip = AudioClips[UnityEngine.Random.Range(0, AudioClips.Count)];
        }

        source.Play();
    }

}
