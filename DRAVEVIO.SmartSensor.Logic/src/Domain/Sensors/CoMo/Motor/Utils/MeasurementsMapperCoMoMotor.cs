/*
 * Turns a motor sensor's measurement response into one MeasurementData record for an asset,
 * stamped with the latest trend time. Each trend becomes a MeasurementTrendData with a fixed set
 * of typed value fields plus start/stop buckets. The trends are walked in pairs. The asset's last
 * stored measurement timestamp is placed in front as the predecessor of the first trend, so each
 * trend's start/stop window runs from the previous timestamp to its own. A window shorter than an
 * hour is cut into 150-second buckets. A longer one is split into 24 equal buckets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Utils;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Motor.Utils
{
    /// <summary>
    /// Maps a CoMoMotorMeasurementsResponse for one asset. It keeps no per-call state, so one
    /// instance can map many responses.
    /// </summary>
    internal class MeasurementsMapperCoMoMotor : IMeasurementsMapper<CoMoMotorMeasurementsResponse>
    {
        /// <summary>
        /// Bucket width for windows under an hour. Because 3600 / 150 = 24, a window of exactly one
        /// hour gets 24 buckets of 150 s under either rule.
        /// </summary>
        private const int _defaultTimeIndexSamplingInSeconds = 150;

        /// <summary>
        /// Bucket count for windows of an hour or more. A 7200 s window gives 24 buckets of 300 s.
        /// </summary>
        private const int _maximumDataPointCount = 24;

        private readonly IDeviceParameters _deviceParameters;

        public MeasurementsMapperCoMoMotor(IDeviceParameters deviceParameters)
        {
            _deviceParameters = deviceParameters;
        }

        /// <summary>
        /// Returns null when the asset is null, or the response or its trend list is null. An empty
        /// trend list also returns null, because there are no trends to take a time from.
        /// </summary>
        public MeasurementData Map(AssetExtendedResponse asset, CoMoMotorMeasurementsResponse measurement)
        {
            if (!CheckInputsValidity(asset, measurement) || !measurement.Trends.Any())
            {
                return null;
            }

            // The newest trend time becomes both the measurement time and part of its UniqueID, so
            // the record is keyed by asset and that time.
            var measureAtSecondsFromBase = measurement.Trends.Max(t => t.DateTime);
            return new MeasurementData
            {
                AssetID = asset.AssetID,
                AssetUniqueID = asset.UniqueID,
                MeasurementTakenOn = DateUtils.ToEpochDateTimeFrom(measureAtSecondsFromBase),
                UniqueID = DbUtils.GenerateUid(asset.UniqueID, measureAtSecondsFromBase),
                FirmwareVersion = measurement.FirmwareVersion,
                ApplicationVersion = _deviceParameters.GetAppVersionName(),
                TrendData = BuildTrendList(asset, measurement.Trends, asset.UniqueID)
            };
        }

        private bool CheckInputsValidity(AssetExtendedResponse asset, CoMoMotorMeasurementsResponse response)
        {
            return asset != null && response?.Trends != null;
        }

        /// <summary>
        /// Produces one entry per input trend, in input order. The copy and the insert below leave
        /// the caller's sequence untouched.
        /// </summary>
        private IList<MeasurementTrendData> BuildTrendList(AssetExtendedResponse asset, IEnumerable<CoMoMotorTrendData> trends, string assetUniqueId)
        {
            IList<MeasurementTrendData> result = new List<MeasurementTrendData>();

            if (trends.Any())
            {
                var trendDataSamplingInSeconds = AssetUtils.GetTrendDataSamplingInSeconds(asset);

                IList<CoMoMotorTrendData> orderedTrends = new List<CoMoMotorTrendData>(trends);

                //inserts the last measured trend from asset
                orderedTrends.Insert(0, new CoMoMotorTrendData { DateTime = (uint)AssetUtils.GetLastMeasurementTimestamp(asset) });

                // Starting at 1 keeps the inserted entry from being emitted. For trends at T1 and
                // T2 with a last stored time L, the pairs are (L, T1) and (T1, T2).
                for (int i = 1; i < orderedTrends.Count; i++)
                {
                    var lastTrend = orderedTrends[i];
                    var previousTrend = orderedTrends[i - 1];

                    result.Add(new MeasurementTrendData
                    {
                        UniqueID = DbUtils.GenerateUid(assetUniqueId, lastTrend.DateTime),
                        MeasurementCreatedOn = DateUtils.ToEpochDateTimeFrom(lastTrend.DateTime),
                        TrendValues = MapTrend(lastTrend),
                        StartStopData = BuildStartStopData(lastTrend, previousTrend, trendDataSamplingInSeconds)
                    });
                }
            }

            return result;
        }

        /// <summary>
        /// Emits thirteen fields for every trend, plus up to two optional ones. OverallVibration is
        /// the largest of the three velocity axes (X 1.2, Y 3.4, Z 0.5 gives 3.4). BearingCondition
        /// is the largest of the three currents, and CoolingCondition is always zero.
        /// </summary>
        private IList<MeasurementDataField> MapTrend(CoMoMotorTrendData trend)
        {
            IList<MeasurementDataField> result = new List<MeasurementDataField>
            {
                new MeasurementDataField { MeasurementTypeCode = TrendKeys.BrokenBarType, Value = StringUtils.FormatDecimalsNoScientific(trend.BrokenRotorIndex) },
                new MeasurementDataField { MeasurementTypeCode = TrendKeys.AccXType, Value = StringUtils.FormatDecimalsNoScientific(trend.AccRmsVelocityX) },
                new MeasurementDataField { MeasurementTypeCode = TrendKeys.AccYType, Value = StringUtils.FormatDecimalsNoScientific(trend.AccRmsVelocityY) },
                new MeasurementDataField { MeasurementTypeCode = TrendKeys.AccZType, Value = StringUtils.FormatDecimalsNoScientific(trend.AccRmsVelocityZ) },
                new MeasurementDataField { MeasurementTypeCode = TrendKeys.SkinTemperatureType, Value = StringUtils.FormatDecimalsNoScientific(trend.SkinTemperature) },
                new MeasurementDataField { MeasurementTypeCode = TrendKeys.EccentricityType, Value = StringUtils.FormatDecimalsNoScientific(trend.EccentricityIndex) },
                new MeasurementDataField { MeasurementTypeCode = TrendKeys.OverallVibrationType, Value = StringUtils.FormatDecimalsNoScientific(Math.Max(trend.AccRmsVelocityX, Math.Max(trend.AccRmsVelocityY, trend.AccRmsVelocityZ))) },
                new MeasurementDataField { MeasurementTypeCode = TrendKeys.CurrentXType, Value = StringUtils.FormatDecimalsNoScientific(trend.CurrentX) },
                new MeasurementDataField { MeasurementTypeCode = TrendKeys.CurrentYType, Value = StringUtils.FormatDecimalsNoScientific(trend.CurrentY) },
                new MeasurementDataField { MeasurementTypeCode = TrendKeys.CurrentZType, Value = StringUtils.FormatDecimalsNoScientific(trend.CurrentZ) },
                new MeasurementDataField { MeasurementTypeCode = TrendKeys.ChecksumType, Value = StringUtils.FormatDecimalsNoScientific(trend.CrcField) },
                new MeasurementDataField { MeasurementTypeCode = TrendKeys.BearingType, Value = StringUtils.FormatDecimalsNoScientific(Math.Max(trend.CurrentX, Math.Max(trend.CurrentY, trend.CurrentZ))) },
                new MeasurementDataField { MeasurementTypeCode = TrendKeys.CoolingType, Value = StringUtils.FormatDecimalsNoScientific(0d) },
            };

            // Line frequency and running speed use -1 to mean no reading, so such a field is left
            // out rather than written as -1.
            if (IsValidValue(trend.LineFrequency))
            {
                result.Add(new MeasurementDataField { MeasurementTypeCode = TrendKeys.LineFrequencyType, Value = StringUtils.FormatDecimalsNoScientific(trend.LineFrequency) });
            }

            if (IsValidValue(trend.RunningSpeed))
            {
                result.Add(new MeasurementDataField { MeasurementTypeCode = TrendKeys.SpeedType, Value = StringUtils.FormatDecimalsNoScientific(trend.RunningSpeed) });
            }

            return result;
        }

        /// <summary>
        /// Exact float comparison against the -1 marker; any other value, including 0, counts as a
        /// reading.
        /// </summary>
        private bool IsValidValue(float value)
        {
            return value != -1;
        }

        /// <summary>
        /// Returns an empty list when the trend has no time index data. Otherwise it reads
        /// TimeIndexData[0] up to numberOfDataPoints - 1, so the data must hold at least that many
        /// values, which is at most 24.
        /// </summary>
        private IList<AssetStartStopData> BuildStartStopData(CoMoMotorTrendData currentTrend, CoMoMotorTrendData previousTrend, int trendDataSamplingInSeconds)
        {
            IList<AssetStartStopData> result = new List<AssetStartStopData>();
            if (currentTrend.TimeIndexData != null)
            {
                // A predecessor time of 0, for example from a zero last-measurement timestamp, is
                // replaced by one trend sampling interval before the current trend.
                var previousStartStopDateInSeconds = previousTrend.DateTime == 0
                                                        ? currentTrend.DateTime - trendDataSamplingInSeconds
                                                        : previousTrend.DateTime;
                var totalTimeSpanInSeconds = currentTrend.DateTime - previousStartStopDateInSeconds;

                var numberOfDataPoints = _maximumDataPointCount;
                // Integer division drops the remainder: a 7250 s window gives 302 s buckets, and
                // the last bucket ends at 7248 s.
                var samplingPeriod = (int)totalTimeSpanInSeconds / _maximumDataPointCount;

                // Under an hour, bucket width is fixed and the count follows the span: 900 s gives
                // 6 buckets and 1000 s gives 6, leaving 100 s uncovered. A span of zero or less
                // gives no buckets.
                if (totalTimeSpanInSeconds < 3600)
                {
                    samplingPeriod = _defaultTimeIndexSamplingInSeconds;
                    numberOfDataPoints = (int)Math.Truncate(totalTimeSpanInSeconds / (double)_defaultTimeIndexSamplingInSeconds);
                }

                // Bucket i runs from start + i·period to start + (i+1)·period, so adjacent buckets
                // share their boundary time.
                for (var i = 0; i < numberOfDataPoints; i++)
                {
                    result.Add(new AssetStartStopData
                    {
                        Value = currentTrend.TimeIndexData[i],
                        DateFrom = DateUtils.ToEpochDateTimeFrom(previousStartStopDateInSeconds + i * samplingPeriod),
                        DateTo = DateUtils.ToEpochDateTimeFrom(previousStartStopDateInSeconds + (i + 1) * samplingPeriod)
                    });
                }
            }

            return result;
        }

        /// <summary>
        /// Codes written into MeasurementTypeCode for each mapped field.
        /// </summary>
        private static class TrendKeys
        {
            internal const string BrokenBarType = "BrokenBar";
            internal const string AccXType = "Acc_x";
            internal const string AccYType = "Acc_y";
            internal const string AccZType = "Acc_z";
            internal const string SkinTemperatureType = "SkinTemp";
            internal const string EccentricityType = "Eccentricity";
            internal const string OverallVibrationType = "OverallVibration";
            internal const string LineFrequencyType = "LineFrequency";
            internal const string SpeedType = "Speed";
            internal const string CurrentXType = "Curr_x";
            internal const string CurrentYType = "Curr_y";
            internal const string CurrentZType = "Curr_z";
            internal const string ChecksumType = "Checksum";
            internal const string BearingType = "BearingCondition";
            internal const string CoolingType = "CoolingCondition";
            internal const string KPIHarmonicsX1Type = "KPIHarmonicsX1";
            internal const string KPIHarmonicsX2Type = "KPIHarmonicsX2";
            internal const string KPIHarmonicsX3Type = "KPIHarmonicsX3";
            internal const string KPIHarmonicsX4Type = "KPIHarmonicsX4";
            internal const string KPIHarmonicsX5Type = "KPIHarmonicsX5";
            internal const string KPIHarmonicsY1Type = "KPIHarmonicsY1";
            internal const string KPIHarmonicsY2Type = "KPIHarmonicsY2";
            internal const string KPIHarmonicsY3Type = "KPIHarmonicsY3";
            internal const string KPIHarmonicsY4Type = "KPIHarmonicsY4";
            internal const string KPIHarmonicsY5Type = "KPIHarmonicsY5";
            internal const string KPIHarmonicsZ1Type = "KPIHarmonicsZ1";
            internal const string KPIHarmonicsZ2Type = "KPIHarmonicsZ2";
            internal const string KPIHarmonicsZ3Type = "KPIHarmonicsZ3";
            internal const string KPIHarmonicsZ4Type = "KPIHarmonicsZ4";
            internal const string KPIHarmonicsZ5Type = "KPIHarmonicsZ5";
            internal const string AmplitudeFsType = "AmplitudeFs";
        }
    }
}
