/*
 * Maps a CoMo motor nameplate to and from the app's generic nameplate data, which is a collection
 * of keyed properties. Both directions use GetSelectedMotorConfig so that only the active one of
 * the three motor configurations is touched. The selected configuration's six electrical values
 * move across, together with the motor type and the two bearing strings. The SDK object travels
 * along in SensorData, so mapping back updates that same object instead of building a new one.
 */
using System.Collections.Generic;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Models;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common.Helpers;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Motor.Utils
{
    internal class NameplateMapperCoMoMotor : INameplateMapper<CoMoMotorNameplate>
    {
        /// <summary>
        /// Holds the text for each motor type and is used both to build the ShaftRotationType
        /// property and to turn it back into the enum.
        /// </summary>
        private static readonly Dictionary<MotorType, string> MotorTypeMap = new Dictionary<MotorType, string>
        {
            { MotorType.Synchronous, "Synchronous" },
            { MotorType.Induction, "Induction" }
        };

        /// <summary>
        /// A null nameplate gives null. The selected config may itself be null, in which case each
        /// config?. access passes null to CreateProperty.
        /// </summary>
        public NameplateData Map(CoMoMotorNameplate sensorNameplate)
        {
            if (sensorNameplate == null)
                return null;

            var config = GetSelectedMotorConfig(sensorNameplate);

            var nameplate = new NameplateData
            {
                    // motor config
                    NameplateMapperHelpers.CreateProperty("Nameplate_Voltage", config?.Voltage),
                    NameplateMapperHelpers.CreateProperty("Nameplate_Current", config?.Current),
                    NameplateMapperHelpers.CreateProperty("Nameplate_Speed", config?.Speed),
                    NameplateMapperHelpers.CreateProperty("Nameplate_PowerFact", config?.PowerFactor),
                    NameplateMapperHelpers.CreateProperty("Nameplate_Power", config?.Power),
                    NameplateMapperHelpers.CreateProperty("Nameplate_LineFrequency", config?.LineFrequency),

                    // motor
                    NameplateMapperHelpers.CreateProperty("ShaftRotationType", sensorNameplate.MotorType, MotorTypeMap),
                    NameplateMapperHelpers.CreateProperty("Nameplate_DSBearing", sensorNameplate.DsBearing),
                    NameplateMapperHelpers.CreateProperty("Nameplate_NDSBearing", sensorNameplate.NdsBearing),
            };
            // Keeping the SDK object lets the reverse Map update it and keep fields that have no
            // property here, such as the configurations that are not selected.
            nameplate.SensorData = sensorNameplate;

            return nameplate;
        }

        public CoMoMotorNameplate Map(NameplateData nameplateData)
        {
            // Without usable SensorData a blank CoMoMotorNameplate is created; nameplateData
            // itself must not be null, because it is dereferenced here.
            var nameplate =
                nameplateData.SensorData as CoMoMotorNameplate
                ?? new CoMoMotorNameplate();

            var config = GetSelectedMotorConfig(nameplate);

            // When the selected config slot is null, the six electrical values are dropped, since
            // no configuration object is created for them.
            if (config != null)
            {
                config.Voltage = NameplateMapperHelpers.GetFloatValue("Nameplate_Voltage", nameplateData);
                config.Current = NameplateMapperHelpers.GetFloatValue("Nameplate_Current", nameplateData);
                config.Speed = NameplateMapperHelpers.GetFloatValue("Nameplate_Speed", nameplateData);
                config.PowerFactor = NameplateMapperHelpers.GetFloatValue("Nameplate_PowerFact", nameplateData);
                config.Power = NameplateMapperHelpers.GetFloatValue("Nameplate_Power", nameplateData);
                config.LineFrequency = NameplateMapperHelpers.GetFloatValue("Nameplate_LineFrequency", nameplateData);
            }

            // The motor type and the bearings are written whether or not a configuration slot was
            // found.
            nameplate.MotorType = NameplateMapperHelpers.GetEnumValue<MotorType>("ShaftRotationType", nameplateData, MotorTypeMap);
            nameplate.DsBearing = NameplateMapperHelpers.GetStringValue("Nameplate_DSBearing", nameplateData);
            nameplate.NdsBearing = NameplateMapperHelpers.GetStringValue("Nameplate_NDSBearing", nameplateData);

            return nameplate;
        }

        /// <summary>
        /// A SelectedMotorConfig of 1, 2 or 3 picks that slot; any other value, for example 0,
        /// falls back to MotorConfig1.
        /// </summary>
        private CoMoMotorConfiguration GetSelectedMotorConfig(CoMoMotorNameplate sensorNameplate)
        {
            switch (sensorNameplate.SelectedMotorConfig)
            {
                case 1:
                    return sensorNameplate.MotorConfig1;
                case 2:
                    return sensorNameplate.MotorConfig2;
                case 3:
                    return sensorNameplate.MotorConfig3;
                default:
                    return sensorNameplate.MotorConfig1;
            }
        }
    }
}
