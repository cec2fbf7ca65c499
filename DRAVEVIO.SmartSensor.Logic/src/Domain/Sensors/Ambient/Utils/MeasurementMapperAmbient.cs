/*
 * Turns one ambient sensor reading into a MeasurementData record for an asset. The record holds a
 * single trend entry with temperature and humidity stored as formatted strings.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.Ambient.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;
using DRAVEVIO.SmartSensor.Logic.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Ambient.Utils
{
	internal class MeasurementMapperAmbient : IMeasurementsMapper<AmbientMeasurementsResponse>
	{
		private readonly IDeviceParameters _deviceParameters;

		public MeasurementMapperAmbient(IDeviceParameters deviceParameters)
		{
			_deviceParameters = deviceParameters;
		}

		public MeasurementData Map(AssetExtendedResponse asset, AmbientMeasurementsResponse measurementData)
		{
			// The record ID combines the asset's UniqueID with the reading time in UTC epoch
			// seconds, so two readings of one asset in the same second share an ID. The firmware
			// version is a fixed literal equal to AssetConstants.DefaultAmbientFirmwareVersion,
			// not a value read from the sensor.
			return new MeasurementData
			{
				AssetID = asset.AssetID,
				AssetUniqueID = asset.UniqueID,
				MeasurementTakenOn = measurementData.Timestamp,
				UniqueID = DbUtils.GenerateUid(asset.UniqueID, DateUtils.GetUtcEpochSecondsFrom(measurementData.Timestamp)),
				FirmwareVersion = "1.2.99",
				ApplicationVersion = _deviceParameters.GetAppVersionName(),
				TrendData = BuildTrendList(asset, measurementData)
			};
		}

		private IList<MeasurementTrendData> BuildTrendList(AssetExtendedResponse asset, AmbientMeasurementsResponse measurementData)
		{
			return new List<MeasurementTrendData>
			{
				new MeasurementTrendData
				{
					// Built from the same inputs as the record ID, so the trend entry's UniqueID
					// always equals its parent's.
					UniqueID = DbUtils.GenerateUid(asset.UniqueID, DateUtils.GetUtcEpochSecondsFrom(measurementData.Timestamp)),
					MeasurementCreatedOn = measurementData.Timestamp,
					TrendValues = new List<MeasurementDataField>
					{
						new MeasurementDataField
						{
							// Each reading becomes one trend value under a TrendKeys code, with
							// the number turned into text by StringUtils.
							MeasurementTypeCode = TrendKeys.AmbientTemperature,
							Value = StringUtils.FormatDecimalsNoScientific(measurementData.Temperature)
						},
						new MeasurementDataField
						{
							MeasurementTypeCode = TrendKeys.AmbientHumidity,
							Value = StringUtils.FormatDecimalsNoScientific(measurementData.Humidity)
						}
					}
				}
			};
		}

		/// <summary>
		/// Measurement type codes written into each trend value.
		/// </summary>
		internal class TrendKeys
		{
			internal const string AmbientTemperature = "AmbientTemperature";
			internal const string AmbientHumidity = "AmbientHumidity";
		}
	}
}
