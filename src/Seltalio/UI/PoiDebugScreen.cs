#if DEBUG_MENU
using Seltalio.data;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;


namespace Seltalio.UI
{

    [DebugModuleAttribute("Map & compass")]
public class PoiDebugScreen : UIDebugScreen
{
    [SerializeField] private UILabel _togglePoiButtonLabel;
    [SerializeField] private UILabel _xPosLavLabel;
    [SerializeField] private UILabel _yPosLavLabel;
    [SerializeField] private UILabel _zPosLavLabel;
    [SerializeField] private UILabel _zoneLabel;

    [SerializeField] private UIInput _xPosInput;
    [SerializeField] private UIInput _yPosInput;
    [SerializeField] private UIInput _zPosInput;
    [SerializeField] private UIPopupList _popupList;

    Dictionary<string, Zone.ZoneId> _zoneDic = new Dictionary<string, Zone.ZoneId>();
    public override void Init(object preparePayload = null)
	{
		base.Init(preparePayload);

        _zoneDic.Add(Zone.GetZoneDisplayName(Zone.ZoneId.Mountain1), Zone.ZoneId.Mountain1);
        _zoneDic.Add(Zone.GetZoneDisplayName(Zone.ZoneId.Forest1), Zone.ZoneId.Forest1);
        _zoneDic.Add(Zone.GetZoneDisplayName(Zone.ZoneId.Swamp1), Zone.ZoneId.Swamp1);
        _zoneDic.Add(Zone.GetZoneDisplayName(Zone.ZoneId.OuterSanctum), Zone.ZoneId.OuterSanctum);
        _zoneDic.Add(Zone.GetZoneDisplayName(Zone.ZoneId.InnerSanctum), Zone.ZoneId.InnerSanctum);

        _popupList.items = _zoneDic.Keys.ToList();
    }

    public override void Show(object preparePayload)
    {
        base.Show(preparePayload);

        UpdateTogglePOIButtonLabel();

        var playerHeroPosition = Hero.ingameModel.transform.position;
        _xPosLavLabel.text = "x:" + playerHeroPosition.x.ToString("G", CultureInfo.InvariantCulture);
        _yPosLavLabel.text = "y:" + playerHeroPosition.y.ToString("G", CultureInfo.InvariantCulture);
        _zPosLavLabel.text = "z:" + playerHeroPosition.z.ToString("G", CultureInfo.InvariantCulture);

        if (GameController.world != null && GameController.world.currentZone != null)
        {
            _zoneLabel.text = "Zone:" + Zone.GetZoneDisplayName(GameController.world.currentZone.zoneId);
        }
    }

    private void UpdateTogglePOIButtonLabel()
    {
        _togglePoiButtonLabel.text = MapModule.showTesterPOIs ? "Turn Off" : "Turn On";
    }

    public void TogglePOIs()
    {
        MapModule.showTesterPOIs = !MapModule.showTesterPOIs;
        CompassModule.showTesterPOIs = !CompassModule.showTesterPOIs;
        UIInterface.RefreshCompassPOIs();
        UpdateTogglePOIButtonLabel();
    }

    public void EnableAllWaypoints()
    {
        foreach (Zone.ZoneId zoneId in System.Enum.GetValues(typeof(Zone.ZoneId)))
        {
            List<WayPoint> currentWayPoints = WayPointData.GetWaypointList(Zone.GetZoneInternalName(zoneId));

            foreach (WayPoint wp in currentWayPoints)
            {
                wp.activated = true;
                wp.discovered = true;
            }
        }
    }

    public void DisableAllWaypoints()
    {
        foreach (Zone.ZoneId zoneId in System.Enum.GetValues(typeof(Zone.ZoneId)))
        {
            List<WayPoint> currentWayPoints = WayPointData.GetWaypointList(Zone.GetZoneInternalName(zoneId));

            foreach (WayPoint wp in currentWayPoints)
            {
                wp.activated = false;
                wp.discovered = false;
            }
        }
    }

    public void SetHeroPos()
    {
        var x = 0f;
        var y = 0f;
        var z = 0f;

        x = !string.IsNullOrEmpty(_xPosInput.value) ? float.Parse(_xPosInput.value, CultureInfo.InvariantCulture) : 0f;
        y = !string.IsNullOrEmpty(_yPosInput.value) ? float.Parse(_yPosInput.value, CultureInfo.InvariantCulture) : 0f;
        z = !string.IsNullOrEmpty(_zPosInput.value) ? float.Parse(_zPosInput.value, CultureInfo.InvariantCulture) : 0f;

        Vector3 newPlayerHeroPosition = new Vector3(x, y, z);
        Hero.ingameModel.transform.position = newPlayerHeroPosition;
    }

    public void EnableAllMaps()
    {
        FeatureUnlockSystem.UnlockFeature("000a8975-f8c9-4f72-8e5b-80f9b0d63de2", true);
        FeatureUnlockSystem.UseFeature("000a8975-f8c9-4f72-8e5b-80f9b0d63de2", true);

        FeatureUnlockSystem.UnlockFeature("28c0c192-2710-44ab-b59c-71609917408b", true);
        FeatureUnlockSystem.UseFeature("28c0c192-2710-44ab-b59c-71609917408b", true);

        FeatureUnlockSystem.UnlockFeature("6c201e00-b4f8-401b-82e3-bc846191e219", true);
        FeatureUnlockSystem.UseFeature("6c201e00-b4f8-401b-82e3-bc846191e219", true);

        FeatureUnlockSystem.UnlockFeature("a6685e18-6e55-4fe1-9307-c76bbe2df848", true);
        FeatureUnlockSystem.UseFeature("a6685e18-6e55-4fe1-9307-c76bbe2df848", true);

        FeatureUnlockSystem.UnlockFeature("6cadbbb0-5bc7-418b-918d-af66345b5dc1", true);
        FeatureUnlockSystem.UseFeature("6cadbbb0-5bc7-418b-918d-af66345b5dc1", true);

        FeatureUnlockSystem.UnlockFeature("69ee576d-ce41-4f37-a444-7c1b08d8be68", true);
        FeatureUnlockSystem.UseFeature("69ee576d-ce41-4f37-a444-7c1b08d8be68", true);

        FeatureUnlockSystem.UnlockFeature("9398431c-7d48-4cf8-afd5-40940b60a496", true);
        FeatureUnlockSystem.UseFeature("9398431c-7d48-4cf8-afd5-40940b60a496", true);

        FeatureUnlockSystem.UnlockFeature("44078044-9e6b-4dbe-945e-8f68c43da05a", true);
        FeatureUnlockSystem.UseFeature("44078044-9e6b-4dbe-945e-8f68c43da05a", true);

        FeatureUnlockSystem.UnlockFeature("8abf11c5-ab77-46f9-8a84-0487a9e7add8", true);
        FeatureUnlockSystem.UseFeature("8abf11c5-ab77-46f9-8a84-0487a9e7add8", true);

        FeatureUnlockSystem.UnlockFeature("8a057e5b-9bf2-4a4c-ac3d-0fdbb13db461", true);
        FeatureUnlockSystem.UseFeature("8a057e5b-9bf2-4a4c-ac3d-0fdbb13db461", true);

        FeatureUnlockSystem.UnlockFeature("b642b8bd-3734-4143-bb05-f062fcaa5abf", true);
        FeatureUnlockSystem.UseFeature("b642b8bd-3734-4143-bb05-f062fcaa5abf", true);

        FeatureUnlockSystem.UnlockFeature("c59fa493-578e-4d64-bb05-cb394e9b0bad", true);
        FeatureUnlockSystem.UseFeature("c59fa493-578e-4d64-bb05-cb394e9b0bad", true);

        FeatureUnlockSystem.UnlockFeature("465c2594-6b69-4c63-ae08-1869df5284d4", true);
        FeatureUnlockSystem.UseFeature("465c2594-6b69-4c63-ae08-1869df5284d4", true);

        FeatureUnlockSystem.UnlockFeature("49806987-7efc-4a00-ad8a-02b9f809dd2d", true);
        FeatureUnlockSystem.UseFeature("49806987-7efc-4a00-ad8a-02b9f809dd2d", true);
    }
}
}
#endif
