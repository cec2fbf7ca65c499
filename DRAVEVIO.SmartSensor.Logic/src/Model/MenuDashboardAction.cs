/*
 * Actions a dashboard menu item can trigger, from disconnecting and loading measurements to
 * firmware updates, favorites and subscriptions. Values are implicit, so inserting a member shifts
 * the number of every later one.
 */
namespace DRAVEVIO.SmartSensor.Logic.Model
{
    //Menu item action
    public enum MenuDashboardAction
    {
        None,
        Disconnect,
        LoadMeasurements,
        NameplateSettings,
        ActivatePowerSaving,
        UpdateFirmware,
        AddFavorite,
        RemoveFavorite,
        EditInformation,
        AddEditPhoto,
        AddLabel,
        Transfer,
        Delete,
        RetrieveRawData,
        RegreasingAdvice,
        ActivateSubscription,
        SetMeasurementInterval,
        SetMeasuredCurrent,
        ChangePassword,
        ReplaceSensor,
        SpareParts,
        CalibrateSpeedDirection,
        TakeResponsibility,
        SetMasterSlaveSync
    }
}
