/*
 * Picks the loot sprite that matches the material type in the first event args entry, which must
 * be MaterialQuestEventArgs; title and progress are inherited.
 */
using System;
using Seltalio.UI;
using Seltalio.data;

[Serializable]
public class MaterialObjectiveMainQuestPresentation : MainQuestObjectivePresentation
{
    #region MainQuestObjectivePresentation
    public override SpriteID GetForegroundImage()
    {
        switch (((MaterialQuestEventArgs)questObjective.questEventArgs[0]).materialType)
        {
            case MaterialReward.MaterialType.Titanite:
                return SpriteID.MainQuest_lootTitanite;
            case MaterialReward.MaterialType.BlackIron:
                return SpriteID.MainQuest_lootBlackiron;
            case MaterialReward.MaterialType.DragonScale:
                return SpriteID.MainQuest_lootDragonscale;
            default:
                // Material types without their own sprite fall back to the inherited image.
                return base.GetForegroundImage();
        }
    }
    #endregion
}
