using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using System;
using System.Collections.Generic;
using DRAVEVIO.SmartSensor.UI.Phone.Popups;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DRAVEVIO.SmartSensor.UI.Phone.Views
{
    /// <summary>
    /// A view that represents the nameplate item dropdown on the nameplate screen.
    /// Opens menu with all nameplate units.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NameplateItemDropdown : ContentView
    {
        /// <summary>
        /// The list is passed unchanged to MenuPopup.Create each time the menu opens, so replacing
        /// the list changes the entries shown on the next tap.
        /// </summary>
        public static readonly BindableProperty ItemListProperty = BindableProperty.Create("ItemList", typeof(List<IMenuItemModel>), typeof(NameplateItemDropdown), null, BindingMode.OneWay, null);
        /// <summary>
        /// The binding defaults to OneWay, so a value picked from the menu stays on this view and
        /// is not written back to the bound source.
        /// </summary>
        public static readonly BindableProperty ItemValueProperty = BindableProperty.Create("ItemValue", typeof(string), typeof(NameplateItemDropdown), null, BindingMode.OneWay, null);

        /// <summary>
        /// Initializes a new instance of the <see cref="NameplateItemDropdown"/> class.
        /// </summary>
        public NameplateItemDropdown()
        {
            this.InitializeComponent();
            // Tapping anywhere on the view, placeholder included, opens the menu.
            this.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(this.OnTapped) });
        }

        /// <summary>
        /// Setting for the menu items.
        /// Bindable property.
        /// </summary>        
        public List<IMenuItemModel> ItemList
        {
            get { return base.GetValue(NameplateItemDropdown.ItemListProperty) as List<IMenuItemModel>; }
            set { base.SetValue(NameplateItemDropdown.ItemListProperty, value); }
        }

        /// <summary>
        /// Current value of the menu item.
        /// Bindable property.
        /// </summary>
        public string ItemValue
        {
            get { return base.GetValue(NameplateItemDropdown.ItemValueProperty) as string; }
            set { base.SetValue(NameplateItemDropdown.ItemValueProperty, value); }
        }

        /// <summary>
        /// Calls menu opening when tap event is registered.
        /// </summary>
        public async void OpenDropdown()
        {
            // Create a new Context Popup
            var popup = MenuPopup.Create(this.ItemList, this.OnMenuItemSelected, LayoutOptions.Start);

            // The popup is placed relative to this view, so the menu opens just below it and lines
            // up with its right edge. Because the method is async void, any exception thrown while
            // showing the popup is not returned to the tap handler.
            await PopupManager.Current.ShowPopupAsync(popup, this, PopupRelativePosition.BelowAndRightAligned);
        }

        /// <summary>
        /// Handles tapping event.
        /// </summary>
        private void OnTapped()
        {
            this.OpenDropdown();
        }

        /// <summary>
        /// Sets current menu item.
        /// </summary>
        /// <param name="selectedItem">The selected item.</param>
        private void OnMenuItemSelected(IMenuItemModel selectedItem)
        {
            // A null selection clears the value, so the placeholder label shows again in place of
            // the title.
            this.ItemValue = selectedItem?.Label;
        }
    }
}
