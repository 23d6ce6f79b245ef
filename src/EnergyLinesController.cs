/*
 * Owns the scene's energy lines: each frame it calls UpdateLine on every registered line, and it
 * lets other code switch lines on or off by skeleton ID. Awake publishes the instance that lines
 * call back through and stamps each composition's index onto its member lines. TestOut is the
 * callback a line makes when a one-shot scroll completes; it fades in a composition's output lines
 * once all its input lines are active.
 */
using UnityEngine;
using System.Collections.Generic;
using Seltalio.data;

public class EnergyLinesController : MonoBehaviour {

    /// <summary>
    /// Assigned in Awake, so with several controllers the last one wins; lines reach it from
    /// UpdateLine, which this controller's Update drives.
    /// </summary>
    public static EnergyLinesController instance; //Static Instance (Singleton)

    /// <summary>
    /// Only lines in this list are updated; a line named only in a composition still has to be here
    /// to animate.
    /// </summary>
    public List<EnergyLines> energyLines; //List of all Energylines placed within the Scene

    public List<EnergyLinesComposition> energyLinesCompositions;

    [GuardianID]
    public string activateLine;

    void Update()
    {        
        for (int i = 0; i < energyLines.Count; i++)
        {
            energyLines[i].UpdateLine();
        }
    }

    /// <summary>
    /// Example: a composition has inputs A and B. When A completes, B still has isActive false, so
    /// nothing happens; when B completes, Find returns null and the outputs fade in. An empty input
    /// list also counts as all active, and a negative index is ignored.
    /// </summary>
    public void TestOut(int compositionIndex)
    {
        if (compositionIndex >= 0)
        {
            if (energyLinesCompositions[compositionIndex].outActive == false)
            {
                EnergyLines unactive = energyLinesCompositions[compositionIndex].energyLines.Find(c => c.isActive == false);

                if (unactive == null)
                {
                    // Set before activating, so the repeated per-frame calls from completed lines
                    // do not restart the outputs.
                    energyLinesCompositions[compositionIndex].outActive = true;

                    for (int i = 0; i < energyLinesCompositions[compositionIndex].energyLinesOut.Count; i++)
                    {
                        energyLinesCompositions[compositionIndex].energyLinesOut[i].ActivateLineFadeIn();
                        Debug.Log("Activated out");
                    }
                }
            }
        }
    }

    /// <summary>
    /// Deactivates the line.
    /// </summary>
    /// <param name="skeletonID">ID of the Skeleton of the Runestone Room</param>
    public void DeactivateLine(string skeletonID)
    {
        if (energyLines == null)
        {
            Debug.Log("Energyline not found (Energylines list is null)! Name: " + skeletonID);
            return;
        }

        // Matching is exact string equality, so an empty ID selects every line left with the
        // default empty skeletonID.
        List<EnergyLines> lines = energyLines.FindAll(c => c.skeletonID == skeletonID);

        if (lines != null && lines.Count > 0)
        {
            for (int i = 0; i < lines.Count; i++)
            {              
                // DeactivateLine is called once per scroll entry, but it only sets the same two
                // flags, so the result equals a single call.
                for (int j = 0; j < lines[i].scrollDatas.Length; j++)
                {
                    lines[i].DeactivateLine();                        
                }
            }
        }
        else
        {
            Debug.Log("Energyline not found! Name: " + skeletonID);
        }
    }

    public void DeactivateLineFadeOut(string skeletonID)
    {
        if (energyLines == null)
        {
            Debug.Log("Energyline not found (Energylines list is null)! Name: " + skeletonID);
            return;
        }

        List<EnergyLines> lines = energyLines.FindAll(c => c.skeletonID == skeletonID);

        if (lines != null && lines.Count > 0)
        {
            for (int i = 0; i < lines.Count; i++)
            {
                // Per-entry repetition only sets the same flags again, though each call also
                // writes a debug log line.
                for (int j = 0; j < lines[i].scrollDatas.Length; j++)
                {
                    lines[i].DeactivateLineFadeOut();
                }
            }
        }
        else
        {
            Debug.Log("Energyline not found! Name: " + skeletonID);
        }
    }

    /// <summary>
    /// Activates without fade, so the lines' alpha jumps to 1 on their next update.
    /// </summary>
    public void ActivateLine(string skeletonID)
    {
        if (energyLines == null)
        {
            Debug.Log("Energyline not found (Energylines list is null)! Name: " + skeletonID);
            return;
        }

        List<EnergyLines> lines = energyLines.FindAll(c => c.skeletonID == skeletonID);

        if (lines != null && lines.Count > 0)
        {
            for (int i = 0; i < lines.Count; i++)
            {

                lines[i].ActivateLine();

            }
        }
        else
        {
            Debug.Log("Energyline not found! Name: " + skeletonID);
        }
    }

    public void ActivateLineFadeIn(string skeletonID)
    {
        if (energyLines == null)
        {
            Debug.Log("Energyline not found (Energylines list is null)! Name: " + skeletonID);
            return;
        }

        List<EnergyLines> lines = energyLines.FindAll(c => c.skeletonID == skeletonID);

        if (lines != null && lines.Count > 0)
        {
            for (int i = 0; i < lines.Count; i++)
            {

                lines[i].ActivateLineFadeIn();

            }
        }
        else
        {
            Debug.Log("Energyline not found! Name: " + skeletonID);
        }
    }

    /// <summary>
    /// Returns null both when the list is unassigned and when no line matches, never an empty list.
    /// </summary>
    public List<EnergyLines> GetLines(string skeletonID)
    {
        if (energyLines == null)
        {
            Debug.Log("Energyline not found (Energylines list is null)! Name: " + skeletonID);
            return null;
        }

        List<EnergyLines> lines = energyLines.FindAll(c => c.skeletonID == skeletonID);

        if (lines != null && lines.Count > 0)
        {
            return lines;
        }
        else
        {
            Debug.Log("Energyline not found! Name: " + skeletonID);
            return null;
        }
    }
    
    void Awake()
    {
        instance = this;

        // A line listed in several compositions keeps the index of the last one, so only that
        // composition hears of its completion.
        for (int i = 0; i < energyLinesCompositions.Count; i++)
        {
            for(int j = 0; j < energyLinesCompositions[i].energyLines.Count; j++)
            {
                energyLinesCompositions[i].energyLines[j].compositionIndex = i;
            }
        }
    }
}
