/*
 * Code-behind for the trend chart page, which forces landscape while it is visible and turns two
 * date pickers into a period for the view model. The constructor sets the start to seven days
 * back, and neither picker can go past today. Each date change narrows the other picker's bound,
 * then runs the UpdateTrendPeriod command with a TimePeriod whose end is one day after the chosen
 * end date.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.ViewModels;
using DRAVEVIO.SmartSensor.UI.Phone.Pages.Base;
using DRAVEVIO.SmartSensor.UI.Phone.Views;
using Syncfusion.SfChart.XForms;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DRAVEVIO.SmartSensor.UI.Phone.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TrendDataPage : PageBase, ITrendDataPage
    {
        private readonly IOrientationService _orientationService;

        public TrendDataPage()
            : base(typeof(TrendDataViewModel), true)
        {
            this.InitializeComponent();

            _orientationService = DependencyService.Get<IOrientationService>();

            startDatePicker.MaximumDate = DateTime.Now;
            startDatePicker.Date = DateTime.Now.AddDays(-7);
            endDatePicker.MaximumDate = DateTime.Now;
            // Stops the end date from being picked before the initial start date.
            endDatePicker.MinimumDate = startDatePicker.Date;

            startDatePicker.DateSelected += OnStartDateChanged;
            endDatePicker.DateSelected += OnEndDateChanged;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            _orientationService.SetSupportedOrientation(Logic.Contracts.Platform.OrientationType.Landscape);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Puts portrait back on leaving, so later pages are not left locked in landscape.
            _orientationService.SetSupportedOrientation(Logic.Contracts.Platform.OrientationType.Portrait);
        }

        void OnStartDateChanged(object sender, DateChangedEventArgs e)
        {
            endDatePicker.MinimumDate = e.NewDate;
            TimePeriod period = new TimePeriod();
            period.StartDate = e.NewDate;
            // Adding one day makes the period cover the whole chosen end day: an end date of the
            // 10th at midnight sends the 11th at midnight.
            period.EndDate = endDatePicker.Date.AddDays(1);
            ViewModel.Commands["UpdateTrendPeriod"].Execute(period);
        }

        void OnEndDateChanged(object sender, DateChangedEventArgs e)
        {
            // This mirrors the start handler, so the start picker cannot move past the new end
            // date.
            startDatePicker.MaximumDate = e.NewDate;

            TimePeriod period = new TimePeriod();
            period.StartDate = startDatePicker.Date;
            period.EndDate = e.NewDate.AddDays(1);
            ViewModel.Commands["UpdateTrendPeriod"].Execute(period);
        }
    }
}
