using System;
using System.Collections.Generic;
using System.Globalization;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.UI.Phone.Converters
{
    /// <summary>
    /// Converts battery level value to corresponding battery level string icons.
    /// </summary>
    public class BatteryLevelConverter : IValueConverter
    {
        /// <summary>
        /// Unknown maps to an empty name so no icon is shown, unlike unknown input which falls back to
        /// the empty battery icon.
        /// </summary>
        private static readonly Dictionary<BatteryLevel, string> _batteryLevelIcons = new Dictionary<BatteryLevel, string>
        {
            { BatteryLevel.Unknown, "" },
            { BatteryLevel.Empty,   "battery_empty" },
            { BatteryLevel.Low,     "battery_low"},
            { BatteryLevel.Medium,  "battery_medium"},
            { BatteryLevel.Full,    "battery_full"},
            
        };

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is BatteryLevel batteryLevel && _batteryLevelIcons.ContainsKey(batteryLevel))
            {
                return _batteryLevelIcons[batteryLevel];
            }
            // A null or non-BatteryLevel value still shows the empty battery.
            return "battery_empty";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
