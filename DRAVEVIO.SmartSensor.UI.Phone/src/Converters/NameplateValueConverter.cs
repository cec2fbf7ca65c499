/*
 * Serves two kinds of binding depending on targetType. A bool target asks whether the string is
 * empty, and the "Inverse" parameter flips the answer. A string target formats the value according
 * to the NameplateModel found in the BindingContext of the parameter. Without such a model, the
 * "Missing" parameter produces a localized "is missing" text. Any other target type gets the value
 * back as is.
 */
using System;
using DRAVEVIO.SmartSensor.Logic;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.Logic.Contracts.Utils;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.UI.Phone.Converters
{
    internal class NameplateValueConverter : IValueConverter
    {
        /// <summary>
        /// The localization service is resolved once per type and shared by all instances.
        /// </summary>
        private static ILocalization _localization = DependencyService.Get<ILocalization>();

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var stringValue = value as string;

            if (targetType == typeof(bool))
            {
                // Null or "" counts as empty. For example, "" gives true, or false with "Inverse".
                var isNull = stringValue == null || stringValue?.Length < 1;

                if (parameter?.ToString() == "Inverse")
                {
                    return !isNull;
                }

                return isNull;
            }
            
            if (targetType == typeof(string))
            {
                // The model is taken from the parameter's binding context, so the parameter has to
                // be a BindableObject for any of the formatting branches to run.
                var nameplateModel = (parameter as BindableObject)?.BindingContext as Logic.Model.NameplateModel;
                if ((nameplateModel != null) && (value is string strvalue))
                {
                    if (nameplateModel.DataType == NameplateDataType.Epochtime)
                    {
                        return DateUtils.EpochDateTimeToString(stringValue);
                    }
                    if (nameplateModel.DataType == NameplateDataType.DateTime)
                    {
                        return DateUtils.DateTimeStringToDateString(stringValue);
                    }
                    if (nameplateModel.DataType == NameplateDataType.Decimal)
                    {
                        return LocalizeUtils.ToLocalDecimalString(strvalue);
                    }
                    else
                    {
                        // Other data types are shown exactly as bound.
                        return value;
                    }
                }
                
                // A string parameter such as "Missing" has no binding context, so it always
                // reaches this point. The localized format string receives the bound value as {0}.
                if(parameter?.ToString() == "Missing")
                {
                    return string.Format(_localization.GetString("Text_IsMissing"), value);
                }

                // An empty string is returned when there is no model and no "Missing" parameter.
                return string.Empty;
            }

            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
