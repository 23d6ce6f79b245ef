/*
 * Draws three markers in front of the game camera: the current opponent attack's parry arc, a
 * narrower perfect-parry arc inside it, and the player's swipe. The first Update calls Init, which
 * parents this object to the camera, puts each marker one unit ahead of it and then deactivates
 * this GameObject, so later Updates run only once something else turns it back on. Each Update
 * reads the CombatAction singleton. With an attack in progress, it sets each marker's "_Cutoff"
 * from an angle and turns the marker about the camera's up axis. With no attack, all three
 * renderers are hidden.
 */
using UnityEngine;

public class ParryWindowScreen : MonoBehaviour {

    public float AngelValue;
    bool _IsInitialized = false;
    public GameObject NormalParry;
    public GameObject PerfectParry;
    public GameObject HitParry;

    public float test = 0.0f;

    public Vector3 Rotaiton = new Vector3(0f,0f,0f);

    // Use this for initialization
    void Start () {
	
	}
	
	void Init () {
        // Parenting to the camera keeps the markers in front of the view as the camera moves.
        this.transform.parent = DorteVan.GameCamera.camera.transform;
        NormalParry.transform.position = DorteVan.GameCamera.camera.transform.position;
        NormalParry.transform.position += DorteVan.GameCamera.camera.transform.forward;

        PerfectParry.transform.position = DorteVan.GameCamera.camera.transform.position;
        PerfectParry.transform.position += DorteVan.GameCamera.camera.transform.forward;
        PerfectParry.transform.localScale = new Vector3(0.09299996f, 0.09299996f, 0.09299996f);

        HitParry.transform.position = DorteVan.GameCamera.camera.transform.position;
        HitParry.transform.position += DorteVan.GameCamera.camera.transform.forward;

        _IsInitialized = true;
        // SetActive(false) does not end the current call, so the Update that called Init still
        // runs to the end this frame.
        this.gameObject.SetActive(false);
    }
    void Update ()
    {
        if (!_IsInitialized)
        {
            Init();
        }
        CombatAction _Instance = CombatAction.GetInstance();
        if (_Instance._CurOpponent != null)
        {
            
            
            if (_Instance._CurOpponent.GetCurrentAttack() != null)
            {
                float _Angle = _Instance._CurOpponent.GetCurrentAttack().GetLowAngle();
                // Rotaiton.y is the attack's low angle plus 90 degrees. For example, a low angle
                // of 30 gives 120.
                Rotaiton.y = _Angle + 90.0f;

                // The value is the share of a full turn taken up by an arc of plus or minus
                // radiusForParry. For example, 45 gives 90/360 = 0.25.
                NormalParry.GetComponent<Renderer>().material.SetFloat("_Cutoff", (CombatAction.GetInstance().radiusForParry * 2.0f / 360.0f));

                
                // Setting forward from the camera resets the orientation each frame, so the Rotate
                // below does not pile up across frames.
                NormalParry.transform.forward = DorteVan.GameCamera.camera.transform.up;
                NormalParry.transform.localRotation = Quaternion.Euler(NormalParry.transform.localRotation.x -90.0f, NormalParry.transform.localRotation.y, NormalParry.transform.localRotation.z);

                
                
                NormalParry.transform.Rotate(DorteVan.GameCamera.camera.transform.up, Rotaiton.y);
                NormalParry.GetComponent<Renderer>().enabled = true;
                //PerfectParry
                PerfectParry.GetComponent<Renderer>().material.SetFloat("_Cutoff", (_Instance.AngelForPerfectParry * 2.0f / 360.0f));

                // The perfect arc copies the normal arc's rotation, then turns by radiusForParry
                // minus AngelForPerfectParry. For example, 45 and 10 give a 35-degree turn.
                PerfectParry.transform.rotation =  NormalParry.transform.rotation;
                PerfectParry.transform.Rotate(new Vector3(0.0f,(CombatAction.GetInstance().radiusForParry - _Instance.AngelForPerfectParry), 0.0f));

                // Pulled 0.05 toward the camera so it sits in front of NormalParry; HitParry goes
                // 0.1 toward it, in front of both.
                PerfectParry.transform.position = NormalParry.transform.position + -DorteVan.GameCamera.camera.transform.forward * 0.05f;
                
                PerfectParry.GetComponent<Renderer>().enabled = true;
                //HitParry

                
                
                if (_Instance.CurrentSwipe != null)
                {
                    
                    HitParry.transform.forward = DorteVan.GameCamera.camera.transform.up;
                    float _Invert = 0.0f;
                    // When the marker's forward has a positive z, it is flipped 180 degrees about
                    // its own right axis, and _Invert adds 180 to the swipe yaw below to make up
                    // for the flip.
                    if (HitParry.transform.forward.z > 0.0f)
                    {
                        HitParry.transform.Rotate(HitParry.transform.right, 180.0f, Space.World);
                        _Invert += 180.0f;
                    }
                    HitParry.transform.Rotate(new Vector3(0.0f, _Instance.CurrentSwipe.Angle + 90.0f + _Invert, 0.0f));
                    // A fixed narrow cutoff, unlike the two arcs, whose cutoff comes from combat
                    // angles.
                    HitParry.GetComponent<Renderer>().material.SetFloat("_Cutoff", 0.03f);
                    HitParry.transform.position = NormalParry.transform.position + -DorteVan.GameCamera.camera.transform.forward * 0.1f;
                    HitParry.GetComponent<Renderer>().enabled = true;
                }
                else
                {
                    HitParry.GetComponent<Renderer>().enabled = false;
                }
                
            }
            else
            {
                NormalParry.GetComponent<Renderer>().enabled = false;
                PerfectParry.GetComponent<Renderer>().enabled = false;
                HitParry.GetComponent<Renderer>().enabled = false;
            }
            
        }
        

        // This runs even when there is no opponent. While the parry window is closed, any swipe is
        // dropped every frame, so HitParry is hidden on the next Update that has an attack.
        if (!_Instance.GetParryWindowOpened())
        {
            _Instance.CurrentSwipe = null;
        }
    }
}
