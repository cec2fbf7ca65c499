/*
 * Turns one pump-sensor reading, made of cumulative counters and a list of trend records, into a
 * MeasurementData record for a given asset. Map checks the inputs and stamps the result with the
 * newest trend time. It then hands the cumulative part and the trends to builder methods that turn
 * each value into a keyed string field. Each trend is paired with the record before it, and the
 * asset's last measurement time stands in ahead of the first, so each trend's time-index array can
 * be spread into start/stop slots over the interval since the previous record.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;
using DRAVEVIO.SmartSensor.Logic.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.PumpSensor.Utils
{
    internal class MeasurementsMapperPumpSensor : IMeasurementsMapper<PumpSensorMeasurementsResponse>
    {
        /// <summary>
        /// Slot length, in seconds, used for start/stop data when a trend period is shorter than
        /// one hour.
        /// </summary>
        private const int DefaultTimeIndexSamplingInSeconds = 150;
        /// <summary>
        /// Upper bound on start/stop slots per trend; a period of an hour or more is split into
        /// exactly this many equal slots.
        /// </summary>
        private const int MaximumDataPointCount = 24;

        /// <summary>
        /// Supplies the application version name written into each mapped record.
        /// </summary>
        private readonly IDeviceParameters _deviceParameters;

        public MeasurementsMapperPumpSensor(IDeviceParameters deviceParameters)
        {
            _deviceParameters = deviceParameters;
        }

        /// <summary>
        /// Returns null when the asset, the cumulative data or the trend list is missing, or when
        /// there are no trends; otherwise the record's time and unique ID come from the newest
        /// trend.
        /// </summary>
        public MeasurementData Map(AssetExtendedResponse asset, PumpSensorMeasurementsResponse measurement)
        {
            if (!CheckInputsValidity(asset, measurement))
            {
                return null;
            }

            // Takes the largest trend time rather than the last item, so the order of Trends does
            // not matter here; Max would throw on an empty sequence, which the validity check
            // rules out.
            var trendTimestamp = measurement.Trends.Max(p => p.DateTime);

            return new MeasurementData
            {
                ApplicationVersion = _deviceParameters.GetAppVersionName(),
                AssetID = asset.AssetID,
                AssetUniqueID = asset.UniqueID,
                UniqueID = DbUtils.GenerateUid(asset.UniqueID, trendTimestamp),
                MeasurementTakenOn = DateUtils.ToEpochDateTimeFrom(trendTimestamp),
                FirmwareVersion = measurement.FirmwareVersion,
                CumulativeData = BuildCumulativeData(measurement.Cumulative),
                TrendData = BuildTrendData(asset, measurement.Trends, asset.UniqueID),
            };
        }

        /// <summary>
        /// Each condition guards a later step: asset fields are read in Map, Cumulative is
        /// dereferenced in BuildCumulativeData, and Trends must be non-empty for Max.
        /// </summary>
        private bool CheckInputsValidity(AssetExtendedResponse asset, PumpSensorMeasurementsResponse measurement)
        {
            return asset != null
                && measurement?.Cumulative != null
                && measurement?.Trends != null
                && measurement.Trends.Any();
        }

        private IList<MeasurementDataField> BuildCumulativeData(PumpSensorCumulative cumulative)
        {
            return new List<MeasurementDataField>
            {
                BuildMeasurement(CumulativeKeys.OperatingTimeType, (float)cumulative.TotalOperatingTime),
                BuildMeasurement(CumulativeKeys.NumberOfStartsType, cumulative.NumberOfStarts),
            };
        }

        /// <summary>
        /// Emits one entry per input trend, in input order, each with a unique ID built from the
        /// given unique ID and that trend's time.
        /// </summary>
        private IList<MeasurementTrendData> BuildTrendData(AssetExtendedResponse asset, IEnumerable<PumpSensorTrend> trends, string uniqueID)
        {
            var parsedCollection = new List<MeasurementTrendData>();

            if (trends.Any())
            {
                var trendDataSampling = AssetUtils.GetTrendDataSamplingInSeconds(asset);

                // Copies the trends so the insert below leaves the caller's sequence untouched.
                var trendsFixed = new List<PumpSensorTrend>(trends);
                // Puts a placeholder holding the asset's last measurement time at index 0, so the
                // first real trend also has a predecessor; the loop starts at 1, so the
                // placeholder itself is never emitted.
                trendsFixed.Insert(0, new PumpSensorTrend { DateTime = (uint)AssetUtils.GetLastMeasurementTimestamp(asset) });

                for (int i = 1; i < trendsFixed.Count; i++)
                {
                    var trend = trendsFixed[i];

                    parsedCollection.Add(new MeasurementTrendData
                    {
                        UniqueID = DbUtils.GenerateUid(uniqueID, trend.DateTime),
                        MeasurementCreatedOn = DateUtils.ToEpochDateTimeFrom(trend.DateTime),
                        TrendValues = BuildTrendValues(trend),
                        StartStopData = BuildStartStopData(trend, trendsFixed[i - 1], trendDataSampling),
                    });
                }
            }

            return parsedCollection;
        }

        /// <summary>
        /// Builds twenty keyed fields from one trend. Two are derived: overall acceleration is the
        /// largest of the three axis velocities, so X 1.2, Y 3.4 and Z 2.0 give 3.4, and bearing
        /// condition is likewise the largest of the three bearing values. Some keys differ from the
        /// property names, such as SkinTemperature being written under PumpTemperature.
        /// </summary>
        private IList<MeasurementDataField> BuildTrendValues(PumpSensorTrend trend)
        {
            return new List<MeasurementDataField>
            {
                BuildMeasurement(TrendKeys.AccRmsVelX, trend.AccRmsVelX),
                BuildMeasurement(TrendKeys.AccRmsVelY, trend.AccRmsVelY),
                BuildMeasurement(TrendKeys.AccRmsVelZ, trend.AccRmsVelZ),
                BuildMeasurement(TrendKeys.BearingX, trend.BearingX),
                BuildMeasurement(TrendKeys.BearingY, trend.BearingY),
                BuildMeasurement(TrendKeys.BearingZ, trend.BearingZ),
                BuildMeasurement(TrendKeys.BladeProblem, trend.BladeProb),
                BuildMeasurement(TrendKeys.Cavitation, trend.Cavitation),
                BuildMeasurement(TrendKeys.Clogging, trend.Clogging),
                BuildMeasurement(TrendKeys.FlowTurbulence, trend.FlowTurbulence),
                BuildMeasurement(TrendKeys.Looseness, trend.Looseness),
                BuildMeasurement(TrendKeys.Misalignment, trend.Misalignment),
                BuildMeasurement(TrendKeys.PumpOnTime, trend.PumpOnTime),
                BuildMeasurement(TrendKeys.PumpStatus, trend.PumpStatus),
                BuildMeasurement(TrendKeys.RunningSpeed, trend.PumpRunningSpeed),
                BuildMeasurement(TrendKeys.MotorRunningSpeed, trend.MotorRunningSpeed),
                BuildMeasurement(TrendKeys.Unbalance, trend.Unbalance),
                BuildMeasurement(TrendKeys.OverallAcceleration, Math.Max(trend.AccRmsVelX, Math.Max(trend.AccRmsVelY, trend.AccRmsVelZ))),
                BuildMeasurement(TrendKeys.PumpTemperature, trend.SkinTemperature),
                BuildMeasurement(TrendKeys.BearingCondition, Math.Max(trend.BearingX, Math.Max(trend.BearingY, trend.BearingZ))),
            };
        }

        /// <summary>
        /// Splits the trend's time-index values into consecutive slots covering the interval from
        /// the previous trend's time to this one; without TimeIndexData the list is empty.
        /// TimeIndexData is indexed directly, so it must hold at least as many entries as the slot
        /// count computed below.
        /// </summary>
        private IList<AssetStartStopData> BuildStartStopData(PumpSensorTrend currentTrend, PumpSensorTrend previousTrend, int trendDataSamplingInSeconds)
        {
            var parsedCollection = new List<AssetStartStopData>();

            if (currentTrend.TimeIndexData != null)
            {
                // A previous time of 0 means no known start, so the interval is taken as one
                // sampling period ending at the current trend.
                var trendStartTimeStamp = previousTrend.DateTime == 0 ? currentTrend.DateTime - (long)trendDataSamplingInSeconds : previousTrend.DateTime;

                var timeIndexPeriodLength = currentTrend.DateTime - trendStartTimeStamp;

                // Compute the number of readings/points to show.
                // The minimum time-slot length is 150 seconds.
                // The maximum number of points to show is 24.

                var numberOfItemsToTake = MaximumDataPointCount; // The maximum number of points to show.
                // Example: a 7200-second period gives 24 slots of 300 seconds; the cast to int
                // happens before the division, so any remainder is dropped.
                var timeSlotLenInSec = (int)timeIndexPeriodLength / MaximumDataPointCount;

                if (timeIndexPeriodLength < 3600) // Check if the time-index period is longer than 1 hour otherwise we will have an issue.
                {
                    timeSlotLenInSec = DefaultTimeIndexSamplingInSeconds; // Assign the minimum value of the time-slot
                    // Example: a 1800-second period gives 12 slots of 150 seconds; a period under
                    // 150 seconds, or a negative one, gives no slots.
                    numberOfItemsToTake = (int)Math.Truncate(timeIndexPeriodLength / (double)DefaultTimeIndexSamplingInSeconds);
                }

                // Slot i spans start + i*slot to start + (i+1)*slot, so slots are back to back;
                // when the period is not a multiple of the slot length, as with 1000 seconds
                // giving six 150-second slots, the last slot ends before the current trend's time.
                for (var i = 0; i < numberOfItemsToTake; i++)
                {
                    parsedCollection.Add(new AssetStartStopData
                    {
                        Value = currentTrend.TimeIndexData[i],
                        DateFrom = DateUtils.ToEpochDateTimeFrom(trendStartTimeStamp + (i * timeSlotLenInSec)),
                        DateTo = DateUtils.ToEpochDateTimeFrom(trendStartTimeStamp + ((i + 1) * timeSlotLenInSec)),
                    });
                }
            }

            return parsedCollection;
        }

        /// <summary>
        /// Each field pairs the given measurement type code with a string produced by
        /// StringUtils.FormatDecimalsNoScientific from the value.
        /// </summary>
        private MeasurementDataField BuildMeasurement(string key, float value)
        {
            return new MeasurementDataField
            {
                MeasurementTypeCode = key,
                Value = StringUtils.FormatDecimalsNoScientific(value),
            };
        }

        private static class CumulativeKeys
        {
            internal const string OperatingTimeType = "OperatingTime";
            internal const string NumberOfStartsType = "NrOfStarts";
        }

        /// <summary>
        /// Measurement type codes for the per-trend fields; the string values, not the constant
        /// names, end up in the mapped data.
        /// </summary>
        private static class TrendKeys
        {
            internal const string AccRmsVelX = "AccRmsVel_x";
            internal const string AccRmsVelY = "AccRmsVel_y";
            internal const string AccRmsVelZ = "AccRmsVel_z";
            internal const string RunningSpeed = "RunningSpeed";
            internal const string BearingX = "Bearing_x";
            internal const string BearingY = "Bearing_y";
            internal const string BearingZ = "Bearing_z";
            internal const string BladeProblem = "BladeProblem";
            internal const string FlowTurbulence = "FlowTurbulence";
            internal const string Looseness = "Looseness";
            internal const string Misalignment = "Misalignment";
            internal const string Cavitation = "Cavitation";
            internal const string Unbalance = "Unbalance";
            internal const string Clogging = "Clogging";
            internal const string PumpStatus = "Pump_Status";
            internal const string PumpOnTime = "Pump_OnTime";
            internal const string OverallAcceleration = "OverallAccelerationVelocity";
            internal const string BearingCondition = "Pump_BearingCondition";
            internal const string PumpTemperature = "PumpTemperature";
            internal const string MotorRunningSpeed = "Motor_RunningSpeed";
        }
    }
}
