using System.Collections.Generic;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Model;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Utils
{
    public class MenuBuilderEdwin : IMenuBuilder
    {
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
            List<MenuItemModel> samplesMenuItems = new List<MenuItemModel>();

            // Title rows use the Undefined mnemonic and no icon, since they are headings rather
            // than actions.
            samplesMenuItems.Add(new MenuItemModel(_localization.GetString("Title_SmartSensor"), (int)MenuItemMnemonic.Undefined, MenuItemType.Header, null, true, true, false, null));
            samplesMenuItems.Add(new MenuItemModel(_localization.GetString("Text_Disconnect"), (int)MenuItemMnemonic.Disconnect, MenuItemType.Item, "disconnect.png", true, false, false, null));
            samplesMenuItems.Add(new MenuItemModel(_localization.GetString("Text_LoadMeasurement"), (int)MenuItemMnemonic.LoadMeasurement, MenuItemType.Item, "measurement.png", true, true, false, null));
            samplesMenuItems.Add(new MenuItemModel(_localization.GetString("Text_RetrieveRawData"), (int)MenuItemMnemonic.GetRawData, MenuItemType.Item, "raw_data.png", true, false, false, null));
            samplesMenuItems.Add(new MenuItemModel(_localization.GetString("Text_UpdateFirmware"), (int)MenuItemMnemonic.UpdateFirmware, MenuItemType.Item, "firmware.png", true, false, false, null));
            // The expandable settings row carries Undefined as its own mnemonic; only its child
            // items hold the real actions.
            samplesMenuItems.Add(
                new MenuItemModel(
                    _localization.GetString("Text_SensorSettings"),
                    (int)MenuItemMnemonic.Undefined,
                    MenuItemType.Group,
                    "sensor_settings.png",
                    true,
                    true,
                    false,
                    new MenuItemModel[] {
                        new MenuItemModel(_localization.GetString("Text_NameplateSettings"), (int)MenuItemMnemonic.EditNameplate, MenuItemType.Item, "nameplate.png", true,true,false,null),
                        new MenuItemModel(_localization.GetString("Text_SensorConfig"), (int)MenuItemMnemonic.SensorConfig, MenuItemType.Item, "sensor_config.png", true, true, false, null),
                        new MenuItemModel(_localization.GetString("Text_ActivateSubscription"), (int)MenuItemMnemonic.ActivateSubscription, MenuItemType.Item, "subscription.png", true, true, false, null),
                        new MenuItemModel(_localization.GetString("Text_ChangePassword"), (int)MenuItemMnemonic.ChangePassword, MenuItemType.Item, "change_password.png", true, false, false, null),
                        new MenuItemModel(_localization.GetString("Text_TakeResponsibility"), (int)MenuItemMnemonic.TakeResponsible, MenuItemType.Item, "responsible_for.png", true, false, false, null)
                    }));

            samplesMenuItems.Add(new MenuItemModel(_localization.GetString("Title_Asset"), (int)MenuItemMnemonic.Undefined, MenuItemType.Header, null, true, true, false, null));
            // Add and remove favourites share one icon and are both always listed.
            samplesMenuItems.Add(new MenuItemModel(_localization.GetString("Text_AddToFavorites"), (int)MenuItemMnemonic.AddToFavorites, MenuItemType.Item, "favorite.png", true, false, false, null));
            samplesMenuItems.Add(new MenuItemModel(_localization.GetString("Text_RemoveFromFavorites"), (int)MenuItemMnemonic.RemoveFromFavorites, MenuItemType.Item, "favorite.png", true, false, false, null));
            samplesMenuItems.Add(new MenuItemModel(_localization.GetString("Text_SparePartsInfo"), (int)MenuItemMnemonic.SparePartsInfo, MenuItemType.Item, "sparepart.png", true, true, false, null));
            samplesMenuItems.Add(new MenuItemModel(_localization.GetString("Text_AddEditPhoto"), (int)MenuItemMnemonic.AddEditPhotos, MenuItemType.Item, "photo.png", true, true, false, null));
            samplesMenuItems.Add(new MenuItemModel(_localization.GetString("Text_AddLabels"), (int)MenuItemMnemonic.AddLabels, MenuItemType.Item, "labels.png", true, true, false, null));
            samplesMenuItems.Add(new MenuItemModel(_localization.GetString("Text_ReplaceSensor"), (int)MenuItemMnemonic.ReplaceSensorOnAsset, MenuItemType.Item, "replace_sensor.png", true, true, false, null));
            samplesMenuItems.Add(new MenuItemModel(_localization.GetString("Text_DeleteAsset"), (int)MenuItemMnemonic.DeleteAsset, MenuItemType.Item, "delete.png", true, true, false, null));
            samplesMenuItems.Add(new MenuItemModel(_localization.GetString("Text_TransferAsset"), (int)MenuItemMnemonic.TransferToAsset, MenuItemType.Item, "transfer.png", true, false, false, null));

            return samplesMenuItems;
        }
    }
}
