// Stand-in for Plugin.BLE: which simulated sensors are in range. The environment variable
// BLE_SIMULATED_SENSORS lists them as Family:AdvertisedName, separated by commas, for example
// "SmartSensor:S1234ABCD,PumpSensor:P1234ABCD,Ambient:0A1B2C3D4E,CoMoMotor:CM1234ABCD,
// CoMoPump:CP1234ABCD,EcmDrive:DRAVEVIO12345678901,Edwin:10004711" (the default). An empty value
// means none.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Plugin.BLE.Simulation
{
    internal static class SimulatedSensors
    {
        public const string Setting = "BLE_SIMULATED_SENSORS";
        private const string Default = "SmartSensor:S1234ABCD,PumpSensor:P1234ABCD,Ambient:0A1B2C3D4E,CoMoMotor:CM1234ABCD,CoMoPump:CP1234ABCD,EcmDrive:DRAVEVIO12345678901,Edwin:10004711";

        public static IReadOnlyList<SimulatedDevice> FromSetting()
        {
            var setting = Environment.GetEnvironmentVariable(Setting) ?? Default;
            return setting.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
                .Select(Create)
                .ToList();
        }

        private static SimulatedDevice Create(string entry)
        {
            var parts = entry.Split(':');
            if (parts.Length != 2)
            {
                throw new FormatException(Setting + ": expected Family:Name, got " + entry);
            }

            switch (parts[0])
            {
                case "SmartSensor":
                    return new SimulatedSmartSensor(parts[1]);
                case "PumpSensor":
                    return new SimulatedPumpSensor(parts[1]);
                case "Ambient":
                    return new SimulatedAmbientSensor(parts[1]);
                case "CoMoMotor":
                    return new CoMoSensor(parts[1], new SimulatedCoMoMotor());
                case "CoMoPump":
                    return new CoMoSensor(parts[1], new SimulatedCoMoPump());
                case "EcmDrive":
                    return new SimulatedEcmDrive(parts[1]);
                case "Edwin":
                    return new SimulatedEdwin(parts[1]);
                default:
                    throw new FormatException(Setting + ": unknown sensor family " + parts[0]);
            }
        }
    }
}
