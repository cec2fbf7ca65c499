using System;
using System.Globalization;
using System.Linq;

using DRAVEVIO.SmartSensor.Logic.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.DataModels.SensorFeatureModels;

namespace DRAVEVIO.SmartSensor.Logic.Utils
{
   /// <summary>
   /// Utility class related to sensor feature
   /// </summary>
   public static class SensorFeatureUtils
   {
      /// <summary>
      /// Gets whether the sensor firmware supports specific feature
      /// </summary>
      /// <param name="sensorType">Sensor type</param>
      /// <param name="firmwareVersion">Firmware version</param>
      /// <param name="featureKey">Feature key</param>
      public static async System.Threading.Tasks.Task<bool> HasFeatureAsync(
         SensorType sensorType,
         string firmwareVersion,
         string featureKey)
      {
         bool hasFeature = false;
         FirmwareDetailsResponse firmwareDetailsResponse =
            await FirmwareUtils.GetFirmwareDetailsAsync(sensorType, firmwareVersion);
         // A null firmware details response counts as the feature being unsupported, not as an
         // error.
         if (firmwareDetailsResponse != null)
            hasFeature = FirmwareUtils.IsFeatureSupported(firmwareDetailsResponse, featureKey);

         return hasFeature;
      }

      /// <summary>
      /// Gets the specific feature from the asset sensor characteristics
      /// </summary>
      /// <param name="asset">reference of asset</param>
      /// <param name="featureKey">Feature key</param>
      /// <returns>Returns feature details</returns>
      public static SensorFeatureValueRequest GetFeature(AssetExtendedResponse asset, string featureKey)
      {
         if (asset == null)
            return null;

         var sensorDetails = asset.Sensor;
         if (sensorDetails == null)
            return null;

         var featureList = sensorDetails.Features;

         // Returns the first feature with a matching key; a null feature list or no match gives
         // null.
         return featureList?.FirstOrDefault(p => p.FeatureKey == featureKey);
      }

      /// <summary>
      /// Returns PowerSavingConfig of an asset.
      /// </summary>
      /// <param name="asset">Asset</param>
      /// <returns>PowerSavingConfig</returns>
      public static PowerSavingConfig GetPowerSavingConfiguration(AssetExtendedResponse asset)
      {
         int featureOrderSequence;
         // Same as the overload below, with the sequence number thrown away.
         return GetPowerSavingConfiguration(asset, out featureOrderSequence);
      }

      /// <summary>
      /// Returns PowerSavingConfig of an asset.
      /// </summary>
      /// <param name="asset">Asset</param>
      /// <param name="featureSequenceNo">sequence no</param>
      /// <returns>PowerSavingConfig</returns>
      public static PowerSavingConfig GetPowerSavingConfiguration(
         AssetExtendedResponse asset,
         out int featureSequenceNo)
      {
         //get the power saving configuration
         var powerSavingConfig =
            GetFeature(asset, "PowerSavingConfiguration")?.FeatureValue as PowerSavingConfig;
         // A missing or wrong-typed configuration falls back to the default period, so callers
         // never get null.
         if (powerSavingConfig == null)
            powerSavingConfig = new PowerSavingConfig(PowerSavingPeriod.Default);

         //IntelliSENSE has controlled power saving mode, so overwrite enable value
         powerSavingConfig.IsEnabled = IsPowerSavingActivated(asset);

         //Get the feature sequence no for the current power saving configuration
         featureSequenceNo =
            GetFeature(asset, "PowerSavingMode")?.FeatureKeySequenceNo ?? int.MaxValue;

         return powerSavingConfig;
      }

      /// <summary>
      /// Checks the specified asset has power saving activated
      /// </summary>
      /// <returns>true, if asset has power saving activated otherwise false</returns>
      public static bool IsPowerSavingActivated(AssetExtendedResponse asset)
      {
         var feature = GetFeature(asset, "PowerSavingMode");
         // Active only when a value is present and its text is not "0"; any other text, such as
         // "2", counts as active.
         return HasValue(feature) && (feature?.FeatureValue?.ToString().Equals("0") == false);
      }

      /// <summary>
      /// Check's whether the self test is needed for the asset. The self test will be needed
      /// if that feature is supported by the sensor and last time it was done more than 30 days
      /// </summary>
      /// <param name="asset">Asset details</param>
      /// <param name="featureKey">Self test key</param>
      /// <returns>true if required otherwise false</returns>
      public static async System.Threading.Tasks.Task<bool> IsSelfTestRequiredAsync(
         AssetExtendedResponse asset,
         string featureKey)
      {
         // Unsupported features never need a self test, even if a stale timestamp is stored.
         if (await HasFeatureAsync(asset.SensorType, asset.FirmwareVersion, featureKey))
         {
            var selfTestRequest = GetFeature(asset, featureKey);
            // A missing feature, or a timestamp 30 or more days old, requires a self test. Casting
            // TimeStamp throws if it is null.
            if (selfTestRequest == null || DateTime.Now.Subtract((DateTime)selfTestRequest.TimeStamp).CompareTo(TimeSpan.FromDays(30)) >= 0)
               return true;
         }

         return false;
      }

      /// <summary>
      /// Check's whether the raw data configuration is needed for the asset. The raw data configuration will be needed
      /// if that feature is supported by the sensor and it has been either enabled or disabled on the backend
      /// </summary>
      /// <param name="asset">Asset details</param>
      /// <returns>true if configuration is needed otherwise false</returns>
      public static async System.Threading.Tasks.Task<bool> IsRawDataCollectionEnabled(
         AssetExtendedResponse asset)
      {
         if (await HasFeatureAsync(
            asset.SensorType,
            asset.FirmwareVersion,
            "RawDataCollectionRequest"))
         {
            var configRequest = GetFeature(asset, "RawDataCollectionRequest");
            if (configRequest != null)
            {

               // Only a parsed value of exactly 1 counts as enabled; anything else, including
               // unparseable text, does not.
               if ((ParseUtils.ParseInt(configRequest.FeatureValue?.ToString()) == 1))
                  return true;
            }
         }

         return false;
      }

      /// <summary>
      /// Get the measurement interval supported by the asset
      /// </summary>
      /// <param name="asset">Asset</param>
      /// <param name="featureKeySequenceNo">Output, Feature key sequence no of measurement interval</param>
      /// <returns></returns>
      public static TimeSpan GetMeasurementInterval(
         AssetExtendedResponse asset, out int featureKeySequenceNo)
      {
         var measurementInterval = SensorFeatureUtils.GetFeature(
            asset,
            "SensorMeasurementInterval");

         // int.MaxValue stands for a missing feature, the same as for power saving.
         featureKeySequenceNo = measurementInterval?.FeatureKeySequenceNo ?? int.MaxValue;
         if (measurementInterval != null)
         {
            // The feature value is read as minutes, so "15" gives a 15-minute interval.
            return TimeSpan.FromMinutes(
               ParseUtils.ParseDouble(measurementInterval.FeatureValue?.ToString()));
         }
         else
         {
            // With no interval feature, 60 minutes is assumed.
            return TimeSpan.FromMinutes(60); //default
         }
      }

      /// <summary>
      /// Get the Measured current value from the asset
      /// </summary>
      /// <param name="asset">Asset</param>
      /// <param name="featureKeySequenceNo">Output, Feature key sequence no of measurement interval</param>
      /// <returns></returns>
      public static object GetMeasuredCurrent(
         AssetExtendedResponse asset, out int featureKeySequenceNo)
      {
         var measuredCurrent = SensorFeatureUtils.GetFeature(
            asset,
            "MeasuredCurrent");

         featureKeySequenceNo = measuredCurrent?.FeatureKeySequenceNo ?? int.MaxValue;
         if (measuredCurrent != null)
         {
            var measuredCurrentValue = ParseUtils.ParseFloat(Convert.ToString(measuredCurrent.FeatureValue, CultureInfo.InvariantCulture));
            // Zero is treated as "no valid reading", so a real reading of 0 is reported as null.
            if (measuredCurrentValue != 0) // Return only when Valid value is there in FV
               return measuredCurrentValue;
         }

         return null; //default
      }

      /// <summary>
      /// Check's whether the fault detection configuration is needed for the asset. The configuration will be needed
      /// if that feature is supported by the sensor and it has been not been configured earlier
      /// </summary>
      /// <param name="asset">Asset details</param>
      /// <returns>true if configuration is needed otherwise false</returns>
      public static async System.Threading.Tasks.Task<bool> IsFaultDetectionConfigRequiredAsync(
         AssetExtendedResponse asset)
      {
         string featureKey = "FaultDetectionConfiguration";

         if (await HasFeatureAsync(
            asset.SensorType,
            asset.FirmwareVersion,
            featureKey))
         {
            var configRequest = GetFeature(asset, featureKey);

            // A supported feature needs configuration unless its value is exactly "1"; a missing
            // feature also needs it.
            if (configRequest?.FeatureValue?.ToString() != "1")
               return true;
         }

         return false;
      }


      private static bool HasValue(SensorFeatureValueRequest item)
      {
         return item != null && !string.IsNullOrEmpty(item.FeatureValue?.ToString());
      }
   }
}
