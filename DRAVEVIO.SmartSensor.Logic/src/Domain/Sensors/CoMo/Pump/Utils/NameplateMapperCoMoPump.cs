/*
 * Converts a pump nameplate between the sensor model and the generic NameplateData property list,
 * in both directions. The forward Map writes thirteen keyed properties, turns the pump type and
 * speed control enums into display text through the two lookup tables, and attaches the source
 * object as SensorData. The reverse Map reads the same keys back and writes them onto that
 * attached object when it is a CoMoPumpNameplate, so a round trip updates the original instance.
 * The key strings must match between the two methods for a value to survive the round trip.
 */
using System.Collections.Generic;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Models;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common.Helpers;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Pump.Utils
{
    internal class NameplateMapperCoMoPump : INameplateMapper<CoMoPumpNameplate>
    {
        /// <summary>
        /// Display text for each pump type; the same table is used both to write the text and to
        /// read the enum back.
        /// </summary>
        private static readonly Dictionary<PumpType, string> PumpTypeMap = new Dictionary<PumpType, string>
        {
            {PumpType.ChannelPump, "Channel pump"},
            {PumpType.VortexPump, "Vortex pump"},
        };

        /// <summary>
        /// Speed control text table, used in both directions like PumpTypeMap; the model's
        /// MotorType field is the one stored under this key.
        /// </summary>
        private static readonly Dictionary<SpeedControlType, string> SpeedControlMap =
            new Dictionary<SpeedControlType, string>
            {
                {SpeedControlType.Fixed, "Fixed"},
                {SpeedControlType.Variable, "Variable"},
            };

        public NameplateData Map(CoMoPumpNameplate sensorNameplate)
        {
            // A missing nameplate gives null rather than an empty property list.
            if (sensorNameplate == null)
            {
                return null;
            }

            var nameplateData = new NameplateData();

            nameplateData.Add(NameplateMapperHelpers.CreateProperty("Pump_Voltage", sensorNameplate.Voltage));
            nameplateData.Add(NameplateMapperHelpers.CreateProperty("Pump_Current", sensorNameplate.Current));
            nameplateData.Add(NameplateMapperHelpers.CreateProperty("Pump_RotationSpeed", sensorNameplate.Speed));
            nameplateData.Add(NameplateMapperHelpers.CreateProperty("Pump_Power", sensorNameplate.Power));
            nameplateData.Add(NameplateMapperHelpers.CreateProperty("Pump_Frequency", sensorNameplate.Frequency));

            nameplateData.Add(NameplateMapperHelpers.CreateProperty("PumpType", sensorNameplate.Type,
                PumpTypeMap));

            nameplateData.Add(NameplateMapperHelpers.CreateProperty("PumpModel", sensorNameplate.Model));
            nameplateData.Add(NameplateMapperHelpers.CreateProperty("Pump_NoOfBlades", sensorNameplate.NoOfBlades));
            nameplateData.Add(NameplateMapperHelpers.CreateProperty("Pump_RatedFlowQ", sensorNameplate.RatedFlow));
            nameplateData.Add(NameplateMapperHelpers.CreateProperty("Pump_MaxPressure", sensorNameplate.MaxPressure));
            nameplateData.Add(NameplateMapperHelpers.CreateProperty("Pump_MaxFluidTemperature",
                sensorNameplate.MaxFluidTemp));
            nameplateData.Add(NameplateMapperHelpers.CreateProperty("Pump_HeadPressureH",
                sensorNameplate.HeadPressure));
            nameplateData.Add(NameplateMapperHelpers.CreateProperty("Pump_SpeedControl",
                sensorNameplate.MotorType, SpeedControlMap));

            // Keeping the source object lets the reverse Map update it instead of building a new
            // one, so any fields not set there keep their values.
            nameplateData.SensorData = sensorNameplate;

            return nameplateData;
        }

        public CoMoPumpNameplate Map(NameplateData nameplateData)
        {
            // Falls back to a new nameplate when SensorData is absent or of another type; only the
            // thirteen keyed fields are then set.
            var sensorNameplate = nameplateData.SensorData as CoMoPumpNameplate ?? new CoMoPumpNameplate();

            sensorNameplate.Voltage = NameplateMapperHelpers.GetFloatValue("Pump_Voltage", nameplateData);
            sensorNameplate.Current = NameplateMapperHelpers.GetFloatValue("Pump_Current", nameplateData);
            sensorNameplate.Speed = NameplateMapperHelpers.GetFloatValue("Pump_RotationSpeed", nameplateData);
            sensorNameplate.Power = NameplateMapperHelpers.GetFloatValue("Pump_Power", nameplateData);
            sensorNameplate.Frequency = NameplateMapperHelpers.GetFloatValue("Pump_Frequency", nameplateData);

            sensorNameplate.Type = NameplateMapperHelpers.GetEnumValue<PumpType>("PumpType", nameplateData,
                PumpTypeMap);

            sensorNameplate.Model = NameplateMapperHelpers.GetStringValue("PumpModel", nameplateData);
            // The blade count is read as a byte, unlike the float readings around it.
            sensorNameplate.NoOfBlades = NameplateMapperHelpers.GetByteValue("Pump_NoOfBlades", nameplateData);
            sensorNameplate.RatedFlow = NameplateMapperHelpers.GetFloatValue("Pump_RatedFlowQ", nameplateData);
            sensorNameplate.MaxPressure = NameplateMapperHelpers.GetFloatValue("Pump_MaxPressure", nameplateData);
            sensorNameplate.MaxFluidTemp =
                NameplateMapperHelpers.GetFloatValue("Pump_MaxFluidTemperature", nameplateData);
            sensorNameplate.HeadPressure =
                NameplateMapperHelpers.GetFloatValue("Pump_HeadPressureH", nameplateData);
            sensorNameplate.MotorType = NameplateMapperHelpers.GetEnumValue<SpeedControlType>("Pump_SpeedControl",
                nameplateData,
                SpeedControlMap);

            return sensorNameplate;
        }
    }
}
