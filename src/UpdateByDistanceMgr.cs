/*
 * Checks how far subscribed behaviours are from the game camera and messages them when they move
 * into or out of their own range. Each frame, Update advances a shared round-robin index over the
 * subscriber list and checks at most eight entries. A change of in-range state sends
 * OnDistanceEnter (after the item's delay) or OnDistanceExit. An unchanged in-range state sends
 * OnDistanceUpdate with the squared distance. Subscribe and UnSubscribe keep two parallel lists,
 * items and hash codes, aligned index for index. Awake publishes the static instance.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Description:	This simple manager system processes any
///					Monobehaviors which subscribe via this.Subscribe
///					such that their Invoke methods are not called
///					if they are outside of any culling range.
///
///					Don't forget to call Unsubscribe when your level
///					is finished!
/// </summary>
public class UpdateByDistanceMgr : MonoBehaviour
{
    /// <summary>
    /// Caps checks per frame, so with 20 subscribers each one is revisited every 2.5 frames on
    /// average rather than every frame.
    /// </summary>
    private const int			TAPS_PER_FRAME			= 8;
    public static UpdateByDistanceMgr instance {get; private set;}
    
    private class MonoItem
    {
        public	float distance = 100;
        public	MonoBehaviour monobehaviour;
        public  bool inView;
        public	bool triggerOnEnter;
        public	bool triggerOnExit;
        public	float delay;
        
        public MonoItem (MonoBehaviour m, float distance, bool enter, bool exit, float delay)
        {
            this.monobehaviour = m;
            this.distance = distance;
            this.triggerOnEnter = enter;
            this.triggerOnExit = exit;
            this.delay = delay;
        }
    }
    /// <summary>
    /// list and idList are parallel, so the same index refers to the same subscriber in both;
    /// UnSubscribe depends on this when removing.
    /// </summary>
    List<MonoItem> list = new List<MonoItem>(0);
    List<int> idList = new List<int>(0);
	
    public static bool Exists
    {
        get { return instance != null; }
    }
    
    void Awake ()
    {
        instance = this;
    }
    
    /// <summary>
    /// Incremented before use, so the first pass starts at index 1, and it wraps to 0 once it
    /// reaches the list count.
    /// </summary>
    private int _currentIdx;
    
    void Update ()
    {
        if (list == null || list.Count == 0)
            return;
        
        Camera c = DorteVan.GameCamera.camera;
        
        if(c == null)
            return;
        
        int	numTaps = list.Count;
        numTaps = (numTaps <= TAPS_PER_FRAME) ? numTaps : TAPS_PER_FRAME;
        
        for ( int ii=0 ; ii < numTaps ; ++ii )
        {
            _currentIdx += 1;
            _currentIdx = (_currentIdx < list.Count) ? _currentIdx : 0;
            
            if(_currentIdx >= list.Count)
                continue;
            
            MonoItem m = list[_currentIdx];
            // Null or destroyed behaviours stay in the list and are skipped without touching their
            // inView flag.
            if (m.monobehaviour == null)
                continue;
            
            float fdist = SqrViewDistance(c.transform.position, m.monobehaviour.transform.position, m.distance);
            float idist = m.distance * m.distance;
            // Squared values are compared so no square root is needed; a range of 100 compares
            // against 10000.
            bool inView = (fdist < idist);
            
            // inView starts false, so the first check of an item already in range fires an enter.
            // OnDistanceUpdate is not sent on the tap where the state changes.
            if (inView != m.inView)
            {
                if (inView && m.triggerOnEnter)
                    m.monobehaviour.Invoke("OnDistanceEnter", m.delay);
                else if (!inView && m.triggerOnExit)
                    m.monobehaviour.Invoke("OnDistanceExit", 0);
                
                m.inView = inView;
            }
            else if (inView)
            {
                m.monobehaviour.SendMessage("OnDistanceUpdate", fdist, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
    
    /// <summary>
    /// Rejects first against a cube of half-width range around the camera, returning a large
    /// constant when any axis difference is larger. Otherwise it returns the squared length, so a
    /// point inside the cube can still be out of range: a difference of (8,8,0) with range 10 gives
    /// 128, which is above 100.
    /// </summary>
    private float SqrViewDistance (Vector3 source, Vector3 dest, float range)
    {
        Vector3 diff = source - dest;
        diff[0] = (diff[0] >= 0) ? diff[0] : -diff[0];
        diff[1] = (diff[1] >= 0) ? diff[1] : -diff[1];
        diff[2] = (diff[2] >= 0) ? diff[2] : -diff[2];
        if (diff[0] > range || diff[1] > range || diff[2] > range)
            return 9999999.0f;
        
        return Vector3.Dot(diff, diff);
    }
    
    /// <summary>
    /// Subscribers are keyed by GetHashCode, so subscribing the same behaviour again is ignored and
    /// its new settings are dropped.
    /// </summary>
    public void Subscribe (MonoBehaviour m, float distanceCulling = 100.0f, bool triggerOnEnter = true, bool triggerOnExit = true, float delay = 0f)
    {
        int hash = m.GetHashCode();
        
        if (idList.Contains(hash))
            return;
        
        list.Add( new MonoItem(m, distanceCulling, triggerOnEnter, triggerOnExit, delay) );
        idList.Add(hash);
    }
    
    /// <summary>
    /// Removes the entry at the hash's index in both lists; an unknown behaviour is a no-op.
    /// </summary>
    public void UnSubscribe (MonoBehaviour m)
    {
        int hash = m.GetHashCode();
        
        if (idList.Contains(hash))
        {
            int idx = idList.IndexOf(hash);
            
            list.RemoveAt(idx);
            idList.RemoveAt(idx);
        }
    }
}
