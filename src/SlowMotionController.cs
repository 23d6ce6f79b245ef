/*
 * On-demand singleton component living on a new GameObject named "singleton". StartSlowMotion arms
 * a delay of 1/24 second, then drops timeScale to 0.08 and pauses iTween; a countdown in
 * _SlowDownTime then leads to GraduallySpeedUp, which quadruples timeScale each frame until it is
 * back to 1. The parry tell drops timeScale to 0.001 and stays there until SetGraduallySpeedUp
 * sets _Restoring. RestoreTime ends both modes at once.
 */
using UnityEngine;
using DorteVan;

public class SlowMotionController : MonoBehaviour
{
    private static SlowMotionController instance = null;


    private float _SlowDownTime = 0;

    private bool _IsParrySlowMotionActive = false;
    private bool _IsParryTellSlowMotionActive = false;
    private bool _Restoring = false;


    private float SlowTime;
    /// <summary>
    /// −1 means no delayed slow motion is pending; any other value is the time left.
    /// </summary>
    private float SlowmotionDelay = -1;


    public static SlowMotionController Instance
    {
        get
        {
            if (instance == null)
            {
                var singletonObject = new GameObject();
                instance = singletonObject.AddComponent<SlowMotionController>();
                singletonObject.name = "singleton";
            }
            return instance;
        }
    }

    public void StartSlowMotion(float aTime)
    {
        // Calls made while a delay is pending are ignored.
        if (SlowmotionDelay == -1)
        {
            SlowTime = aTime;
            SlowmotionDelay = 0.041666668f;
        }
    }

    /// <summary>
    /// This is used by soft parry tell
    /// </summary>
    public void StartSlowMotionParryTell()
    {
        _IsParryTellSlowMotionActive = true;//turn on slow motion mode
        ParryTellSlowDownAction();//start slow-motion
    }

    void Update()
    {
        if (SlowmotionDelay != -1.0)
            SlowmotionDelay -= Time.deltaTime;
        if (SlowmotionDelay < 0 && SlowmotionDelay != -1.0)
        {
            _SlowDownTime = SlowTime;
            _IsParrySlowMotionActive = true;
            SlowDownAction();
            SlowmotionDelay = -1.0f;
        }


        if (_IsParrySlowMotionActive == true)
		{
            // Only frames with scaled deltaTime below 0.008 count; at timeScale 0.08 a 1/60 s
            // frame gives about 0.00133, reducing _SlowDownTime by about 0.107.
            if (Time.deltaTime * 10 < 0.08f)
            {
                _SlowDownTime -= Time.deltaTime * 80;
            }

			if (_SlowDownTime <= 0)
			{
				GraduallySpeedUp();
			}
		}

        if (_IsParryTellSlowMotionActive == true) 
        {
            // The parry tell is ended here, in the next Update after SetGraduallySpeedUp.
            if (_Restoring == true)
            { 
                _IsParrySlowMotionActive = false;
                _IsParryTellSlowMotionActive = false;
                _Restoring = false;
                Time.timeScale = 1;
                iTween.Resume();
            }
        }

    }//end of Update()

	public void SetGraduallySpeedUp()
	{
		_Restoring = true;
	}

    
    /// <summary>
    /// Artificial slow motion for parry tell
    /// </summary>
    void ParryTellSlowDownAction()
    {
        Time.timeScale = 0.001f;
        iTween.Pause();
    }
    
	private void GraduallySpeedUp()
	{
        if (Time.timeScale < 1)
		    Time.timeScale += Time.timeScale * 3;
		else
		{
			_IsParrySlowMotionActive = false;
			_IsParryTellSlowMotionActive = false;
			_Restoring = false;
            Time.timeScale = 1;
            iTween.Resume();
		}
	}

    public void SetSlowDownTime(float aTime) 
    {
        _SlowDownTime = aTime;
    }


    void SlowDownAction()
    {
        Time.timeScale = 0.08f;
        iTween.Pause();
    }

    public void RestoreTime()
    {
        _SlowDownTime = 0.0f;
        Time.timeScale = 1;
        iTween.Resume();

        _IsParrySlowMotionActive = false;
        _IsParryTellSlowMotionActive = false;
        _Restoring = false;
	}//end of RestoreTime()
    
}//end of Class
