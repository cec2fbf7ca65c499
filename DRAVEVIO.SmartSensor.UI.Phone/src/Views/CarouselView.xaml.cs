/*
 * Wraps a carousel control (namePlateCarousel) and shows skip, back, next and done buttons to
 * match the page it is on. Setting PageItems subscribes to the collection's change events when it
 * has them, stores the item count and refreshes the buttons. When the carousel's own position
 * changes, the buttons are refreshed and OnPageChangeCommand receives the new index. Back and next
 * move the carousel directly, while done and skip only run their bound commands. WithButtons hides
 * every button at once, and WithSeparator controls the separator.
 */
namespace DRAVEVIO.SmartSensor.UI.Phone.Views
{
    using System.Collections;
    using System.Collections.Specialized;
    using System.Linq;
    using System.Windows.Input;

    using WELLATO.XForms.Controls;
    using global::CarouselView.FormsPlugin.Abstractions;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CarouselView : ContentView
    {
        public static readonly BindableProperty PageTemplateProperty =
            BindableProperty.Create(
                "PageTemplate",
                typeof(DataTemplate),
                typeof(CarouselView),
                null,
                BindingMode.OneWay);

        /// <summary>
        /// The change callback moves the collection-change subscription from the old sequence to
        /// the new one and recounts the pages.
        /// </summary>
        public static readonly BindableProperty PageItemsProperty =
            BindableProperty.Create(
                "PageItems",
                typeof(IEnumerable),
                typeof(CarouselView),
                null,
                BindingMode.OneWay,
                null,
                (s, o, n) => (s as CarouselView).OnPageItemsChanged(o as IEnumerable, n as IEnumerable));

        /// <summary>
        /// A change re-runs the button layout, because the skip and back buttons both depend on
        /// this flag.
        /// </summary>
        public static readonly BindableProperty EnableSkipProperty =
            BindableProperty.Create(
                "EnableSkip",
                typeof(bool),
                typeof(CarouselView),
                false,
                BindingMode.OneWay,
                null,
                (s, o, n) => (s as CarouselView).UpdateButtonsVisibility());

        /// <summary>
        /// The callback pushes the new value into the carousel. Swiping moves the carousel without
        /// writing back here, so this value can differ from the page actually shown (PagePosition).
        /// </summary>
        public static readonly BindableProperty PositionProperty =
            BindableProperty.Create(
                "Position",
                typeof(int),
                typeof(CarouselView),
                0,
                BindingMode.OneWay,
                null,
                (s, o, n) => (s as CarouselView).SetPosition((int)n));

        public static readonly BindableProperty OnDoneCommandProperty =
            BindableProperty.Create(
                "OnDoneCommand",
                typeof(ICommand),
                typeof(CarouselView),
                null,
                BindingMode.OneWay);

        public static readonly BindableProperty OnSkipCommandProperty =
            BindableProperty.Create(
                "OnSkipCommand",
                typeof(ICommand),
                typeof(CarouselView),
                null,
                BindingMode.OneWay);

        public static readonly BindableProperty OnPageChangeCommandProperty =
            BindableProperty.Create(
                "OnPageChangeCommand",
                typeof(ICommand),
                typeof(CarouselView),
                null,
                BindingMode.OneWay);

        public static readonly BindableProperty IsSwipingEnabledProperty = BindableProperty.Create(
            "IsSwipingEnabled",
            typeof(bool),
            typeof(CarouselView),
            false,
            BindingMode.OneWay);

        /// <summary>
        /// A change re-runs the button layout, because SetControlVisible combines this flag with
        /// each button's own rule.
        /// </summary>
        public static readonly BindableProperty WithButtonsProperty =
            BindableProperty.Create(
                "WithButtons",
                typeof(bool),
                typeof(CarouselView),
                true,
                BindingMode.OneWay,
                null,
                (s, o, n) => (s as CarouselView).UpdateButtonsVisibility());

        public static readonly BindableProperty WithSeparatorProperty =
            BindableProperty.Create(
                "WithSeparator",
                typeof(bool),
                typeof(CarouselView),
                true,
                BindingMode.OneWay,
                null,
                (s, o, n) => (s as CarouselView).UpdateSeparatorVisibility());


        /// <summary>
        /// The default comes from the application's resources, read once when the class's static
        /// fields are first initialized, so Application.Current and its resources must exist before
        /// any CarouselView is used.
        /// </summary>
        public static readonly BindableProperty BackgroundColorProperty =
            BindableProperty.Create(
                "BackgroundColor",
                typeof(Color),
                typeof(CarouselView),
                Application.Current.Resources["CarouselViewBackground"],
                BindingMode.OneWay);

        public static readonly BindableProperty PageIndicatorColorProperty =
           BindableProperty.Create(
               "PageIndicatorColor",
               typeof(Color),
               typeof(CarouselView),
               Application.Current.Resources["PageIndicator"],
               BindingMode.OneWay);

        /// <summary>
        /// Number of items in PageItems, recounted on every item-source or collection change; it is
        /// 0 while PageItems is null.
        /// </summary>
        private int _viewCount;

        /// <summary>
        /// The position is set before the PropertyChanged handler is attached, so this first move
        /// neither refreshes the buttons nor runs OnPageChangeCommand.
        /// </summary>
        public CarouselView()
        {
            InitializeComponent();

            SetPosition(0);

            namePlateCarousel.PropertyChanged += OnPropertyChanged;
        }

        /// <summary>
        /// Reads the live carousel index, which follows swipes, unlike the bound Position property.
        /// </summary>
        public int PagePosition
        {
            get { return namePlateCarousel.Position; }
            set { SetPosition(value); }
        }
        public DataTemplate PageTemplate
        {
            get { return GetValue(PageTemplateProperty) as DataTemplate; }
            set { SetValue(PageTemplateProperty, value); }
        }

        public IEnumerable PageItems
        {
            get { return GetValue(PageItemsProperty) as IEnumerable; }
            set { SetValue(PageItemsProperty, value); }
        }

        public bool EnableSkip
        {
            get { return (bool)GetValue(EnableSkipProperty); }
            set { SetValue(EnableSkipProperty, value); }
        }

        public ICommand OnDoneCommand
        {
            get { return GetValue(OnDoneCommandProperty) as ICommand; }
            set { SetValue(OnDoneCommandProperty, value); }
        }

        public ICommand OnSkipCommand
        {
            get { return GetValue(OnSkipCommandProperty) as ICommand; }
            set { SetValue(OnSkipCommandProperty, value); }
        }

        public ICommand OnPageChangeCommand
        {
            get { return GetValue(OnPageChangeCommandProperty) as ICommand; }
            set { SetValue(OnPageChangeCommandProperty, value); }
        }

        public int Position
        {
            get { return (int)GetValue(PositionProperty); }
            set { SetValue(PositionProperty, value); }
        }

        public bool IsSwipingEnabled
        {
            get { return (bool)GetValue(IsSwipingEnabledProperty); }
            set { SetValue(IsSwipingEnabledProperty, value); }
        }

        public Color PageIndicatorColor
        {
            get { return (Color)GetValue(PageIndicatorColorProperty); }
            set { SetValue(PageIndicatorColorProperty, value); }
        }

        public Color BackgroundColor
        {
            get { return (Color)GetValue(BackgroundColorProperty); }
            set { SetValue(BackgroundColorProperty, value); }
        }

        public bool WithButtons
        {
            get { return (bool)GetValue(WithButtonsProperty); }
            set { SetValue(WithButtonsProperty, value); }
        }

        public bool WithSeparator
        {
            get { return (bool)GetValue(WithSeparatorProperty); }
            set { SetValue(WithSeparatorProperty, value); }
        }

        /// <summary>
        /// When the view is removed from its parent, it drops its handler from the item collection
        /// so the collection no longer holds a reference to this view.
        /// </summary>
        protected override void OnParentSet()
        {
            base.OnParentSet();

            if (Parent == null && PageItems is INotifyCollectionChanged)
            {
                (PageItems as INotifyCollectionChanged).CollectionChanged -= OnPageItemsCollectionChanged;
            }
        }

        /// <summary>
        /// The old sequence is unsubscribed first so one view never keeps handlers on two
        /// collections. The recount runs even when the new sequence has no change notifications or
        /// is null.
        /// </summary>
        private void OnPageItemsChanged(IEnumerable oldItems, IEnumerable newItems)
        {
            if (oldItems is INotifyCollectionChanged)
            {
                (oldItems as INotifyCollectionChanged).CollectionChanged -= OnPageItemsCollectionChanged;
            }

            if (newItems is INotifyCollectionChanged)
            {
                (newItems as INotifyCollectionChanged).CollectionChanged += OnPageItemsCollectionChanged;
            }

            OnPageItemsCollectionChanged();
        }

        private void OnPageItemsCollectionChanged(object sender = null, NotifyCollectionChangedEventArgs e = null)
        {
            // Counts by enumerating the whole sequence; for example, an observable list of three
            // items gives 3, and a null PageItems gives 0.
            _viewCount = PageItems?.Cast<object>()?.Count() ?? 0;
            UpdateButtonsVisibility();
        }

        /// <summary>
        /// Only position changes from the carousel are handled. The buttons are refreshed for any
        /// position, but the command runs only for indexes of 0 or more.
        /// </summary>
        private void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == CarouselViewControl.PositionProperty.PropertyName)
            {
                var position = namePlateCarousel.Position;
                UpdateButtonsVisibility();

                if (position >= 0)
                {
                    OnPageChangeCommand?.Execute(position);
                }
            }
        }

        private void OnBackClicked(object sender, System.EventArgs e)
        {
            // Steps from the page shown and moves the carousel directly, since the
            // PositionProperty callback fires only when the value actually changes.
            Position = PagePosition - 1;
            SetPosition(Position);
        }
        /// <summary>
        /// Like back, this step has no bounds check; it relies on the next button being hidden on
        /// the last page.
        /// </summary>
        private void OnNextClicked(object sender, System.EventArgs e)
        {
            Position = PagePosition + 1;
            SetPosition(Position);
        }

        private void OnDoneClicked(object sender, System.EventArgs e)
        {
            OnDoneCommand?.Execute(null);
        }

        private void OnSkipClicked(object sender, System.EventArgs e)
        {
            OnSkipCommand?.Execute(null);
        }

        /// <summary>
        /// Writes straight to the carousel without touching the bound Position value.
        /// </summary>
        private void SetPosition(int position)
        {
            namePlateCarousel.Position = position;
        }

        /// <summary>
        /// With 3 pages, index 0 shows next, index 1 shows next, and index 2 shows done instead.
        /// The first case is tested before the last-page case, so with 1 or 0 pages index 0 shows
        /// done and hides next. Back is never shown on the first page, and on other pages only when
        /// EnableSkip is false.
        /// </summary>
        private void UpdateButtonsVisibility()
        {
            var buttonPosition = namePlateCarousel.Position;
            switch (buttonPosition)
            {
                case 0:
                    SetControlVisible(skipButton, EnableSkip);
                    SetControlVisible(backButton, false);
                    SetControlVisible(nextButton, _viewCount > 1);
                    SetControlVisible(doneButton, !(_viewCount > 1));
                    break;
                case int n when n == _viewCount - 1:
                    SetControlVisible(skipButton, EnableSkip);
                    SetControlVisible(backButton, !EnableSkip);
                    SetControlVisible(nextButton, false);
                    SetControlVisible(doneButton, true);
                    break;
                default:
                    SetControlVisible(skipButton, EnableSkip);
                    SetControlVisible(backButton, !EnableSkip);
                    SetControlVisible(nextButton, true);
                    SetControlVisible(doneButton, false);
                    break;
            }
        }

        /// <summary>
        /// A button is shown only if WithButtons is true and its own rule allows it, so WithButtons
        /// set to false hides every button.
        /// </summary>
        private void SetControlVisible(ContentControl button, bool isVisible)
        {
            button.IsVisible = WithButtons && isVisible;
        }

        /// <summary>
        /// Runs only from the WithSeparator change callback, so the separator keeps its XAML
        /// visibility until that property changes.
        /// </summary>
        private void UpdateSeparatorVisibility()
        {
            separator.IsVisible = WithSeparator;
        }
    }
}
