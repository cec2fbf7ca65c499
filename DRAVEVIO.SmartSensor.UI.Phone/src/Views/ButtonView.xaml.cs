using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DRAVEVIO.SmartSensor.UI.Phone.Views
{
    /// <summary>
    /// Clickable view.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ButtonView
    {
        /// <summary>
        /// Tapped event handler.
        /// </summary>
        public event EventHandler Tapped;

        /// <summary>
        /// Bindable property allowing to setup the ICommand which will be executed on ButtonView is tapped event.
        /// </summary>
        public static readonly BindableProperty TappedCommandProperty = BindableProperty.Create(
           propertyName: "TappedCommand",
           returnType: typeof(ICommand),
           declaringType: typeof(ButtonView),
           defaultValue: default(ICommand));

        /// <summary>
        /// Bindable property allowing to setup the ICommand parameter which will be send with TappedCommand.
        /// </summary>
        public static readonly BindableProperty TappedCommandParameterProperty = BindableProperty.Create(
           propertyName: "TappedCommandParameter",
           returnType: typeof(object),
           declaringType: typeof(ButtonView),
           defaultValue: default(object));

        /// <summary>
        /// Guards against overlapping runs of OnTapped. It is set before the first await, so a
        /// second tap during the fade sees it.
        /// </summary>
        private bool _isCommandOnProgress;

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public ButtonView()
        {
            // xaml loading
            InitializeComponent();

            // gestures
            GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(OnTapped)
            });
        }

        /// <summary>
        /// A command of a button.
        /// </summary>
        public ICommand TappedCommand
        {
            // A non-ICommand value reads as null, and OnTapped then skips execution.
            get { return GetValue(TappedCommandProperty) as ICommand; }
            set { SetValue(TappedCommandProperty, value); }
        }

        /// <summary>
        /// Command parameter of a button.
        /// </summary>
        public object TappedCommandParameter
        {
            // Passed to Execute unchanged, even when null.
            get { return GetValue(TappedCommandParameterProperty); }
            set { SetValue(TappedCommandParameterProperty, value); }
        }

        /// <summary>
        /// Event handler of a button click.
        /// </summary>
        private async void OnTapped()
        {
            // disable releated logic
            if (_isCommandOnProgress)
            {
                // Extra taps are dropped, not queued.
                return;
            }

            // prepare for command execution
            _isCommandOnProgress = true;

            // animate button
            await this.FadeTo(0.5, 250);

            // custom event
            Tapped?.Invoke(this, EventArgs.Empty);

            // command execution
            TappedCommand?.Execute(TappedCommandParameter);

            // animate button
            await this.FadeTo(1, 250);

            // Cleared only after the fade back ends, so taps are dropped for about 500 ms of
            // animation plus handler time. Execute is not awaited, so work a command starts
            // asynchronously may still be running after this.
            _isCommandOnProgress = false;
        }
    }
}
