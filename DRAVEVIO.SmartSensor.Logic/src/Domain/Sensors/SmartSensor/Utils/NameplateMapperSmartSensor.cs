/*
 * Converts the SDK smart sensor nameplate to and from the app's generic NameplateData property
 * list. The six electrical values come from the motor configuration picked by SelectedMotorConfig.
 * Motor type is translated through MotorTypeMap, and the bearings are copied as strings. The SDK
 * object is kept on SensorData so the reverse Map writes edited values into that same instance,
 * leaving fields the property list does not carry unchanged.
 */
using System.Collections.Generic;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common.Helpers;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Utils
{
    internal class NameplateMapperSmartSensor : INameplateMapper<SmartSensorNameplate>
    {
        /// <summary>
        /// Shared by both directions: CreateProperty uses it to turn the enum into text, and
        /// GetEnumValue uses it to turn text back into the enum.
        /// </summary>
        private static readonly Dictionary<MotorType, string> MotorTypeMap =
            new Dictionary <MotorType, string> { { MotorType.Synchronous, "Synchronous" },
                { MotorType.Induction, "Induction" } };

        public NameplateData Map(SmartSensorNameplate sensorNameplate)
        {
            // A null nameplate maps to null rather than to an empty property list.
            if (sensorNameplate == null)
            {
                return null;
            }

            // This may be null if the chosen configuration slot is empty; the ?. operators then
            // pass null for every electrical property.
            var selectedMotorConfiguration = GetSelectedMotorConfig(sensorNameplate);

            var nameplateData = new NameplateData
            {
                NameplateMapperHelpers.CreateProperty("Nameplate_Voltage",
                    (double?)selectedMotorConfiguration?.Voltage),
                NameplateMapperHelpers.CreateProperty("Nameplate_Current",
                    (double?)selectedMotorConfiguration?.Current),
                NameplateMapperHelpers.CreateProperty("Nameplate_Speed",
                    (double?)selectedMotorConfiguration?.Speed),
                NameplateMapperHelpers.CreateProperty("Nameplate_PowerFact",
                    (double?)selectedMotorConfiguration?.PowerFactor),
                NameplateMapperHelpers.CreateProperty("Nameplate_Power",
                    (double?)selectedMotorConfiguration?.Power),
                NameplateMapperHelpers.CreateProperty("Nameplate_LineFrequency",
                    (double?)selectedMotorConfiguration?.LineFrequency),
                NameplateMapperHelpers.CreateProperty("ShaftRotationType",
                    sensorNameplate.MotorType, MotorTypeMap),
                NameplateMapperHelpers.CreateProperty("Nameplate_DSBearing",
                    sensorNameplate.DsBearing),
                NameplateMapperHelpers.CreateProperty("Nameplate_NDSBearing",
                    sensorNameplate.NdsBearing)              
            };

            // Storing the source object lets the reverse Map update it in place instead of
            // rebuilding it.
            nameplateData.SensorData = sensorNameplate;

            return nameplateData;
        }

        public SmartSensorNameplate Map(NameplateData nameplateData)
        {
            // nameplateData must not be null. When SensorData is missing or of another type, a
            // fresh SmartSensorNameplate is filled instead.
            var sensorNameplate = nameplateData.SensorData as SmartSensorNameplate ?? new SmartSensorNameplate();

            var motorConfig = GetSelectedMotorConfig(sensorNameplate);

            // If the selected configuration slot is null, the edited electrical values are not
            // written anywhere.
            if (motorConfig != null)
            {
                motorConfig.Voltage = NameplateMapperHelpers.GetFloatValue("Nameplate_Voltage", nameplateData);
                motorConfig.Current = NameplateMapperHelpers.GetFloatValue("Nameplate_Current", nameplateData);
                motorConfig.Speed = NameplateMapperHelpers.GetFloatValue("Nameplate_Speed", nameplateData);
                motorConfig.PowerFactor = NameplateMapperHelpers.GetFloatValue("Nameplate_PowerFact", nameplateData);
                motorConfig.Power = NameplateMapperHelpers.GetFloatValue("Nameplate_Power", nameplateData);
                motorConfig.LineFrequency = NameplateMapperHelpers.GetFloatValue("Nameplate_LineFrequency", nameplateData);
            }

            sensorNameplate.MotorType = NameplateMapperHelpers.GetEnumValue<MotorType>("ShaftRotationType", 
                nameplateData, MotorTypeMap);
            sensorNameplate.DsBearing = NameplateMapperHelpers.GetStringValue("Nameplate_DSBearing", nameplateData);
            sensorNameplate.NdsBearing = NameplateMapperHelpers.GetStringValue("Nameplate_NDSBearing", nameplateData);

            return sensorNameplate;
        }

        /// <summary>
        /// Values 1, 2 and 3 pick the matching slot; any other value, such as 0 or 4, falls back to
        /// MotorConfig1, just as 1 does.
        /// </summary>
        private SmartSensorMotorConfig GetSelectedMotorConfig(SmartSensorNameplate nameplateData)
        {
            switch (nameplateData.SelectedMotorConfig)
            {
                case 1:
                    return nameplateData.MotorConfig1;
                case 2:
                    return nameplateData.MotorConfig2;
                case 3:
                    return nameplateData.MotorConfig3;
                default:
                    return nameplateData.MotorConfig1;
            }
        }
    }
}
