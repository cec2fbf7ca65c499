/*
 * Converts pump nameplate settings both ways between a typed PumpSensorNameplate and a generic
 * NameplateData property collection. Both Map overloads use the same property keys, and the two
 * static maps pair the pump type and speed control enums with their display strings, so a value
 * written by one overload can be read back by the other. The typed object travels alongside the
 * properties in SensorData: reading reuses it when present and overwrites its fields from the
 * properties, and writing attaches the given instance.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Models;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common.Helpers;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.PumpSensor.Utils
{
    internal class NameplateMapperPumpSensor : INameplateMapper<PumpSensorNameplate>
    {
        /// <summary>
        /// Pairs each pump type with the text used for the PumpType property; both overloads pass
        /// this map to the helpers, so reading and writing use the same strings.
        /// </summary>
        private static readonly Dictionary<PumpType, string> PumpTypeMap = new Dictionary<PumpType, string>
        {
            { PumpType.ChannelPump, "Channel pump" },
            { PumpType.VortexPump, "Vortex pump" }
        };

        /// <summary>
        /// Same role for the Pump_SpeedControl property, which fills MotorType.
        /// </summary>
        private static readonly Dictionary<SpeedControlType, string> SpeedControlMap = new Dictionary<SpeedControlType, string>
        {
            { SpeedControlType.Fixed, "Fixed" },
            { SpeedControlType.Variable, "Variable" }
        };

        /// <summary>
        /// nameplateData must not be null, because its SensorData is read before any check. Every
        /// listed field is reassigned from the properties, so values already on a reused object are
        /// replaced by what the helpers return for each key.
        /// </summary>
        public PumpSensorNameplate Map(NameplateData nameplateData)
        {
            // When SensorData already holds a PumpSensorNameplate, that same instance is changed
            // and returned, so any other holder of it sees the new values; otherwise a fresh
            // object is filled.
            var parsedSensorNameplateProperties = (nameplateData.SensorData as PumpSensorNameplate) ?? new PumpSensorNameplate();

            parsedSensorNameplateProperties.Voltage = NameplateMapperHelpers.GetFloatValue("Pump_Voltage", nameplateData);
            parsedSensorNameplateProperties.Current = NameplateMapperHelpers.GetFloatValue("Pump_Current", nameplateData);
            parsedSensorNameplateProperties.Speed = NameplateMapperHelpers.GetFloatValue("Pump_RotationSpeed", nameplateData);
            parsedSensorNameplateProperties.Power = NameplateMapperHelpers.GetFloatValue("Pump_Power", nameplateData);
            parsedSensorNameplateProperties.Frequency = NameplateMapperHelpers.GetFloatValue("Pump_Frequency", nameplateData);
            parsedSensorNameplateProperties.Type = NameplateMapperHelpers.GetEnumValue<PumpType>("PumpType", nameplateData, PumpTypeMap);
            parsedSensorNameplateProperties.Model = NameplateMapperHelpers.GetStringValue("PumpModel", nameplateData);
            parsedSensorNameplateProperties.NumberOfBlades = NameplateMapperHelpers.GetByteValue("Pump_NoOfBlades", nameplateData);
            parsedSensorNameplateProperties.RatedFlow = NameplateMapperHelpers.GetFloatValue("Pump_RatedFlowQ", nameplateData);
            parsedSensorNameplateProperties.MaximumPressure = NameplateMapperHelpers.GetFloatValue("Pump_MaxPressure", nameplateData);
            parsedSensorNameplateProperties.MaximumFluidTempreture = NameplateMapperHelpers.GetFloatValue("Pump_MaxFluidTemperature", nameplateData);
            parsedSensorNameplateProperties.HeadPressure = NameplateMapperHelpers.GetFloatValue("Pump_HeadPressureH", nameplateData);
            parsedSensorNameplateProperties.MotorType = NameplateMapperHelpers.GetEnumValue<SpeedControlType>("Pump_SpeedControl", nameplateData, SpeedControlMap);

            return parsedSensorNameplateProperties;
        }

        /// <summary>
        /// Returns null for a null nameplate; otherwise builds one property per field, using the
        /// keys the other overload reads.
        /// </summary>
        public NameplateData Map(PumpSensorNameplate pumpNameplate)
        {
            if (pumpNameplate == null)
            {
                return null;
            }

            var parsedCollection = new NameplateData
            {
                NameplateMapperHelpers.CreateProperty("Pump_Voltage", pumpNameplate.Voltage),
                NameplateMapperHelpers.CreateProperty("Pump_Current", pumpNameplate.Current),
                NameplateMapperHelpers.CreateProperty("Pump_RotationSpeed", pumpNameplate.Speed),
                NameplateMapperHelpers.CreateProperty("Pump_Power", pumpNameplate.Power),
                NameplateMapperHelpers.CreateProperty("Pump_Frequency", pumpNameplate.Frequency),
                NameplateMapperHelpers.CreateProperty("PumpType", pumpNameplate.Type, PumpTypeMap),
                NameplateMapperHelpers.CreateProperty("PumpModel", pumpNameplate.Model),
                NameplateMapperHelpers.CreateProperty("Pump_NoOfBlades", pumpNameplate.NumberOfBlades),
                NameplateMapperHelpers.CreateProperty("Pump_RatedFlowQ", pumpNameplate.RatedFlow),
                NameplateMapperHelpers.CreateProperty("Pump_MaxPressure", pumpNameplate.MaximumPressure),
                NameplateMapperHelpers.CreateProperty("Pump_MaxFluidTemperature", pumpNameplate.MaximumFluidTempreture),
                NameplateMapperHelpers.CreateProperty("Pump_HeadPressureH", pumpNameplate.HeadPressure),
                NameplateMapperHelpers.CreateProperty("Pump_SpeedControl", pumpNameplate.MotorType, SpeedControlMap)
            };

            // Attaches the very instance passed in, so a later read of this NameplateData updates
            // and returns that same object.
            parsedCollection.SensorData = pumpNameplate;

            return parsedCollection;
        }
    }
}
