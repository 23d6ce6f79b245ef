/*
 * Singleton clock driven by an external LateUpdate call with the frame delta. It adds up game Time
 * and ShaderTime, which freeze while isPause is set, and publishes them as the wrapped "_GameTime"
 * shader vector. It also eases Unity's timeScale toward a target; CombatSlowmotion sets that
 * target to 0.05 for 0.6 unscaled seconds, after which it returns to the original value.
 */
using DorteVan;
using UnityEngine;

public class TimeHandler
{
    static TimeHandler instance = null;

    public float DeltaTime;
    public bool isPause;
    public float Time;
    public float ShaderTime;
    public float ShaderTimeExtent = 100;

    public float _originalTimeScale = 1;
    public float _targetTimeScale = 1;
    public float _ResetTimer = -1;

    private TimeHandler() { }

    public static TimeHandler GetInstance()
    {
        lock (typeof(TimeHandler))
        {
            if (instance == null)
            {
                instance = new TimeHandler();
            }

            return instance;
        }
    }


    public void LateUpdate(float aDeltaTime)
    {
        if (!isPause)
        {

            DeltaTime = aDeltaTime;

        }
        else
        {
            DeltaTime = 0;
        }

        Time += DeltaTime;

        ShaderTime += DeltaTime;

        Vector4 gameTime = Vector4.zero;

        gameTime[0] = ShaderTime * 0.05f;
        // Each component is wrapped into (−100, 100) by removing whole multiples of
        // ShaderTimeExtent; with ShaderTime 250 the vector is (12.5, 50, 0, 50).
        gameTime[0] -= ShaderTimeExtent * (int)(gameTime[0] / ShaderTimeExtent);

        gameTime[1] = ShaderTime;
        gameTime[1] -= ShaderTimeExtent * (int)(gameTime[1] / ShaderTimeExtent);

        gameTime[2] = ShaderTime * 2.0f;
        gameTime[2] -= ShaderTimeExtent * (int)(gameTime[2] / ShaderTimeExtent);

        gameTime[3] = ShaderTime * 3.0f;
        gameTime[3] -= ShaderTimeExtent * (int)(gameTime[3] / ShaderTimeExtent);

        Shader.SetGlobalVector("_GameTime", gameTime);

        // Lerp clamps its factor to 1; at 60 fps it closes about a sixth of the gap per frame, and
        // frames of 0.1 s or more jump straight to the target.
        float t = Mathf.Lerp(UnityEngine.Time.timeScale, _targetTimeScale, UnityEngine.Time.unscaledDeltaTime * 10);

        UnityEngine.Time.timeScale = t;

        // −1 marks that no timed return to _originalTimeScale is pending.
        if (_ResetTimer != -1)
		{
            _ResetTimer -= UnityEngine.Time.unscaledDeltaTime;
            if (_ResetTimer <= 0)
            {
                _ResetTimer = -1;
                _targetTimeScale = _originalTimeScale;
            }
        }
	}


    public void CombatSlowmotion()
    {
        // Skipped while timeScale is already below 0.5, so a slowdown in progress is not
        // restarted.
        if (UnityEngine.Time.timeScale < 0.5)
        {
            return;
        }

        _originalTimeScale = 1;
        _targetTimeScale = 0.05f;
        _ResetTimer = 0.6f;
    }
    
}
