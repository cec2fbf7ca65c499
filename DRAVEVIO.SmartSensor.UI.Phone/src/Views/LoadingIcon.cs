using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.UI.Phone.Views
{
    /// <summary>
    /// The spinner shown while something loads; it spins whenever it is visible.
    /// </summary>
    public class LoadingIcon : ActivityIndicator
    {
        public LoadingIcon()
        {
            IsRunning = true;
        }
    }
}
