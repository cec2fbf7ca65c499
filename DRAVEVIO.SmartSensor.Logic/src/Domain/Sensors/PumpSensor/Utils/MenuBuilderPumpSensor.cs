/*
 * Builds the dashboard menu for the pump sensor as an ordered list of MenuItemModel entries. Each
 * entry pairs a label, fetched through the localization service by resource key, with an action
 * code, an item type and an icon file name. Section headers carry no icon. The sensor-settings
 * entry is a Group holding its own array of child items. BuildDashboardMenuItems is the only
 * method, and the localization service injected at construction is the only state it reads.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Model;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.PumpSensor.Utils
{
    /// <summary>
    /// Implements IMenuBuilder for the pump sensor. No menu is cached between calls, so one
    /// instance can serve any number of BuildDashboardMenuItems calls. The result follows the
    /// localization service's answers at the time of each call.
    /// </summary>
    public class MenuBuilderPumpSensor : IMenuBuilder
    {
        /// <summary>
        /// Every label in the menu comes through this field, including header titles and the labels
        /// of nested group children. Nothing else is stored on the instance.
        /// </summary>
        private readonly ILocalization _localization;

        /// <summary>
        /// The service is stored as given. A null here is not detected until
        /// BuildDashboardMenuItems makes its first GetString call, which would then throw.
        /// </summary>
        public MenuBuilderPumpSensor(ILocalization localization)
        {
            // No strings are fetched here. Lookups are deferred to BuildDashboardMenuItems, so
            // construction does no localization work.
            _localization = localization;
        }

        /// <summary>
        /// Items appear in list order. Each Header entry starts a new group, and the settings
        /// actions are nested under the Settings item rather than listed at the top level.
        /// </summary>
        public IEnumerable<MenuItemModel> BuildDashboardMenuItems()
        {
            // A new list and new items are built on every call, and each label is looked up
            // through the localization service at that time.
            var parsedCollection = new List<MenuItemModel>
            {
                new MenuItemModel(_localization.GetString("Title_SmartSensor"), -1, MenuItemType.Header, null, true, true, false),
                new MenuItemModel(_localization.GetString("Text_Disconnect"), (int)MenuDashboardAction.Disconnect, MenuItemType.Item, "disconnect.png", true, false, false),
                new MenuItemModel(_localization.GetString("Text_LoadMeasurement"), (int)MenuDashboardAction.LoadMeasurements, MenuItemType.Item, "measurement.png", true, true, false),
                new MenuItemModel(_localization.GetString("Text_RetrieveRawData"), (int)MenuDashboardAction.RetrieveRawData, MenuItemType.Item, "raw_data.png", true, false, false),
                new MenuItemModel(_localization.GetString("Text_UpdateFirmware"), (int)MenuDashboardAction.UpdateFirmware, MenuItemType.Item, "firmware.png", true, false, false),
                new MenuItemModel(_localization.GetString("Text_SensorSettings"), -1, MenuItemType.Group, "sensor_settings.png", true, true, false, new[]
                {
                    new MenuItemModel(_localization.GetString("Text_NameplateSettings"), (int)MenuDashboardAction.NameplateSettings, MenuItemType.Item, "nameplate.png", true, true, false),
                    new MenuItemModel(_localization.GetString("Text_EditInformation"), (int)MenuDashboardAction.EditInformation, MenuItemType.Item, "informations.png", true, true, false),
                    new MenuItemModel(_localization.GetString("Text_PowerSaving"), (int)MenuDashboardAction.ActivatePowerSaving, MenuItemType.Item, "saver.png", true, false, false),
                    new MenuItemModel(_localization.GetString("Text_SensorConfig"), (int)MenuDashboardAction.SetMeasurementInterval, MenuItemType.Item, "sensor_config.png", true, true, false),
                    new MenuItemModel(_localization.GetString("Text_ActivateSubscription"), (int)MenuDashboardAction.ActivateSubscription, MenuItemType.Item, "subscription.png", true, true, false),
                    new MenuItemModel(_localization.GetString("Text_ChangePassword"), (int)MenuDashboardAction.ChangePassword, MenuItemType.Item, "change_password.png", true, true, false),
                    new MenuItemModel(_localization.GetString("Text_SyncSpeed"), (int)MenuDashboardAction.SetMasterSlaveSync, MenuItemType.Item, "sync_speed.png", true, false, false),
                    new MenuItemModel(_localization.GetString("Text_TakeResponsibility"), (int)MenuDashboardAction.TakeResponsibility, MenuItemType.Item, "responsible_for.png", true, false, false),
                }),
                new MenuItemModel(_localization.GetString("Title_Asset"), -1, MenuItemType.Header, null, true, true, false),
                new MenuItemModel(_localization.GetString("Text_AddToFavorites"), (int)MenuDashboardAction.AddFavorite, MenuItemType.Item, "favorite.png", true, false, false),
                new MenuItemModel(_localization.GetString("Text_RemoveFromFavorites"), (int)MenuDashboardAction.RemoveFavorite, MenuItemType.Item, "favorite.png", true, false, false),
                new MenuItemModel(_localization.GetString("Text_SparePartsInfo"), (int)MenuDashboardAction.SpareParts, MenuItemType.Item, "sparepart.png", true, false, false),
                new MenuItemModel(_localization.GetString("Text_AddEditPhoto"), (int)MenuDashboardAction.AddEditPhoto, MenuItemType.Item, "photo.png", true, true, false),
                new MenuItemModel(_localization.GetString("Text_AddLabels"), (int)MenuDashboardAction.AddLabel, MenuItemType.Item, "labels.png", true, true, false),
                new MenuItemModel(_localization.GetString("Text_ReplaceSensor"), (int)MenuDashboardAction.ReplaceSensor, MenuItemType.Item, "replace_sensor.png", true, true, false),
                new MenuItemModel(_localization.GetString("Text_DeleteAsset"), (int)MenuDashboardAction.Delete, MenuItemType.Item, "delete.png", true, true, false),
                new MenuItemModel(_localization.GetString("Text_TransferAsset"), (int)MenuDashboardAction.Transfer, MenuItemType.Item, "transfer.png", true, false, false),
            };

            // The list is returned as IEnumerable, but it is a fresh List on each call, so a
            // caller that changes it does not affect later menus. Headers and the settings group
            // use -1 as their action code, while every Item entry uses a MenuDashboardAction value
            // cast to int. A handler that switches on the code therefore sees -1 only for entries
            // that are not actions.
            return parsedCollection;
        }
    }
}
