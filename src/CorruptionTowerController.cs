/*
 * Builds the tower's clumps from the serialized spawn list and dissolves the tower once every
 * clump is destroyed. Awake routes the list through the clumpSpawns setter, which instantiates,
 * populates and counts one clump per spawn. Start then hands each clump the tower transform and
 * subscribes to its destruction. The last clump's destruction stops the smoke and runs Dissolve,
 * which raises OnDestruct when it finishes. Unlock requests and unlockable counts are forwarded to
 * the clumps.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Seltalio.Common.Extensions;

public class CorruptionTowerController : MonoBehaviour, ICorrupted
{
    #region Mengers
    #region Inspector
    [SerializeField]
    private UILabel _corruptedLabel;
    [SerializeField]
    private Renderer dissolveTarget;
    [SerializeField]
    private ClumpController clumpPrefab;
    [SerializeField]
    private ParticleSystem smoke;
    #endregion

    [SerializeField]
    List<ClumpSpawn> _clumpSpawns = new List<ClumpSpawn>();
    public List<ClumpSpawn> clumpSpawns
    {
        get
        {
            return _clumpSpawns;
        }
        set
        {
            _clumpSpawns = value;
            foreach(ClumpSpawn spawn in clumpSpawns) {
                // Each spawn becomes a child clump populated with its population; _remainingClumps
                // counts these clumps for HandleClumpDestruct.
                ClumpController clumpController = Instantiate(clumpPrefab, spawn.position, spawn.rotation);
                clumpController.transform.parent = transform;
                clumpController.clump.Populate(spawn.population);
                _clumps.Add(clumpController.clump);
                _remainingClumps++;
            }
        }
    }
    #endregion
    const float SINK_DURATION = 2.5f;
    const float SINK_HEIGHT = 6.2f;
    const float DISSOLVE_DURATION = 5;
    int _remainingClumps;

	List<Clump> _clumps = new List<Clump>();
    public event System.Action OnDestruct;

    /// <summary>
    /// The spawns placed with the tower build its clumps.
    /// </summary>
    void Awake()
    {
        clumpSpawns = _clumpSpawns;
    }

    void Start()
    {
        // Runs after Awake, so _clumps is already filled when the tower is assigned and the
        // handlers are attached.
        foreach(Clump c in _clumps) {
            c.tower = transform;
            c.OnDestructClump += HandleClumpDestruct;
        }
    }

    void HandleClumpDestruct(Clump clump)
    {
        // With three clumps, the third destruction brings the count to zero and starts Destruct.
        _remainingClumps--;
        if(_remainingClumps == 0) {
            Destruct();
        }
    }

    public void Destruct()
    {

        if (smoke)
        {
            smoke.Stop();
        }

        StartCoroutine(Dissolve());
    }

    public bool UnlockSubdestructible()
    {
        // Stops at the first clump that had a locked piece, so one piece is unlocked per call.
        foreach(Clump c in _clumps) {
            if(c.UnlockSubdestructible()) {
                return true;
            }
        }
        return false;
    }

    public int unlockableCount
    {
        get
        {
			int count = 0;
            foreach(Clump c in _clumps) {
                count += c.unlockableCount;
            }
			
			return count;
        }
    }

    IEnumerator Sink()
    {

        Vector3 start = transform.position;
        Vector3 end = start;
        end.y -= SINK_HEIGHT;

        for (float t = 0; t < SINK_DURATION; t += Time.deltaTime)
        {
            // SmoothStep eases a drop of SINK_HEIGHT units over SINK_DURATION seconds; the
            // assignment after the loop lands exactly on the end position.
            transform.position = Vector3.Lerp(start, end, Mathf.SmoothStep(0, 1, t / SINK_DURATION));
            yield return null;

        }
        transform.position = end;
		
		OnDestruct.SafeInvoke();
		
    }

    IEnumerator Dissolve()
    {
        for (float t = 0; t < DISSOLVE_DURATION; t += Time.deltaTime)
        {
            // The shader value falls linearly from 1 to 0 over DISSOLVE_DURATION seconds and is
            // set to 0 after the loop, so it ends exactly there.
            dissolveTarget.material.SetFloat("_DissolveValue", Mathf.Lerp(1, 0, t / DISSOLVE_DURATION));
            yield return null;

        }
        dissolveTarget.material.SetFloat("_DissolveValue", 0);

        OnDestruct.SafeInvoke();
    }

    public void EnableCorruption()
    {
        if (_corruptedLabel != null)
            _corruptedLabel.enabled = true;
    }

    public void DisableCorruption()
    {
        if (_corruptedLabel != null)
            _corruptedLabel.enabled = false;
    }
}
