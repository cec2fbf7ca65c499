/*
 * Kinds of sync task a change log can describe: adding, updating, deleting and fetching plants,
 * assets, pictures, events and profile data. Values follow declaration order.
 */
namespace DRAVEVIO.SmartSensor.Logic.Sync
{
    public enum ChangeLogTask
    {
        AddPlant,
        AddAsset,
        AddSensorFeature,
        UpdateAsset,
        DeleteAsset,
        AddPicture,
        DeletePicture,
        UpdateFavorite,
        UpdateBatteryLevel,
        UpdateProfile,
        AddMeasurement,
        AddLogReport,
        GetPlant,
        GetAssets,
        GetAssetGroups,
        GetAssetTypes,
        GetEvents,
        AddEvent,
        UpdateAID,
        UpdatePasskey
    }
}
