/*
 * Draws a progress bar whose filled box is resized by RedrawProgress whenever the bindable
 * ProcessedPercentage changes.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DRAVEVIO.SmartSensor.Logic.Contracts;

namespace DRAVEVIO.SmartSensor.UI.Phone.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PercentageProgressView : StackLayout
    {
        /// <summary>
        /// Defaults to 0.0 and binds one way; the change callback runs RedrawProgress on every new
        /// value, so no separate refresh call is needed.
        /// </summary>
        public static readonly BindableProperty ProcessedPercentageProperty =
            BindableProperty.Create("ProcessedPercentage", typeof(double), typeof(PercentageProgressView), 0.0, BindingMode.OneWay, null,
                ((s, o, n) => (s as PercentageProgressView).RedrawProgress()));
        
        public PercentageProgressView()
        {
            InitializeComponent();
        }

        private void RedrawProgress()
        {
            // The width fraction is the percentage divided by 100, so 45 gives 0.45 and 100 fills
            // the whole width; values are not clamped.
            AbsoluteLayout.SetLayoutBounds(progressBoxView, new Rectangle(0, 0, ProcessedPercentage / 100.0, 1));
        }

        public double ProcessedPercentage
        {
            get { return (double)GetValue(ProcessedPercentageProperty); }
            set { SetValue(ProcessedPercentageProperty, value); }
        }
    }
}
