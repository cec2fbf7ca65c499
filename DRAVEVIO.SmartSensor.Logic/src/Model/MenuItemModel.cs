/*
 * Describes one menu entry with a numeric ID or a string key, a label, icon, type, enabled,
 * visible and selected flags, and child items. Only Label is stored through ObservableDictionary
 * Get/Set; the other members are plain auto-properties.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.Logic.DataModels.MvvmHelpers;
using System.Collections.Generic;


namespace DRAVEVIO.SmartSensor.Logic.Model
{
    public class MenuItemModel : ObservableDictionary, IMenuItemModel
    {
        public int Id { set; get; }

        public string UniqueId { set; get; }

        public string Label {
            get => Get<string>();
            set => Set(value);
        }

        public string Icon { set; get; }

        public MenuItemType Type { set; get; }

        public bool IsEnabled { set; get; }

        public bool IsVisible { set; get; }

        public bool IsSelected { set; get; }

        public IEnumerable<IMenuItemModel> SubItems { set; get; }

        /// <summary>
        /// Numeric-key form: UniqueId stays null and the caller can set every flag.
        /// </summary>
        public MenuItemModel(
            string label, 
            int id = -1, 
            MenuItemType type = MenuItemType.Item, 
            string icon = null, 
            bool isEnabled = true, 
            bool isVisible = true, 
            bool isSelected = false, 
            IEnumerable<IMenuItemModel> subItems = null
        )
        {
            Id = id;
            Label = label;
            Type = type;
            Icon = icon;
            IsEnabled = isEnabled;
            IsVisible = isVisible;
            IsSelected = isSelected;
            // A null subItems becomes an empty array, so SubItems can be enumerated right after
            // construction without a null check.
            SubItems = subItems ?? new IMenuItemModel[0];
        }

        /// <summary>
        /// String-key form: Id keeps the default 0, not -1 as in the other constructor, and the
        /// flags are fixed to enabled, visible and unselected.
        /// </summary>
        public MenuItemModel(
            string label, 
            string uniqueId, 
            MenuItemType type = MenuItemType.Item, 
            string icon = null, 
            IEnumerable<IMenuItemModel> subItems = null
        )
        {
            UniqueId = uniqueId;
            Label = label;
            Type = type;
            Icon = icon;
            IsEnabled = true;
            IsVisible = true;
            IsSelected = false;
            SubItems = subItems ?? new IMenuItemModel[0];
        }
    }
}
