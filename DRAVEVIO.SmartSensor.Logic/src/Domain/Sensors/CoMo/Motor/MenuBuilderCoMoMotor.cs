/*
 * Builds the fixed dashboard menu for a motor sensor as a flat list of MenuItemModel entries, with
 * each label looked up through the localization service. Entries keep the order in which they are
 * added: a sensor header, two sensor actions, a settings group holding six sub-items, an asset
 * header, and eight asset actions. Each clickable entry's id is the integer value of a
 * MenuDashboardAction member, so that enum can turn a selected id back into an action. Headers
 * carry -1 instead, and the group carries no id.
 */
using System.Collections.Generic;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Motor
{
    /// <summary>
    /// Menu builder for the motor sensor dashboard; it holds no menu state between calls.
    /// </summary>
    public class MenuBuilderCoMoMotor : IMenuBuilder
    {
        /// <summary>
        /// Localization service whose GetString supplies every visible label, so labels follow
        /// whatever culture it resolves at build time.
        /// </summary>
        private readonly ILocalization _localization;

        /// <summary>
        /// Stores the localization service that BuildDashboardMenuItems uses for each label.
        /// </summary>
        public MenuBuilderCoMoMotor(ILocalization localization, ISessionStore sessionStore)
        {
            _localization = localization;
        }

        /// <summary>
        /// Creates a new list on each call and fills it in display order, so callers can change the
        /// returned items without touching later builds.
        /// </summary>
        public IEnumerable<MenuItemModel> BuildDashboardMenuItems()
        {
            var result = new List<MenuItemModel>();

            // Headers use id -1, which no MenuDashboardAction cast here produces, so a header
            // cannot be confused with an action.
            result.Add(new MenuItemModel(_localization.GetString("Title_SmartSensor"),
                                         id: -1,
                                         type: MenuItemType.Header,
                                         isVisible: true));

            // isEnabled and isVisible are not passed here, so this entry takes the MenuItemModel
            // constructor's defaults for both.
            result.Add(new MenuItemModel(_localization.GetString("Text_Disconnect"),
                                         id: (int)MenuDashboardAction.Disconnect,
                                         type: MenuItemType.Item,
                                         icon: "disconnect.png"));

            // Unlike Disconnect above, this entry sets enabled and visible explicitly, so it does
            // not depend on the constructor defaults.
            result.Add(new MenuItemModel(_localization.GetString("Text_LoadMeasurement"),
                id: (int)MenuDashboardAction.LoadMeasurements,
                type: MenuItemType.Item,
                icon: "measurement.png",
                isEnabled: true,
                isVisible: true));

            // The expander has no id of its own. Only its sub-items map to click actions.
            result.Add(new MenuItemModel(_localization.GetString("Text_SensorSettings"),
                                         type: MenuItemType.Group,
                                         icon: "sensor_settings.png",
                                         isEnabled: true,
                                         isVisible: true,
                                         subItems: new[]
                                         {
                                             new MenuItemModel(
                                                 _localization.GetString("Text_NameplateSettings"),
                                                 (int) MenuDashboardAction.NameplateSettings,
                                                 MenuItemType.Item, icon: "nameplate.png",
                                                 isEnabled: true, isVisible: true),
                                                
                                             new MenuItemModel(
                                                 _localization.GetString("Text_EditInformation"),
                                                 (int) MenuDashboardAction.EditInformation,
                                                 MenuItemType.Item, icon: "informations.png",
                                                 isEnabled: true, isVisible: true),

                                             new MenuItemModel(
                                                _localization.GetString("Text_Regreasing"),
                                                (int)MenuDashboardAction.RegreasingAdvice,
                                                MenuItemType.Item, icon: "regreasing.png",
                                                isEnabled: true, isVisible: true),

                                              new MenuItemModel(
                                                _localization.GetString("Text_SensorConfig"),
                                                (int)MenuDashboardAction.SetMeasurementInterval,
                                                MenuItemType.Item,
                                                icon: "sensor_config.png",
                                                isEnabled: true,
                                                isVisible: true),

                                             new MenuItemModel(
                                             _localization.GetString("Text_ActivateSubscription"),
                                             (int)MenuDashboardAction.ActivateSubscription,
                                             MenuItemType.Item,
                                             icon: "subscription.png",
                                             isEnabled: true,
                                             isVisible: true),

                                              new MenuItemModel(
                                                  _localization.GetString("Text_TakeResponsibility"),
                                                  (int)MenuDashboardAction.TakeResponsibility,
                                                  icon: "responsible_for.png",
                                                  type: MenuItemType.Item)
                                                   
                                         }));

            // Second header; everything added after it is listed under the asset section.
            result.Add(new MenuItemModel(_localization.GetString("Title_Asset"),
                                        id: -1,
                                        type: MenuItemType.Header,
                                        isVisible: true));

            // Add and remove favourite are both always added with the same icon; nothing in this
            // method chooses between them, and both leave enabled and visible to the constructor
            // defaults.
            result.Add(new MenuItemModel(
                _localization.GetString("Text_AddToFavorites"),
                (int)MenuDashboardAction.AddFavorite,
                MenuItemType.Item,
                icon: "favorite.png"));

            result.Add(new MenuItemModel(
                _localization.GetString("Text_RemoveFromFavorites"),
                (int)MenuDashboardAction.RemoveFavorite,
                MenuItemType.Item,
                icon: "favorite.png"));

            // From spare parts through delete, each asset action passes isEnabled and isVisible as
            // true.
            result.Add(new MenuItemModel(
                _localization.GetString("Text_SparePartsInfo"),
                (int)MenuDashboardAction.SpareParts,
                MenuItemType.Item,
                icon: "sparepart.png",
                isEnabled: true,
                isVisible: true));

            result.Add(new MenuItemModel(
                _localization.GetString("Text_AddEditPhoto"),
                (int)MenuDashboardAction.AddEditPhoto,
                MenuItemType.Item,
                icon: "photo.png",
                isEnabled: true,
                isVisible: true));

            result.Add(new MenuItemModel(
                _localization.GetString("Text_AddLabels"),
                (int)MenuDashboardAction.AddLabel,
                MenuItemType.Item,
                icon: "labels.png",
                isEnabled: true,
                isVisible: true));

             result.Add(new MenuItemModel(
                _localization.GetString("Text_ReplaceSensor"),
                (int)MenuDashboardAction.ReplaceSensor,
                MenuItemType.Item,
                icon: "replace_sensor.png",
                isEnabled: true,
                isVisible: true));

            result.Add(new MenuItemModel(
                _localization.GetString("Text_DeleteAsset"),
                (int)MenuDashboardAction.Delete,
                MenuItemType.Item,
                icon: "delete.png",
                isEnabled: true,
                isVisible: true));

            // Transfer is the last entry, and like Disconnect and the favourites it omits the
            // enabled and visible flags.
            result.Add(new MenuItemModel(
                _localization.GetString("Text_TransferAsset"),
                (int)MenuDashboardAction.Transfer,
                MenuItemType.Item,
                icon: "transfer.png"));

            // The list now holds fifteen top-level entries, with the group's six sub-items nested
            // inside it.
            return result;
        }
    }
}
