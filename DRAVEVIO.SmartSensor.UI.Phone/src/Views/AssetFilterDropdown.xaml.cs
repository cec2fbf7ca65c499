/*
 * Provides a tappable filter control that shows the current filter name and, when tapped, opens a
 * popup of filter items positioned below itself. When the view gets a parent, its content is built
 * from one of two resource templates chosen by FilterType, and the label and arrow image are then
 * looked up by name. Replacing ItemsSource, or changing an observable source, refreshes the view:
 * the label is filled only while it is empty, and the arrow shows only when there is more than one
 * item. Picking an item in the popup updates the label and runs ItemSelectedCommand with that
 * item.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.UI.Phone.Popups;
using System.Collections.Specialized;

namespace DRAVEVIO.SmartSensor.UI.Phone.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AssetFilterDropdown : ContentView
    {
        /// <summary>
        /// Created on the first open and reused for every later open.
        /// </summary>
        PopupBase _popup;

        public static readonly BindableProperty ItemsSourceProperty =
           BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable<IPopupMenuItem>), typeof(AssetFilterDropdown));

        public IEnumerable<IPopupMenuItem> ItemsSource
        {
            get { return GetValue(ItemsSourceProperty) as IEnumerable<IPopupMenuItem>; }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public static readonly BindableProperty ItemSelectedCommandProperty =
          BindableProperty.Create(nameof(ItemSelectedCommand), typeof(ICommand), typeof(AssetFilterDropdown));

        public ICommand ItemSelectedCommand
        {
            get { return GetValue(ItemSelectedCommandProperty) as ICommand; }
            set { SetValue(ItemSelectedCommandProperty, value); }
        }

        /// <summary>
        /// Must be set before the view gets a parent, because the content template is chosen in
        /// OnParentSet.
        /// </summary>
        public FilterType FilterType { get; set; }
        
        Label _filterName;
        Image _indicator;

        public AssetFilterDropdown()
        {
            InitializeComponent();

            GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(OpenDropdown)
            });
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();

            // If FilterType matches neither case, Content keeps whatever it already holds.
            if (FilterType == FilterType.AssetGroup)
            {
                Content = (Resources["AssetGroupFilterTemplate"] as DataTemplate).CreateContent() as View;
            }
            else if (FilterType == FilterType.AssetType)
            {
                Content = (Resources["AssetTypeFilterTemplate"] as DataTemplate).CreateContent() as View;
            }

            // Both stay null until this runs, which is why OnCollectionChanged checks them before
            // use.
            _filterName = Content.FindByName<Label>("filterName");
            _indicator = Content.FindByName<Image>("indicator");

            OnCollectionChanged();
        }

        /// <summary>
        /// Runs while the old value is still stored, so the handler is detached from the outgoing
        /// collection before it is replaced.
        /// </summary>
        protected override void OnPropertyChanging([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanging(propertyName);

            if (propertyName == ItemsSourceProperty.PropertyName && ItemsSource is INotifyCollectionChanged)
            {
                (ItemsSource as INotifyCollectionChanged).CollectionChanged -= OnCollectionChanged;
            }
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // Runs after the new value is stored, so the view refreshes at once and then listens
            // to the new collection.
            if (propertyName == ItemsSourceProperty.PropertyName)
            {
                OnCollectionChanged();

                if (ItemsSource is INotifyCollectionChanged)
                {
                    (ItemsSource as INotifyCollectionChanged).CollectionChanged += OnCollectionChanged;
                }
            }
        }
        
        void OnCollectionChanged(object sender = null, NotifyCollectionChangedEventArgs e = null)
        {
            if (ItemsSource != null)
            {
                // The first item is only a default; later collection changes never overwrite a
                // label already set by a selection.
                if (_filterName != null && string.IsNullOrEmpty(_filterName.Text))
                {
                    UpdateFilterText(ItemsSource.FirstOrDefault());
                }

                // Count() walks the whole sequence. With one item this is false and the arrow is
                // hidden, since there is nothing else to pick; with two items it is true.
                bool hasItems = ItemsSource.Count() > 1;

                if (_indicator != null && _indicator.IsVisible != hasItems)
                {
                    _indicator.IsVisible = hasItems;
                }
            }
        }

        async void OpenDropdown()
        {
            // A null ItemsSource makes the comparison false, so nothing opens.
            if (ItemsSource?.Count() > 1)
            {
                // The arrow points up while the popup is open and is reset when the popup
                // disappears.
                _indicator.Source = "arrow_up.png";

                InitPopup();

                await PopupManager.Current.ShowPopupAsync(_popup, this, PopupRelativePosition.Below);
            }
        }

        /// <summary>
        /// A null selection changes neither the label nor the command.
        /// </summary>
        void OnFilterSelected(IPopupMenuItem selectedItem)
        {
            if (selectedItem != null)
            {
                UpdateFilterText(selectedItem);

                ItemSelectedCommand?.Execute(selectedItem);
            }
        }

        void UpdateFilterText(IPopupMenuItem selectedItem)
        {
            if (FilterType == FilterType.AssetGroup)
            {
                // Group titles are upper-cased with invariant rules, e.g. "north" becomes "NORTH";
                // type titles are shown unchanged.
                _filterName.Text = selectedItem?.Title?.ToUpperInvariant();
            }
            else if (FilterType == FilterType.AssetType)
            {
                _filterName.Text = selectedItem?.Title;
            }
        }

        void InitPopup()
        {
            if (_popup == null)
            {
                // Binding to this view's ItemsSource lets the reused popup follow later source
                // changes, and the Disappearing handler is attached only once.
                _popup = AssetFilterPopup.Create(new Binding(nameof(ItemsSource), source: this), OnFilterSelected);

                _popup.Disappearing += (sender, e) =>
                {
                    _indicator.Source = "arrow_down.png";
                };
            }
        }
    }
}
