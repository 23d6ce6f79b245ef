/*
 * Component holding a cutscene name; when setOnStart is ticked, Unity's Start calls SetReference
 * once.
 */
using UnityEngine;

namespace Cinematics
{
    public class CutsceneReference : MonoBehaviour
    {

        public string cutsceneName = string.Empty;


        public bool setOnStart = false;
    	// Use this for initialization
    	void Start () 
        {
            if (setOnStart)
            {
                SetReference();
            }
    	}

        public void SetReference()
        {
        }
    }

}
