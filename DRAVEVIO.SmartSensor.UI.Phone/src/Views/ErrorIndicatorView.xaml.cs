/*
 * Shows a tappable error marker whose tap opens a popup with the current error message, placed
 * below the view, right-aligned and offset 4 units left. One popup per view is created and reused.
 */
using DRAVEVIO.SmartSensor.UI.Phone.Popups;
using DRAVEVIO.SmartSensor.UI.Phone.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DRAVEVIO.SmartSensor.UI.Phone.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ErrorIndicatorView : ContentView
    {
        private EntryErrorPopup _errorPopup;
		public static readonly BindableProperty ErrorMessageProperty = BindableProperty.Create("ErrorMessage", typeof(string), typeof(ErrorIndicatorView), string.Empty, BindingMode.TwoWay);

        private readonly Thickness _errorPopupCustomMargin = new Thickness(4, 0, 0, 0);

        public ErrorIndicatorView()
		{
            InitializeComponent();
            _errorPopup = new EntryErrorPopup();
        }

		async void OnTapped(object sender, System.EventArgs args)
		{
            // Copied at tap time, so later ErrorMessage changes reach the popup only on the next
            // tap.
            _errorPopup.ErrorText = ErrorMessage;
            await PopupManager.Current.ShowPopupAsync(_errorPopup, this, PopupRelativePosition.BelowAndRightAligned, _errorPopupCustomMargin, true);
		}

		public string ErrorMessage
		{
			get { return (string)GetValue(ErrorMessageProperty); }
			set { SetValue(ErrorMessageProperty, value); }
		}
	}
}
