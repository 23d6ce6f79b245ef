/*
 * Asset holding a save-game switch and a start-zone setting that defaults to Mountain1.
 */
using UnityEngine;
using Seltalio.UI;
using Seltalio.data;

public class GameSaveDataSettings : ScriptableObject
{
    public bool allowSaveGame = true;
    public Zone.ZoneId defaultStartZone = Zone.ZoneId.Mountain1;
}
