/*
 * Validates nameplate entries, checking each value against its regular expression after metric
 * conversion and the whole set for mandatory fields. ValidateAllAsync stops at the first regex
 * failure and reports its message. An empty mandatory field only records a localized message, and
 * the loop keeps going and reports it once at the end. ValidateValueAsync creates
 * MeasurementUnitUtils on first use and then reuses it.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Text.RegularExpressions;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Utils;
using DRAVEVIO.SmartSensor.Logic.Configurations;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common.Utils
{
    public abstract class NameplateValidatorBase : INameplateValidator
    {
        private MeasurementUnitUtils _measurementUnitUtils;

        public virtual async Task<bool> ValidateAllAsync(IEnumerable<NameplateModel> nameplates, string fwVersion, Action<string> errorCallback)
        {
            // Shared by the regex callback and the mandatory check. If an earlier field was
            // missing and a later field then fails its regex with no error text, the earlier
            // missing-field message is the one reported.
            string errorMessage = null;
            foreach (var nameplate in nameplates)
            {
                if (!await ValidateValueAsync(nameplate, e => errorMessage = e))
                {
                    if (errorMessage != null)
                        errorCallback?.Invoke(errorMessage);
                    return false;
                }
                if (nameplate.IsMandatory && !HasItemValue(nameplate))
                {
                    errorMessage = Localization.GetString("Dialog_Complete_All_Fields");
                }

            }
            if (errorMessage != null)
            { 
                errorCallback?.Invoke(errorMessage);
                return false;
            }
            return true;
        }

        /// <summary>
        /// The regex is only applied when both the expression and the value are non-empty, so an
        /// empty value always passes here.
        /// </summary>
        public virtual async Task<bool> ValidateValueAsync(NameplateModel nameplateModel, Action<string> errorCallback)
        {
            await InitializeAsync();

            var regEx = nameplateModel.ValidationExpression;
            var itemValue = nameplateModel.ItemValue;

            if (!string.IsNullOrEmpty(regEx) && !string.IsNullOrEmpty(itemValue))
            {
                var regexValidator = new Regex(regEx);
                var metricValue = _measurementUnitUtils.GetMetricValue(nameplateModel.ItemValue,
                                                                       nameplateModel.UnitGroup?.MeasurementUnitGroupID,
                                                                       nameplateModel.SelectedType);
                // IsMatch succeeds on a match anywhere in the string unless the expression itself
                // is anchored with ^ and $.
                if (!regexValidator.IsMatch(metricValue))
                {
                    var error = GetNameplateRegexError(nameplateModel);
                    if (error != null)
                        errorCallback?.Invoke(error);
                    return false;
                }
            }
            return true;
        }

        public virtual Task CalculateRelevantValuesAsync(NameplateModel nameplateModel,
                                                         IEnumerable<NameplateModel> nameplates,
                                                         string fwVersion,
                                                         RelevantNameplateValueHandler valueHandler)
        {
            // The base does nothing and returns a completed task. Subclasses can override it.
            return Task.FromResult(true);
        }

        private async Task InitializeAsync()
        {
            if (_measurementUnitUtils == null)
            {
                _measurementUnitUtils = await MeasurementUnitUtils.CreateAsync();
            }
        }

        private string GetNameplateRegexError(NameplateModel nameplate)
        {
            // Prefers localized text keyed by "NameplateError_" plus the property type, and falls
            // back to ValidationDescription when that gives null. TypeTitle fills the {0}
            // placeholder.
            var errorMessage = Localization.GetString("NameplateError_" + nameplate.PropertyType) ?? nameplate.ValidationDescription;
            return errorMessage != null ? string.Format(errorMessage, nameplate.TypeTitle) : null;
        }

        private bool HasItemValue(NameplateModel nameplateModel)
        {
            double value;
            if (ParseUtils.TryParseDouble(nameplateModel.ItemValue, out value))
            {
                // A numeric value counts as filled only when positive, so "0" or "-3" fails a
                // mandatory field, while non-numeric text such as "abc" passes.
                return value > 0;
            }
            return !string.IsNullOrEmpty(nameplateModel.ItemValue);
        }

        /// <summary>
        /// Resolved from DependencyManager on every access rather than cached.
        /// </summary>
        protected static ILocalization Localization => DependencyManager.Resolve<ILocalization>();
    }
}
