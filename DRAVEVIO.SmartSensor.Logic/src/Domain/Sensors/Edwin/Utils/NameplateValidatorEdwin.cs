/*
 * Validates nameplate values for Edwin sensors. A bearing part number that is short and all digits
 * is padded with leading zeros to six characters. Every value, padded or not, then goes through
 * the base validator.
 */
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Model;
using System;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Utils
{
    public class NameplateValidatorEdwin : NameplateValidatorBase
    {
        private const int MaxNumberOfDigits = 6;
        private const int MinNumberOfDigits = 2;

        public override async Task<bool> ValidateValueAsync(NameplateModel nameplateModel, Action<string> errorCallback)
        {
            // The padding changes the model in place, so the caller keeps the padded value even if
            // base validation fails. For example, "4521" becomes "004521". Other property types
            // and null values go straight to the base check.
            if (nameplateModel.PropertyType == "Bearing_PartNumber" && nameplateModel.ItemValue != null)
            {
                // verify input is digits and number of digits is between 2 and 6
                if (nameplateModel.ItemValue.Length < MaxNumberOfDigits && nameplateModel.ItemValue.Length > MinNumberOfDigits)
                {
                    char[] chars = nameplateModel.ItemValue.ToCharArray();
                    if (chars.All(char.IsDigit))
                    {
                        // if OK then pad left with zeroes
                        nameplateModel.ItemValue = nameplateModel.ItemValue.PadLeft(MaxNumberOfDigits, '0');
                    }
                }
            }

            return await base.ValidateValueAsync(nameplateModel, errorCallback);
        }
    }
}
