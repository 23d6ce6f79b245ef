using Seltalio.UI;
using UnityEngine;

namespace Seltalio.data
{
  /// <summary>
  /// Brewing settings are kept in a single asset loaded from Resources. Changes made to it at
  /// runtime are never saved.
  /// </summary>
  public class PotionData : ScriptableObject
  {
    static private PotionData _dataSource;

    /// <summary>
    ///  How long does the brewing of a potion take? In seconds.
    /// </summary>
    [SerializeField] public int   brewDuration;
    
    /// <summary>
    /// How much does it cost to unlock a potion?
    /// </summary>
    [SerializeField] public int unlockCost2;
    
    /// <summary>
    /// How much does it cost to unlock a potion?
    /// </summary>
    [SerializeField] public int unlockCost3;
    
    /// <summary>
    /// How much does it cost in hardcurrency to instantly finish a brew?
    /// </summary>
    [SerializeField] public int   speedUpCost;

    [SerializeField] public CraftingInfo potionBrewingInfo;

    /// <summary>
    /// The cost depends on the player's level, using the curve set in potionBrewingInfo.
    /// </summary>
    public int CalculateBrewCost(int playerLevel)
    {
      return potionBrewingInfo.Calculate(playerLevel);
    }

    /// <summary>
    /// The asset is loaded on first access and then cached. If it is missing, this returns null
    /// every time, and each access tries the load again.
    /// </summary>
    static public PotionData dataSource
    {
      get
      {
        if (_dataSource == null)
        {
          _dataSource = Resources.Load<PotionData>(Resource.GetResourcePath("PotionData", Resource.Type.Data));
        }

        return _dataSource;
      }
    }

    /// <summary>
    /// Save the data. (Not supported yet, because PotionData is a ScriptableObject asset. Can't save that without the editor.)
    /// </summary>
    public void Save()
    {
    }
  }
}
