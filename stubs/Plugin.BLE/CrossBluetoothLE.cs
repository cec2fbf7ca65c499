// Stand-in for Plugin.BLE's entry point: the Bluetooth LE stack of this machine is a simulated one
// whose peripherals are the simulated sensors named by the BLE_SIMULATED_SENSORS setting.
using System;
using Plugin.BLE.Abstractions.Contracts;
using Plugin.BLE.Simulation;

namespace Plugin.BLE
{
    public static class CrossBluetoothLE
    {
        private static readonly Lazy<IBluetoothLE> Implementation =
            new Lazy<IBluetoothLE>(() => new SimulatedBluetoothLE(SimulatedSensors.FromSetting()));

        public static IBluetoothLE Current => Implementation.Value;
    }
}
