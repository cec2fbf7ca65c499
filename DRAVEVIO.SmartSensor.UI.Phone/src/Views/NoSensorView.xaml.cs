/*
 * Exposes a bindable ICommand so a containing page can supply the refresh action; the constructor
 * loads the view's XAML.
 */
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DRAVEVIO.SmartSensor.UI.Phone.Views
{
    public partial class NoSensorView : ContentView
    {
        /// <summary>
        /// No default value is given, so RefreshCommand stays null until something binds or sets
        /// it; TwoWay is the default binding mode.
        /// </summary>
        public static readonly BindableProperty RefreshCommandProperty =
            BindableProperty.Create(
                propertyName: nameof(RefreshCommand),
                returnType: typeof(ICommand),
                declaringType: typeof(NoSensorView),
                defaultBindingMode: BindingMode.TwoWay);

        public ICommand RefreshCommand
        {
            get { return (ICommand)GetValue(RefreshCommandProperty); }
            set { SetValue(RefreshCommandProperty, value); }
        }

        public NoSensorView()
        {
            InitializeComponent();
        }
    }
}
