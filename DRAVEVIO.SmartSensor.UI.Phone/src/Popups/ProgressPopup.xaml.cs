/*
 * Shows a popup with a bindable description, set from the constructor, that the back button cannot
 * dismiss.
 */
using Rg.Plugins.Popup.Contracts;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DRAVEVIO.SmartSensor.UI.Phone.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProgressPopup : PopupBase
    {
        public ProgressPopup(string description)
        {
            InitializeComponent();
            DescriptionMessage = description;
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled.
            return true;
        }

        public string DescriptionMessage
        {
            get
            {
                // The `as` cast yields null for any non-string stored value.
                return this.GetValue(DescriptionMessageProperty) as string;
            }

            set
            {
                this.SetValue(DescriptionMessageProperty, value);
            }
        }

        public static readonly BindableProperty DescriptionMessageProperty =
            BindableProperty.Create(nameof(DescriptionMessage), typeof(string), typeof(ProgressPopup), null, BindingMode.OneWay);
    }
}
