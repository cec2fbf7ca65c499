using DRAVEVIO.SmartSensor.Logic.Model;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DRAVEVIO.SmartSensor.UI.Phone.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WizardFinalView : StackLayout
    {
        /// <summary>
        /// Changing Result shows or hides the input field; the default None never triggers this,
        /// so entryStack keeps its XAML visibility until a different value is set.
        /// </summary>
        public static readonly BindableProperty ResultProperty = BindableProperty.Create(
            "Result",
            typeof(JoinOrganizationType),
            typeof(WizardFinalView),
            defaultValue: JoinOrganizationType.None,
            propertyChanged: (s, o, n) => (s as WizardFinalView).UpdateEntryVisibility((JoinOrganizationType)n),
            defaultBindingMode: BindingMode.OneWay);

        public JoinOrganizationType Result
        {
            get { return (JoinOrganizationType)GetValue(ResultProperty); }
            set { SetValue(ResultProperty, value); }
        }

        public static readonly BindableProperty InputTextProperty = BindableProperty.Create(
            "InputText",
            typeof(string),
            typeof(WizardFinalView),
            defaultValue: default(string),
            propertyChanged: null,
            defaultBindingMode: BindingMode.OneWay);

        public string InputText
        {
            get { return (string)GetValue(InputTextProperty); }
            set { SetValue(InputTextProperty, value); }
        }

        public WizardFinalView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs on every size allocation, not only the first: each layout pass puts the view twice
        /// its width to the right and slides it back in. Fire-and-forget async void; exceptions
        /// here are not observed by a caller.
        /// </summary>
        protected override async void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            // initial position - off screen
            TranslationX = width * 2;

            await AnimateInAsync();
        }

        private void UpdateEntryVisibility(JoinOrganizationType selectOrganizationResult)
        {
            switch (selectOrganizationResult)
            {
                // CreateNew, JoinViaName and JoinViaMail need a typed name or code; every other value hides
                // the field and its warning.
                case JoinOrganizationType.CreateNew:
                case JoinOrganizationType.JoinViaName:
                case JoinOrganizationType.JoinViaMail:
                    entryStack.IsVisible = true;
                    break;
                default:
                    entryStack.IsVisible = false;
                    break;
            }
        }

        private async Task AnimateInAsync()
        {
            // Slides back to the layout position over 400 ms.
            await this.TranslateTo(0, 0, 400, Easing.SpringOut);
        }
    }
}
