/*
 * Builds sensor feature requests for an Edwin sensor from an asset. Each public builder starts
 * from BuildBaseFeatureRequestFrom, which copies the asset's unique ID and device ID. It then sets
 * a single-entry Features list holding either the self-test statistics, mapped into a nested value
 * model, or the fault-detection configuration flag. Every entry is stamped with the current UTC
 * time at build time.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.DataModels.SensorFeatureModels;
using System;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Helpers
{
    public static class FeatureFactoryEdwin
    {
        public static SensorFeatureRequest BuildSelfTestFeature(AssetExtendedResponse asset, EdwinSelfTestData selfTest)
        {
            var feature = BuildBaseFeatureRequestFrom(asset);

            feature.Features = new List<SensorFeatureValueRequest>
            {
                new SensorFeatureValueRequest
                {
                    // The entry's TimeStamp is the moment of building, while the self-test's own
                    // Timestamp travels inside the value model.
                    FeatureKey = "SensorSelfTest",
                    FeatureValue = BuildSensorEdwinSelfTestValueModel(selfTest),
                    TimeStamp = DateTime.UtcNow,
                },
            };

            return feature;
        }

        public static SensorFeatureRequest BuildFaultDetectionConfigFeature(AssetExtendedResponse asset, bool isConfigured)
        {
            var feature = BuildBaseFeatureRequestFrom(asset);

            feature.Features = new List<SensorFeatureValueRequest>
            {
                new SensorFeatureValueRequest
                {
                    // Unlike the self-test feature, this value is a plain number rather than a
                    // model object.
                    FeatureKey = "FaultDetectionConfiguration",
                    FeatureValue = isConfigured ? 1 : 0, //Convert bool to number so that it can be stored locally
                    TimeStamp = DateTime.UtcNow,
                },
            };

            return feature;
        }

        /// <summary>
        /// Copies the self-test counters one to one into nested groups: vibration and temperature
        /// reading counts, firmware update counts, activation and transfer counters, and
        /// temperature-range statistics. selfTest must be non-null, since every property is read
        /// without a check.
        /// </summary>
        private static SensorEdwinSelfTestValueModel BuildSensorEdwinSelfTestValueModel(EdwinSelfTestData selfTest)
        {
            var sensorSelfTestValue = new SensorEdwinSelfTestValueModel
            {
                Index = selfTest.Index,
                Timestamp = selfTest.Timestamp,
                VibrationReading = new VibrationReadingModel()
                {
                    FailedReadings = selfTest.NumberOfVibraionsFailedReadings,
                    SuccessfullReadings = selfTest.NumberOfVibrationsSuccessfulReadings,
                    TimeoutReadings = selfTest.NumberOfVibrationsTimeoutReadings,
                },
                TemperatureReading = new TemperatureReadingModel()
                {
                    FailedReadings = selfTest.NumberOfTemperatureFailedReadings,
                    SuccessfullReadings = selfTest.NumberOfTemperatureSuccessfulReadings,
                    TimeoutReadings = selfTest.NumberOfTemperatureTimeoutReadings,
                },
                NumberOfActivations = selfTest.NumberOfActivations,
                FirmwareUpdate = new FirmwareUpdateModel()
                {
                    StartedUpdates = selfTest.NumberOfFirmwareStartedUpdates,
                    SuccessfulUpdates = selfTest.NumberOfFirmwareSuccessfulUpdates,
                },
                NumberOfBroadcastedAdvertisingPackets = selfTest.NumberOfBroadcastedAdvertisingPackets,
                NumberOfReadBytes = selfTest.NumberOfReadBytes,
                NumberOfWrittenBytes = selfTest.NumberOfWrittenBytes,
                NumberOfReadHistorical = selfTest.NumberOfReadHistorical,
                NumberOfReadTimeseries = selfTest.NumberOfReadTimeseries,
                TemperatureStatus = new TemperatureStatus
                {
                    MaxTemperature = selfTest.MaxTemperature,
                    MaxTemperatureTimestamp = selfTest.MaxTemperatureTimestamp,
                    TempRange50_65 = selfTest.TempRange50_65,
                    TempRangeLess50 = selfTest.TempRangeLess50,
                    TempRangeOver65 = selfTest.TempRangeOver65,
                }
            };

            return sensorSelfTestValue;
        }

        /// <summary>
        /// Null-conditional access means a null asset gives a request with null UniqueId and
        /// SensorIdentifier instead of an exception; Features is left for the calling builder to
        /// set.
        /// </summary>
        private static SensorFeatureRequest BuildBaseFeatureRequestFrom(AssetExtendedResponse asset)
        {
            var feature = new SensorFeatureRequest
            {
                UniqueId = asset?.UniqueID,
                SensorIdentifier = asset?.DeviceID,
            };

            return feature;
        }
    }
}
