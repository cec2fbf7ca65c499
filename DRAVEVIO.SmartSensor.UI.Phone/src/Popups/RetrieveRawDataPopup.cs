/*
 * Shows a raw-data retrieval popup whose progress bar and status label callers update through
 * main-thread dispatch. Tapping cancel reports Abort to the optional callback, then closes the
 * popup.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DRAVEVIO.SmartSensor.UI.Phone.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RetrieveRawDataPopup : PopupBase, IRawDataPopup
    {
        private readonly DialogClosedEventHandler _closedCallback;

        public RetrieveRawDataPopup(DialogClosedEventHandler closedCallback)
        {
            InitializeComponent();
            _closedCallback = closedCallback;
            IsRequired = true;
        }

        private void OnCancelTapped(object sender, System.EventArgs e)
        {
            // The callback is optional (Create defaults it to null), so it is null-checked, and it
            // runs before Close.
            _closedCallback?.Invoke(DialogResult.Abort);
            Close();
        }

        public void SetPercentage(int percentage)
        {
            // Updates are queued onto the UI thread, so callers may report progress from
            // background work.
            Device.BeginInvokeOnMainThread(() => { progressBar.ProcessedPercentage = percentage; });
        }

        public void SetRawDataStatus(string status)
        {
            Device.BeginInvokeOnMainThread(() => { statusLabel.Text = status; });
        }

        public void CloseRawDataPopup()
        {
            // Closes without invoking the callback, unlike cancel.
            Close();
        }

        public static RetrieveRawDataPopup Create(DialogClosedEventHandler closedCallback = null)
        {
            return new RetrieveRawDataPopup(closedCallback);
        }
    }
}
