/*
 * Validates and parses bearing designation strings such as "6205" or "NU2310" into type,
 * dimension, optional diameter and size parts. ParseBearingValue strips spaces, splits the string
 * at the first digit and checks each part with the matching Is...Valid method against the value
 * tables, returning null on the first failure. GetBearingValue joins the parts back together, and
 * FindBearingValue matches user input against a list of allowed designations.
 */
using System;
using DRAVEVIO.SmartSensor.Logic.Contracts.Utils;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.SmartSensor.Logic.Model;

namespace DRAVEVIO.SmartSensor.Logic.Utils
{
    public static class BearingDesignationUtils
    {
        public static readonly ICollection<string> BearingTypeValues = new [] { "6", "7", "N", "NU"};

        public static readonly ICollection<string> BearingDimensionValues = new[] { "2", "3" };

        public static readonly ICollection<string> BearingDiameterValues = new[] { "7", "8", "9", "0", "1", "2", "3", "4" };

        public static bool IsBearingTypeValid(string bearingType)
        {
            // Type is checked upper-cased, so "nu" is accepted as "NU".
            return bearingType != null && BearingTypeValues.Contains(bearingType.ToUpper());
        }

        public static bool IsBearingDimensionValid(string dimension)
        {
            return dimension != null && BearingDimensionValues.Contains(dimension);
        }

        public static bool IsBearingDiameterValid(string diameter)
        {
            // Null is accepted because the diameter part is optional in a designation.
            return diameter == null || BearingDiameterValues.Contains(diameter);
        }

        public static bool IsBearingSizeValid(string size)
        {
            // Only the first two characters must parse as an integer; "05" and "10A" both pass,
            // "5" fails.
            return size != null && size.Length >= 2 && ParseUtils.TryParseInt(size.Substring(0, 2), out _);
        }

        public static bool IsBearingDesignationValid(BearingDesignationModel bearingDesignation)
        {
            return bearingDesignation != null &&
                   IsBearingTypeValid(bearingDesignation.BearingType) &&
                   IsBearingDimensionValid(bearingDesignation.Dimension) &&
                   IsBearingDiameterValid(bearingDesignation.Diameter) &&
                   IsBearingSizeValid(bearingDesignation.Size);
        }

        public static bool IsBearingValueValid(string bearingValue)
        {
            return ParseBearingValue(bearingValue) != null;
        }

        public static BearingDesignationModel ParseBearingValue(string bearingDesignationValue)
        {
            if (string.IsNullOrWhiteSpace(bearingDesignationValue))
                return null;

            string strValue = bearingDesignationValue.Replace(" ", string.Empty);
            // The first digit marks where the letter type prefix, if any, ends.
            int index = strValue.IndexOfAny("0123456789".ToCharArray());
            if (index < 0)
                return null;

            // A leading digit means a one-character numeric type such as "6"; otherwise all
            // letters before the first digit form the type, e.g. "NU".
            string bearingType = index == 0 ? strValue[0].ToString() : strValue.Substring(0, index).ToUpper();
            if (!IsBearingTypeValid(bearingType))
                return null;

            // With a numeric type the dimension follows at index 1; with a letter prefix it sits
            // at the first digit.
            int bearingDimensionIndex = index == 0 ? 1 : index;
            if (strValue.Length <= bearingDimensionIndex)
                return null;

            string bearingDimension = strValue[bearingDimensionIndex].ToString();
            if (!IsBearingDimensionValid(bearingDimension))
                return null;

            // A diameter digit is assumed only when a digit sits three places after the dimension:
            // "6205" has length 4, so there is none and the size is "05"; "NU2310" has '0' at
            // index 5, giving diameter "3" and size "10".
            bool hasBearingDiameter = strValue.Length > bearingDimensionIndex + 3 && strValue[bearingDimensionIndex + 3] >= '0' && strValue[bearingDimensionIndex + 3] <= '9';
            string bearingDiameter = null;
            int bearingSizeIndex;
            string bearingSize;
            if (hasBearingDiameter)
            {
                int bearingDiameterIndex = bearingDimensionIndex + 1;
                bearingDiameter = strValue[bearingDiameterIndex].ToString();
                if (!IsBearingDiameterValid(bearingDiameter))
                    return null;

                bearingSizeIndex = bearingDiameterIndex + 1;
            }
            else
            {
                bearingSizeIndex = bearingDimensionIndex + 1;
            }

            if (strValue.Length <= bearingSizeIndex)
                return null;

            bearingSize = strValue.Substring(bearingSizeIndex);
            if (!IsBearingSizeValid(bearingSize))
                return null;

            return new BearingDesignationModel { BearingType = bearingType, Dimension = bearingDimension, Diameter = bearingDiameter, Size = bearingSize };
        }

        public static string GetBearingValue(BearingDesignationModel bearingDesignation)
        {
            if (bearingDesignation == null)
                return null;

            // A null Diameter adds nothing to the concatenation, so a parsed "6205" joins back to
            // "6205".
            return bearingDesignation.BearingType + bearingDesignation.Dimension + bearingDesignation.Diameter + bearingDesignation.Size;
        }

        /// <summary>
        /// Tries an exact match ignoring spaces and case, then a prefix match; it returns an
        /// allowed value only when exactly one starts with the input, so "620" against "6205" and
        /// "6206" gives null.
        /// </summary>
        public static string FindBearingValue(IEnumerable<string> allowedValues, string bearingValue)
        {
            if (allowedValues == null || !allowedValues.Any() || bearingValue == null)
                return null;

            string result = allowedValues.FirstOrDefault(p => p.Replace(" ", string.Empty).ToUpperInvariant() == bearingValue.Replace(" ", string.Empty)?.ToUpperInvariant());
            if (result != null)
                return result;

            IEnumerable<string> matches = allowedValues.Where(p => p.Replace(" ", string.Empty).ToUpperInvariant().StartsWith(bearingValue.Replace(" ", string.Empty)?.ToUpperInvariant()));
            if (matches.Count() == 1)
                return matches.First();

            return null;
        }
    }
}
