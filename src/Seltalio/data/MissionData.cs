/*
 * Loads the easy, hard and epic mission template lists from binary-serialized resource assets and
 * caches them in static fields. Each list is loaded only when it is still null or reload is true,
 * so repeated calls do not reread the assets. A missing asset logs an error and leaves an empty
 * list, so each list is non-null after Load.
 */
using Seltalio.data;
using System.IO;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;

namespace Seltalio.data
{
  public static class MissionData
  {
    public static List<Mission> easyMissions;
    public static List<Mission> hardMissions;
    public static List<Mission> epicMissions;

    public static void Load(bool reload = false)
    {
      BinaryFormatter bf = new BinaryFormatter();

      if (reload || easyMissions == null)
      {
        // The asset's raw bytes hold a serialized List<Mission>; the cast throws if the stream
        // holds another type.
        UnityEngine.TextAsset missions = UnityEngine.Resources.Load<UnityEngine.TextAsset>("QuestData/MissionData_Easy");

        // Unity's object truth test is false for a missing asset, which sends it to the error
        // branch.
        if (missions)
        {
          using (MemoryStream ms = new System.IO.MemoryStream(missions.bytes))
          {
            easyMissions = (List<Mission>)bf.Deserialize(ms);
          }
        }
        else
        {
          Log.Error("Easy missions cannot be loaded from asset");
          easyMissions = new List<Mission>();
        }
      }

      if (reload || hardMissions == null)
      {
        UnityEngine.TextAsset missions = UnityEngine.Resources.Load<UnityEngine.TextAsset>("QuestData/MissionData_Hard");

        if (missions)
        {
          using (MemoryStream ms = new System.IO.MemoryStream(missions.bytes))
          {
            hardMissions = (List<Mission>)bf.Deserialize(ms);
          }
        }
        else
        {
          Log.Error("Hard missions cannot be loaded from asset");
          hardMissions = new List<Mission>();
        }
      }

      if (reload || epicMissions == null)
      {
        UnityEngine.TextAsset missions = UnityEngine.Resources.Load<UnityEngine.TextAsset>("QuestData/MissionData_Epic");

        if (missions)
        {
          using (MemoryStream ms = new System.IO.MemoryStream(missions.bytes))
          {
            epicMissions = (List<Mission>)bf.Deserialize(ms);
          }
        }
        else
        {
          Log.Error("Epic missions cannot be loaded from asset");
          epicMissions = new List<Mission>();
        }
      }
    }
  }
}
