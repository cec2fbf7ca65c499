/*
 * Full-screen picture page that holds the device in landscape while it is shown and returns it to
 * portrait once it is left. It records the last allocated size, and whenever a new allocation
 * differs in width or height it resets the zoom container's scale. Pressing back hides the zoom
 * container before the base class handles the press.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;
using DRAVEVIO.SmartSensor.Logic.ViewModels;
using DRAVEVIO.SmartSensor.UI.Phone.Pages.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DRAVEVIO.SmartSensor.UI.Phone.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PictureDetailPage : PageBase, Logic.Contracts.Views.IPictureDetailPage
    {
        private readonly IOrientationService _orientationService;
        private double _width;
        private double _height;

        public PictureDetailPage() : base(typeof(PictureDetailViewModel), false) {
            InitializeComponent();
            AllowBack = false;

            _orientationService = DependencyService.Get<IOrientationService>();
            // Before the first layout, Width and Height still hold their unset values. The first
            // OnSizeAllocated call therefore sees a difference and restores the scale values.
            _width = Width;
            _height = Height;
        }

        protected override void OnAppearing() {
            base.OnAppearing();
            _orientationService.SetSupportedOrientation(OrientationType.Landscape);
        }

        protected override void OnDisappearing() {
            base.OnDisappearing();
            _orientationService.SetSupportedOrientation(OrientationType.Portrait);
        }

        protected override bool OnBackButtonPressed() {
            // The container is hidden before base handling runs, so it is already invisible while
            // the page goes back.
            zoomContainer.IsVisible = false;
            return base.OnBackButtonPressed();
        }

        protected override void OnSizeAllocated(double width, double height) {
            if (!Equals(_width, width) || !Equals(_height, height)) {
                // screen orientation has been changed, or transition has occurred
                zoomContainer.RestoreScaleValues();
            }

            // The new size is stored only after the comparison, so the next call compares against
            // this allocation.
            _width = width;
            _height = height;
            base.OnSizeAllocated(width, height);
        }
    }
}
