/*
 * A navigation bar control whose look and behavior are driven by bindable properties. Back-button
 * and title taps raise the OnBackButonClick event, while left and right taps run the bound
 * commands. Property-changed callbacks on ShowBackButton, LeftButtonImage and Title switch
 * container visibility and the title margin. The bar's height is fixed in the constructor.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Image = Xamarin.Forms.Image;

namespace DRAVEVIO.SmartSensor.UI.Phone.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NavigationBar : StackLayout
    {
        public NavigationBar()
        {
            InitializeComponent();

            // Pins the bar to the fixed HeightDefined of 63.2 units, whatever its content would
            // measure.
            HeightRequest = HeightDefined;
        }

        public event BackClickEventHandler OnBackButonClick;

        private void OnBackButtonClicked(object sender, EventArgs args)
        {
            // With no subscribers the tap does nothing; the delegate takes no arguments, so
            // handlers learn nothing about the sender.
            OnBackButonClick?.Invoke();
        }

        private void OnLeftButtonClicked(object sender, EventArgs args)
        {
            // An unbound command yields null, and null == true is false, so Execute runs only when
            // a command is bound and CanExecute(null) returns true.
            if (OnLeftButonClick?.CanExecute(null) == true)
            {
                OnLeftButonClick?.Execute(null);
            }
        }

        private void OnRightButtonClicked(object sender, EventArgs args)
        {
            if (OnRightButonClick?.CanExecute(null) == true)
            {
                OnRightButonClick?.Execute(null);
            }
        }

        /// <summary>
        /// Runs on any LeftButtonImage change, even to null, so the back and left containers never
        /// show at once after this point.
        /// </summary>
        private void UpdateLeftButtonVisibilities()
        {
            backButtonContainer.IsVisible = false;
            leftButtonContainer.IsVisible = true;
        }

        private void UpdateTitleVisibility()
        {
            // Called on any Title change; nothing here hides the title again.
            titleContainer.IsVisible = true;
        }

        private void UpdateTitleMargin(bool IsShowBackButton)
        {
            // With the back button shown the title sits flush at zero margin; otherwise it takes
            // the margin from the "NavigationBarTitleMargin" entry, which must exist in this
            // control's own Resources for the cast to succeed.
            titleContainer.Margin = IsShowBackButton ? new Thickness(0) : (Thickness)Resources["NavigationBarTitleMargin"];
        }

        private void OnTitleClicked(object sender, EventArgs args)
        {
            // TitleClickedEnabled defaults to false, so title taps are ignored until it is set;
            // once enabled, a title tap acts exactly like the back button.
            if (TitleClickedEnabled)
            {
                OnBackButonClick?.Invoke();
            }
        }

        public static readonly double HeightDefined = 63.2;

        public bool ShowBackButton
        {
            get { return (bool)GetValue(ShowBackButtonProperty); }
            set { SetValue(ShowBackButtonProperty, value); }
        }

        public ImageSource LeftButtonImage
        {
            get { return GetValue(LeftButtonImageProperty) as ImageSource; }
            set { SetValue(LeftButtonImageProperty, value); }
        }

        public string Title
        {
            get { return GetValue(TitleProperty) as string; }
            set { SetValue(TitleProperty, value); }
        }

        public bool ShowRightButton
        {
            get { return (bool)GetValue(ShowRightButtonProperty); }
            set { SetValue(ShowRightButtonProperty, value); }
        }

        public string RightButtonLabel
        {
            get { return GetValue(RightButtonLabelProperty) as string; }
            set { SetValue(RightButtonLabelProperty, value); }
        }

        public ICommand OnLeftButonClick
        {
            get { return GetValue(OnLeftButonClickProperty) as ICommand; }
            set { SetValue(OnLeftButonClickProperty, value); }
        }

        public ICommand OnRightButonClick
        {
            get { return GetValue(OnRightButonClickProperty) as ICommand; }
            set { SetValue(OnRightButonClickProperty, value); }
        }

        public bool TitleClickedEnabled
        {
            get { return (bool)GetValue(TitleClickedEnabledProperty); }
            set { SetValue(TitleClickedEnabledProperty, value); }
        }

        /// <summary>
        /// The callback runs only when the value changes, so with the default of true the margin is
        /// first set here when false is assigned.
        /// </summary>
        public static readonly BindableProperty ShowBackButtonProperty =
            BindableProperty.Create("ShowBackButton", typeof(bool), typeof(NavigationBar), true, BindingMode.TwoWay, null, (s, o, n) =>
            {
                ((NavigationBar)s).UpdateTitleMargin((bool)n);
            });

        public static readonly BindableProperty LeftButtonImageProperty =
            BindableProperty.Create("LeftButtonImage", typeof(ImageSource), typeof(NavigationBar), default(string), BindingMode.TwoWay, null, (s, o, n) =>
            {
                ((NavigationBar)s).UpdateLeftButtonVisibilities();
            });

        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create("Title", typeof(string), typeof(NavigationBar), default(string), BindingMode.TwoWay, null, (s, o, n) =>
            {
                ((NavigationBar)s).UpdateTitleVisibility();
            });

        /// <summary>
        /// No change callback, so nothing in this code reacts when this value or RightButtonLabel
        /// changes.
        /// </summary>
        public static readonly BindableProperty ShowRightButtonProperty =
            BindableProperty.Create("ShowRightButton", typeof(bool), typeof(NavigationBar), true, BindingMode.TwoWay);

        public static readonly BindableProperty RightButtonLabelProperty =
            BindableProperty.Create("RightButtonLabel", typeof(string), typeof(NavigationBar), default(string), BindingMode.TwoWay);

        /// <summary>
        /// Both command properties default to null, leaving the left and right taps inert until
        /// bound.
        /// </summary>
        public static readonly BindableProperty OnLeftButonClickProperty =
            BindableProperty.Create("OnLeftButonClick", typeof(ICommand), typeof(NavigationBar), default(ICommand), BindingMode.TwoWay);

        public static readonly BindableProperty OnRightButonClickProperty =
            BindableProperty.Create("OnRightButonClick", typeof(ICommand), typeof(NavigationBar), default(ICommand), BindingMode.TwoWay);

        public static readonly BindableProperty TitleClickedEnabledProperty =
            BindableProperty.Create("TitleClickedEnabled", typeof(bool), typeof(NavigationBar), false, BindingMode.TwoWay);
    }
}
