/*
 * Drives a barrier sphere for a blocking opponent. Activate shows it with a health pool and fades
 * it in by raising the material's _DissolveThreshold, and while health remains it calls
 * HealEnemyTick every frame. After 10 seconds of active time, Dissolve updates the current
 * opponent, cast to BlockerOpponent, and lowers the threshold until the object deactivates. Hit
 * subtracts damage and plays a short intensity pulse, and the intensity always eases back to the
 * material's starting value. Update does nothing while TimeHandler reports a pause.
 */
using System.Collections;
using UnityEngine;

public class HealthBarrier : MonoBehaviour
{
    public Renderer BallRenderer;

    public float currentValue;
    public float Layer1_horizontalScrollSpeed = 0.25f;
    public float Layer1_verticalScrollSpeed = 0.25f;
    public float Layer2_horizontalScrollSpeed = 0.25f;
    public float Layer2_verticalScrollSpeed = 0.25f;

    private float value = 0.3f;
    public float Speed = 0.2f;

    private int direction = 1;

    private float activeTime;
    public float punchAmount = 1f;
    public float punchTime = 1f;
    /// <summary>
    /// It is -1 until Activate, and the healing and timeout logic run only while it is above zero.
    /// </summary>
    private float Health = -1;
    private bool startDissolving;

    private float _originalIntensity = 1.0f;
    private float _currentIntensity = 1.0f;
    public float TargetIntensity = 1.0f;
    public float IntensitySpeed = 1.0f;

    // Use this for initialization
    void Start()
    {
        value = 0.5f;
        currentValue = 0;

        // Start writes the threshold and reads the base intensity through sharedMaterial. Later
        // threshold writes go through material, which gives this renderer its own copy, while
        // intensity writes stay on sharedMaterial.
        BallRenderer.sharedMaterial.SetFloat("_DissolveThreshold", currentValue);
        _originalIntensity = BallRenderer.sharedMaterial.GetFloat("_Intensity");
        _currentIntensity = _originalIntensity;
        startDissolving = false;
        transform.localScale = new Vector3(0.6518067f, 0.6520241f, 0.6516449f);

    }

    // Update is called once per frame
    void Update()
    {
        if (TimeHandler.GetInstance().isPause)
        {
            return;
        }
        if (Input.GetKeyUp(KeyCode.P))
        {
            // Releasing P jumps intensity to TargetIntensity, and the lerp below eases it back to
            // the original value.
            _currentIntensity = TargetIntensity;
        }
        _currentIntensity = Mathf.Lerp(_currentIntensity, _originalIntensity, Time.deltaTime * IntensitySpeed);
        BallRenderer.sharedMaterial.SetFloat("_Intensity", _currentIntensity);

        if (Input.GetKeyUp(KeyCode.Z))
        {
            // Releasing Z plays the same pulse that a surviving hit plays.
            StartCoroutine(ScaleEffect());
        }

        if (Health > 0)
        {
            Seltalio.data.CombatManager.HealEnemyTick();

            activeTime += TimeHandler.GetInstance().DeltaTime;
            // The timeout uses handler time, while the threshold fades below use Unity's
            // Time.deltaTime.
            if (activeTime > 10 && !startDissolving)
            {
                Dissolve();
            }
        }

        if (currentValue < 1 && !startDissolving)
        {
            // Fade-in rate is 0.3 per second, so from 0 the threshold reaches 1 in about 3.3
            // seconds.
            currentValue += Time.deltaTime * 0.3f;
            BallRenderer.material.SetFloat("_DissolveThreshold", currentValue);
        }

        if (startDissolving && currentValue > 0)
        {
            // The fade-out starts at 0.8, set in Dissolve, and falls by 0.8 per second, so the
            // object deactivates about 1 second later.
            currentValue -= Time.deltaTime * 0.8f;
            BallRenderer.material.SetFloat("_DissolveThreshold", currentValue);
            if (currentValue <= 0)
            {
                ((BlockerOpponent)CombatAction.GetInstance()._CurOpponent).isBarrierDissolvingAcitve = false;
                gameObject.SetActive(false);
                // Zero health stops healing until the next Activate.
                Health = 0;
            }
        }
    }

    public void Activate(float aHealth)
    {
        Health = aHealth;
        gameObject.SetActive(true);
        currentValue = 0;
        BallRenderer.material.SetFloat("_DissolveThreshold", currentValue);
        startDissolving = false;
        activeTime = 0;
    }

    public void Dissolve()
    {
        ((BlockerOpponent)CombatAction.GetInstance()._CurOpponent).isBarrierDissolvingAcitve = true;

        // Disable barrier active
        BlockerOpponent curOpponent = (BlockerOpponent)CombatAction.GetInstance()._CurOpponent;
        curOpponent.isBarrierAcitve = false;
        curOpponent.DestroyBarrierAfterWrath = true;
        CombatAction.GetInstance()._CurOpponent.SetNextState();
        CombatAction.GetInstance()._CurOpponent.PushEvent(new ActionState(CombatOpponent.STATE_STUN_END, true, null));
        ((BlockerOpponent)CombatAction.GetInstance()._CurOpponent).isAllowedToActivateBarrier = true;

        // The fade-out always starts from 0.8, however far the fade-in had got.
        currentValue = 0.8f;
        
        startDissolving = true;

    }

    public bool Hit(Seltalio.data.CombatManager.Hit aHit)
    {
        // Returns true once damage empties the health; it does not start the dissolve itself.
        Health -= aHit.damage;
        if (Health <= 0)
        {
            return true;
        }

        StartCoroutine(ScaleEffect());
		
		return false;
    }

    private IEnumerator ScaleEffect()
    {
        _currentIntensity = TargetIntensity;
        iTween.StopByName("ComboAnim");
        transform.localScale = new Vector3(0.6518067f, 0.6520241f, 0.6516449f);

        // The short wait only delays the end of the coroutine, since every change happens before
        // it.
        yield return new WaitForSeconds(0.01f);
    }

}
