/*
 * Maps an ECM drive nameplate to and from the generic property list used for its settings. The
 * forward Map writes seven named properties, converts the power rating when the power unit is 1,
 * and keeps the source object in SensorData. The reverse Map reads the same property keys back
 * into that kept object, or a new one, and undoes the power conversion.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Models;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common.Helpers;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.EcmDrive.Utils
{
    class NameplateMapperEcmDrive : INameplateMapper<EcmDriveNameplate>
    {
        public NameplateData Map(EcmDriveNameplate sensorNameplate)
        {
            // A missing nameplate yields null rather than an empty property list.
            if (sensorNameplate == null)
            {
                return null;
            }

            var nameplateValue = new NameplateData
            {
                NameplateMapperHelpers.CreateProperty("ECM_PowerUnit", sensorNameplate.PowerUnit),
                NameplateMapperHelpers.CreateProperty("ECM_PowerRating", ConvertPowerRating(sensorNameplate.PowerUnit, sensorNameplate.PowerRating)),
                NameplateMapperHelpers.CreateProperty("ECM_RatedFrequency", sensorNameplate.MotorRatedFrequency),
                NameplateMapperHelpers.CreateProperty("ECM_RatedVoltage", sensorNameplate.MotorRatedVoltage),
                NameplateMapperHelpers.CreateProperty("ECM_RatedCurrent", sensorNameplate.MotorRatedCurrent),
                NameplateMapperHelpers.CreateProperty("ECM_RatedSpeed", sensorNameplate.MotorRatedSpeed),
                NameplateMapperHelpers.CreateProperty("ECM_Descriptor", sensorNameplate.Descriptor)
            };
            // Keeping the source object lets the reverse Map update it in place, so nameplate
            // fields with no matching property survive a round trip.
            nameplateValue.SensorData = sensorNameplate;

            foreach (var property in nameplateValue)
            {
                // Only empty strings are replaced with "0"; null values are left as they are.
                if (property.AssetPropertyValue == string.Empty)
                {
                    property.AssetPropertyValue = "0";
                }
            }

            return nameplateValue;
        }

        public EcmDriveNameplate Map(NameplateData nameplateData)
        {
            // If SensorData is not an EcmDriveNameplate, a fresh one is filled, and any of its
            // fields not read below keep their default values.
            var sensorNameplate = nameplateData.SensorData as EcmDriveNameplate ?? new EcmDriveNameplate();
            
            sensorNameplate.PowerUnit = NameplateMapperHelpers.GetByteValue("ECM_PowerUnit", nameplateData);
            var powerRating = NameplateMapperHelpers.GetFloatValue("ECM_PowerRating", nameplateData);
            // The unit read on the line above decides the conversion: with unit 1 a displayed 7.46
            // becomes 7.46 × 1.341 ≈ 10.0, and any other unit stores the figure unchanged.
            sensorNameplate.PowerRating = sensorNameplate.PowerUnit == 1 ? (float)(powerRating * 1.341) : powerRating;
            sensorNameplate.MotorRatedFrequency = NameplateMapperHelpers.GetIntValue("ECM_RatedFrequency", nameplateData);
            sensorNameplate.MotorRatedVoltage = NameplateMapperHelpers.GetIntValue("ECM_RatedVoltage", nameplateData);
            sensorNameplate.MotorRatedCurrent = NameplateMapperHelpers.GetFloatValue("ECM_RatedCurrent", nameplateData);
            sensorNameplate.MotorRatedSpeed = NameplateMapperHelpers.GetIntValue("ECM_RatedSpeed", nameplateData);
            sensorNameplate.Descriptor = NameplateMapperHelpers.GetStringValue("ECM_Descriptor", nameplateData);

            return sensorNameplate;
        }

        /// <summary>
        /// A power unit of 1 converts the rating, for example 10 becomes about 7.46. The reverse
        /// map converts the figure back before storing it.
        /// </summary>
        private double ConvertPowerRating(byte powerUnit, float powerRating)
        {
            // HP
            if (powerUnit == 1)
            {
                return powerRating / 1.341;
            }
            return powerRating;
        }
    }
}
