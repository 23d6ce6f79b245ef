using UnityEngine;

/// <summary>
/// Disables a game object when the player has completed the tutorial, and leaves it enabled if not.
/// </summary>
public class EnableWithTutorial : MonoBehaviour
{
    /// <summary>
    /// This check runs once at Start. Finishing the tutorial later does not hide an object that is
    /// already active.
    /// </summary>
    void Start()
    {
        if (Seltalio.data.Hero.playerProfile.isTutorialOver)
        {
            this.gameObject.SetActive(false);
        }
    }
}
