/*
 * GUIDs, parsed once when the class is first used, that identify the service and its write and
 * notify characteristics; the three differ only in their first group.
 */
using System;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Constants
{
    internal static class Constants
    {
        public static readonly Guid ServiceIdAlpwise =
            Guid.Parse("00005301-0000-0041-4c50-574953450000");

        public static readonly Guid CharacteristicIdWrite =
            Guid.Parse("00005302-0000-0041-4c50-574953450000");

        public static readonly Guid CharacteristicIdNotify =
            Guid.Parse("00005303-0000-0041-4c50-574953450000");
    }
}
