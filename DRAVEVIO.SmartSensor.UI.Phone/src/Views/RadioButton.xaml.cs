/*
 * A SelectableControl that shows a bindable Text and recolors its buttonLabel whenever the
 * inherited IsSelectable changes, by listening to its own PropertyChanged event.
 */
using System.ComponentModel;
using WELLATO.XForms.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DRAVEVIO.SmartSensor.UI.Phone.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RadioButton : SelectableControl
    {
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(
                propertyName: nameof(Text),
                returnType: typeof(string),
                declaringType: typeof(RadioButton),
                defaultBindingMode: BindingMode.TwoWay);

        public RadioButton()
        {
            InitializeComponent();

            // Subscribing after InitializeComponent ensures buttonLabel exists before
            // UpdateElements touches it.
            PropertyChanged += OnPropertyChanged;
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(IsSelectable))
            {
                UpdateElements(IsSelectable);
            }
        }

        private void UpdateElements(bool isSelectable)
        {
            // Resetting to the dark color first means that when IsSelectable turns back to true,
            // the placeholder color set by an earlier false value is undone.
            buttonLabel.TextColor = (Color)Application.Current.Resources["DarkTextColor"];

            if (!isSelectable)
            {
                buttonLabel.TextColor = (Color)Application.Current.Resources["PlaceholderColor"];
            }
        }

        public string Text
        {
            // The "as" cast returns null rather than throwing when the stored value is not a
            // string.
            get { return GetValue(TextProperty) as string; }
            set { SetValue(TextProperty, value); }
        }
    }
}
