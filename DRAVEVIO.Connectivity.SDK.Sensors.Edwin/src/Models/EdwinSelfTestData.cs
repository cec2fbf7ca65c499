/*
 * Mutable snapshot of self-test counters: successful, failed and timeout reading counts for
 * vibration and temperature, activations, firmware updates, advertising packets, byte and history
 * reads, a temperature peak and range buckets. Every counter is an unsigned 32-bit value, and
 * Index is 16-bit.
 */
using System;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models
{
    public class EdwinSelfTestData
    {        
        public UInt16 Index { get; set; }
        public UInt32 Timestamp { get; set; }
        public UInt32 NumberOfVibraionsFailedReadings { get; set; }
        public UInt32 NumberOfVibrationsSuccessfulReadings { get; set; }
        public UInt32 NumberOfVibrationsTimeoutReadings { get; set; }
        public UInt32 NumberOfTemperatureSuccessfulReadings { get; set; }
        public UInt32 NumberOfTemperatureFailedReadings { get; set; }
        public UInt32 NumberOfTemperatureTimeoutReadings { get; set; }
        public UInt32 NumberOfActivations { get; set; }

        /// <summary>
        /// Started and successful update counts are kept separately, and their difference is not
        /// stored.
        /// </summary>
        public UInt32 NumberOfFirmwareSuccessfulUpdates { get; set; }
        public UInt32 NumberOfFirmwareStartedUpdates { get; set; }

        public UInt32 NumberOfBroadcastedAdvertisingPackets { get; set; }
        public UInt32 NumberOfReadBytes { get; set; }
        public UInt32 NumberOfWrittenBytes { get; set; }
        public UInt32 NumberOfReadHistorical { get; set; }
        public UInt32 NumberOfReadTimeseries { get; set; }        
        /// <summary>
        /// Because it is unsigned, this field cannot hold a temperature below zero.
        /// </summary>
        public UInt32 MaxTemperature { get; set; }
        public UInt32 MaxTemperatureTimestamp { get; set; }
        public UInt32 TempRangeLess50 { get; set; }
        public UInt32 TempRange50_65 { get; set; }
        public UInt32 TempRangeOver65 { get; set; }
    }
}
