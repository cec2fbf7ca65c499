/*
 * Turns a smart sensor reading, made of one cumulative record and a sequence of trends, into a
 * MeasurementData tied to an asset. Map checks its inputs, copies the asset identifiers, derives a
 * unique ID from the asset's unique ID and the cumulative timestamp, flattens the cumulative
 * counters into typed string fields and builds one trend entry per trend. Each trend entry also
 * gets start/stop time slots, computed from the gap between that trend and the one before it; the
 * asset's last measurement time stands in before the first trend. MapOnDemand builds a lighter
 * record for a single trend, with no cumulative data and no time slots. All numeric values pass
 * through the same decimal formatter and are keyed by the string codes in the two nested key
 * classes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;
using DRAVEVIO.SmartSensor.Logic.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Utils
{
    /// <summary>
    /// Implements the measurement mapper contract for the smart sensor response type. The only
    /// state it holds is the device parameters used to stamp the application version.
    /// </summary>
    internal class MeasurementsMapperSmartSensor : IMeasurementsMapper<SmartSensorMeasurementsResponse>
    {
        #region Private fields

        /// <summary>
        /// Width in seconds of each start/stop slot when the gap between trends is under an hour.
        /// BuildStartStopData also divides by the literal 150.0, which equals this value, so the
        /// slot width and the slot count stay consistent.
        /// </summary>
        private const int DefaultTimeIndexSamplingInSeconds = 150;
        /// <summary>
        /// Number of start/stop slots produced when the gap between trends is an hour or more; in
        /// that case the gap is split evenly into this many slots.
        /// </summary>
        private const int MaximumDataPointCount = 24;
        /// <summary>
        /// Source of the application version name stamped on each record by both Map and
        /// MapOnDemand.
        /// </summary>
        private readonly IDeviceParameters _deviceParameters;

        #endregion

        #region Constructor

        public MeasurementsMapperSmartSensor(IDeviceParameters deviceParameters)
        {
            _deviceParameters = deviceParameters;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Returns null instead of throwing when the asset, the cumulative record or the trend list
        /// is missing, so callers must handle a null result.
        /// </summary>
        public MeasurementData Map(AssetExtendedResponse asset, SmartSensorMeasurementsResponse measurement)
        {
            if (!CheckInputsValidity(asset, measurement))
            {
                return null;
            }

            // Both the record's time and its unique ID come from the cumulative timestamp, which
            // is converted to UTC epoch seconds and cast to long before it seeds the ID. Two
            // readings of one asset with the same cumulative timestamp therefore get the same ID.
            // The asset is passed to BuildTrendList so the first trend can be paired with the
            // asset's last measurement time.
            var measurementData = new MeasurementData
            {
                AssetID = asset.AssetID,
                AssetUniqueID = asset.UniqueID,
                MeasurementTakenOn = measurement.Cumulative.Timestamp,
                UniqueID = DbUtils.GenerateUid(asset.UniqueID, (long)DateUtils.GetUtcEpochSecondsFrom(measurement.Cumulative.Timestamp)),
                FirmwareVersion = measurement.FirmwareVersion,
                ApplicationVersion = _deviceParameters.GetAppVersionName(),
                CumulativeData = MapCumulative(measurement.Cumulative),
                TrendData = BuildTrendList(asset, measurement.Trends, asset.UniqueID)
            };

            return measurementData;
        }

        /// <summary>
        /// Maps a trend read on demand into a measurement that holds only that trend.
        /// </summary>
        public MeasurementData MapOnDemand(AssetExtendedResponse asset, SmartSensorTrend trend)
        {
            // Unlike Map, this method does no null check, so a null asset or trend throws. The
            // record carries no firmware version, no cumulative fields and no start/stop slots.
            // Its single trend entry gets the same unique ID and time as the record itself,
            // because both are built from the same asset unique ID and trend timestamp.
            return new MeasurementData
            {
                AssetID = asset.AssetID,
                AssetUniqueID = asset.UniqueID,
                MeasurementTakenOn = DateUtils.ToEpochDateTimeFrom(trend.TimestampSeconds),
                UniqueID = DbUtils.GenerateUid(asset.UniqueID, trend.TimestampSeconds),
                ApplicationVersion = _deviceParameters.GetAppVersionName(),
                TrendData = new List<MeasurementTrendData>
                {
                    new MeasurementTrendData
                    {
                        UniqueID = DbUtils.GenerateUid(asset.UniqueID, trend.TimestampSeconds),
                        MeasurementCreatedOn = DateUtils.ToEpochDateTimeFrom(trend.TimestampSeconds),
                        TrendValues = MapTrend(trend)
                    }
                }
            };
        }

        #endregion

        /// <summary>
        /// Produces one trend entry per input trend, in input order, and an empty sequence gives an
        /// empty list. A null sequence is kept out by CheckInputsValidity in Map, which is the only
        /// caller here.
        /// </summary>
        private IList<MeasurementTrendData> BuildTrendList(AssetExtendedResponse asset, IEnumerable<SmartSensorTrend> trends , string assetUniqueId)
        {
            IList<MeasurementTrendData> trendList = new List<MeasurementTrendData>();
            if (trends.Any())
            {
                // The sampling period is read once for the whole batch and matters only when a
                // previous timestamp is zero.
                var newTrendSamplingTime = AssetUtils.GetTrendDataSamplingInSeconds(asset);
                var smartTrends = new List<SmartSensorTrend>(trends);
                // Copies the trends and puts a placeholder at index 0 that holds only the asset's
                // last measurement timestamp, so the first real trend has a predecessor to measure
                // its gap from. The loop starts at 1, so the placeholder never becomes an entry
                // itself. Example: a last measurement at 400 and trends at 1000 and 1600 give gaps
                // of 600 and 600.
                smartTrends.Insert(0,new SmartSensorTrend { TimestampSeconds = (long)AssetUtils.GetLastMeasurementTimestamp(asset) });
                for (int i = 1; i < smartTrends.Count;i++)
                {
                    var currentTrend = smartTrends[i];
                    var previousTrend = smartTrends[i - 1];
                    trendList.Add(new MeasurementTrendData
                    {
                        UniqueID = DbUtils.GenerateUid(assetUniqueId, currentTrend.TimestampSeconds),
                        MeasurementCreatedOn = DateUtils.ToEpochDateTimeFrom(currentTrend.TimestampSeconds),
                        TrendValues = MapTrend(currentTrend),
                        StartStopData = BuildStartStopData(currentTrend, previousTrend, newTrendSamplingTime)
                    });
                }
            }

            return trendList;
        }

        /// <summary>
        /// Emits the six cumulative counters in a fixed order, with the previous motor status
        /// listed before the current one. Every value goes through the no-scientific formatter, so
        /// each stored value is a string.
        /// </summary>
        private IList<MeasurementDataField> MapCumulative(SmartSensorCumulative cumulative)
        {
            return new List<MeasurementDataField>
            {
                new MeasurementDataField
                {
                    MeasurementTypeCode = CumulativeKeys.OperatingTimeType,
                    Value = StringUtils.FormatDecimalsNoScientific(cumulative.OperatingTime)
                },
                new MeasurementDataField
                {
                    MeasurementTypeCode = CumulativeKeys.NumberOfStartsType,
                    Value = StringUtils.FormatDecimalsNoScientific(cumulative.NumberOfStarts)
                },
                new MeasurementDataField
                {
                    MeasurementTypeCode = CumulativeKeys.TotalEnergyConsumptionType,
                    Value = StringUtils.FormatDecimalsNoScientific(cumulative.TotalPowerConsumed)
                },
                new MeasurementDataField
                {
                    MeasurementTypeCode = CumulativeKeys.StartTimeType,
                    Value = StringUtils.FormatDecimalsNoScientific(cumulative.StartTimeSeconds)
                },
                new MeasurementDataField
                {
                    MeasurementTypeCode = CumulativeKeys.PreviousMotorStatusType,
                    Value = StringUtils.FormatDecimalsNoScientific(cumulative.PreviousMotorStatus)
                },
                new MeasurementDataField
                {
                    MeasurementTypeCode = CumulativeKeys.MotorStatusType,
                    Value = StringUtils.FormatDecimalsNoScientific(cumulative.MotorStatus)
                }
            };
        }

        /// <summary>
        /// Builds the field list for one trend. Twenty fields are always present; LineFrequency and
        /// Speed are added only when their values are not the -1 marker; sixteen more are added
        /// when the trend reports extended KPIs. A list therefore holds between 20 and 38 fields.
        /// </summary>
        private IList<MeasurementDataField> MapTrend(SmartSensorTrend trend)
        {
            // Two fields are derived rather than copied. OverallVibration is the largest of the
            // three acceleration axes, and BearingCondition is the largest of CurrentX, CurrentY
            // and CurrentZ; for example, values of 0.2, 0.7 and 0.5 give 0.7. CoolingCondition is
            // always a formatted zero. The speed direction and closeness flags go through
            // GetNumberAnalogueFromBool instead of the decimal formatter.
            IList<MeasurementDataField> fields = new List<MeasurementDataField>
            {
                new MeasurementDataField
                {
                    MeasurementTypeCode = TrendKeys.BrokenBarType,
                    Value = StringUtils.FormatDecimalsNoScientific(trend.BrokenRotor)
                },
                new MeasurementDataField
                {
                    MeasurementTypeCode = TrendKeys.OverloadType,
                    Value = StringUtils.FormatDecimalsNoScientific(trend.Overload)
                },
                new MeasurementDataField
                {
                    MeasurementTypeCode = TrendKeys.HealthType,
                    Value = StringUtils.FormatDecimalsNoScientific(trend.Health)
                },
                new MeasurementDataField
                {
                    MeasurementTypeCode = TrendKeys.SlipType,
                    Value = StringUtils.FormatDecimalsNoScientific(trend.OperatingSlip)
                },
                new MeasurementDataField
                {
                    MeasurementTypeCode = TrendKeys.AccXType,
                    Value = StringUtils.FormatDecimalsNoScientific(trend.AccelerationX)
                },
                new MeasurementDataField
                {
                    MeasurementTypeCode = TrendKeys.AccYType,
                    Value = StringUtils.FormatDecimalsNoScientific(trend.AccelerationY)
                },
                new MeasurementDataField
                {
                    MeasurementTypeCode = TrendKeys.AccZType,
                    Value = StringUtils.FormatDecimalsNoScientific(trend.AccelerationZ)
                },
                new MeasurementDataField
                {
                    MeasurementTypeCode = TrendKeys.SkinTemperatureType,
                    Value = StringUtils.FormatDecimalsNoScientific(trend.SkinTemperature)
                },
                new MeasurementDataField
                {
                    MeasurementTypeCode = TrendKeys.PowerType,
                    Value = StringUtils.FormatDecimalsNoScientific(trend.InputPower)
                },
                new MeasurementDataField
                {
                    MeasurementTypeCode = TrendKeys.EccentricityType,
                    Value = StringUtils.FormatDecimalsNoScientific(trend.Eccentricity)
                },
                new MeasurementDataField
                {
                    MeasurementTypeCode = TrendKeys.OverallVibrationType,
                    Value = StringUtils.FormatDecimalsNoScientific(Math.Max(trend.AccelerationX, Math.Max(trend.AccelerationY, trend.AccelerationZ)))
                },
                new MeasurementDataField
                {
                    MeasurementTypeCode = TrendKeys.CurrentXType,
                    Value = StringUtils.FormatDecimalsNoScientific(trend.CurrentX)
                },
                new MeasurementDataField
                {
                    MeasurementTypeCode = TrendKeys.CurrentYType,
                    Value = StringUtils.FormatDecimalsNoScientific(trend.CurrentY)
                },
                new MeasurementDataField
                {
                    MeasurementTypeCode = TrendKeys.CurrentZType,
                    Value = StringUtils.FormatDecimalsNoScientific(trend.CurrentZ)
                },
                new MeasurementDataField
                {
                    MeasurementTypeCode = TrendKeys.ChecksumType,
                    Value = StringUtils.FormatDecimalsNoScientific(trend.Crc)
                },
                new MeasurementDataField
                {
                    MeasurementTypeCode = TrendKeys.BearingType,
                    Value = StringUtils.FormatDecimalsNoScientific(Math.Max(trend.CurrentX, Math.Max(trend.CurrentY, trend.CurrentZ)))
                },
                new MeasurementDataField
                {
                    MeasurementTypeCode = TrendKeys.CoolingType,
                    Value = StringUtils.FormatDecimalsNoScientific(0d)
                },
                new MeasurementDataField
                {
                    MeasurementTypeCode = TrendKeys.SpeedDirection,
                    Value = trend.SpeedDirection.GetNumberAnalogueFromBool()
                },
                new MeasurementDataField
                {
                    MeasurementTypeCode = TrendKeys.SpeedCloseness,
                    Value = trend.SpeedCloseness.GetNumberAnalogueFromBool()
                },
                new MeasurementDataField
                {
                    MeasurementTypeCode = TrendKeys.SpeedQuality,
                    Value = StringUtils.FormatDecimalsNoScientific(trend.SpeedQuality)
                },
            };
            // An exact -1 marks a missing reading, and in that case the field is left out of the
            // list rather than stored.
            if (IsValidValue(trend.LineFrequency))
            {
                fields.Add(new MeasurementDataField
                {
                    MeasurementTypeCode = TrendKeys.LineFrequencyType,
                    Value = StringUtils.FormatDecimalsNoScientific(trend.LineFrequency)
                });
            }

            if (IsValidValue(trend.RunningSpeed))
            {
                fields.Add(new MeasurementDataField
                {
                    MeasurementTypeCode = TrendKeys.SpeedType,
                    Value = StringUtils.FormatDecimalsNoScientific(trend.RunningSpeed)
                });
            }

            // The extended block adds five harmonics for each of the X, Y and Z axes, then
            // AmplitudeFs. All sixteen are always added together.
            if (trend.HasExtendedKPI)
            {
                fields.Add(new MeasurementDataField
                {
                    MeasurementTypeCode = TrendKeys.KPIHarmonicsX1Type,
                    Value = StringUtils.FormatDecimalsNoScientific(trend.KPIHarmonicsX1)
                });
                fields.Add(new MeasurementDataField
                {
                    MeasurementTypeCode = TrendKeys.KPIHarmonicsX2Type,
                    Value = StringUtils.FormatDecimalsNoScientific(trend.KPIHarmonicsX2)
                });
                fields.Add(new MeasurementDataField
                {
                    MeasurementTypeCode = TrendKeys.KPIHarmonicsX3Type,
                    Value = StringUtils.FormatDecimalsNoScientific(trend.KPIHarmonicsX3)
                });
                fields.Add(new MeasurementDataField
                {
                    MeasurementTypeCode = TrendKeys.KPIHarmonicsX4Type,
                    Value = StringUtils.FormatDecimalsNoScientific(trend.KPIHarmonicsX4)
                });
                fields.Add(new MeasurementDataField
                {
                    MeasurementTypeCode = TrendKeys.KPIHarmonicsX5Type,
                    Value = StringUtils.FormatDecimalsNoScientific(trend.KPIHarmonicsX5)
                });
                fields.Add(new MeasurementDataField
                {
                    MeasurementTypeCode = TrendKeys.KPIHarmonicsY1Type,
                    Value = StringUtils.FormatDecimalsNoScientific(trend.KPIHarmonicsY1)
                });
                fields.Add(new MeasurementDataField
                {
                    MeasurementTypeCode = TrendKeys.KPIHarmonicsY2Type,
                    Value = StringUtils.FormatDecimalsNoScientific(trend.KPIHarmonicsY2)
                });
                fields.Add(new MeasurementDataField
                {
                    MeasurementTypeCode = TrendKeys.KPIHarmonicsY3Type,
                    Value = StringUtils.FormatDecimalsNoScientific(trend.KPIHarmonicsY3)
                });
                fields.Add(new MeasurementDataField
                {
                    MeasurementTypeCode = TrendKeys.KPIHarmonicsY4Type,
                    Value = StringUtils.FormatDecimalsNoScientific(trend.KPIHarmonicsY4)
                });
                fields.Add(new MeasurementDataField
                {
                    MeasurementTypeCode = TrendKeys.KPIHarmonicsY5Type,
                    Value = StringUtils.FormatDecimalsNoScientific(trend.KPIHarmonicsY5)
                });

                fields.Add(new MeasurementDataField
                {
                    MeasurementTypeCode = TrendKeys.KPIHarmonicsZ1Type,
                    Value = StringUtils.FormatDecimalsNoScientific(trend.KPIHarmonicsZ1)
                });
                fields.Add(new MeasurementDataField
                {
                    MeasurementTypeCode = TrendKeys.KPIHarmonicsZ2Type,
                    Value = StringUtils.FormatDecimalsNoScientific(trend.KPIHarmonicsZ2)
                });
                fields.Add(new MeasurementDataField
                {
                    MeasurementTypeCode = TrendKeys.KPIHarmonicsZ3Type,
                    Value = StringUtils.FormatDecimalsNoScientific(trend.KPIHarmonicsZ3)
                });
                fields.Add(new MeasurementDataField
                {
                    MeasurementTypeCode = TrendKeys.KPIHarmonicsZ4Type,
                    Value = StringUtils.FormatDecimalsNoScientific(trend.KPIHarmonicsZ4)
                });
                fields.Add(new MeasurementDataField
                {
                    MeasurementTypeCode = TrendKeys.KPIHarmonicsZ5Type,
                    Value = StringUtils.FormatDecimalsNoScientific(trend.KPIHarmonicsZ5)
                });
                fields.Add(new MeasurementDataField
                {
                    MeasurementTypeCode = TrendKeys.AmplitudeFsType,
                    Value = StringUtils.FormatDecimalsNoScientific(trend.AmplitudeFs)
                });
            }
            return fields;
        }

        /// <summary>
        /// The asset, the cumulative record and the trend list must all be non-null. The
        /// null-conditional operator on the response makes a null response fail the check instead
        /// of throwing.
        /// </summary>
        private bool CheckInputsValidity(AssetExtendedResponse asset, SmartSensorMeasurementsResponse response)
        {
            return asset != null && response?.Cumulative != null && response?.Trends != null;
        }

        /// <summary>
        /// Splits the time between the previous and the current trend into consecutive slots and
        /// pairs slot i with TimeIndexData[i]. A trend with no TimeIndexData gets an empty list.
        /// TimeIndexData must hold at least as many values as there are slots, or the indexing
        /// throws.
        /// </summary>
        private IList<AssetStartStopData> BuildStartStopData(SmartSensorTrend currentTrend, SmartSensorTrend previousTrend, int trendDataSamplingInSeconds)
        {
            IList<AssetStartStopData> startStopData = new List<AssetStartStopData>();
            if (currentTrend.TimeIndexData != null)
            {
                // A previous timestamp of zero is replaced by one sampling period before the
                // current trend; this happens for the placeholder from BuildTrendList when the
                // asset's last measurement timestamp is zero. Example: a current timestamp of
                // 10000 with a sampling period of 900 starts the slots at 9100.
                var previousTimeSeconds = previousTrend.TimestampSeconds == 0
                    ? currentTrend.TimestampSeconds - trendDataSamplingInSeconds
                    : previousTrend.TimestampSeconds;

                var timeIndexSampling = currentTrend.TimestampSeconds - previousTimeSeconds;
                int itemCount = MaximumDataPointCount;

                // The int cast applies before the division, so the gap is narrowed to int and then
                // divided by 24. From an hour upward, the gap is cut into 24 equal slots, and any
                // remainder is dropped. Example: a gap of 7200 gives 24 slots of 300 seconds,
                // while a gap of 7210 also gives 300-second slots, so the last slot ends 10
                // seconds before the current timestamp.
                int interval = (int)timeIndexSampling / MaximumDataPointCount;
                // Under an hour, slots are fixed at 150 seconds, and their count is the gap
                // divided by 150, rounded toward zero. A gap of 3000 gives 20 slots. A gap of 1000
                // gives 6 slots that end 900 seconds after the start. A zero or negative gap gives
                // no slots.
                if (timeIndexSampling < 3600)
                {
                    interval = DefaultTimeIndexSamplingInSeconds;
                    itemCount = (int)Math.Truncate(timeIndexSampling / 150.0);
                }

                // Slot i runs from previousTimeSeconds plus i intervals to previousTimeSeconds
                // plus i+1 intervals, so consecutive slots meet end to end with no gap or overlap.
                for (int i = 0; i < itemCount; i++)
                {
                    // Values are taken from TimeIndexData by position, so the first value belongs
                    // to the slot that starts at previousTimeSeconds.
                    startStopData.Add(new AssetStartStopData
                    {
                        Value = currentTrend.TimeIndexData[i],
                        DateFrom = DateUtils.ToEpochDateTimeFrom(previousTimeSeconds + i * interval),
                        DateTo = DateUtils.ToEpochDateTimeFrom(previousTimeSeconds + (i + 1) * interval)
                    });
                }
            }
            return startStopData;
        }

        /// <summary>
        /// Uses an exact float comparison, so only a value of exactly -1 counts as missing. Values
        /// such as -1.0001, or NaN, pass as valid.
        /// </summary>
        private bool IsValidValue(float value)
        {
            return value != -1;
        }

        #region Nested classes

        /// <summary>
        /// Measurement type codes for the cumulative fields written by MapCumulative. The class is
        /// public but its constants are internal, so code outside this assembly cannot read them.
        /// </summary>
        public static class CumulativeKeys
        {
            internal const string OperatingTimeType = "Operating";
            internal const string NumberOfStartsType = "NumberOfStarts";
            internal const string TotalEnergyConsumptionType = "TotalEnergyConsumption";
            internal const string StartTimeType = "Start_Time";
            internal const string MotorStatusType = "Motor_Status";
            internal const string PreviousMotorStatusType = "Prev_motor_status";
        }

        /// <summary>
        /// Measurement type codes for the trend fields written by MapTrend. Several codes differ
        /// from the trend property they carry: for example, BrokenRotor is stored under
        /// BrokenBarType, OperatingSlip under SlipType, InputPower under PowerType and Crc under
        /// ChecksumType.
        /// </summary>
        public static class TrendKeys
        {
            internal const string BrokenBarType = "BrokenBar";
            internal const string OverloadType = "Overload";
            internal const string HealthType = "Health";
            internal const string SlipType = "Slip";
            internal const string AccXType = "Acc_x";
            internal const string AccYType = "Acc_y";
            internal const string AccZType = "Acc_z";
            internal const string SkinTemperatureType = "SkinTemp";
            internal const string PowerType = "Power";
            internal const string EccentricityType = "Eccentricity";
            internal const string OverallVibrationType = "OverallVibration";
            internal const string LineFrequencyType = "LineFrequency";
            internal const string SpeedType = "Speed";
            /// <summary>
            /// The two speed flag codes and SpeedQuality lack the Type suffix used by the other
            /// keys, and MapTrend refers to them by these names.
            /// </summary>
            internal const string SpeedDirection = "RefDirection";
            internal const string SpeedCloseness = "RMSSpeedCloseness";
            internal const string SpeedQuality = "RMSSpeedQuality";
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
        #endregion
    }
}
