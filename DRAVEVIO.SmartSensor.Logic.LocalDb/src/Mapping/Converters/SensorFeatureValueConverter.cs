/*
 * Converts feature value requests to and from their database rows. The loosely typed FeatureValue
 * is stored as two JSON strings: one for the value and one for its runtime Type, so the reverse
 * conversion can rebuild an object of the same type. Key, sequence number and timestamp are copied
 * directly in both directions.
 */
using AutoMapper;
using System;
using QRequest = DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using QDb = DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Converters
{
    internal class SensorFeatureValueConverter : ITypeConverter<QRequest.SensorFeatureValueRequest, QDb.SensorFeatureValueRequestDb>,
        ITypeConverter<QDb.SensorFeatureValueRequestDb, QRequest.SensorFeatureValueRequest>
    {
        public QDb.SensorFeatureValueRequestDb Convert(QRequest.SensorFeatureValueRequest source, QDb.SensorFeatureValueRequestDb destination, ResolutionContext context)
        {
            QDb.SensorFeatureValueRequestDb target = new QDb.SensorFeatureValueRequestDb
            {
                FeatureKey = source.FeatureKey,
                FeatureKeySequenceNo = source.FeatureKeySequenceNo,
                TimeStamp = source.TimeStamp
            };

            if (source.FeatureValue != null)
            {
                // The runtime type is recorded rather than the declared one, so a boxed int comes
                // back as int instead of the Int64 that Json.NET would pick for an untyped number.
                target.FeatureValueType = JsonConvert.SerializeObject(source.FeatureValue.GetType());
                target.FeatureValue = JsonConvert.SerializeObject(source.FeatureValue);
            }

            return target;
        }

        public QRequest.SensorFeatureValueRequest Convert(QDb.SensorFeatureValueRequestDb source, QRequest.SensorFeatureValueRequest destination, ResolutionContext context)
        {
            QRequest.SensorFeatureValueRequest target = new QRequest.SensorFeatureValueRequest
            {
                FeatureKey = source.FeatureKey,
                FeatureKeySequenceNo = source.FeatureKeySequenceNo,
                TimeStamp = source.TimeStamp
            };

            // If the stored type or value cannot be deserialized, the exception is dropped and
            // FeatureValue keeps its initial value, while the other fields are still returned.
            try
            {
                // Both strings are needed, because the value text can only be read back once the
                // type text has given the target type.
                if (source.FeatureValue != null && source.FeatureValueType != null)
                {
                    Type type = JsonConvert.DeserializeObject<Type>(source.FeatureValueType);
                    target.FeatureValue = JsonConvert.DeserializeObject(source.FeatureValue, type);
                }
            }
            catch (Exception)
            {
            }

            return target;
        }
    }
}
