/*
 * Records and replays a camera path for the current zone, using the StatsGrabberData asset loaded
 * from Resources in Start. The Record button toggles recording. Turning it on saves the camera's
 * local rotation, clears that zone's stored points and sets the player status to Cinematic. While
 * recording, W, A, S and D move the camera, the mouse aims it, and the camera pose is sampled into
 * the asset. The Play button copies the zone's path into _currentPath; Update then moves the
 * camera to each point in turn and sets the status back to Idle when the list is empty.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;


public class StatsGrabber : MonoBehaviour {

    StatsGrabberData _StatsGrabberData;

    bool _isRecording;
    bool _isPlaying;

    List<StatsGrabberData.PosRotData> _currentPath = new List<StatsGrabberData.PosRotData>();

    /// <summary>
    /// Accumulated yaw and pitch in degrees, applied on top of originalRotation.
    /// </summary>
    float rotationX = 0f;   
    float rotationY = 0f;   
    Quaternion originalRotation = new Quaternion();
    
    /// <summary>
    /// Countdown to the next sample. It starts at 0.4 and is not reset when recording starts, so
    /// only the first recording waits 0.4 s; after each sample it waits 0.1 s.
    /// </summary>
    float counter = 0.4f;

    float Speed = 10f;

    public float sensitivityX = 30F;
    public float sensitivityY = 30F;

    public float minimumX = -360F;
    public float maximumX = 360F;

    public float minimumY = -60F;
    public float maximumY = 60F;

    // Use this for initialization
    void Start () {
        _StatsGrabberData = Resources.Load("Data/StatsGrabberData") as StatsGrabberData;
    }

    // Update is called once per frame
    void Update () {
        if (_isRecording)
        {
            counter -= Time.deltaTime;
            if (counter < 0)
            {
                // Points are passed with the zone id; StatsGrabberData keeps points only for
                // Mountain1.
                _StatsGrabberData.AddPoint(Seltalio.data.GameController.world.currentZone.zoneId, DorteVan.GameCamera.gameObject.transform.position, DorteVan.GameCamera.gameObject.transform.rotation);
                counter = 0.1f;
            }

            if (Input2.GetKey(KeyCode.W))
                DorteVan.GameCamera.gameObject.transform.position += DorteVan.GameCamera.gameObject.transform.forward * Speed * Time.deltaTime;

            if (Input2.GetKey(KeyCode.A))
                DorteVan.GameCamera.gameObject.transform.position -= DorteVan.GameCamera.gameObject.transform.right * Speed * Time.deltaTime;

            if (Input2.GetKey(KeyCode.D))
                DorteVan.GameCamera.gameObject.transform.position += DorteVan.GameCamera.gameObject.transform.right * Speed * Time.deltaTime;

            if (Input2.GetKey(KeyCode.S))
                DorteVan.GameCamera.gameObject.transform.position -= DorteVan.GameCamera.gameObject.transform.forward * Speed * Time.deltaTime;

            rotationX += Input2.GetAxis("Mouse X") * sensitivityX * Time.deltaTime;
            rotationY += Input2.GetAxis("Mouse Y") * sensitivityY * Time.deltaTime;

            // Yaw stays within ±360 and pitch within ±60 by default.
            rotationX = ClampAngle(rotationX, minimumX, maximumX);
            rotationY = ClampAngle(rotationY, minimumY, maximumY);

            Quaternion xQuaternion = Quaternion.AngleAxis(rotationX, Vector3.up);
            // Turning about negative right makes a positive pitch tilt the view upward.
            Quaternion yQuaternion = Quaternion.AngleAxis(rotationY, -Vector3.right);

            // Yaw comes first, then pitch, both relative to the rotation saved when recording
            // started.
            DorteVan.GameCamera.gameObject.transform.localRotation = originalRotation * xQuaternion * yQuaternion;
        }

        if (_isPlaying)
        {
            if (_currentPath.Count > 0)
            {
                // The camera moves at Speed (10 units per second) and turns at twice that (20
                // degrees per second).
                DorteVan.GameCamera.gameObject.transform.position = Vector3.MoveTowards(DorteVan.GameCamera.gameObject.transform.position, _currentPath[0].Pos, Time.deltaTime * Speed);
                DorteVan.GameCamera.gameObject.transform.rotation = Quaternion.RotateTowards(DorteVan.GameCamera.gameObject.transform.rotation, _currentPath[0].Rot, Time.deltaTime * Speed * 2);

                // A point is dropped once the camera is within 0.05 units of it, even if the turn
                // toward its rotation is not finished.
                if (Vector3.Distance(DorteVan.GameCamera.gameObject.transform.position, _currentPath[0].Pos) < 0.05f)
                {
                    _currentPath.RemoveAt(0);
                }
            }
            else
            {
                // An empty list, including the case where GetPath gave null, ends playback.
                _isPlaying = false;
                PlayerStatus.GetInstance().SetStatus(StatusEnum.Idle);
            }
        }
    }

    void OnGUI()
    {
        GUILayout.BeginHorizontal();
        if (GUILayout.Button("Record"))
        {
            _isRecording = !_isRecording;
            if (_isRecording)
            {
                originalRotation = DorteVan.GameCamera.gameObject.transform.localRotation;
                _StatsGrabberData.ClearPoints(Seltalio.data.GameController.world.currentZone.zoneId);
                PlayerStatus.GetInstance().SetStatus(StatusEnum.Cinematic);
            }
            else
                PlayerStatus.GetInstance().SetStatus(StatusEnum.Idle);
        }

        // The Button call comes first, so it is still drawn while playing, but a press during
        // playback is ignored.
        if (GUILayout.Button("Play") && !_isPlaying)
        {
            _isPlaying = true;

            PlayerStatus.GetInstance().SetStatus(StatusEnum.Cinematic);

            List<StatsGrabberData.PosRotData> storedPath = _StatsGrabberData.GetPath(Seltalio.data.GameController.world.currentZone.zoneId);

            // The path is copied, so the RemoveAt calls in Update do not empty the list stored in
            // the asset.
            _currentPath.Clear();
            for (int i = 0; storedPath != null && i < storedPath.Count; i++)
                _currentPath.Add(storedPath[i]);
        }
        GUILayout.EndHorizontal();

        GUILayout.BeginVertical(GUI.skin.box);

        GUILayout.EndVertical();
    }

    /// <summary>
    /// Wraps the angle by 360 once, then clamps it. For example, 370 becomes 10; -400 becomes -40,
    /// which is inside a ±60 range.
    /// </summary>
    public static float ClampAngle(float angle, float min, float max)
    {
        if (angle < -360F)
            angle += 360F;
        if (angle > 360F)
            angle -= 360F;
        return Mathf.Clamp(angle, min, max);
    }
}
