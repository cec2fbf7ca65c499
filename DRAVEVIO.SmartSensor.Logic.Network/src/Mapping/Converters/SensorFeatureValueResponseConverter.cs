/*
 * Turns a simple sensor feature value DTO into a SensorFeatureValueRequest, copying the key,
 * timestamp and sequence number. A feature value still held as a raw JSON token is deserialized
 * into the DTO type registered for its key and passed through DtoMapper; any other non-null value
 * is copied as is. Unknown keys and failed conversions give a null value.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using Newtonsoft.Json.Linq;
using AutoMapper;

#endregion

namespace DRAVEVIO.SmartSensor.Logic.Network.Mapping.Converters
{
    public class SensorFeatureValueResponseConverter : ITypeConverter<DataTransferObjects.Sensor.SensorFeatureValueSimpleResponseDTO, SensorFeatureValueRequest>
    {
        public SensorFeatureValueRequest Convert(DataTransferObjects.Sensor.SensorFeatureValueSimpleResponseDTO source, SensorFeatureValueRequest destination, ResolutionContext context)
        {
            var result = new SensorFeatureValueRequest
            {
                FeatureKey = source.featureKey,
                TimeStamp = source.timeStamp,
                FeatureKeySequenceNo = source.featureKeySequenceNo
            };
            if (source.featureValue != null)
            {
                if (source.featureValue is JToken jt)
                {
                    result.FeatureValue = GetFeatureValue(jt, source.featureKey);
                }
                else
                {
                    result.FeatureValue = source.featureValue;
                }
            }

            return result;
        }

        private object GetFeatureValue(JToken featureValueToken, string featureKey)
        {
            if (featureKey != null && FeatureValueDtoDictionary.ContainsKey(featureKey))
            {
                try
                {
                    var featureValueType = FeatureValueDtoDictionary[featureKey];
                    // Any exception from deserialization or mapping is swallowed, so a malformed
                    // value yields null instead of failing the whole conversion.
                    return DtoMapper.Map(featureValueToken.ToObject(featureValueType));
                }
                catch (Exception)
                {
                    // ignore
                }
            }
            return null;
        }

        /// <summary>
        /// Keys must match the feature key exactly, case included; the property builds a new
        /// dictionary on every access, and a key missing here means its JSON values become null.
        /// </summary>
        private static IDictionary<string, Type> FeatureValueDtoDictionary => new Dictionary<string, Type>
        {
            {"PowerSavingConfiguration", typeof(DataTransferObjects.Sensor.PowerSavingConfigurationModel)},
            {"BLEConnectionImprove", typeof(DataTransferObjects.Sensor.SmartSensorBLEConnectionImproveValueModel)},
        };
    }
}
