/*
 * StartTutorial starts or ends the tutorial chosen in the inspector, depending on the configured
 * trigger action. Both actions do nothing when tutorials are off or the profile's tutorial is
 * over.
 */
using System;
using Seltalio.data;
using UnityEngine;

public class TutorialTrigger : MonoBehaviour
{
    public enum TriggerAction
    {
        Start,
        End,
    }

    [SerializeField]
    private TutorialManager.TutorialId _tutorialId;

    [SerializeField]
    private TriggerAction _triggerAction;


    /// <summary>
    /// Starts / ends the tutorial
    /// <seealso cref="TutorialTrigger"/>
    /// </summary>
    private void StartTutorial()
    {
        switch (_triggerAction)
        {
            case TriggerAction.Start:
                // Start does not look at the current tutorial; it only checks that tutorials are
                // active.
                if (TutorialManager.tutorialsOn && !Hero.playerProfile.isTutorialOver)
                {
                    TutorialManager.StartTutorial(_tutorialId);
                }
                break;

            case TriggerAction.End:
                if (TutorialManager.tutorialsOn && !Hero.playerProfile.isTutorialOver && TutorialManager.currentTutorial != null)
                {
                    // End applies only when the running tutorial is this trigger's own, so one
                    // trigger cannot end a different tutorial.
                    if (TutorialManager.currentTutorial.tutorialId == _tutorialId)
                    {
                        TutorialManager.EndTutorial(_tutorialId);
                    }
                }
                break;

            default:
                // Reached only for a value outside the enum, such as an integer cast to
                // TriggerAction.
                throw new ArgumentOutOfRangeException();
        }
    }
}
