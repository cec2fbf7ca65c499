/*
 * Converts a measurement read from an Edwin sensor into a MeasurementData record for an asset. Map
 * stamps the record with the first trend's timestamp and builds one trend entry per non-null trend
 * through BuildTrendList. BuildTrendList calls MapTrend, which turns each trend's readings into
 * named fields through BuildMeasurement. Which fields appear depends on the firmware version
 * reported in the response and, for newer firmware, on one bearing flag bit. Field names come from
 * the TrendKeys constants, and values are stored as text.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;
using DRAVEVIO.SmartSensor.Logic.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Utils
{
    internal class MeasurementMapperEdwin : IMeasurementsMapper<EdwinMeasurementResponse>
    {
        private readonly IDeviceParameters _deviceParameters;

        public MeasurementMapperEdwin(IDeviceParameters deviceParameters)
        {
            _deviceParameters = deviceParameters;
        }

        public MeasurementData Map(AssetExtendedResponse asset, EdwinMeasurementResponse response)
        {
            // The first trend sets the record's time and ID, so an empty TrendList makes this
            // index access throw. Both IDs come from GenerateUid with the same asset ID and
            // timestamp, so the record's UniqueID matches the UniqueID of its first trend entry.
            uint observationEpoch = response.TrendList[0].Timestamp;
            return new MeasurementData
            {
                AssetID = asset.AssetID,
                AssetUniqueID = asset.UniqueID,
                MeasurementTakenOn = DateUtils.ToEpochDateTimeFrom(response.TrendList[0].Timestamp),
                UniqueID = DbUtils.GenerateUid(asset.UniqueID, observationEpoch),
                FirmwareVersion = asset.FirmwareVersion,       // version of firmware used to manage conversion factors
                ApplicationVersion = _deviceParameters.GetAppVersionName(), // app version of mobile (application)
                TrendData = BuildTrendList(response.TrendList, asset.UniqueID, response.FirmwareVersion)
            };
        }

        /// <summary>
        /// Null entries are skipped, so the result can be shorter than the input: trends [A, null,
        /// B] yield two entries. Each entry's ID comes from the asset ID and that trend's own
        /// timestamp.
        /// </summary>
        private IList<MeasurementTrendData> BuildTrendList(IEnumerable<EdwinTrend> trends, string AssetUniqueId, string firmwareVersion)
        {
            IList<MeasurementTrendData> trendsList = new List<MeasurementTrendData>();

            foreach (EdwinTrend trend in trends)
            {
                if (trend != null)
                {
                    trendsList.Add(new MeasurementTrendData
                    {
                        UniqueID = DbUtils.GenerateUid(AssetUniqueId, trend.Timestamp),
                        MeasurementCreatedOn = DateUtils.ToEpochDateTimeFrom(trend.Timestamp),
                        TrendValues = MapTrend(trend, firmwareVersion)
                    });
                }
            }

            return trendsList;
        }

        /// <summary>
        /// The seven fields added first appear for every firmware version. Older firmware adds
        /// three more, for 10 in total. Firmware at or above Ver2019_04_03_2 adds velocity RMS, one
        /// peak, an optional crest factor and four race indices, for 13 or 14 in total.
        /// </summary>
        private IList<MeasurementDataField> MapTrend(EdwinTrend trend, string firmwareVersion)
        {
            IList<MeasurementDataField> parameterFields = new List<MeasurementDataField>
            {
                BuildMeasurement(TrendKeys.IndexType, trend.Idx),
                BuildMeasurement(TrendKeys.AccRMSType, trend.AccRMS),
                BuildMeasurement(TrendKeys.KurtosisType, trend.Kurtosis),
                BuildMeasurement(TrendKeys.SkewnessType, trend.Skewness),
                BuildMeasurement(TrendKeys.FormFactorType, trend.FormFactor),
                BuildMeasurement(TrendKeys.TemperatureBottomType, trend.TemperatureBottom),
                BuildMeasurement(TrendKeys.BearingFlagsType, trend.BearingFlags)
            };

            // The firmware string from the response is converted to EdwinVersion and compared
            // against the release constant. The asset's own firmware version plays no part in this
            // choice.
            if ((EdwinVersion)firmwareVersion >= FirmwareVersions.Ver2019_04_03_2)
            {
                parameterFields.Add(BuildMeasurement(TrendKeys.VelocityRMSType, trend.VelRMS));
                
                // Check if mixed mode active
                if (ByteUtils.GetBit((byte) trend.BearingFlags, 1))
                {
                    // With flag bit 1 set (as ByteUtils.GetBit counts bits), the peak is stored as
                    // a velocity peak and the crest factor is taken against velocity RMS.
                    parameterFields.Add(BuildMeasurement(TrendKeys.PeakVelocityType, trend.Peak));
                    // Guards the division: with zero RMS the crest factor field is left out
                    // entirely. For example, Peak 6 and VelRMS -2 give Abs(-3), which is stored as
                    // 3.
                    if (trend.VelRMS != 0)
                    {
                        parameterFields.Add(BuildMeasurement(TrendKeys.CrestFactorType, Math.Abs(trend.Peak / trend.VelRMS)));
                    }
                }
                else
                {
                    // With the bit clear, the peak is treated as acceleration and the crest factor
                    // uses acceleration RMS, again skipped when that RMS is zero.
                    parameterFields.Add(BuildMeasurement(TrendKeys.PeakAccType, trend.Peak));
                    if (trend.AccRMS != 0)
                    {
                        parameterFields.Add(BuildMeasurement(TrendKeys.CrestFactorType, Math.Abs(trend.Peak / trend.AccRMS)));
                    }
                }

                parameterFields.Add(BuildMeasurement(TrendKeys.IndexInnerRace, trend.IndexInnerRace));
                parameterFields.Add(BuildMeasurement(TrendKeys.IndexOuterRace, trend.IndexOuterRace));
                parameterFields.Add(BuildMeasurement(TrendKeys.IndexRollerRace, trend.IndexRollerRace));
                parameterFields.Add(BuildMeasurement(TrendKeys.IndexCageRace, trend.IndexCageRace));
            }
            else
            {
                // Older firmware stores the raw peak under the PeakType key ("CrestFactor"), with
                // no division.
                parameterFields.Add(BuildMeasurement(TrendKeys.PeakType, trend.Peak));
                parameterFields.Add(BuildMeasurement(TrendKeys.TemperatureTopType, trend.TemperatureTop));
                parameterFields.Add(BuildMeasurement(TrendKeys.TemperatureMcuType, trend.TemperatureMcu));
            }

            return parameterFields;
        }

        /// <summary>
        /// Every field value passes through StringUtils.FormatDecimalsNoScientific, so all fields
        /// share one text format whatever their source.
        /// </summary>
        private MeasurementDataField BuildMeasurement(string key, float value)
        {
            return new MeasurementDataField()
            {
                MeasurementTypeCode = key,
                Value = StringUtils.FormatDecimalsNoScientific(value)
            };
        }

        /// <summary>
        /// These are the MeasurementTypeCode strings written with each field. The older firmware's
        /// peak ("CrestFactor") and the computed ratio ("CrestFactorNew") use different codes, so
        /// the two firmware paths never produce the same code for different quantities.
        /// </summary>
        internal class TrendKeys
        {
            internal const string IndexType = "Index";
            internal const string AccRMSType = "RMS";
            internal const string KurtosisType = "Kurtosis";
            internal const string SkewnessType = "Skewness";
            internal const string PeakType = "CrestFactor";
            internal const string FormFactorType = "FormFactor";
            internal const string TemperatureTopType = "TemperatureTop";
            internal const string TemperatureBottomType = "TemperatureBottom";
            internal const string TemperatureMcuType = "TemperatureMCU";
            internal const string BearingFlagsType = "BearingFlags";

            internal const string VelocityRMSType = "VelocityRMS";
            internal const string PeakAccType = "PeakAcc";
            internal const string PeakVelocityType = "PeakVelocity";
            internal const string CrestFactorType = "CrestFactorNew";
            internal const string IndexInnerRace = "IndexInnerRace";
            internal const string IndexOuterRace = "IndexOuterRace";
            internal const string IndexRollerRace = "IndexRollerRace";
            internal const string IndexCageRace = "IndexCageRace";
        }
    }
}
