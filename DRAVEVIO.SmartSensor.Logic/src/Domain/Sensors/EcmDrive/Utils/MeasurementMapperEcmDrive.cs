/*
 * Converts an ECM drive measurement response into one MeasurementData for an asset. Map takes the
 * asset's identifiers and firmware version, and the app version from the device parameters. It
 * uses the last record's timestamp as both the measurement time and the ID seed. BuildTrendList
 * turns each non-null record into a trend row, and MapTrend expands a record into twelve fields
 * keyed by the TrendKeys constants, each value formatted as a plain decimal string.
 */
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;
using DRAVEVIO.SmartSensor.Logic.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.EcmDrive.Utils
{
    class MeasurementMapperEcmDrive : IMeasurementsMapper<EcmDriveMeasurementsResponse>
    {
        /// <summary>
        /// Supplies the application version name written into every mapped measurement.
        /// </summary>
        private readonly IDeviceParameters _deviceParameters;

        public MeasurementMapperEcmDrive(IDeviceParameters deviceParameters)
        {
            _deviceParameters = deviceParameters;
        }

        public MeasurementData Map(AssetExtendedResponse asset, EcmDriveMeasurementsResponse response)
        {
            // Records must be non-empty, since Last throws on an empty sequence, and the last
            // record must not be null, because its timestamp dates the whole measurement. For
            // records stamped t1, t2, t3 the measurement is dated t3, and its UniqueID comes from
            // the asset unique ID and t3, the same inputs used for the trend row of t3.
            var timestamp = response.Records.Last().Timestamp;

            return new MeasurementData
            {
                AssetID = asset.AssetID,
                AssetUniqueID = asset.UniqueID,
                MeasurementTakenOn = DateUtils.ToEpochDateTimeFrom(timestamp),
                UniqueID = DbUtils.GenerateUid(asset.UniqueID, timestamp),

                FirmwareVersion = asset.FirmwareVersion,
                ApplicationVersion = _deviceParameters.GetAppVersionName(),
                TrendData = BuildTrendList(response.Records, asset.UniqueID),

            };
        }

        /// <summary>
        /// Builds one trend row per record in input order; each row's UniqueID pairs the asset
        /// unique ID with that record's timestamp, so records sharing a timestamp get IDs from
        /// identical inputs.
        /// </summary>
        private IList<MeasurementTrendData> BuildTrendList(IEnumerable<EcmDriveRecord> trends, string assetUniqueId)
        {
            IList<MeasurementTrendData> measurements = new List<MeasurementTrendData>();
            foreach (var t in trends)
            {
                // Null records are skipped, so the result can be shorter than the input, and an
                // input holding only nulls gives an empty list.
                if (t == null)
                {
                    continue;
                }
                measurements.Add(new MeasurementTrendData
                {
                    UniqueID = DbUtils.GenerateUid(assetUniqueId, t.Timestamp),
                    MeasurementCreatedOn = DateUtils.ToEpochDateTimeFrom(t.Timestamp),
                    TrendValues = MapTrend(t)
                });
            }
            return measurements;
        }

        /// <summary>
        /// The field set and its order are fixed: one MeasurementDataField per TrendKeys code,
        /// whatever the record's values are.
        /// </summary>
        private IList<MeasurementDataField> MapTrend(EcmDriveRecord trend) =>
            new List<MeasurementDataField>
            {
                new MeasurementDataField
                {
                    // Each code is paired with one record property; values go through
                    // FormatDecimalsNoScientific so they are stored as text, and DriveStatus is
                    // cast to int so its numeric code is what gets written.
                    MeasurementTypeCode = TrendKeys.DriveModuleTemperature,
                    Value = StringUtils.FormatDecimalsNoScientific(trend.DriveTemperature)
                },
                new MeasurementDataField
                {
                    MeasurementTypeCode = TrendKeys.DriveControlBoardTemperature,
                    Value = StringUtils.FormatDecimalsNoScientific(trend.AmbTemperature)
                },
                new MeasurementDataField
                {
                    MeasurementTypeCode = TrendKeys.DCBusRippleVoltage,
                    Value = StringUtils.FormatDecimalsNoScientific(trend.DcBusRippleVoltage)
                },
                new MeasurementDataField
                {
                    MeasurementTypeCode = TrendKeys.DIStatusWord,
                    Value = StringUtils.FormatDecimalsNoScientific(trend.DigitalInputStatus)
                },
                new MeasurementDataField
                {
                    MeasurementTypeCode = TrendKeys.DCBusVoltage,
                    Value = StringUtils.FormatDecimalsNoScientific(trend.DcBusVoltage)
                },
                new MeasurementDataField
                {
                    MeasurementTypeCode = TrendKeys.EstimatedSpeed,
                    Value = StringUtils.FormatDecimalsNoScientific(trend.MotorOutputSpeed)
                },
                new MeasurementDataField
                {
                    MeasurementTypeCode = TrendKeys.OutputVoltage,
                    Value = StringUtils.FormatDecimalsNoScientific(trend.MotorOutputVoltage)
                },
                new MeasurementDataField
                {
                    MeasurementTypeCode = TrendKeys.OutputFrequency,
                    Value = StringUtils.FormatDecimalsNoScientific(trend.MotorOutputCurrent)
                },
                new MeasurementDataField
                {
                    MeasurementTypeCode = TrendKeys.MotorTorque,
                    Value = StringUtils.FormatDecimalsNoScientific(trend.MotorOutputTorque)
                },
                new MeasurementDataField
                {
                    MeasurementTypeCode = TrendKeys.MotorPower,
                    Value = StringUtils.FormatDecimalsNoScientific(trend.MotorOutputPower)
                },
                new MeasurementDataField
                {
                    MeasurementTypeCode = TrendKeys.ECMDriveStatus,
                    Value = StringUtils.FormatDecimalsNoScientific((int)trend.DriveStatus)
                },
                new MeasurementDataField
                {
                    MeasurementTypeCode = TrendKeys.DriveStatusErrorCode,
                    Value = StringUtils.FormatDecimalsNoScientific(trend.DriveStatusErrorCode)
                }
            };

        /// <summary>
        /// Measurement type codes written as MeasurementTypeCode; each constant's text equals its
        /// own name, so changing one changes the code stored with every mapped trend value.
        /// </summary>
        internal class TrendKeys
        {
            internal const string DriveModuleTemperature = "DriveModuleTemperature";
            internal const string DriveControlBoardTemperature = "DriveControlBoardTemperature";
            internal const string DCBusRippleVoltage = "DCBusRippleVoltage";
            internal const string DIStatusWord = "DIStatusWord";
            internal const string DCBusVoltage = "DCBusVoltage";
            internal const string EstimatedSpeed = "EstimatedSpeed";
            internal const string OutputVoltage = "OutputVoltage";
            internal const string OutputFrequency = "OutputFrequency";
            internal const string MotorTorque = "MotorTorque";
            internal const string MotorPower = "MotorPower";
            internal const string ECMDriveStatus = "ECMDriveStatus";
            internal const string DriveStatusErrorCode = "DriveStatusErrorCode";
        }
    }
}
