/*
 * A dropdown control that, when tapped, opens a menu popup of bindable items below itself, shows
 * the chosen label and reports the choice through a bound command. Tapping an item and setting
 * SelectedItemValue both end in OnItemSelected, so the displayed text and the command stay in
 * step. The label "-" stands for no selection: it clears the text and sends null.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using DRAVEVIO.SmartSensor.UI.Phone.Popups;
using System.Linq;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;

namespace DRAVEVIO.SmartSensor.UI.Phone.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BearingDesignationDropdown : WELLATO.XForms.Controls.ContentControl
    {
        public BearingDesignationDropdown()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Nothing opens when ItemList is null or empty.
        /// </summary>
        private async void OnTap(object sender, EventArgs e)
        {
            if (ItemList != null && ItemList.Any())
            {
                var popup = MenuPopup.Create(ItemList, OnItemSelected, LayoutOptions.Start);

                await PopupManager.Current.ShowPopupAsync(popup, this, PopupRelativePosition.BelowAndLeftAligned);
            }
        }

        /// <summary>
        /// Only entries of type Item are acted on, and other entry types are ignored. The command
        /// parameter is the label itself, or null for "-".
        /// </summary>
        private void OnItemSelected(IMenuItemModel selectedItem)
        {
            if (selectedItem.Type == MenuItemType.Item)
            {
                if (selectedItem.Label == "-")
                {
                    this.selectedValue.Text = null;
                    ItemSelectedCommand?.Execute(null);
                }
                else
                {
                    this.selectedValue.Text = selectedItem.Label;
                    ItemSelectedCommand?.Execute(selectedItem.Label);
                }
            }
        }

        private void SelectItem(string label)
        {
            // Null maps to "-", so clearing the bound value selects the "-" entry if the list has
            // one.
            if (label == null) label = "-";
            // If the label is not in the list, nothing changes. A match also executes
            // ItemSelectedCommand, so setting SelectedItemValue from a binding fires the command
            // too.
            if (ItemList != null && ItemList.Any(p => p.Label == label))
            {
                var item = ItemList.FirstOrDefault(p => p.Label == label);
                OnItemSelected(item);
            }
        }

        /// <summary>
        /// There is no change callback, so replacing the list does not re-run SelectItem for the
        /// current SelectedItemValue.
        /// </summary>
        public static readonly BindableProperty ItemListProperty = BindableProperty.Create("ItemList", typeof(IEnumerable<IMenuItemModel>), typeof(BearingDesignationDropdown), null, BindingMode.OneWay, null, null, null, null, null);
        public static readonly BindableProperty ItemSelectedCommandProperty = BindableProperty.Create("ItemSelectedCommand", typeof(ICommand), typeof(BearingDesignationDropdown), null, BindingMode.OneWay, null, null, null, null, null);
        /// <summary>
        /// The property-changed callback passes each new value to SelectItem.
        /// </summary>
        public static readonly BindableProperty SelectedItemValueProperty = BindableProperty.Create("SelectedItemValue", typeof(string), typeof(BearingDesignationDropdown), null, BindingMode.OneWay, null, (b, o, n) => (b as BearingDesignationDropdown).SelectItem(n as string), null, null, null);

        public IEnumerable<IMenuItemModel> ItemList
        {
            get
            {
                return GetValue(ItemListProperty) as IEnumerable<IMenuItemModel>;
            }
            set
            {
                SetValue(ItemListProperty, value);
            }
        }

        public ICommand ItemSelectedCommand
        {
            get
            {
                return GetValue(ItemSelectedCommandProperty) as ICommand;
            }
            set
            {
                SetValue(ItemSelectedCommandProperty, value);
            }
        }

        public string SelectedItemValue
        {
            get
            {
                return (string)GetValue(SelectedItemValueProperty);
            }
            set
            {
                SetValue(SelectedItemValueProperty, value);
            }
        }
    }
}
