/*
 * Builds the dashboard menu for an ECM drive as a flat list. It holds a sensor header, Disconnect,
 * Load measurement and a Sensor settings group with three sub-items, then an asset header and six
 * asset actions. Every caption is looked up through the localization service at build time. Each
 * entry carries a numeric ID and a type, and items also carry an icon file name.
 */
using System.Collections.Generic;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Model;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.EcmDrive.Utils
{
    public class MenuBuilderEcmDrive : IMenuBuilder
    {
        private readonly ILocalization _localization;

        public MenuBuilderEcmDrive(ILocalization localization)
        {
            _localization = localization;
        }

        public IEnumerable<MenuItemModel> BuildDashboardMenuItems()
        {
            // Entries are appended and returned in list order; that order, not the IDs, sets the
            // sequence, so Delete (12) comes before Transfer (11).
            var items = new List<MenuItemModel>();
            //header
            items.Add(new MenuItemModel(_localization.GetString("Title_SmartSensor"), -1, MenuItemType.Header,
                isEnabled: true, isVisible: true));

            // Items that omit isVisible take the MenuItemModel constructor's default. These are
            // this one, Take responsibility, both favorites entries and Transfer.
            items.Add(new MenuItemModel(_localization.GetString("Text_Disconnect"), 1, MenuItemType.Item, "disconnect.png",
                isEnabled: true));

            items.Add(new MenuItemModel(_localization.GetString("Text_LoadMeasurement"), 2,
                MenuItemType.Item, "measurement.png", isEnabled: true, isVisible: true));

            // Headers and this group use -1 as their ID, while every actionable item has its own
            // positive ID. The group's entries go in as subItems rather than into the top-level
            // list.
            items.Add(new MenuItemModel(_localization.GetString("Text_SensorSettings"), -1, MenuItemType.Group,
                "sensor_settings.png", isEnabled: true, isVisible: true, subItems: new List<MenuItemModel>()
                {
                new MenuItemModel(_localization.GetString("Text_ActivateSubscription"), 15,
                    MenuItemType.Item,"subscription.png", isEnabled: true, isVisible: true),
                new MenuItemModel(_localization.GetString("Text_NameplateSettings"), 3,
                    MenuItemType.Item,"nameplate.png", isEnabled: true, isVisible: true),
                new MenuItemModel(_localization.GetString("Text_TakeResponsibility"), 22,
                    MenuItemType.Item, "responsible_for.png", isEnabled: true)
                }));

            //asset
            items.Add(new MenuItemModel(_localization.GetString("Title_Asset"), -1,
                MenuItemType.Header, isEnabled: true, isVisible: true));
            // Add and Remove favorites share favorite.png and are told apart only by IDs 6 and 7.
            items.Add(new MenuItemModel(_localization.GetString("Text_AddToFavorites"), 6, MenuItemType.Item, "favorite.png", isEnabled: true));
            items.Add(new MenuItemModel(_localization.GetString("Text_RemoveFromFavorites"), 7, MenuItemType.Item, "favorite.png", isEnabled: true));

            items.Add(new MenuItemModel(_localization.GetString("Text_AddEditPhoto"), 9, MenuItemType.Item, "photo.png", isEnabled: true, isVisible: true));
            items.Add(new MenuItemModel(_localization.GetString("Text_AddLabels"), 10, MenuItemType.Item, "labels.png", isEnabled: true, isVisible: true));

            items.Add(new MenuItemModel(_localization.GetString("Text_DeleteAsset"), 12, MenuItemType.Item, "delete.png", isEnabled: true, isVisible: true));
            items.Add(new MenuItemModel(_localization.GetString("Text_TransferAsset"), 11, MenuItemType.Item, "transfer.png", isEnabled: true));
            return items;
        }
    }
}
