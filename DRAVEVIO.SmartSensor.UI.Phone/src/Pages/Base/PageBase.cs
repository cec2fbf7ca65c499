/*
 * Base page that creates its view model from a type, binds to it, and runs a lifecycle state
 * machine through the internal Perform methods. Each allowed transition calls the page hook first
 * and then the matching view model hook. The Android back key, the navigation bar arrow and
 * PerformBack all end in ViewModel.OnBackRequested. HasMenu and AllowBack are linked, so turning
 * the menu on disables back.
 */
using System;
using DRAVEVIO.SmartSensor.UI.Phone;
using DRAVEVIO.SmartSensor.UI.Phone.Utils;
using DRAVEVIO.SmartSensor.Logic.Contracts.ViewModels;
using DRAVEVIO.SmartSensor.UI.Phone.Constants;
using DRAVEVIO.SmartSensor.Logic.Utils;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;


namespace DRAVEVIO.SmartSensor.UI.Phone.Pages.Base
{
    [ContentProperty("Content")]
    public class PageBase : ContentPage, IPage
    {
        /// <summary>
        /// The Perform methods check these states, so a hook runs only when its transition is
        /// allowed. Repeated calls in the wrong state do nothing.
        /// </summary>
        private enum PageState
        {
            Initial,
            Created,
            Started,
            Resumed,
            Paused,
            Stopped,
            Destroyed
        }

        /// <summary>
        /// AllowBack is a bindable property that defaults to true.
        /// </summary>
        public static readonly BindableProperty AllowBackProperty = BindableProperty.Create(
            "AllowBack",
            typeof(bool),
            typeof(PageBase),
            true,
            defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// This value is static, so it is measured once on the first iOS OnAppearing and then
        /// shared by all pages.
        /// </summary>
        public static double? IosTopPadding;

        /// <summary>
        /// This fallback is used when the safe area reports a top inset of 0.
        /// </summary>
        private const double IosDefaultTopPadding = 20;

        private bool _hasSystemPadding;

        private PageState _pageState;

        private bool _hasMenu;

        public PageBase(Type viewModelType, bool hasSystemPadding = true)
        {
            _hasSystemPadding = hasSystemPadding;

            _pageState = PageState.Initial;

            HasMenu = false;

            // The view model type needs a public parameterless constructor for
            // Activator.CreateInstance. A created object that is not an IPageViewModel becomes
            // null and triggers the exception below.
            ViewModel = Activator.CreateInstance(viewModelType) as IPageViewModel;
            if (ViewModel == null)
            {
                throw new NotSupportedException("ViewModel must be set and must be IPageViewModel");
            }
            BindingContext = ViewModel;
            // The navigation bar's back arrow does what the phone's back key does.
            DescendantAdded += (sender, e) =>
            {
                if (e.Element is Views.NavigationBar bar)
                {
                    bar.OnBackButonClick += () => { PerformBack(); return true; };
                }
            };
            
            // The native navigation bar is hidden and the page lays out inside the iOS safe area.
            NavigationPage.SetHasNavigationBar(this, false);
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(this, true);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (Device.RuntimePlatform == Device.iOS)
            {
                if (!IosTopPadding.HasValue)
                {
                    var padding = Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.GetSafeAreaInsets(this);
                    // For example, an inset of 44 is stored as 44 and an inset of 0 is stored as
                    // 20.
                    IosTopPadding = padding.Top != 0 ? padding.Top : IosDefaultTopPadding;
                }
            }
        }

        protected override bool OnBackButtonPressed()
        {
            ViewModel.OnBackRequested();
            // Returning true stops the platform from popping the page itself, leaving navigation
            // to the view model.
            return true;
        }

        protected virtual void OnCreate()
        {

        }

        protected virtual void OnStart()
        {

        }

        protected virtual void OnResume()
        {

        }

        protected virtual void OnPause()
        {

        }

        protected virtual void OnStop()
        {

        }

        protected virtual void OnDestroy()
        {

        }

        internal void PerformCreating()
        {
            // Create runs only once from Initial. The call then falls through to PerformStarting,
            // so a first call goes Initial, Created, Started.
            if (_pageState == PageState.Initial)
            {
                _pageState = PageState.Created;

                OnCreate();
                ViewModel.OnCreate(NavigationData);
            }

            PerformStarting();
        }

        internal void PerformStarting()
        {
            // Resumed is accepted because PerformResuming moves Stopped to Resumed and then calls
            // this. A call made while Started or Paused does nothing.
            if ((_pageState == PageState.Created) || (_pageState == PageState.Stopped) || (_pageState == PageState.Resumed))
            {
                _pageState = PageState.Started;

                OnStart();
                ViewModel.OnStart();
            }
        }

        internal void PerformResuming()
        {
            // Resume applies only to a stopped page. Either way, starting is attempted afterwards.
            if (_pageState == PageState.Stopped)
            {
                _pageState = PageState.Resumed;

                OnResume();
                ViewModel.OnResume();
            }

            PerformStarting();
        }

        internal void PerformPausing()
        {
            // Pausing always continues into stopping, so a started page ends up Stopped, passing
            // through Paused.
            if (_pageState == PageState.Started)
            {
                _pageState = PageState.Paused;

                OnPause();
                ViewModel.OnPause();
            }

            PerformStopping();
        }

        internal void PerformStopping()
        {
            if ((_pageState == PageState.Started) || (_pageState == PageState.Paused))
            {
                _pageState = PageState.Stopped;

                OnStop();
                ViewModel.OnStop();
            }
        }

        internal void PerformDestroying()
        {
            // Stopping first lets a Started or Paused page reach Stopped. A page still in Initial
            // or Created is left as it is and is not destroyed.
            PerformStopping();

            if (_pageState == PageState.Stopped)
            {
                _pageState = PageState.Destroyed;

                OnDestroy();

                if (Closed != null)
                {
                    // Closed handlers run once and are then cleared, before the view model's
                    // OnDestroy.
                    Closed();
                    Closed = null;
                }

                ViewModel.OnDestroy();
            }
        }

        /// <summary>
        /// This public entry point is also used by the navigation bar arrow, and it follows the
        /// same path as the hardware back key.
        /// </summary>
        public void PerformBack()
        {
            OnBackButtonPressed();
        }

        public IPageViewModel ViewModel { get; private set; }

        public object NavigationData { get; set; }

        public bool HasMenu
        {
            get
            {
                return _hasMenu;
            }

            protected set
            {
                _hasMenu = value;

                // Setting the menu on forces AllowBack to false. Setting it off leaves AllowBack
                // unchanged.
                if (value)
                {
                    AllowBack = false;

                }
            }
        }

        public bool AllowBack
        {
            get { return (bool)GetValue(AllowBackProperty); }
            protected set { SetValue(AllowBackProperty, value); }
        }

        public event System.Action Closed;

        protected bool IsPageActive
        {
            get
            {
                // The page counts as active in Initial, Created, Started and Resumed.
                return _pageState != PageState.Paused && _pageState != PageState.Stopped && _pageState != PageState.Destroyed;
            }
        }
    }
}
