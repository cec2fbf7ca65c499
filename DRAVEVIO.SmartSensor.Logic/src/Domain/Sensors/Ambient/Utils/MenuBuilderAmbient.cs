/*
 * Builds the fixed dashboard menu for an ambient sensor. A sensor section holds disconnect, load
 * measurement and a settings group whose nameplate, subscription and responsibility entries sit in
 * subItems. An asset section follows with favorites, spare parts, photo, labels, replace, delete
 * and transfer entries. Each entry carries a localized title, an action ID cast from
 * MenuDashboardAction, an item type, an icon file name and three flags.
 */
using System.Collections.Generic;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Model;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Ambient.Utils
{
	public class MenuBuilderAmbient : IMenuBuilder
	{
		private readonly ILocalization _localization;

		public MenuBuilderAmbient(ILocalization localization)
		{
			_localization = localization;
		}

		/// <summary>
		/// Returns a new list on each call, with no conditions. Both the add and remove favorite
		/// entries are always present, so nothing here chooses between them.
		/// </summary>
		public IEnumerable<MenuItemModel> BuildDashboardMenuItems()
		{
			// Headers and the settings group use -1 as their action ID, as they carry no
			// MenuDashboardAction. In every entry the first flag is true and the third is false.
			// The second flag is false only for Disconnect, Take Responsibility, both favorites
			// entries and Transfer.
			var dashboardMenuItems = new List<MenuItemModel>
			{
				new MenuItemModel(_localization.GetString("Title_SmartSensor"), -1, MenuItemType.Header, null, true, true, false),
				new MenuItemModel(_localization.GetString("Text_Disconnect"), (int) MenuDashboardAction.Disconnect, MenuItemType.Item, "disconnect.png", true, false, false),
				new MenuItemModel(_localization.GetString("Text_LoadMeasurement"), (int) MenuDashboardAction.LoadMeasurements, MenuItemType.Item, "measurement.png", true, true, false),
				new MenuItemModel(_localization.GetString("Text_SensorSettings"), -1, MenuItemType.Group, "sensor_settings.png", true, true, false, subItems: new List<MenuItemModel>
				{
					new MenuItemModel(_localization.GetString("Text_NameplateSettings"), (int)MenuDashboardAction.NameplateSettings, MenuItemType.Item, "nameplate.png", true, true, false),
					new MenuItemModel(_localization.GetString("Text_ActivateSubscription"), (int) MenuDashboardAction.ActivateSubscription, MenuItemType.Item, "subscription.png", true, true, false),
					new MenuItemModel(_localization.GetString("Text_TakeResponsibility"), (int)MenuDashboardAction.TakeResponsibility, MenuItemType.Item,
										"responsible_for.png", true, false, false),
				}),
				new MenuItemModel(_localization.GetString("Title_Asset"), -1, MenuItemType.Header, null, true, true, false),
				new MenuItemModel(_localization.GetString("Text_AddToFavorites"), ((int)MenuDashboardAction.AddFavorite), MenuItemType.Item, "favorite.png", true, false, false),
				new MenuItemModel(_localization.GetString("Text_RemoveFromFavorites"), ((int)MenuDashboardAction.RemoveFavorite), MenuItemType.Item, "favorite.png", true, false, false),
				new MenuItemModel(_localization.GetString("Text_SparePartsInfo"), ((int)MenuDashboardAction.SpareParts), MenuItemType.Item, "sparepart.png", true, true, false),
				new MenuItemModel(_localization.GetString("Text_AddEditPhoto"), ((int)MenuDashboardAction.AddEditPhoto), MenuItemType.Item, "photo.png", true, true, false),
				new MenuItemModel(_localization.GetString("Text_AddLabels"), ((int) MenuDashboardAction.AddLabel), MenuItemType.Item, "labels.png", true, true, false),
				new MenuItemModel(_localization.GetString("Text_ReplaceSensor"), ((int) MenuDashboardAction.ReplaceSensor), MenuItemType.Item, "replace_sensor.png", true, true, false),
				new MenuItemModel(_localization.GetString("Text_DeleteAsset"), ((int)MenuDashboardAction.Delete), MenuItemType.Item, "delete.png", true, true, false),
				new MenuItemModel(_localization.GetString("Text_TransferAsset"), ((int)MenuDashboardAction.Transfer), MenuItemType.Item, "transfer.png", true, false, false)
			};

			return dashboardMenuItems;
		}
	}
}
