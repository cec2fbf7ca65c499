using System;
using System.Collections.Generic;
using System.Globalization;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.UI.Phone.Converters
{
    /// <summary>
    /// This converter used in detailed asset status page, to convert status circle id into related circle icon name.
    /// </summary>
    public class StatusCircleConverter : IValueConverter
    {
        /// <summary>
        /// These are icon resource names without extension, resolved by the binding target.
        /// </summary>
        private static readonly Dictionary<AssetHealthStatus, string> _healthStatusIcons = new Dictionary<AssetHealthStatus, string>
        {
            { AssetHealthStatus.Undefined, "ellipse_gray" },
            { AssetHealthStatus.Critical, "ellipse_red" },
            { AssetHealthStatus.Healthy, "ellipse_green" },
            { AssetHealthStatus.Weak, "ellipse_yellow" },
        };

        /// <summary>
        /// Convert status circle id to circle icon name.
        /// </summary>
        /// <param name="value">The id of status circle to be converted.</param>
        /// <param name="targetType">The target type, this should be String, supported as a sanity check.</param>
        /// <param name="parameter">This parameter is not supported by this converter.</param>
        /// <param name="culture">The culture, we don't have to worry about culture in this converter because the value provided will always be ID.</param>
        /// <returns>The icon name.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // ContainsKey guards against enum values added later that have no icon yet.
            if (value is AssetHealthStatus statusIndex &&  _healthStatusIcons.ContainsKey(statusIndex))
            {
                 return _healthStatusIcons[statusIndex];
            }
            // The fallback is not one of the mapped ellipse icons, so an unknown status needs an
            // "undefined" resource to display.
            return "undefined"; 
        }

        /// <summary>
        /// Not supported by this converter.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns>Not used.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
