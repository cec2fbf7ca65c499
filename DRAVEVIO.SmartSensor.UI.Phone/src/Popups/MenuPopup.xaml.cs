/*
 * A popup menu that lists menu item models, reports taps on items, and sizes its list from the
 * count of visible entries times a fixed row height. Assigning ItemsSource sets the list height.
 * Tapping an item or selectable entry closes the popup and reports it to OnItemSelected
 * subscribers if it is enabled. Tapping a group resizes the list to fit its visible sub-items. A
 * background tap also closes the popup, and every close deselects the top-level groups first. The
 * converter below gives the list only the visible models.
 */
namespace DRAVEVIO.SmartSensor.UI.Phone.Popups
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using Logic.Contracts;
    using Logic.Contracts.Model;
    using Logic.Contracts.Utils;
    using Rg.Plugins.Popup.Pages;
    using Views;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuPopup : PopupBase
    {
        public delegate void MenuItemSelectionEventHandler(IMenuItemModel selectedItem);

        /// <summary>
        /// The property-changed callback recomputes the list height on every assignment, so setting
        /// ItemsSource in Create already sizes the popup.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create("ItemsSource", typeof(IEnumerable<IMenuItemModel>), typeof(MenuPopup), null, BindingMode.OneWay, null, (s, o, n) => (s as MenuPopup).UpdateHeight());

        /// <summary>
        /// Set when any close begins; the tap handler checks it and ignores taps that arrive
        /// afterwards.
        /// </summary>
        private bool _isClosed;

        public MenuPopup()
        {
            this.InitializeComponent();
            this._isClosed = false; // needed to prevent bg tap crashes https://bugzilla.xamarin.com/show_bug.cgi?id=31428
        }

        public event MenuItemSelectionEventHandler OnItemSelected;

        public IEnumerable<IMenuItemModel> ItemsSource
        {
            get { return GetValue(ItemsSourceProperty) as IEnumerable<IMenuItemModel>; }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>
        /// Horizontal options are applied only when given, and the callback is subscribed only when
        /// it is non-null.
        /// </summary>
        public static MenuPopup Create(IEnumerable<IMenuItemModel> items, MenuItemSelectionEventHandler selectionCallback, LayoutOptions? horizontalOptions = null)
        {
            var popup = new MenuPopup();

            if (horizontalOptions.HasValue)
            {
                popup.SetHorizontalOrientations(horizontalOptions.Value);
            }

            popup.ItemsSource = items;

            if (selectionCallback != null)
            {
                popup.OnItemSelected += selectionCallback;
            }

            return popup;
        }

        internal override double GetPopupHeight()
        {
            // Counts only visible top-level models, not group sub-items; for example, 3 visible of
            // 5 gives 3 * HeightDefined + 1, and a null source gives 1.
            return (this.ItemsSource?.Where(p => p.IsVisible).Count() ?? 0) * Views.MenuItem.HeightDefined + 1;
        }

        internal override double GetPopupWidth()
        {
            return this.listView.WidthRequest;
        }

        /// <summary>
        /// Clears IsSelected on each group-type model in ItemsSource before the base close; groups
        /// nested in SubItems are left as they are.
        /// </summary>
        protected override void Close()
        {
            // close expanded scopes
            var allGroups = this.ItemsSource;

            // close all open groups
            allGroups?.Where(p => p.Type == MenuItemType.Group).Foreach(p => p.IsSelected = false);
            base.Close();
        }

        private void OnMenuItemTapped(object sender, EventArgs e)
        {
            if (this._isClosed)
            {
                return; // needed to prevent bg tap crashes https://bugzilla.xamarin.com/show_bug.cgi?id=31428
            }

            // The tapped model is taken from the sender's BindingContext; item types other than
            // the three handled here do nothing.
            var tappedItem = (sender as BindableObject).BindingContext as IMenuItemModel;
            switch (tappedItem.Type)
            {
                case MenuItemType.Item:
                case MenuItemType.Selectable:
                    // The flag is raised before closing so further taps during the close return
                    // early.
                    this._isClosed = true;
                    this.Close();

                    // Items and selectable entries close the menu even when disabled; only enabled
                    // ones are reported, after the close has started.
                    if (tappedItem.IsEnabled)
                    {
                        this.OnItemSelected?.Invoke(tappedItem);
                    }

                    break;

                case MenuItemType.Group:
                    // UpdateHeight reads the group's current IsSelected to add or leave out its
                    // sub-items, then ForceUpdateSize makes the list re-measure.
                    this.UpdateHeight(tappedItem);
                    this.listView.ForceUpdateSize();
                    break;
            }
        }

        private void OnBackgroundTapped(object sender, EventArgs e)
        {
            this._isClosed = true;
            this.Close();
        }

        private void SetHorizontalOrientations(LayoutOptions options)
        {
            this.listView.HorizontalOptions = options;
        }

        /// <summary>
        /// Example: 4 visible top-level items and a selected group with 2 visible sub-items give 4
        /// * HeightDefined + 1 + 2 * HeightDefined; a null or unselected group gives the base
        /// height only.
        /// </summary>
        private void UpdateHeight(IMenuItemModel selectedGroup = null)
        {
            if (selectedGroup != null && selectedGroup.IsSelected)
            {
                var subItemsHeight = selectedGroup.SubItems.Where(p => p.IsVisible).Count() * Views.MenuItem.HeightDefined;
                this.listView.HeightRequest = this.GetPopupHeight() + subItemsHeight;
            }
            else
            {
                this.listView.HeightRequest = this.GetPopupHeight();
            }
        }
    }

    /// <summary>
    /// Yields a lazily filtered sequence of visible models, or null when the value is not a model
    /// sequence; it is one-way only, so ConvertBack throws.
    /// </summary>
    internal class MenuItemsSourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var collection = value as IEnumerable<IMenuItemModel>;
            return collection?.Where(p => p.IsVisible);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
