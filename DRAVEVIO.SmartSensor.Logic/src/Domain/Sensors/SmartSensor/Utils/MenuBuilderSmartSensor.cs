/*
 * Builds the smart sensor's dashboard menu as a new list on every call, with all text looked up by
 * resource key through the injected localization service. Section titles are built from their text
 * alone. Action entries carry a MenuDashboardAction value cast to int, plus an icon file name and
 * two flags. A single group entry nests the sensor settings actions. Nothing is cached, so each
 * build uses whatever the localization service returns at that moment.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using System.Collections.Generic;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Model;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Utils
{
    /// <summary>
    /// Builds the dashboard menu for a smart sensor; list order is the order the items are shown
    /// in.
    /// </summary>
    public class MenuBuilderSmartSensor : IMenuBuilder
    {
        /// <summary>
        /// This is the only state the builder reads, and every label in the menu is fetched through
        /// it on each build.
        /// </summary>
        private readonly ILocalization _localization;

        /// <summary>
        /// The localization instance is kept exactly as passed in, and the builder reads nothing
        /// else.
        /// </summary>
        public MenuBuilderSmartSensor(ILocalization localization, ISessionStore sessionStore)
        {
            _localization = localization;
        }

        /// <summary>
        /// Section titles are plain title entries, and each item carries a MenuDashboardAction value
        /// as its id so selections can be routed back to an action.
        /// </summary>
        public IEnumerable<MenuItemModel> BuildDashboardMenuItems()
        {
            // Items are appended in display order, so moving an Add call moves that entry in the
            // menu.
            var menuItems = new List<MenuItemModel>();

            // This title is created from its text only, unlike the action entries that follow,
            // which also pass an id, a type, an icon and flags.
            menuItems.Add(new MenuItemModel(_localization.GetString("Title_SmartSensor")));
            // The id is the enum value cast to int, so renumbering or reordering
            // MenuDashboardAction changes the ids these entries carry to whatever routes
            // selections.
            menuItems.Add(new MenuItemModel(_localization.GetString("Text_Disconnect"), (int)MenuDashboardAction.Disconnect, MenuItemType.Item, "disconnect.png", true, false));
            // The last two booleans differ between entries: Disconnect passes true and false,
            // while this one passes true and true. Keep each entry's pair unchanged when moving or
            // copying lines.
            menuItems.Add(new MenuItemModel(_localization.GetString("Text_LoadMeasurement"), (int)MenuDashboardAction.LoadMeasurements, MenuItemType.Item, "measurement.png", true, true));
            menuItems.Add(new MenuItemModel(_localization.GetString("Text_RetrieveRawData"), (int)MenuDashboardAction.RetrieveRawData, MenuItemType.Item, "raw_data.png", true, false));
            menuItems.Add(new MenuItemModel(_localization.GetString("Text_UpdateFirmware"), (int)MenuDashboardAction.UpdateFirmware, MenuItemType.Item, "firmware.png", true, false));
            // The settings header uses id -1 because it is not an action itself; its nested array
            // holds the selectable settings entries.
            menuItems.Add(new MenuItemModel(_localization.GetString("Text_SensorSettings"), -1, MenuItemType.Group, "sensor_settings.png", true, true, false, 
                new[] {
                    new MenuItemModel(_localization.GetString("Text_NameplateSettings"), (int)MenuDashboardAction.NameplateSettings, MenuItemType.Item, "nameplate.png", true, true), 
                    new MenuItemModel(_localization.GetString("Text_EditInformation"), (int)MenuDashboardAction.EditInformation, MenuItemType.Item, "informations.png", true, true),
                    new MenuItemModel(_localization.GetString("Text_Regreasing"), (int)MenuDashboardAction.RegreasingAdvice, MenuItemType.Item, "regreasing.png", true, true),
                    new MenuItemModel(_localization.GetString("Text_PowerSaving"), (int)MenuDashboardAction.ActivatePowerSaving, MenuItemType.Item, "saver.png", true, false),
                    new MenuItemModel(_localization.GetString("Text_SensorConfig"), (int)MenuDashboardAction.SetMeasurementInterval, MenuItemType.Item, "sensor_config.png", true, true),
                    new MenuItemModel(_localization.GetString("Text_SensorMeasuredCurrent"), (int)MenuDashboardAction.SetMeasuredCurrent, MenuItemType.Item, "voltmeter.png", true, false),
                    new MenuItemModel(_localization.GetString("Text_ActivateSubscription"), (int)MenuDashboardAction.ActivateSubscription, MenuItemType.Item, "subscription.png", true, true),
                    new MenuItemModel(_localization.GetString("Text_ChangePassword"), (int)MenuDashboardAction.ChangePassword, MenuItemType.Item, "change_password.png", true, true),
                    new MenuItemModel(_localization.GetString("Text_CalibrateDirection"), (int)MenuDashboardAction.CalibrateSpeedDirection, MenuItemType.Item, "rotation.png", true, false),
                    new MenuItemModel(_localization.GetString("Text_TakeResponsibility"), (int)MenuDashboardAction.TakeResponsibility, MenuItemType.Item, "responsible_for.png", true, false)
                }));
            // Asset-related entries follow the sensor entries; add and remove favorites are both
            // listed, with the same icon.
            menuItems.Add(new MenuItemModel(_localization.GetString("Title_Asset")));
            // Both favorite entries are added unconditionally. Nothing here checks whether the
            // asset is already a favorite, so both appear in every menu built.
            menuItems.Add(new MenuItemModel(_localization.GetString("Text_AddToFavorites"), (int)MenuDashboardAction.AddFavorite, MenuItemType.Item, "favorite.png", true, false));
            menuItems.Add(new MenuItemModel(_localization.GetString("Text_RemoveFromFavorites"), (int)MenuDashboardAction.RemoveFavorite, MenuItemType.Item, "favorite.png", true, false));
            menuItems.Add(new MenuItemModel(_localization.GetString("Text_SparePartsInfo"), (int)MenuDashboardAction.SpareParts, MenuItemType.Item, "sparepart.png", true, true));
            menuItems.Add(new MenuItemModel(_localization.GetString("Text_AddEditPhoto"), (int)MenuDashboardAction.AddEditPhoto, MenuItemType.Item, "photo.png", true, true));
            menuItems.Add(new MenuItemModel(_localization.GetString("Text_AddLabels"), (int)MenuDashboardAction.AddLabel, MenuItemType.Item, "labels.png", true, true));
            menuItems.Add(new MenuItemModel(_localization.GetString("Text_ReplaceSensor"), (int)MenuDashboardAction.ReplaceSensor, MenuItemType.Item, "replace_sensor.png", true, true));
            // The enum member used here is Delete, while the text key refers to deleting the
            // asset.
            menuItems.Add(new MenuItemModel(_localization.GetString("Text_DeleteAsset"), (int)MenuDashboardAction.Delete, MenuItemType.Item, "delete.png", true, true));
            menuItems.Add(new MenuItemModel(_localization.GetString("Text_TransferAsset"), (int)MenuDashboardAction.Transfer, MenuItemType.Item, "transfer.png", true, false));

            // The result has 15 top-level entries: the sensor title, four actions and the settings
            // group, then the asset title and eight actions. The group holds 10 nested entries.
            return menuItems;
        }
    }
}
