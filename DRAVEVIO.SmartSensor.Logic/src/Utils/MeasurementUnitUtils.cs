/*
 * Converts measurement values and looks up unit symbols using two lists that CreateAsync loads
 * once: the unit groups from the measurement unit repository and the unit choices of the first
 * stored user profile. The constructor is private, so CreateAsync is the only way to build an
 * instance, and both lists are loaded before any method reads them. The conversion methods parse
 * the string, find the group by ID and pass the number to ConversionUtils. Input that cannot be
 * resolved comes back unchanged.
 */
using System.Collections.Generic;
using DRAVEVIO.SmartSensor.Logic.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using System.Linq;
using System.Threading.Tasks;
using System.Globalization;

namespace DRAVEVIO.SmartSensor.Logic.Utils
{
	public class MeasurementUnitUtils
	{
		public const int AmpereUnitGroupId = 9;

		/// <summary>
		/// Null when no profile is stored; readers use ?. on it, so a missing profile means no
		/// user-chosen standard or symbol.
		/// </summary>
		private IEnumerable<UserMeasurementUnitResponse> _userUnits;
		private IEnumerable<MeasurementUnitGroupResponse> _unitGroups;

		/// <summary>
		/// A value is converted only when its symbol belongs to an Imperial unit of the group, and
		/// it goes from Imperial to Metric; a Metric or unknown symbol returns the input as is, and
		/// an empty value gives null.
		/// </summary>
		public string GetMetricValue(string value, int? unitGroupID, string unitSymbol)
		{
			if (string.IsNullOrEmpty(value))
			{
				return null;
			}

			if (string.IsNullOrEmpty(unitSymbol))
			{
				return value;
			}

			var standard = GetUnitStandard(unitGroupID, unitSymbol);
			if (standard == MeasurementUnitStandard.Imperial)
			{
				return GetConvertedValue(value, unitGroupID, MeasurementUnitStandard.Metric, MeasurementUnitStandard.Imperial);
			}

			return value;
		}

		//Convert value by unitgroup
		//|source: sourceStandard (default: Metric)|
		//|target: given value or user-chosen value; without a target the value is returned unchanged|
		public string GetConvertedValue(string value, int? unitGroupID, MeasurementUnitStandard? targetStandard = null, MeasurementUnitStandard sourceStandard = MeasurementUnitStandard.Metric)
		{
			double valueToConvert;
			if (unitGroupID != null && value != null && ParseUtils.TryParseDouble(value, out valueToConvert))
			{
				var group = _unitGroups.FirstOrDefault(p => p.MeasurementUnitGroupID == unitGroupID);
				if (targetStandard == null)
				{
					// With no explicit target, the user's standard for this group is used; if the
					// user has none, the original string is returned.
					targetStandard = _userUnits?.FirstOrDefault(p => p.MeasurementUnitGroupID == unitGroupID)?.MeasurementUnitStandard;
				}

				if (targetStandard != null && group != null)
				{
					var convertedValue = ConversionUtils.ConvertValue(valueToConvert, targetStandard.Value, sourceStandard, group);
					// Invariant culture keeps a dot as the decimal separator whatever the device
					// locale.
					return convertedValue.ToString(CultureInfo.InvariantCulture);
				}
			}

			return value;
		}

		//Gets MeasurementUnitResponse.Symbol  by MeasurementUnitGroupResponse.MeasurementUnitGrouID
		//Order of pulling the symbol: UserMeasurementUnits, then MeasurementUnitGroup.MeasurementUnit (Metric)
		public string GetUnitSymbol(int? unitGroupId)
		{
			// A null ID gives an empty string, but a known ID with no symbol in either list gives
			// null.
			if (unitGroupId != null)
			{
				string unitSymbol = _userUnits?.FirstOrDefault(p => p.MeasurementUnitGroupID == unitGroupId)?.MeasurementUnitSymbol;
				unitSymbol = unitSymbol ?? _unitGroups?.FirstOrDefault(p => p.MeasurementUnitGroupID == unitGroupId)?.MeasurementUnits?.FirstOrDefault(u => u.MeasurementUnitStandard == MeasurementUnitStandard.Metric)?.MeasurementUnitSymbol;
				return unitSymbol;
			}

			return string.Empty;
		}

		public MeasurementUnitStandard? GetUnitStandard(int? unitGroupId, string unitSymbol)
		{
			if (unitGroupId != null && !string.IsNullOrEmpty(unitSymbol))
			{
				var group = _unitGroups.FirstOrDefault(p => p.MeasurementUnitGroupID == unitGroupId);
				return group?.MeasurementUnits?.FirstOrDefault(m => m.MeasurementUnitSymbol == unitSymbol)?.MeasurementUnitStandard;
			}

			return null;
		}

		public IEnumerable<MeasurementUnitGroupResponse> GetUnitGroups()
		{
			return _unitGroups;
		}

		private MeasurementUnitUtils()
		{
		}

		public static async Task<MeasurementUnitUtils> CreateAsync()
		{
			var utils = new MeasurementUnitUtils();
			await utils.InitializeAsync();
			return utils;
		}

		private async Task InitializeAsync()
		{
			var profiles = await new UserProfileRepository().GetAllAsync();
			_userUnits = profiles?.FirstOrDefault()?.UserMeasurementUnits;
			_unitGroups = await new MeasurementUnitRepository().GetAllAsync();
		}
	}
}
