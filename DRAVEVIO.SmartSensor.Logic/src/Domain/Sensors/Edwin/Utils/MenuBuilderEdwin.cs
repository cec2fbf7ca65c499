/*
 * Builds the localized dashboard menu for this sensor as a flat sequence of MenuItemModel rows.
 * The only state is the localization service passed to the constructor, and every label is looked
 * up by key through GetString each time BuildDashboardMenuItems runs. Action rows carry a
 * MenuDashboardAction value cast to int as their id, and the settings group nests its own array of
 * child rows. Nothing depends on connection state or sensor data, so each call yields the same
 * rows in the same order.
 */
using System.Collections.Generic;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Model;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Utils
{
    /// <summary>
    /// Implements IMenuBuilder with a fixed layout, so adding or moving an action means editing the
    /// list below.
    /// </summary>
    public class MenuBuilderEdwin : IMenuBuilder
    {
        /// <summary>
        /// Used only to resolve label keys; the class keeps no other state.
        /// </summary>
        private readonly ILocalization _localization;

        public MenuBuilderEdwin(ILocalization localization)
        {
            _localization = localization;
        }

       
        /// <summary>
        /// Builds the flat dashboard list in display order: a sensor title with its actions, a
        /// settings row that expands to sub-items, then an asset title with asset actions.
        /// </summary>
        public IEnumerable<MenuItemModel> BuildDashboardMenuItems()
        {
            // A new list is created on every call, so no list is shared between callers.
            List<MenuItemModel> samplesMenuItems = new List<MenuItemModel>();

            // Title rows use id -1 and no icon, since they are headings rather
            // than actions.
            samplesMenuItems.Add(new MenuItemModel(_localization.GetString("Title_SmartSensor"), -1, MenuItemType.Header, null, true, true, false, null));
            // The id stored on each action row is the int cast of its MenuDashboardAction value.
            // The sixth argument is false here but true for Load Measurements, so the boolean
            // flags differ per row and must be checked against the MenuItemModel constructor when
            // copying a line.
            samplesMenuItems.Add(new MenuItemModel(_localization.GetString("Text_Disconnect"), (int)MenuDashboardAction.Disconnect, MenuItemType.Item, "disconnect.png", true, false, false, null));
            samplesMenuItems.Add(new MenuItemModel(_localization.GetString("Text_LoadMeasurement"), (int)MenuDashboardAction.LoadMeasurements, MenuItemType.Item, "measurement.png", true, true, false, null));
            samplesMenuItems.Add(new MenuItemModel(_localization.GetString("Text_RetrieveRawData"), (int)MenuDashboardAction.RetrieveRawData, MenuItemType.Item, "raw_data.png", true, false, false, null));
            // Rows appear in the order they are added, so inserting a row here shifts every later
            // row down.
            samplesMenuItems.Add(new MenuItemModel(_localization.GetString("Text_UpdateFirmware"), (int)MenuDashboardAction.UpdateFirmware, MenuItemType.Item, "firmware.png", true, false, false, null));
            // The expandable settings row carries -1 as its own id; only its child items hold the
            // real actions.
            samplesMenuItems.Add(
                new MenuItemModel(
                    _localization.GetString("Text_SensorSettings"),
                    -1,
                    MenuItemType.Group,
                    "sensor_settings.png",
                    true,
                    true,
                    false,
                    new MenuItemModel[] {
                        new MenuItemModel(_localization.GetString("Text_NameplateSettings"), (int)MenuDashboardAction.NameplateSettings, MenuItemType.Item, "nameplate.png", true,true,false,null),
                        new MenuItemModel(_localization.GetString("Text_SensorConfig"), (int)MenuDashboardAction.SetMeasurementInterval, MenuItemType.Item, "sensor_config.png", true, true, false, null),
                        new MenuItemModel(_localization.GetString("Text_ActivateSubscription"), (int)MenuDashboardAction.ActivateSubscription, MenuItemType.Item, "subscription.png", true, true, false, null),
                        new MenuItemModel(_localization.GetString("Text_ChangePassword"), (int)MenuDashboardAction.ChangePassword, MenuItemType.Item, "change_password.png", true, false, false, null),
                        new MenuItemModel(_localization.GetString("Text_TakeResponsibility"), (int)MenuDashboardAction.TakeResponsibility, MenuItemType.Item, "responsible_for.png", true, false, false, null)
                    }));

            // This second heading, built exactly like the first, separates the sensor section from
            // the asset section.
            samplesMenuItems.Add(new MenuItemModel(_localization.GetString("Title_Asset"), -1, MenuItemType.Header, null, true, true, false, null));
            // Add and remove favourites share one icon and are both always listed.
            samplesMenuItems.Add(new MenuItemModel(_localization.GetString("Text_AddToFavorites"), (int)MenuDashboardAction.AddFavorite, MenuItemType.Item, "favorite.png", true, false, false, null));
            samplesMenuItems.Add(new MenuItemModel(_localization.GetString("Text_RemoveFromFavorites"), (int)MenuDashboardAction.RemoveFavorite, MenuItemType.Item, "favorite.png", true, false, false, null));
            // Most asset actions from here pass true as the sixth argument, while Transfer below
            // passes false.
            samplesMenuItems.Add(new MenuItemModel(_localization.GetString("Text_SparePartsInfo"), (int)MenuDashboardAction.SpareParts, MenuItemType.Item, "sparepart.png", true, true, false, null));
            samplesMenuItems.Add(new MenuItemModel(_localization.GetString("Text_AddEditPhoto"), (int)MenuDashboardAction.AddEditPhoto, MenuItemType.Item, "photo.png", true, true, false, null));
            samplesMenuItems.Add(new MenuItemModel(_localization.GetString("Text_AddLabels"), (int)MenuDashboardAction.AddLabel, MenuItemType.Item, "labels.png", true, true, false, null));
            samplesMenuItems.Add(new MenuItemModel(_localization.GetString("Text_ReplaceSensor"), (int)MenuDashboardAction.ReplaceSensor, MenuItemType.Item, "replace_sensor.png", true, true, false, null));
            samplesMenuItems.Add(new MenuItemModel(_localization.GetString("Text_DeleteAsset"), (int)MenuDashboardAction.Delete, MenuItemType.Item, "delete.png", true, true, false, null));
            samplesMenuItems.Add(new MenuItemModel(_localization.GetString("Text_TransferAsset"), (int)MenuDashboardAction.Transfer, MenuItemType.Item, "transfer.png", true, false, false, null));

            // The concrete list is returned as IEnumerable, already fully built with no deferred
            // evaluation.
            return samplesMenuItems;
        }
    }
}
