/*
 * Maps an asset health status to the icon name shown for it, with Critical drawn as alert and Weak
 * as warning. Anything unmapped, or not a health status, gets the undefined icon, and converting
 * back throws.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using DRAVEVIO.SmartSensor.Logic.DataModels;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using Xamarin.Forms;
namespace DRAVEVIO.SmartSensor.UI.Phone.Converters
{
    /// <summary>
    /// Converts Health Status value in to a corresponding string icon for displaying asset health status in Assets List.
    /// </summary>
    public class HealthStatusConverter : IValueConverter
    {
        /// <summary>
        /// These are the same statuses StatusCircleConverter maps, but to icon names rather than
        /// ellipse colours.
        /// </summary>
        private static readonly Dictionary<AssetHealthStatus, string> _healthStatusIcons = new Dictionary<AssetHealthStatus, string>
        {
            { AssetHealthStatus.Undefined,  "undefined"},
            { AssetHealthStatus.Critical,      "alert"},
            { AssetHealthStatus.Healthy,    "healthy"},
            { AssetHealthStatus.Weak,    "warning"}
        };

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is AssetHealthStatus healthStatus && _healthStatusIcons.ContainsKey(healthStatus))
                return _healthStatusIcons[healthStatus];
            // This matches the Undefined entry, so null, other types and unmapped statuses look
            // the same as an Undefined status.
            return "undefined";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
