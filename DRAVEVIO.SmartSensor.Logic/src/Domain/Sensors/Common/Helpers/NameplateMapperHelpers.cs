/*
 * Converts between typed values and nameplate asset properties, which hold each value as a string
 * keyed by its property type. The CreateProperty overloads build a property from a string, a
 * number or a value looked up in a map. The Get*Value methods find the property of a given type in
 * NameplateData and either parse it with ParseUtils or map it back to a typed value.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common.Helpers
{
	public static class NameplateMapperHelpers
	{
		public static AssetPropertyResponse CreateProperty(string propertyType, string propertyValue)
		{
			return new AssetPropertyResponse
			{
				AssetPropertyType = propertyType,
				AssetPropertyValue = propertyValue
			};
		}

		public static AssetPropertyResponse CreateProperty(string propertyType, long? propertyValue)
		{
			return CreateProperty(propertyType, GetStringValue(propertyValue));
		}

		public static AssetPropertyResponse CreateProperty(string propertyType, ulong? propertyValue)
		{
			return CreateProperty(propertyType, GetStringValue(propertyValue));
		}

		public static AssetPropertyResponse CreateProperty(string propertyType, double? propertyValue)
		{
			return CreateProperty(propertyType, GetStringValue(propertyValue));
		}

		/// <summary>
		/// The value is looked up in mapRules, and a value with no entry gives a property whose
		/// value is null.
		/// </summary>
		public static AssetPropertyResponse CreateProperty<T>(string propertyType, T propertyValue, IDictionary<T, string> mapRules)
		{
			return CreateProperty(propertyType, GetStringValue(propertyValue, mapRules));
		}

		public static float GetFloatValue(string propertyType, NameplateData nameplateData)
		{
			var propertyStringValue = GetPropertyValue(propertyType, nameplateData);
			return ParseUtils.ParseFloat(propertyStringValue);
		}

		public static byte GetByteValue(string propertyType, NameplateData nameplateData)
		{
			return ParseUtils.ParseByte(GetPropertyValue(propertyType, nameplateData));
		}

		public static uint GetUIntValue(string propertyType, NameplateData nameplateData)
		{
			// The parsed int is cast to uint, so in the default unchecked context a stored "-1"
			// becomes 4294967295.
			return (uint)ParseUtils.ParseInt(GetPropertyValue(propertyType, nameplateData));
		}

		public static int GetIntValue(string propertyType, NameplateData nameplateData)
		{
			return ParseUtils.ParseInt(GetPropertyValue(propertyType, nameplateData));
		}

		public static string GetStringValue(string propertyType, NameplateData nameplateData)
		{
			// A missing property or a null NameplateData yields an empty string here, never null.
			return GetPropertyValue(propertyType, nameplateData) ?? string.Empty;
		}

		public static T GetEnumValue<T>(string propertyType, NameplateData nameplateData, IDictionary<T, string> mapRules)
		{
			var strValue = GetPropertyValue(propertyType, nameplateData);
			// This is a reverse lookup by string. With no match, FirstOrDefault returns a default
			// pair, so the result is default(T), for example the enum member with value 0.
			return mapRules.FirstOrDefault(p => p.Value == strValue).Key;
		}

		private static string GetPropertyValue(string propertyType, NameplateData nameplateData)
		{
			if (nameplateData == null)
				return null;

			// Only the first property of the requested type counts, and later duplicates are
			// ignored.
			var assetProperty = nameplateData.FirstOrDefault(p => p.AssetPropertyType == propertyType);
			return assetProperty?.AssetPropertyValue;
		}

		private static string GetStringValue(long? value)
		{
			// Null and zero both become an empty string, so a zero cannot be told apart from a
			// missing value on read-back; 1500 becomes "1500".
			return value == null || value == 0 ? string.Empty : value.Value.ToString(CultureInfo.InvariantCulture.NumberFormat);
		}

		private static string GetStringValue(ulong? value)
		{
			return value == null || value == 0 ? string.Empty : value.Value.ToString(CultureInfo.InvariantCulture.NumberFormat);
		}

		private static string GetStringValue(double? value)
		{
			// Invariant formatting keeps a dot separator in any culture, so 2.5 becomes "2.5".
			return value == null || value == 0 ? string.Empty : value.Value.ToString(CultureInfo.InvariantCulture.NumberFormat);
		}

		private static string GetStringValue<T>(T value, IDictionary<T, string> mapRules)
		{
			string strValue;
			mapRules.TryGetValue(value, out strValue);
			return strValue;
		}
	}
}
