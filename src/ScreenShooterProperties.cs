/*
 * Serializable list of named groups, each with a GameObject reference and a stored position and
 * rotation.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScreenShooterProperties : MonoBehaviour
{
    [System.Serializable]
    public class Group
    {
        public string name = "group name";

        public GameObject gameObject = null;

        public Vector3 position;

        public Quaternion rotation;
    }

    public List<Group> groups = new List<Group>(0);
}
