/*
 * Maps an EventLogType to its event icon key from ResourceConstants. Any other input, or a type
 * missing from the map, yields an empty string.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using Xamarin.Forms;

using static DRAVEVIO.SmartSensor.UI.Phone.Constants.ResourceConstants;

namespace DRAVEVIO.SmartSensor.UI.Phone.Converters
{
    public class EventLogIconConverter : IValueConverter
    {
        /// <summary>
        /// The map has three entries: alarms, alerts and maintenance.
        /// </summary>
        private static readonly Dictionary<EventLogType, string> _eventLogIcons = new Dictionary<EventLogType, string>
        {
            {EventLogType.Alarms, EventLogTypeAlarms},
            {EventLogType.Alerts, EventLogTypeAlerts},
            {EventLogType.Maintenance, EventLogTypeMaintenance}
        };

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if(value is EventLogType eventLogType)
            { 
                // A value outside the map falls through to the empty string rather than throwing.
                if(_eventLogIcons.ContainsKey(eventLogType))
                {
                    return _eventLogIcons[eventLogType];
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// The converter is one-way; binding back throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
