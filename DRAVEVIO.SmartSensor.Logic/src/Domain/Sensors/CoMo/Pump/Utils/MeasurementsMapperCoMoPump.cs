/*
 * Turns a pump sensor's measurement response into a MeasurementData record for an asset, with one
 * trend entry per reported trend. Map checks the inputs, stamps the record with the newest trend
 * time, and passes the trends to BuildTrendList. BuildTrendList puts a synthetic entry holding the
 * asset's last measurement time in front of the trends, so each real trend has a predecessor.
 * MapTrend turns each trend into keyed values. BuildStartStopData spreads the trend's
 * TimeIndexData over time slots covering the span between the predecessor and the trend.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;
using DRAVEVIO.SmartSensor.Logic.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Pump.Utils
{
    internal class MeasurementsMapperCoMoPump :
        IMeasurementsMapper<CoMoPumpMeasurementsResponse>
    {
        /// <summary>
        /// Slot width in seconds used when the span since the previous trend is under an hour; the
        /// span is then cut into as many whole 150-second slots as fit.
        /// </summary>
        private const int DefaultTimeIndexSamplingInSeconds = 150;
        /// <summary>
        /// Slot count used for spans of an hour or more, where the span is split evenly into 24
        /// slots.
        /// </summary>
        private const int MaximumDataPointCount = 24;

        private readonly IDeviceParameters _deviceParameters;

        public MeasurementsMapperCoMoPump(IDeviceParameters deviceParameters)
        {
            _deviceParameters = deviceParameters;
        }

        /// <summary>
        /// Returns null when the inputs fail CheckInputsValidity, so callers must handle a missing
        /// result.
        /// </summary>
        public MeasurementData Map(AssetExtendedResponse asset,
            CoMoPumpMeasurementsResponse measurement)
        {
            if (!CheckInputsValidity(asset, measurement))
            {
                return null;
            }


            // The record is dated by the newest trend, whatever order the trends arrive in.
            uint lastMeasurementTimestamp = measurement.Trends.Max(t => t.DateTime);

            return new MeasurementData
            {
                AssetID = asset.AssetID,
                AssetUniqueID = asset.UniqueID,
                MeasurementTakenOn = DateUtils.ToEpochDateTimeFrom(lastMeasurementTimestamp),
                UniqueID = DbUtils.GenerateUid(asset.UniqueID, lastMeasurementTimestamp),
                FirmwareVersion = measurement.FirmwareVersion,
                ApplicationVersion = _deviceParameters.GetAppVersionName(),
                TrendData = BuildTrendList(asset, measurement.Trends, asset.UniqueID)
            };
        }

        private bool CheckInputsValidity(AssetExtendedResponse asset, CoMoPumpMeasurementsResponse response)
        {
            // Needs an asset and at least one trend; a null response, a null trend list or an
            // empty list all fail.
            return (asset != null) && (response?.Trends != null) && (response.Trends.Any());
        }

        private IList<MeasurementTrendData> BuildTrendList(AssetExtendedResponse asset,
            IEnumerable<CoMoPumpTrendData> trends, string assetUniqueId)
        {
            IList<MeasurementTrendData> trendList = new List<MeasurementTrendData>();
            if (trends.Any())
            {
                int trendDataSamplingInSeconds = AssetUtils.GetTrendDataSamplingInSeconds(asset);

                // Copied into a new list so the inserted entry does not alter the caller's
                // sequence.
                var trendsList = new List<CoMoPumpTrendData>(trends);

                //insert extra trend
                trendsList.Insert(0, new CoMoPumpTrendData
                {
                    DateTime = (uint) AssetUtils.GetLastMeasurementTimestamp(asset)
                });

                // Starts at 1 so the synthetic entry serves only as a predecessor and produces no
                // output; trends are paired in the given order, not sorted by time.
                for (int i = 1; i < trendsList.Count; i++)
                {
                    CoMoPumpTrendData currentTrend = trendsList[i];
                    CoMoPumpTrendData previousTrend = trendsList[i - 1];

                    trendList.Add(new MeasurementTrendData
                    {
                        UniqueID = DbUtils.GenerateUid(assetUniqueId, currentTrend.DateTime),
                        MeasurementCreatedOn = DateUtils.ToEpochDateTimeFrom(currentTrend.DateTime),
                        TrendValues = MapTrend(currentTrend),
                        StartStopData = BuildStartStopData(currentTrend, previousTrend, trendDataSamplingInSeconds)
                    });
                }
            }

            return trendList;
        }

        /// <summary>
        /// Each trend yields the same fixed set of keyed values, two of them derived:
        /// OverallAcceleration is the largest of the three RMS velocity axes and BearingCondition
        /// the largest of the three bearing axes, so X 1.2, Y 3.4, Z 0.8 gives 3.4.
        /// </summary>
        private IList<MeasurementDataField> MapTrend(CoMoPumpTrendData trend)
        {
            var trendValues = new List<MeasurementDataField>
            {
                BuildMeasurement(TrendKeys.AccRmsVelX, trend.AccRmsVelocityX),
                BuildMeasurement(TrendKeys.AccRmsVelY, trend.AccRmsVelocityY),
                BuildMeasurement(TrendKeys.AccRmsVelZ, trend.AccRmsVelocityZ),
                BuildMeasurement(TrendKeys.BearingX, trend.BearingX),
                BuildMeasurement(TrendKeys.BearingY, trend.BearingY),
                BuildMeasurement(TrendKeys.BearingZ, trend.BearingZ),

                BuildMeasurement(TrendKeys.BladeProblem, trend.BladeProb),
                BuildMeasurement(TrendKeys.Cavitation, trend.Cavitation),
                BuildMeasurement(TrendKeys.Clogging, trend.Clogging),
                BuildMeasurement(TrendKeys.FlowTurbulence, trend.FlowTurbulence),
                BuildMeasurement(TrendKeys.Looseness, trend.Looseness),
                BuildMeasurement(TrendKeys.Misalignment, trend.Misalignment),
                BuildMeasurement(TrendKeys.RunningSpeed, trend.RunningSpeed),
                BuildMeasurement(TrendKeys.Unbalance, trend.Unbalance),

                BuildMeasurement(TrendKeys.OverallAcceleration,
                    Math.Max(trend.AccRmsVelocityX, Math.Max(trend.AccRmsVelocityY, trend.AccRmsVelocityZ))),

                BuildMeasurement(TrendKeys.PumpTemperature, trend.SkinTemperature),
                BuildMeasurement(TrendKeys.BearingCondition,
                    Math.Max(trend.BearingX, Math.Max(trend.BearingY, trend.BearingZ))),
            };

            return trendValues;
        }

        private IList<AssetStartStopData> BuildStartStopData(CoMoPumpTrendData currentTrend,
            CoMoPumpTrendData previousTrend,
            int trendDataSamplingInSeconds)
        {
            IList<AssetStartStopData> startStopDataList = new List<AssetStartStopData>();

            if (currentTrend.TimeIndexData != null)
            {
                // A predecessor time of 0 is replaced by one sampling interval before the current
                // trend, so with a 600-second interval the span becomes 600 seconds.
                long previousMeasurementTimestamp = previousTrend.DateTime == 0
                    ? (long) (currentTrend.DateTime - trendDataSamplingInSeconds)
                    : previousTrend.DateTime;
                long measurementDuration = currentTrend.DateTime - previousMeasurementTimestamp;

                int dataPointCount = MaximumDataPointCount;
                int trendDataSamplingInSecondsFinal = (int) (measurementDuration/MaximumDataPointCount);

                // Example: a 600-second span gives 150-second slots and Math.Truncate(600/150.0) =
                // 4 entries, while a 7200-second span keeps 24 slots of 300 seconds each. Integer
                // division drops any remainder. A zero or negative span yields no entries.
                if (measurementDuration < 3600) //smaller than an hour
                {
                    trendDataSamplingInSecondsFinal = DefaultTimeIndexSamplingInSeconds;
                    dataPointCount = (int) Math.Truncate(measurementDuration/(double) DefaultTimeIndexSamplingInSeconds);
                }

                // TimeIndexData is read from index 0 to dataPointCount - 1, so it must hold at
                // least that many values; slot i covers start + i*width up to start + (i+1)*width.
                for (int i = 0; i < dataPointCount; i++)
                {
                    startStopDataList.Add(new AssetStartStopData
                    {
                        Value = currentTrend.TimeIndexData[i],
                        DateFrom = DateUtils.ToEpochDateTimeFrom(previousMeasurementTimestamp + i*trendDataSamplingInSecondsFinal),
                        DateTo = DateUtils.ToEpochDateTimeFrom(previousMeasurementTimestamp + (i + 1)*trendDataSamplingInSecondsFinal)
                    });
                }
            }

            return startStopDataList;
        }

        /// <summary>
        /// Each value is turned into text by StringUtils.FormatDecimalsNoScientific before it is
        /// stored with its key.
        /// </summary>
        private MeasurementDataField BuildMeasurement(string key, float value)
        {
            return new MeasurementDataField
            {
                MeasurementTypeCode = key,
                Value = StringUtils.FormatDecimalsNoScientific(value)
            };
        }

        private bool IsValidValue(float value)
        {
            return value != -1;
        }

        /// <summary>
        /// Measurement type codes written into each MeasurementDataField; renaming one changes the
        /// code stored in the output.
        /// </summary>
        private static class TrendKeys
        {
            public const string AccRmsVelX = "AccRmsVel_x";
            public const string AccRmsVelY = "AccRmsVel_y";
            public const string AccRmsVelZ = "AccRmsVel_z";
            public const string RunningSpeed = "RunningSpeed";
            public const string BearingX = "Bearing_x";
            public const string BearingY = "Bearing_y";
            public const string BearingZ = "Bearing_z";
            public const string BladeProblem = "BladeProblem";
            public const string FlowTurbulence = "FlowTurbulence";
            public const string Looseness = "Looseness";
            public const string Misalignment = "Misalignment";
            public const string Cavitation = "Cavitation";
            public const string Unbalance = "Unbalance";
            public const string Clogging = "Clogging";
            public const string PumpStatus = "Pump_Status";
            public const string PumpOnTime = "Pump_OnTime";
            public const string OverallAcceleration = "OverallAccelerationVelocity";
            public const string BearingCondition = "Pump_BearingCondition";
            public const string PumpTemperature = "PumpTemperature";
        }
    }
}
