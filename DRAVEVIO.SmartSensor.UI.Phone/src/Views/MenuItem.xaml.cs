/*
 * Renders one menu entry from an IMenuItemModel bound through DataSource; setting that model
 * reapplies the icon, dimming, selectability, selected background and type-specific styling. Group
 * entries show an arrow that fades between up and down images to match IsSelected. The arrow is
 * refreshed when the model changes, and again after each tap once ItemTapped handlers have run. A
 * flag drops taps that arrive while that animation is still running.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using WELLATO.XForms.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Device = Xamarin.Forms.Device;

namespace DRAVEVIO.SmartSensor.UI.Phone.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuItem
    {
        /// <summary>
        /// Evaluated once when the type is initialised: 34 on tablets, 40 on every other idiom.
        /// </summary>
        public static readonly double HeightDefined = GetDefinedHeight();

        /// <summary>
        /// The change callback sends every new value through OnDataSourceChanged, so all visuals
        /// follow the bound model.
        /// </summary>
        public static readonly BindableProperty DataSourceProperty = BindableProperty.Create("DataSource", typeof(IMenuItemModel), typeof(MenuItem), null, BindingMode.OneWay,
            propertyChanged: (s, o, n) =>
            {
                var control = s as MenuItem;
                control.OnDataSourceChanged();
            });

        /// <summary>
        /// Lazy loading means each arrow image is created on first use and then reused by the same
        /// control on later toggles.
        /// </summary>
        private readonly Lazy<ImageSource> _arrowUp = new Lazy<ImageSource>(() => ImageSource.FromFile("notification_arrow_up.png"));
        private readonly Lazy<ImageSource> _arrowDown = new Lazy<ImageSource>(() => ImageSource.FromFile("notification_arrow_down.png"));

        /// <summary>
        /// Set for the duration of a tap so the arrow fade cannot be started again while it runs.
        /// </summary>
        private bool _tapping;

        public MenuItem()
        {
            InitializeComponent();
        }

        public IMenuItemModel DataSource
        {
            get => (IMenuItemModel)GetValue(DataSourceProperty);
            set => SetValue(DataSourceProperty, value);
        }

        public event EventHandler ItemTapped;

        private async void OnDataSourceChanged()
        {
            if (DataSource == null)
            {
                return;
            }

            if (DataSource.Icon != null)
            {
                icon.Source = ImageSource.FromFile(DataSource.Icon);
                icon.IsVisible = true;
            }
            else
            {
                icon.IsVisible = false;
            }

            if (!DataSource.IsEnabled)
            {
                Opacity = 0.5;
            }

            // Headers cannot be selected, and only groups may return to an unselected state.
            IsSelectable = DataSource.Type != MenuItemType.Header;
            AllowNoSelection = DataSource.Type == MenuItemType.Group;

            var itemType = DataSource.Type;

            // A selected background is applied only to Selectable and Group items.
            if (DataSource.IsSelected)
            {
                if (itemType == MenuItemType.Selectable || itemType == MenuItemType.Group)
                {
                    FillColor = (Color)Application.Current.Resources["SelectedFilterBackgroundColor"];
                }
            }

            switch (DataSource.Type)
            {
                case MenuItemType.Header:
                {
                    title.Style = Resources["HeaderStyle"] as Style;
                    break;
                }
                case MenuItemType.Group:
                {
                    arrow.IsVisible = true;
                    await UpdateGroupArrowIconAsync();
                    break;
                }
            }
        }

        /// <summary>
        /// ItemTapped fires before the arrow update, so the arrow shows IsSelected as the handlers
        /// left it.
        /// </summary>
        protected override async void OnTapped()
        {
            if (_tapping)
                return;

            base.OnTapped();

            _tapping = true;

            ItemTapped?.Invoke(this, EventArgs.Empty);
            await UpdateGroupArrowIconAsync();

            _tapping = false;

        }

        private void OnItemTapped(object sender, EventArgs e)
        {
            // Passes on the original sender rather than this control.
            ItemTapped?.Invoke(sender, EventArgs.Empty);
        }

        private async Task UpdateGroupArrowIconAsync()
        {
            await arrow.FadeTo(0);

            // Up when selected, down otherwise, swapped while the arrow is fully transparent.
            arrow.Source = DataSource.IsSelected ? _arrowUp.Value : _arrowDown.Value;

            await arrow.FadeTo(1);
        }

        private static double GetDefinedHeight()
        {
            return Device.Idiom == TargetIdiom.Tablet ? 34 : 40;
        }
    }
}
