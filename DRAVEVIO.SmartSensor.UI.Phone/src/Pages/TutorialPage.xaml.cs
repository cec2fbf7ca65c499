using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.ViewModels;
using DRAVEVIO.SmartSensor.UI.Phone.Pages.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DRAVEVIO.SmartSensor.UI.Phone.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TutorialPage : PageBase, ITutorialPage
    {
        public TutorialPage()
            : base(typeof (TutorialViewModel), true)
        {
            // Builds the carousel, whose commands bind through x:Reference tutorialPage to this
            // page's BindingContext.
            InitializeComponent();
            // AllowBack is cleared after the XAML is built, leaving the carousel's skip and done
            // commands as the way out of the tutorial.
            AllowBack = false;
        }
    }
}
