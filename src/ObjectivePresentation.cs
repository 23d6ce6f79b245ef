using System;
using Seltalio.Common.Extensions;
using Seltalio.data;
using Seltalio.data.strings;
using Seltalio.UI;

[Serializable]
public class ObjectivePresentation
{
    /// <summary>
    /// Used by the progress bar, for example "5/20".
    /// </summary>
    protected const string PROGRESS_TEMPLATE            = "{0}/{1}";
    /// <summary>
    /// Used where progress is appended to the title, for example "(5/20)".
    /// </summary>
    protected const string PROGRESS_TEMPLATE_PARENTHESIS = "({0}/{1})";
    public const    string NOTIFICATION_TEMPLATE        = "{0} {1}"; // Objective title {0}, Progress {1}
    private const   string STRINGDB_CORRUPTED_SUFFIX    = "_corrupted";
    
    /// <summary>
    /// The underlying quest objective.
    /// </summary>
    public QuestObjectiveAbs questObjective;
    
    /// <summary>
    /// If TRUE use the title defined within this object.
    /// </summary>
    [System.Runtime.Serialization.OptionalField]
    public bool useCustomTitle;
    
    /// <summary>
    /// The key to look up the localization string in.
    /// </summary>
    public string titleLocalizationKey = string.Empty;
    
    /// <summary>
    /// Where the objective takes place.
    /// </summary>
    public virtual string targetLocation
    {
        // With both ids set this gives "Region, Zone". A zone set with the region left as Anywhere
        // gives "Everywhere-text, Zone". Neither set gives an empty string unless the objective is
        // location dependent. A region set with the zone left as Anywhere falls through to the
        // placeholder.
        get // poor mans abstraction because we can't access QuestObjective implementations
        {
            if (questObjective.location.zoneId != Zone.ZoneId.Anywhere && questObjective.location.regionId != Zone.RegionId.Anywhere)
            {
                string regionName = Zone.GetRegionDisplayName(questObjective.location.regionId);
                string zoneName = Zone.GetZoneDisplayName(questObjective.location.zoneId);
                
                // An empty region name gets no separator, so the result is just the zone name.
                if (!regionName.IsNullOrEmpty())
                {
                    regionName += ", ";
                }
                
                return regionName + zoneName;
            }
            else if (questObjective.location.zoneId != Zone.ZoneId.Anywhere &&
                     questObjective.location.regionId == Zone.RegionId.Anywhere)
            {
                string regionName = Seltalio.data.strings.Strings.UI.MissionLocationEverywhere;
                string zoneName = Zone.GetZoneDisplayName(questObjective.location.zoneId);
                
                return regionName + ", " + zoneName;
            }
            else if (questObjective.location.zoneId == Zone.ZoneId.Anywhere &&
                     questObjective.location.regionId == Zone.RegionId.Anywhere)
            {
                return !questObjective.isLocationDependent
                                ? string.Empty
                                : Seltalio.data.strings.Strings.UI.MissionLocationEverywhere;
            }
            
            // Reached only when the region is set but the zone is Anywhere.
            return "[UNKNOWN LOCATION]";
        }
    }
    
    /// <summary>
    /// Get the sprite identifier for this objectives quest type.
    /// </summary>
    public virtual SpriteID GetSpriteForQuestType()
    {
        // Subclasses override this to supply an icon; the base has none.
        return SpriteID.None;
    }

    /// <summary>
    /// Get the title for the objective.
    /// </summary>
    /// <returns>The title.</returns>
    public string GetTitle()
    {
        // A custom title has been defined, translate it.
        if (useCustomTitle)
        {
            // A null key is replaced with an empty string so Translate always receives a non-null
            // key.
            if (string.IsNullOrEmpty(titleLocalizationKey))
            {
                titleLocalizationKey = string.Empty;
            }
                
            return Seltalio.data.strings.StringDB.Translate(titleLocalizationKey);
        }
        
        return GetComputedTitle();
    }
    
    /// <summary>
    /// Subclasses build the title from the objective's event arguments; the base gives an empty
    /// title.
    /// </summary>
    protected virtual string GetComputedTitle()
    {
        return string.Empty;
    }

    public enum ProgressTemplate
    {
        ProgressBar, 
        Title
    }
    
    /// <summary>
    /// Returns a template of format: "{0}/{1}" or "({0}/{1})".
    /// </summary>
    /// <returns>A progress template.</returns>
    public string GetProgressTemplate(ProgressTemplate template)
    {
        switch (template)
        {
            case ProgressTemplate.ProgressBar:
                return PROGRESS_TEMPLATE;
            case ProgressTemplate.Title:
                return PROGRESS_TEMPLATE_PARENTHESIS;
            default:
                // Any value outside the two defined templates throws.
                throw new ArgumentOutOfRangeException("template");
        }
    }

    /// <summary>
    /// Returns the notification text in the form of {title} {progress}. Ex "Destroy Crates 5/20".
    /// </summary>
    /// <returns>The progress notification text.</returns>
    public virtual string GetProgressNotificationText()
    {
        // The Title template is used, so a single-step objective gives empty progress and the text
        // is the title followed by a space.
        string progress = GetProgressText(ProgressTemplate.Title);
        return NOTIFICATION_TEMPLATE.Populate(GetTitle(), progress);
    }

    /// <summary>
    /// Returns the amount of objectives done like "current/target". May be overridden by classes extending ObjectivePresentation.
    /// </summary>
    /// <returns>The progress text.</returns>
    public virtual string GetProgressText(ProgressTemplate template = ProgressTemplate.ProgressBar)
    {
        int target;
        int progress = questObjective.GetProgress(out target);
        // In a title, "(0/1)" carries no information, so single-target objectives show no counter
        // there. The progress bar still shows "0/1".
        if (template == ProgressTemplate.Title && target == 1)
        {
            return string.Empty;
        }
        
        string progressTemplate = GetProgressTemplate(template);
        return string.Format(progressTemplate, progress, target);
    }   

    /// <summary>
    /// Only a corrupted value of exactly 1 selects the "_corrupted" variant of the key. Any other
    /// value uses the plain key. Whitespace in the translated result is filtered.
    /// </summary>
    public string Translate(string key, int corrupted, int count, params object[] args)
    {
        if (corrupted == 1)
        {
            key += STRINGDB_CORRUPTED_SUFFIX;
        }

        return StringDB.Translate(key, count, args).FilterWhiteSpaces();
    }
}
