/*
 * Turns a dashboard data field into display text for a binding. The field is read from the
 * BindingContext of the BindableObject passed as the converter parameter, not from the bound
 * value. Epoch and date-time fields go through DateUtils, and decimals are calibrated and
 * formatted. Anything else is shown as text with its metric.
 */
using System;
using System.Globalization;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.Logic.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Model.Dashboard;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.UI.Phone.Converters
{
    public class DataFieldValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // When the parameter is not a BindableObject, its context is not a DashboardDataField,
            // or the field's Value is null, the bound value is returned unchanged.
            var dataField = (parameter as BindableObject)?.BindingContext as DashboardDataField;
            if (dataField != null && dataField.Value != null)
            {
                var valueStr = dataField.Value.ToString() ;

                if (dataField.DataType == NameplateDataType.Epochtime)
                {
                    return DateUtils.EpochDateTimeToString(valueStr);
                }
                if (dataField.DataType == NameplateDataType.DateTime)
                {
                    return DateUtils.DisplayDateTimeStringToDateString(valueStr);
                }
                double _val;
                if (dataField.DataType == NameplateDataType.Decimal && ParseUtils.TryParseDouble(valueStr, out _val))
                {
                    var valueFormat = dataField.Format ?? "F";
                    // Calibration is added before formatting and counts as 0 when null. For
                    // example, Value "12.5" with Calibration 0.3 becomes 12.8, which is formatted
                    // with Format or "F" and then followed by a space and Metric.
                    _val = _val + dataField.Calibration.GetValueOrDefault();
                    var localeString = LocalizeUtils.ToString(_val, valueFormat);
                    if (dataField.Metric != null)
                    {
                        return localeString + " " + dataField.Metric;
                    }
                    return localeString;
                }
                // This covers other data types and decimals that fail to parse. When Metric is
                // null, the result keeps a trailing space.
                return valueStr + " " + (dataField.Metric ?? string.Empty);
            }
            return value;
        }

        /// <summary>
        /// The converter is one-way only.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
