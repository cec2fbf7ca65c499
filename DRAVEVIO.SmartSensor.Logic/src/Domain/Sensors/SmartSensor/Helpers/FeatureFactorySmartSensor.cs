/*
 * Builds the SensorFeatureRequest payloads sent for a smart sensor. Each public method starts from
 * a request carrying the asset's unique and device IDs, then fills Features with one or more
 * key/value entries for a single kind of reading or setting. Most entries are stamped with the
 * current UTC time, but shock entries take the time stored in each record. Self-test and shock
 * values are first reshaped into feature value models by the two private builders at the end. The
 * methods keep no state, so they can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.DataModels.SensorFeatureModels;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Helpers
{
    public static class FeatureFactorySmartSensor
    {
        /// <summary>
        /// Wraps one battery reading under the BatteryLevel key. The float is stored unchanged,
        /// with no range check.
        /// </summary>
        public static SensorFeatureRequest BuildBatteryFeature(AssetExtendedResponse asset, float batteryLevel)
        {
            SensorFeatureRequest sensorFeatureRequest = BuildBaseFeatureRequestFrom(asset);
            sensorFeatureRequest.Features = new List<SensorFeatureValueRequest> {
                new SensorFeatureValueRequest
                {
                    FeatureKey = "BatteryLevel",
                    FeatureValue = batteryLevel,
                    TimeStamp = DateTime.UtcNow
                }
            };

            return sensorFeatureRequest;
        }

        /// <summary>
        /// Sends the whole self-test result as a single SensorSelfTest entry. Its value is the
        /// nested model produced by BuildSelfTestValueModel.
        /// </summary>
        public static SensorFeatureRequest BuildSelfTestFeature(AssetExtendedResponse asset, SmartSensorSelfTest selfTest)
        {
            SensorFeatureRequest sensorFeatureRequest = BuildBaseFeatureRequestFrom(asset);
            sensorFeatureRequest.Features = new List<SensorFeatureValueRequest> {
                new SensorFeatureValueRequest
                {
                    FeatureKey = "SensorSelfTest",
                    FeatureValue = BuildSelfTestValueModel(selfTest),
                    TimeStamp = DateTime.UtcNow
                }
            };

            return sensorFeatureRequest;
        }

	    /// <summary>
	    /// Produces two entries from one config. PowerSavingMode is 1 when IsEnabled is true and 0
	    /// otherwise. PowerSavingConfiguration carries the config object itself.
	    /// </summary>
	    public static SensorFeatureRequest BuildPowerSavingFeature(AssetExtendedResponse asset, PowerSavingConfig config)
	    {
		    SensorFeatureRequest sensorFeatureRequest = BuildBaseFeatureRequestFrom(asset);
		    sensorFeatureRequest.Features = new List<SensorFeatureValueRequest>
		    {
			    new SensorFeatureValueRequest
			    {
				    FeatureKey = "PowerSavingMode",
				    FeatureValue = config.IsEnabled ? 1 : 0,
				    TimeStamp = DateTime.UtcNow
			    },
			    new SensorFeatureValueRequest
			    {
				    FeatureKey = "PowerSavingConfiguration",
				    FeatureValue = config,
				    TimeStamp = DateTime.UtcNow
			    }
		    };

		    return sensorFeatureRequest;
	    }

	    /// <summary>
	    /// Emits one ShockDetection entry per damage record, in the report's order. Each entry is
	    /// timestamped from the record's TimestampSeconds through DateUtils rather than from the
	    /// current time. A report with no records yields an empty Features list.
	    /// </summary>
	    public static SensorFeatureRequest BuildShockDetectionFeature(AssetExtendedResponse asset, SmartSensorDamageReport damageReport)
        {
            SensorFeatureRequest sensorFeatureRequest = BuildBaseFeatureRequestFrom(asset);
            sensorFeatureRequest.Features = damageReport.DamageReport.Select(p => new SensorFeatureValueRequest
            {
                FeatureKey = "ShockDetection",
                FeatureValue = BuildShockDetectionValueModel(p),
                TimeStamp = DateUtils.ToEpochDateTimeFrom(p.TimestampSeconds)
            }).ToList();

            return sensorFeatureRequest;
        }

        public static SensorFeatureRequest BuildRawDataRequest(AssetExtendedResponse asset, byte[] result, bool isSuccess)
        {
            SensorFeatureRequest sensorFeatureRequest = BuildBaseFeatureRequestFrom(asset);
            sensorFeatureRequest.Features = new List<SensorFeatureValueRequest>
            {
                new SensorFeatureValueRequest
                {
                    // The RawDataCollectionRequest status is 2 when collection succeeded and 3
                    // when it failed.
                    FeatureKey = "RawDataCollectionRequest",
                    FeatureValue = isSuccess ? 2 : 3,
                    TimeStamp = DateTime.UtcNow
                }
            };

            // Only a successful collection adds the payload, as a Base64 string. On failure result
            // is never read, so it may be null.
            if (isSuccess)
                sensorFeatureRequest.Features.Add(new SensorFeatureValueRequest
                {
                    FeatureKey = "RawDataCollectionResult",
                    FeatureValue = Convert.ToBase64String(result),
                    TimeStamp = DateTime.UtcNow
                });

            return sensorFeatureRequest;
        }

        public static SensorFeatureRequest BuildSensorConfig(AssetExtendedResponse asset, SensorConfigData sensorConfig)
        {
            SensorFeatureRequest sensorFeatureRequest = BuildBaseFeatureRequestFrom(asset);
            sensorFeatureRequest.Features = (IList<SensorFeatureValueRequest>)sensorConfig;

            return sensorFeatureRequest;
        }

        public static SensorFeatureRequest BuildSensorCalibratedData(AssetExtendedResponse asset, SensorCalibratedData calibratedData)
        {
            SensorFeatureRequest sensorFeatureRequest = BuildBaseFeatureRequestFrom(asset);
            sensorFeatureRequest.Features = (IList<SensorFeatureValueRequest>)calibratedData;

            return sensorFeatureRequest;
        }

        /// <summary>
        /// Passes the calibration value through unchanged under the SpeedDirectionCalibration key.
        /// </summary>
        public static SensorFeatureRequest BuildSpeedDirectionCalibrationFeature(AssetExtendedResponse asset, int value)
        {
            SensorFeatureRequest sensorFeatureRequest = BuildBaseFeatureRequestFrom(asset);
            sensorFeatureRequest.Features = new List<SensorFeatureValueRequest>
            {
                new SensorFeatureValueRequest
                {
                    FeatureKey = "SpeedDirectionCalibration",
                    FeatureValue = value,
                    TimeStamp = DateTime.UtcNow
                }
            };

            return sensorFeatureRequest;
        }

        /// <summary>
        /// Stores the whole BLE model as the feature value. ConnectionImprovementConfigSmartSensor
        /// passes its suggested settings here as a subclass of this model.
        /// </summary>
        public static SensorFeatureRequest BuildBleConnectionImprovment(AssetExtendedResponse asset, BleConnectionImproveSmartSensorModel connectionModel)
        {
            SensorFeatureRequest sensorFeatureRequest = BuildBaseFeatureRequestFrom(asset);
            sensorFeatureRequest.Features = new List<SensorFeatureValueRequest>
            {
                new SensorFeatureValueRequest
                {
                    FeatureKey = "BLEConnectionImprove",
                    FeatureValue = connectionModel,
                    TimeStamp = DateTime.UtcNow
                }
            };

            return sensorFeatureRequest;
        }

        /// <summary>
        /// The flag is stored as a bool. PowerSavingMode, by contrast, is written as 1 or 0.
        /// </summary>
        public static SensorFeatureRequest BuildSyncSpeedFeature(AssetExtendedResponse asset, bool value)
        {
            SensorFeatureRequest sensorFeatureRequest = BuildBaseFeatureRequestFrom(asset);
            sensorFeatureRequest.Features = new List<SensorFeatureValueRequest>
            {
                new SensorFeatureValueRequest
                {
                    FeatureKey = "EnableSpeedSync",
                    FeatureValue = value,
                    TimeStamp = DateTime.UtcNow
                }
            };

            return sensorFeatureRequest;
        }

        /// <summary>
        /// Null-conditional access means a null asset gives a request with null UniqueId and
        /// SensorIdentifier instead of throwing. Every public builder sets Features on the returned
        /// object afterwards.
        /// </summary>
        private static SensorFeatureRequest BuildBaseFeatureRequestFrom(AssetExtendedResponse asset)
        {
            return new SensorFeatureRequest
            {
                UniqueId = asset?.UniqueID,
                SensorIdentifier = asset?.DeviceID
            };
        }

        private static SensorSelfTestValueModel BuildSelfTestValueModel(SmartSensorSelfTest selfTest)
        {
            // Groups the flat self-test fields into nested models: interface error flags,
            // magnetometer axis flags, microphone statistics, the two temperatures and the raw
            // microphone samples. When MicrophoneProcessed is null, the numeric statistics fall
            // back to 0 and Snrs stays null.
            var sensorSelfTestValueModel = new SensorSelfTestValueModel
            {
                InterfaceError = new InterfaceErrorModel
                {
                    ACC = selfTest.AccError,
                    BMC_TEMP = selfTest.TempBmcError,
                    MAG = selfTest.MagError,
                    MIC = selfTest.MicError,
                    SI7055_TEMP = selfTest.TempSiError
                },
                MagnetometerResult = new MagnetometerResultModel
                {
                    AxisX = selfTest.MagXFlag,
                    AxisY = selfTest.MagYFlag,
                    AxisZ = selfTest.MagZFlag
                },
                MicrophoneResult = new MicrophoneResultModel
                {
                    Max = selfTest.MicrophoneProcessed?.Max ?? 0,
                    Min = selfTest.MicrophoneProcessed?.Min ?? 0,
                    Mean = selfTest.MicrophoneProcessed?.Mean ?? 0.0f,
                    Rms = selfTest.MicrophoneProcessed?.Rms ?? 0.0f,
                    Snrs = selfTest.MicrophoneProcessed?.Snrs,
                },
                SI7055Temperature = selfTest.TempSi,
                BMC150Temperature = selfTest.TempBmc,
                RawMicrophoneData = selfTest.MicrophoneRaw
            };

            // AccelerometerResult is always created, so it is non-null even when both deflection
            // arrays are missing.
            sensorSelfTestValueModel.AccelerometerResult = new AccelerometerResultModel();
            // A deflection is filled only from an array with at least three entries, read as X, Y,
            // Z from indexes 0, 1 and 2. Extra entries are ignored. A null or shorter array leaves
            // NegativeDeflection at its default.
            if (selfTest.AccNegativeDeflection != null && selfTest.AccNegativeDeflection.Count() >= 3)
                sensorSelfTestValueModel.AccelerometerResult.NegativeDeflection = new AccelerometerDeflectionModel
                {
                    AxisX = selfTest.AccNegativeDeflection[0],
                    AxisY = selfTest.AccNegativeDeflection[1],
                    AxisZ = selfTest.AccNegativeDeflection[2]
                };

            // The positive deflection follows the same rule: at least three entries, indexes 0 to
            // 2 as X, Y, Z.
            if (selfTest.AccPositiveDeflection != null && selfTest.AccPositiveDeflection.Count() >= 3)
                sensorSelfTestValueModel.AccelerometerResult.PositiveDeflection = new AccelerometerDeflectionModel
                {
                    AxisX = selfTest.AccPositiveDeflection[0],
                    AxisY = selfTest.AccPositiveDeflection[1],
                    AxisZ = selfTest.AccPositiveDeflection[2]
                };

            // When processed microphone data is present, this replaces the result built above with
            // the same values read directly. When the data is absent, the null-safe version with
            // zero defaults is what remains.
            if (selfTest.MicrophoneProcessed != null)
                sensorSelfTestValueModel.MicrophoneResult = new MicrophoneResultModel
                {
                    Max = selfTest.MicrophoneProcessed.Max,
                    Mean = selfTest.MicrophoneProcessed.Mean,
                    Min = selfTest.MicrophoneProcessed.Min,
                    Rms = selfTest.MicrophoneProcessed.Rms,
                    Snrs = selfTest.MicrophoneProcessed.Snrs,
                };

            return sensorSelfTestValueModel;
        }

        /// <summary>
        /// Keeps only the three per-axis RMS accelerations from a damage record. The caller handles
        /// the record's timestamp.
        /// </summary>
        private static ShockDetectionValueModel BuildShockDetectionValueModel(SmartSensorDamageRecord damage)
        {
            return new ShockDetectionValueModel
            {
                AccRmsX = damage.AccRmsX,
                AccRmsY = damage.AccRmsY,
                AccRmsZ = damage.AccRmsZ
            };
        }
    }
}
