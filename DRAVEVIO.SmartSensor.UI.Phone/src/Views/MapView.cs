using Mapsui;
using Xamarin.Forms;


namespace DRAVEVIO.SmartSensor.UI.Phone.Views
{
    /// <summary>
    /// This class is to be used from XAML files to populate the map.
    /// </summary>
	public class MapView : View
    {
        /// <summary>
        /// Holds an instance of map
        /// </summary>
        public Map NativeMap { get; }

        /// <summary>
        /// Constructor
        /// </summary>
        public MapView()
        {
            // Each view makes its own empty Map; the getter-only property means it can never be
            // swapped out.
            this.NativeMap = new Map();
        }
    }
}
