using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Model;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.PumpSensor.Utils
{
    public class MenuBuilderPumpSensor : IMenuBuilder
    {
        private readonly ILocalization _localization;

        public MenuBuilderPumpSensor(ILocalization localization)
        {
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
                new MenuItemModel(_localization.GetString("Title_SmartSensor"), DashboardMenuType.Header, MenuItemType.Header, null, true, true, false),
                new MenuItemModel(_localization.GetString("Text_Disconnect"), DashboardMenuType.DisconnectAsset, MenuItemType.Item, "disconnect.png", true, false, false),
                new MenuItemModel(_localization.GetString("Text_LoadMeasurement"), DashboardMenuType.LoadMeasurement, MenuItemType.Item, "measurement.png", true, true, false),
                new MenuItemModel(_localization.GetString("Text_RetrieveRawData"), DashboardMenuType.RetrieveRawData, MenuItemType.Item, "raw_data.png", true, false, false),
                new MenuItemModel(_localization.GetString("Text_UpdateFirmware"), DashboardMenuType.UpdateFirmware, MenuItemType.Item, "firmware.png", true, false, false),
                new MenuItemModel(_localization.GetString("Text_SensorSettings"), DashboardMenuType.Settings, MenuItemType.Group, "sensor_settings.png", true, true, false, new[]
                {
                    new MenuItemModel(_localization.GetString("Text_NameplateSettings"), DashboardMenuType.SetNameplateSettings, MenuItemType.Item, "nameplate.png", true, true, false),
                    new MenuItemModel(_localization.GetString("Text_EditInformation"), DashboardMenuType.EditInformation, MenuItemType.Item, "informations.png", true, true, false),
                    new MenuItemModel(_localization.GetString("Text_PowerSaving"), DashboardMenuType.PowerSaving, MenuItemType.Item, "saver.png", true, false, false),
                    new MenuItemModel(_localization.GetString("Text_SensorConfig"), DashboardMenuType.SensorConfig, MenuItemType.Item, "sensor_config.png", true, true, false),
                    new MenuItemModel(_localization.GetString("Text_ActivateSubscription"), DashboardMenuType.SubscriptionActivation, MenuItemType.Item, "subscription.png", true, true, false),
                    new MenuItemModel(_localization.GetString("Text_ChangePassword"), DashboardMenuType.SubscriptionChangePassword, MenuItemType.Item, "change_password.png", true, true, false),
                    new MenuItemModel(_localization.GetString("Text_SyncSpeed"), DashboardMenuType.SyncSpeedValue, MenuItemType.Item, "sync_speed.png", true, false, false),
                    new MenuItemModel(_localization.GetString("Text_TakeResponsibility"), DashboardMenuType.TakeResponsibility, MenuItemType.Item, "responsible_for.png", true, false, false),
                }),
                new MenuItemModel(_localization.GetString("Title_Asset"), DashboardMenuType.Header, MenuItemType.Header, null, true, true, false),
                new MenuItemModel(_localization.GetString("Text_AddToFavorites"), DashboardMenuType.AddToFavourites, MenuItemType.Item, "favorite.png", true, false, false),
                new MenuItemModel(_localization.GetString("Text_RemoveFromFavorites"), DashboardMenuType.RemoveFromFavourites, MenuItemType.Item, "favorite.png", true, false, false),
                new MenuItemModel(_localization.GetString("Text_SparePartsInfo"), DashboardMenuType.SetSparePartInformation, MenuItemType.Item, "sparepart.png", true, false, false),
                new MenuItemModel(_localization.GetString("Text_AddEditPhoto"), DashboardMenuType.ManagePhotos, MenuItemType.Item, "photo.png", true, true, false),
                new MenuItemModel(_localization.GetString("Text_AddLabels"), DashboardMenuType.ManageLabels, MenuItemType.Item, "labels.png", true, true, false),
                new MenuItemModel(_localization.GetString("Text_ReplaceSensor"), DashboardMenuType.ReplaceSensor, MenuItemType.Item, "replace_sensor.png", true, true, false),
                new MenuItemModel(_localization.GetString("Text_DeleteAsset"), DashboardMenuType.DeleteAsset, MenuItemType.Item, "delete.png", true, true, false),
                new MenuItemModel(_localization.GetString("Text_TransferAsset"), DashboardMenuType.TransferToAnotherWarehouse, MenuItemType.Item, "transfer.png", true, false, false),
            };

            return parsedCollection;
        }
    }
}
