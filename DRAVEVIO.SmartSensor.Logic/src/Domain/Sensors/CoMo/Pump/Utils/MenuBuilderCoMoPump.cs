/*
 * Builds the dashboard menu for a pump sensor in two blocks. The first is a sensor header with
 * disconnect, load-measurement and a settings group of five sub-items. The second is an asset
 * header with eight asset actions. Each label is looked up through localization, and the entries
 * are returned in the order they are added.
 */
using System.Collections.Generic;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Model;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Pump.Utils
{
    public class MenuBuilderCoMoPump : IMenuBuilder
    {
        /// <summary>
        /// Only the localization service is kept, and labels are resolved anew on every call to
        /// BuildDashboardMenuItems.
        /// </summary>
        private readonly ILocalization _localization;

        public MenuBuilderCoMoPump(ILocalization localization, ISessionStore sessionStore)
        {
            _localization = localization;
        }

        public IEnumerable<MenuItemModel> BuildDashboardMenuItems()
        {
            var menuItems = new List<MenuItemModel>();

            // Headers and the settings group carry -1 instead of an action number; each numbered
            // item carries a different id, listed out of numeric order.
            menuItems.Add(new MenuItemModel(_localization.GetString("Title_SmartSensor"), -1, MenuItemType.Header, null, true, true, false));
            menuItems.Add(new MenuItemModel(_localization.GetString("Text_Disconnect"), 1, MenuItemType.Item, "disconnect.png", true, false, false));

            menuItems.Add(new MenuItemModel(_localization.GetString("Text_LoadMeasurement"), 2, MenuItemType.Item, "measurement.png", true, true, false));

            // The group entry takes its children as an array argument; the five sub-items appear
            // only inside it, not in the top-level list.
            menuItems.Add(new MenuItemModel(_localization.GetString("Text_SensorSettings"), -1, MenuItemType.Group, "sensor_settings.png", true, true, false,
                new[]
                {
                    new MenuItemModel(_localization.GetString("Text_NameplateSettings"), 3, MenuItemType.Item, "nameplate.png", true, true, false),
                    new MenuItemModel(_localization.GetString("Text_EditInformation"), 8, MenuItemType.Item, "informations.png", true, true, false),
                    new MenuItemModel(_localization.GetString("Text_SensorConfig"), 16, MenuItemType.Item, "sensor_config.png", true, true, false),
                    new MenuItemModel(_localization.GetString("Text_ActivateSubscription"), 15, MenuItemType.Item, "subscription.png", true, true, false),
                    new MenuItemModel(_localization.GetString("Text_TakeResponsibility"), 22, MenuItemType.Item, "responsible_for.png", true, false, false)
                }));

            menuItems.Add(new MenuItemModel(_localization.GetString("Title_Asset"), -1, MenuItemType.Header, null, true, true, false));

            // Both the add and the remove favorite entries are always included, with the same
            // icon; this builder does no filtering by current state.
            menuItems.Add(new MenuItemModel(_localization.GetString("Text_AddToFavorites"), 6, MenuItemType.Item, "favorite.png", true, false, false));
            menuItems.Add(new MenuItemModel(_localization.GetString("Text_RemoveFromFavorites"), 7, MenuItemType.Item, "favorite.png", true, false, false));
            menuItems.Add(new MenuItemModel(_localization.GetString("Text_SparePartsInfo"), 20, MenuItemType.Item, "sparepart.png", true, true, false));
            menuItems.Add(new MenuItemModel(_localization.GetString("Text_AddEditPhoto"), 9, MenuItemType.Item, "photo.png", true, true, false));
            menuItems.Add(new MenuItemModel(_localization.GetString("Text_AddLabels"), 10, MenuItemType.Item, "labels.png", true, true, false));
            menuItems.Add(new MenuItemModel(_localization.GetString("Text_ReplaceSensor"), 19, MenuItemType.Item, "replace_sensor.png", true, true, false));
            menuItems.Add(new MenuItemModel(_localization.GetString("Text_DeleteAsset"), 12, MenuItemType.Item, "delete.png", true, true, false));
            menuItems.Add(new MenuItemModel(_localization.GetString("Text_TransferAsset"), 11, MenuItemType.Item, "transfer.png", true, false, false));

            return menuItems;
        }
    }
}
