/*
 * Shows a tappable field that opens a menu popup of items below itself and stores the chosen
 * item's label. A tap calls OpenDropdown, which turns the indicator arrow up, builds a new popup
 * from ItemList and shows it below the control, aligned left. Picking an item writes its label to
 * both ItemValue and the visible text. When the popup disappears, the arrow turns back down.
 */
namespace DRAVEVIO.SmartSensor.UI.Phone.Views
{
    using Logic.Contracts.Model;
    using Popups;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MaintenanceEventDropdown : ContentView
    {
        #region Private fields

        /// <summary>
        /// The top value of -20 pulls the popup up by 20 units, so it overlaps the bottom edge of
        /// the control.
        /// </summary>
        private readonly Thickness _maintenanceEventPopupCustomMargin = new Thickness(0, -20, 0, 0);

        /// <summary>
        /// Replaced on every open, so each Disappearing handler belongs to a fresh popup and
        /// handlers do not pile up.
        /// </summary>
        private PopupBase _popup;

        #endregion

        public static readonly BindableProperty ItemListProperty =
            BindableProperty.Create("ItemList", typeof(List<IMenuItemModel>), typeof(MaintenanceEventDropdown), default(List<IMenuItemModel>), BindingMode.TwoWay);

        /// <summary>
        /// Two-way binding lets a selection flow back to the bound source; the value starts as an
        /// empty string.
        /// </summary>
        public static readonly BindableProperty ItemValueProperty =
            BindableProperty.Create("ItemValue", typeof(string), typeof(MaintenanceEventDropdown), "", BindingMode.TwoWay);

        #region Constructors

        public MaintenanceEventDropdown()
        {
            InitializeComponent();

            this.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(OnTapped) });
        }

        #endregion

        #region Public properties

        public List<IMenuItemModel> ItemList
        {
            get { return GetValue(ItemListProperty) as List<IMenuItemModel>; }
            set { SetValue(ItemListProperty, value); }
        }

        public string ItemValue
        {
            get { return GetValue(ItemValueProperty) as string; }
            set { SetValue(ItemValueProperty, value); }
        }

        #endregion

        #region Public methods

        public async void OpenDropdown()
        {
            // A null list makes the lifted comparison false, and an empty list fails the count
            // check, so neither opens a popup.
            if (ItemList?.Count() > 0)
            {
                indicator.Source = ImageSource.FromFile("arrow_up.png");
                InitPopup();
                await PopupManager.Current.ShowPopupAsync(_popup, this, PopupRelativePosition.BelowAndLeftAligned, _maintenanceEventPopupCustomMargin, false);
            }
        }

        #endregion

        #region Event handlers

        private void OnTapped()
        {
            OpenDropdown();
        }

        private void OnMenuItemSelected(IMenuItemModel selectedItem)
        {
            // A null selection sets both the value and the shown text to null.
            ItemValue = selectedItem?.Label;
            maintenanceEvent.Text = selectedItem?.Label;
        }

        #endregion

        #region Private methods

        private void InitPopup()
        {
            _popup = MenuPopup.Create(ItemList, OnMenuItemSelected, LayoutOptions.Start);
            _popup.Disappearing += (sender, e) =>
            {
                indicator.Source = ImageSource.FromFile("arrow_down.png");
            };
        }

        #endregion
    }
}
