/*
 * Builds the feature-value request that ties a pump sensor's asset to a motor sensor, carrying
 * that motor sensor's MAC and identifier as two keyed feature values. The public builder starts
 * from a base request that holds only the asset's unique id and device id, then attaches the
 * feature list.
 */
using System;
using System.Collections.Generic;

using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.PumpSensor.Helpers
{
    public static class FeatureFactoryPump
    {
        /// <summary>
        /// Returns a request whose Features list has exactly two entries, "MasterMotorMAC" and
        /// "MasterMotorSensorIdentifier", each holding the matching argument as its value.
        /// </summary>
        public static SensorFeatureRequest BuildSyncSpeedFeature(AssetExtendedResponse asset, string motorSensorMac, string motorSensorId)
        {
            var featureValueRequest = BuildBaseFeatureRequestFrom(asset);
            // Each entry reads DateTime.UtcNow on its own, so the two timestamps can differ by a
            // few ticks.
            featureValueRequest.Features = new List<SensorFeatureValueRequest>
                                           {
                                               new SensorFeatureValueRequest
                                               {
                                                   FeatureKey = "MasterMotorMAC",
                                                   TimeStamp = DateTime.UtcNow,
                                                   FeatureValue = motorSensorMac
                                               },
                                               new SensorFeatureValueRequest
                                               {
                                                   FeatureKey = "MasterMotorSensorIdentifier",
                                                   TimeStamp = DateTime.UtcNow,
                                                   FeatureValue = motorSensorId
                                               }
                                           };

            return featureValueRequest;
        }

        private static SensorFeatureRequest BuildBaseFeatureRequestFrom(AssetExtendedResponse asset)
        {
            // With a null asset, UniqueId and SensorIdentifier both become null instead of
            // throwing, so a request is still returned.
            return new SensorFeatureRequest
                   {
                       UniqueId = asset?.UniqueID,
                       SensorIdentifier = asset?.DeviceID,
                   };
        }
    }
}
