/*
 * Base for objects that raise PropertyChanged; each notice is posted to the main thread through
 * the Xamarin.Forms Device class.
 */
using System.ComponentModel;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.Logic.DataModels.MvvmHelpers
{
    public class NotifyPropertyChanged : INotifyPropertyChanged
    {
        #region INotifyPropertyChanged implementation

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            // Handlers run later on the main thread, not before OnPropertyChanged returns.
            Device.BeginInvokeOnMainThread(() =>
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
            });
        }

        #endregion
    }
}
