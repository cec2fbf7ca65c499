using System;
using System.Globalization;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.Logic.Contracts.Utils;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.UI.Phone.Converters
{
    /// <summary>
    /// The opposite of a bool, both ways.
    /// </summary>
    public class InverseBool : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is bool && (bool)value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Convert(value, targetType, parameter, culture);
        }
    }

    /// <summary>
    /// The text of the key made of the parameter and the value, e.g. "DayOfWeekShort_Monday".
    /// </summary>
    public class ToLocalized : IValueConverter
    {
        private static readonly ILocalization _localization = DependencyService.Get<ILocalization>();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return _localization.GetString($"{parameter}_{value}");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// The keyboard for a nameplate value: numbers for a decimal, text for the others.
    /// </summary>
    public class KeyboardTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is NameplateDataType && (NameplateDataType)value == NameplateDataType.Decimal ? Keyboard.Numeric : Keyboard.Default;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// A time in the phone's own format: a date and time in local time, or a time of day.
    /// </summary>
    public class LocalTimeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is TimeSpan)
            {
                return DateUtils.ToHourAndMinutesForUI((TimeSpan)value);
            }
            return (value as DateTime?)?.ToLocalTime().ToString("g", CultureInfo.CurrentCulture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// The time passed since a date, e.g. "5 h".
    /// </summary>
    public class ElapsedTimeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (value as DateTime?)?.ElapsedTimeToMinimalFormat();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// The number of event logs an entry groups, as text.
    /// </summary>
    public class EventLogNumberConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value?.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
