/*
 * Chooses which NPC dialog entry to show and cleans up its text. GetNpcDialog(out string, out
 * Category) turns tutorial progress, a held relic, the main quest chapter and quest number, and
 * feature unlocks into a dialog key and category. GetNpcDialog(out NpcDialog) uses that selector
 * only while the tutorial runs and the player started the talk; otherwise it asks
 * NpcDialogData.datasource for Generic with an empty key. It then trims the loaded text. After the
 * tutorial, a talk the player starts draws a random Generic key from the entries
 * GetNotAvalableKeys does not exclude, unless the current main quest objective supplies its own
 * key. All choices read shared static state on Hero, TutorialManager and FeatureUnlockSystem, so
 * the result depends on when it is called.
 */
using UnityEngine;
using System.Collections.Generic;
using Seltalio.data;

public class NpcDialogSelector
{
    /// <summary>
    /// Keys into NpcDialogData.datasource for the tutorial's Unique dialogs.
    /// </summary>
    public static readonly string firstMeatingWakingUp = "NPCTutorial:YouMeetAros";
    public static readonly string firstMeatingGeneric = "NPCTutorial:YouMeetArosGeneric";
    /// <summary>
    /// deliveringKeys and afterDeliveringFirstRelic hold the same key, so the NpcRelicTalk step and
    /// holding a relic load the same dialog.
    /// </summary>
    public static readonly string deliveringKeys = "INT. THE TOWER, THRONE ROOM";
    public static readonly string afterDeliveringFirstRelic = "INT. THE TOWER, THRONE ROOM";

    /// <summary>
    /// Determines if the player can start a dialog with the NPC using the correct key depending on the satus in game
    /// </summary>
    /// <param name="playerInitiatedTalk"></param>
    public static bool useNpcDialog(bool playerInitiatedTalk = false)
    {
        // True only while the tutorial is still running and the player started the talk; every
        // other combination falls through to false.
        if (!Hero.playerProfile.isTutorialOver)
        {
            // the tutorial sequence with keys is the only time that the player
            // doesn't it the NPC first
            if (playerInitiatedTalk)
            {
                return true;
            }
        }
        return false;
    }


    /// <summary>
    /// Smart dialog selector - select next available dialog that is available in the game based on the evaluation criteria
    /// </summary>
    public static void GetNpcDialog(out NpcDialog npcDialog, bool playerInitiatedTalk = false)
    {
        // These defaults stand when the selector below is not consulted: after the tutorial, or
        // when the NPC starts the talk, the datasource is asked for Generic with an empty key.
        string npcDialogKey = string.Empty;
        NpcDialogData.Category category = NpcDialogData.Category.Generic;

        if (!Hero.playerProfile.isTutorialOver)
        {
            if (playerInitiatedTalk )
            {
                GetNpcDialog(out npcDialogKey, out category, playerInitiatedTalk);
            }

        }
     
        NpcDialog npcDialogData = NpcDialogData.datasource.Get(category, npcDialogKey);
        // Only text and key are copied into a new NpcDialog, so the trimming below changes the
        // copy and not the datasource entry.
        npcDialog = new NpcDialog();
        npcDialog.text = npcDialogData.text;
        npcDialog.key = npcDialogData.key;

        if (npcDialog != null)
        {
            //remove the crapy convert from inky
            if (TutorialManager.currentTutorial.tutorialId != TutorialManager.TutorialId.NpcRelicTalk)
            {
                // Pass one cuts everything after the last '.', keeping the dot; text that already
                // ends in '.', or has no dot, is unchanged. For example "path_a > Knock on the
                // door. [end]" becomes "path_a > Knock on the door.".
                for (int i = npcDialog.text.Length - 1; i >= 0; i--)
                {
                    if (npcDialog.text[i] == '.')//we found a dot - the end of the sentence
                    {
                        if (i + 1 == npcDialog.text.Length)
                            break;

                        npcDialog.text = npcDialog.text.Remove(i + 1);
                        break;
                    }
                }

                // Pass two drops everything up to and including the last '>', so "path_a > Knock
                // on the door." becomes " Knock on the door." with its leading space kept; text
                // without '>' is unchanged.
                for (int i = npcDialog.text.Length - 1; i >= 0; i--)
                {
                    if (npcDialog.text[i] == '>')//we found a '>' - the and of the path < path_watermill * knock in the door
                    {
                        npcDialog.text = npcDialog.text.Remove(0, i + 1);
                        break;
                    }
                }
            }
        }
        else
        {
            Debug.LogError("Missing dialog for key:" + npcDialogKey + "  And category:" + category);
        }

    }


    /// <summary>
    /// Smart dialog selector - select next available dialog that is available in the game based on the evaluation criteria
    /// </summary>
    public static void GetNpcDialog(out string npcDialogKey, out NpcDialogData.Category category, bool playerInitiatedTalk = false)
    {
        // These defaults are returned whenever no branch below assigns a key: an empty key in
        // Generic.
        npcDialogKey = string.Empty;
        category = NpcDialogData.Category.Generic;

        if (!Hero.playerProfile.isTutorialOver)
        {
            // While a tutorial step is incomplete these give chapter 0 and quest 1; once it is
            // complete they read the main quest. Quest lookups use chapter + 1, so main quest
            // chapter 2, quest 3 is looked up as (3, 3).
            int currentChapter = GetChapterNumber();
            int currentQuest = GetQuestNumber();

            if (playerInitiatedTalk)
            {
                if (!TutorialManager.currentTutorial.isComplete)
                {
                    // Checks run in priority order: a held relic wins over the NpcRelicTalk step,
                    // which wins over the first-meeting fallback.
                    if (Hero.inventory.relic != null)
                    {
                        //ALL the dialog for the first encounter is inside because the player may have stop half way trough it.
                        npcDialogKey = afterDeliveringFirstRelic;
                        category = NpcDialogData.Category.Unique;
                    }
                    else if (TutorialManager.currentTutorial.tutorialId == TutorialManager.TutorialId.NpcRelicTalk)
                    {
                        npcDialogKey = deliveringKeys;
                        category = NpcDialogData.Category.Unique;
                    }
                    else
                    {
                        npcDialogKey = firstMeatingGeneric;
                        category = NpcDialogData.Category.Unique;
                    }
                }
                else
                {
                    // With the tutorial step complete but the tutorial not over, a quest key is
                    // used only if the datasource has one for this chapter and quest; otherwise
                    // the Generic default with an empty key stays.
                    if (NpcDialogData.datasource.HasKeyForQuest(currentChapter + 1, currentQuest) == true)
                    {
                        category = NpcDialogData.Category.Quest;
                        npcDialogKey = NpcDialogData.datasource.GetKeyForQuest(currentChapter + 1, currentQuest);
                    }
                }
            }
            else
            {
                // When the NPC starts the talk during an incomplete tutorial step, the
                // first-meeting dialog is chosen regardless of relic or step.
                if (!TutorialManager.currentTutorial.isComplete)
                {
                    npcDialogKey = firstMeatingGeneric;
                    category = NpcDialogData.Category.Unique;
                }
                else
                {
                    if (NpcDialogData.datasource.HasKeyForQuest(currentChapter + 1, currentQuest) == true)
                    {
                        category = NpcDialogData.Category.Quest;
                        npcDialogKey = NpcDialogData.datasource.GetKeyForQuest(currentChapter + 1, currentQuest);
                    }
                }
            }
               
        }
        else
        {
            if (playerInitiatedTalk)
            {
                //after the tutorial select at random dialogs
                //INSTEAD
                //INTERCEPT THE TALK BY THE STEPS IN MAIN QUEST
                category = NpcDialogData.Category.Generic;
                // A random unlocked Generic key, which can be empty, is picked first and then
                // replaced if the current main quest objective asks for a custom dialog; a null
                // anywhere along that chain keeps the random pick.
                npcDialogKey = GetAvalableDialog();

                if (Hero.questManager != null)
                {
                    if (Hero.questManager.mainQuest != null)
                    {
                        if (Hero.questManager.mainQuest.currentObjective != null)
                        {
                            MainQuestObjectivePresentation objPre = Hero.questManager.mainQuest.currentObjective.objectivePresentation as MainQuestObjectivePresentation;
                            if (objPre != null && objPre.useCustomNPCDialog == true)
                            {
                                category = NpcDialogData.Category.Unique;
                                npcDialogKey = objPre.npcDialogKey;
                            }
                        }
                    }
                }


            }
            else
            {
                // After the tutorial, a talk the NPC starts uses a quest key if one exists; with
                // none the key stays empty.
                int currentChapter = GetChapterNumber();
                int currentQuest = GetQuestNumber();

                if (NpcDialogData.datasource.HasKeyForQuest(currentChapter + 1, currentQuest) == true)
                {
                    category = NpcDialogData.Category.Quest;
                    npcDialogKey = NpcDialogData.datasource.GetKeyForQuest(currentChapter + 1, currentQuest);
                }
            }
        }
    }



    /// <summary>
    /// Returns a random Generic key not excluded by GetNotAvalableKeys, or an empty string when
    /// every Generic entry is excluded or the category is empty.
    /// </summary>
    public static string GetAvalableDialog()
    {
        List<string> notAvalableDialogKeysList = GetNotAvalableKeys();

        //create a new list of all the avaible dialogs
        List<NpcDialog> avalableDialogs = new List<NpcDialog>(NpcDialogData.datasource.GetListForCategory(NpcDialogData.Category.Generic));


        // The list is a copy, so removals leave the datasource list intact; i-- after RemoveAt
        // re-checks the element that shifted into slot i, so adjacent excluded keys are both
        // removed.
        for (int i = 0; i < avalableDialogs.Count; i++)
        {
            if (notAvalableDialogKeysList.Contains(avalableDialogs[i].key))
            {
                avalableDialogs.RemoveAt(i);
                i--;
            }
        }

        // Random.Range with int arguments excludes the upper bound, so the index stays within
        // 0..Count-1.
        if (avalableDialogs.Count > 0)
            return avalableDialogs[Random.Range(0, avalableDialogs.Count)].key;


        return string.Empty;
    }

    /// <summary>
    /// Builds the keys to exclude from random Generic dialog: keys tied to each locked game
    /// feature, Random_02 when the armor cannot be upgraded, and Random_25 once the main quest is
    /// past chapter 1.
    /// </summary>
    public static List<string> GetNotAvalableKeys()
    {
        List<string> notAvalableDialogKeysList = new List<string>();

        if (FeatureUnlockSystem.IsGameFeatureUnlocked("b0a0d0ee-a240-4f02-9bc8-ee56b72797ff") == false)
        {
            notAvalableDialogKeysList.Add("Random_09");
            notAvalableDialogKeysList.Add("Random_18");
            notAvalableDialogKeysList.Add("Random_22");
        }

        if (FeatureUnlockSystem.IsGameFeatureUnlocked("e62bd555-e04a-4c75-aa10-15d72acedb65") == false)
        {
            notAvalableDialogKeysList.Add("Random_16");
            notAvalableDialogKeysList.Add("Random_17");
        }

        if (FeatureUnlockSystem.IsGameFeatureUnlocked("76675328-3cec-4b53-94df-8e53ea7e1145") == false)
        {
            notAvalableDialogKeysList.Add("Random_19");
            notAvalableDialogKeysList.Add("Random_11");
        }

        if (FeatureUnlockSystem.IsGameFeatureUnlocked("cca63c95-aed5-4d76-972e-b01fbce39c69") == false)
        {
            notAvalableDialogKeysList.Add("Random_13");
        }

        if (FeatureUnlockSystem.IsGameFeatureUnlocked("3d8a8641-a690-4df7-9ae6-7001c24da99e") == false)
        {
            notAvalableDialogKeysList.Add("Random_12");
        }

        if (FeatureUnlockSystem.IsGameFeatureUnlocked("10ff37bb-28f8-4c0e-b4ef-4670b12d033e") == false)
        {
            notAvalableDialogKeysList.Add("Random_10");
        }

        if (Hero.armor.canUpgrade == false)
        {
            notAvalableDialogKeysList.Add("Random_02");
        }

        if (Hero.questManager.mainQuest != null)
        {
            if (Hero.questManager.mainQuest.chapter > 1)
            {
                notAvalableDialogKeysList.Add("Random_25");
            }
        }
        return notAvalableDialogKeysList;
    }
    /// <summary>
    /// Returns 0 while a tutorial is in progress or when there is no main quest, otherwise the main
    /// quest chapter; callers add 1 before quest lookups.
    /// </summary>
    public static int GetChapterNumber()
    {
        if (TutorialManager.currentTutorial != null && TutorialManager.currentTutorial.isComplete == false)
        {
            return 0;
        }

        MainQuest currentMainQuest = Hero.questManager.mainQuest;
        if (currentMainQuest != null)
        {
            return currentMainQuest.chapter;
        }
        return 0;
    }

    /// <summary>
    /// Counterpart of GetChapterNumber with 1 as the fallback, so an in-progress tutorial maps to
    /// quest 1.
    /// </summary>
    public static int GetQuestNumber()
    {
        if (TutorialManager.currentTutorial != null && TutorialManager.currentTutorial.isComplete == false)
        {
            return 1;
        }

        MainQuest currentMainQuest = Hero.questManager.mainQuest;
        if (currentMainQuest != null)
        {
            return currentMainQuest.questNumber;
        }
        return 1;
     
   }
}
