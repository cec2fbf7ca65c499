using System;
using System.Globalization;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.UI.Phone.Views
{
    /// <summary>
    /// A nameplate value as the entry shows and edits it, unchanged both ways.
    /// </summary>
    public class EntryValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }

    /// <summary>
    /// The icon of a nameplate item's edit button: the bearings open the bearing designation, the
    /// other values are edited in place.
    /// </summary>
    public class EditIconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (value as string == "Nameplate_DSBearing") || (value as string == "Nameplate_NDSBearing") ? "bearing_designation.png" : "edit.png";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
