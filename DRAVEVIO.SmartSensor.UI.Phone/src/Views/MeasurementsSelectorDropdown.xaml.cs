using System;
using System.Linq;
using System.Collections.Generic;
using DRAVEVIO.SmartSensor.UI.Phone.Popups;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Pages;
using System.Windows.Input;

namespace DRAVEVIO.SmartSensor.UI.Phone.Views
{
    /// <summary>
    /// Measurements selector dropdown.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MeasurementsSelectorDropdown : ContentView
    {
        #region Data Binding

        #region Properties

        /// <summary>
        /// Item list bindable property.
        /// </summary>
        public static readonly BindableProperty ItemListProperty = BindableProperty.Create("ItemList",
                                                                                           typeof(IEnumerable<IMenuItemModel>),
                                                                                           typeof(MeasurementsSelectorDropdown));

        /// <summary>
        /// On item selected command bindable property.
        /// </summary>
        public static readonly BindableProperty OnItemSelectedProperty = BindableProperty.Create("OnItemSelected",
                                                                                                 typeof(ICommand),
                                                                                                 typeof(MeasurementsSelectorDropdown));

        /// <summary>
        /// Menu icon bindable property.
        /// </summary>
        public static readonly BindableProperty MenuIconProperty = BindableProperty.Create("MenuIcon",
                                                                                                   typeof(ImageSource),
                                                                                                   typeof(MeasurementsSelectorDropdown));

        /// <summary>
        /// Item value bindable property.
        /// </summary>
        public static readonly BindableProperty ItemValueProperty = BindableProperty.Create("ItemValue",
                                                                                           typeof(string),
                                                                                           typeof(MeasurementsSelectorDropdown),
                                                                                           defaultValue: "  ",
                                                                                            propertyChanged: (s, o, n) =>
                                                                                            {
                                                                                                (s as MeasurementsSelectorDropdown).OnItemValueChanged(n as String);
                                                                                            });

        /// <summary>
        /// Gets or sets the item list.
        /// </summary>
        /// <value>The item list.</value>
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

        /// <summary>
        /// Gets or sets the on menu item selected.
        /// </summary>
        /// <value>The on menu item selected.</value>
        public ICommand OnItemSelected
        {
            get
            {
                return GetValue(OnItemSelectedProperty) as ICommand;
            }

            set
            {
                SetValue(OnItemSelectedProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the menu icon.
        /// </summary>
        /// <value>The menu icon.</value>
        public ImageSource MenuIcon
        {
            get
            {
                return GetValue(MenuIconProperty) as ImageSource;
            }

            set
            {
                SetValue(MenuIconProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the item value.
        /// </summary>
        /// <value>The item value.</value>
        public string ItemValue
        {
            get
            {
                // The default value is two spaces, not empty, so the label keeps some text before
                // any measurement is set.
                return GetValue(ItemValueProperty) as String;
            }

            set
            {
                SetValue(ItemValueProperty, value);
            }
        }
        #endregion

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MeasurementsSelectorDropdown"/> class.
        /// </summary>
        public MeasurementsSelectorDropdown()
        {
            // The XAML must be loaded first so that the named label and indicator image exist
            // before any tap or property change uses them.
            InitializeComponent();
            var openMenuTapGestureRecognizer = new TapGestureRecognizer();
            // A tap anywhere on the view opens the menu, including on the label, the arrow or the
            // space around them.
            openMenuTapGestureRecognizer.Tapped += (sender, e) => OpenMenuClicked();

            // The recognizer sits on the view itself rather than on a child element, so the whole
            // dropdown area responds to taps.
            GestureRecognizers.Add(openMenuTapGestureRecognizer);
        }
        #endregion

        #region Private Helpers

        /// <summary>
        /// Open menu button was clicked.
        /// </summary>
        private async void OpenMenuClicked()
        {
            // The menu opens only when there is at least one item to choose from. A null or empty
            // ItemList makes the tap do nothing, so the arrow stays pointing down.
            if (ItemList != null && ItemList.Any())
            {
                // The arrow flips up while the menu is open. Later code resets it when the popup
                // goes away, whatever the reason it closes.
                indicator.Source = "arrow_up.png";
                //Generate and show the popup
                var popup = MenuPopup.Create(ItemList, (selectedItem) => { OnMenuItemSelected(selectedItem); }, LayoutOptions.Center);
                // Restoring the arrow on Disappearing covers both picking an item and dismissing
                // the popup without a choice.
                popup.Disappearing += (sender, e) =>
                {
                    indicator.Source = "arrow_down.png";
                };

                // The popup is anchored to this view and placed below it, so the menu hangs under
                // the label and arrow.
                await PopupManager.Current.ShowPopupAsync(popup, this, PopupRelativePosition.Below);
            }
        }

        /// <summary>
        /// Ons the item value changed.
        /// </summary>
        /// <param name="newValue">New value.</param>
        private void OnItemValueChanged(String newValue)
        {
            // This is the only place the label text is written. Changing ItemValue from a binding
            // or from a menu pick both end up here.
            selectedMeasurement.Text = newValue;
        }

        /// <summary>
        /// Ons menu item was selected.
        /// </summary>
        /// <param name="selectedItem">Selected item.</param>
        private void OnMenuItemSelected(IMenuItemModel selectedItem)
        {
            // The label is updated before the command runs. Bound code that reads ItemValue inside
            // the command therefore already sees the new measurement.
            ItemValue = selectedItem?.Label;
            // The chosen item's selected flag is cleared right after it is picked, so it is not
            // left marked when the menu opens again.
            selectedItem.IsSelected = false;
            // The command gets the whole item, not just its label. When no command is bound, the
            // choice only updates the displayed text.
            OnItemSelected?.Execute(selectedItem);
        }

        #endregion
    }
}
