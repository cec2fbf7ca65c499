/*
 * Defines every Edwin command as a static field, each pairing a listener interface, an input type
 * and an output type with the processor class that handles it. Each field is built once by New
 * when the class is first used. Every entry requires a connection except ReadTrendCurrent.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Processors;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Commands
{
    public static class EdwinCommands
    {
        /// <summary>
        /// The reference argument exists only so the compiler can infer TListener, TInput and
        /// TOutput from the field being initialised. New never reads it, and at that moment the
        /// field still holds null, because a static field is not yet assigned while its own
        /// initializer runs.
        /// </summary>
        private static EdwinCommand<TListener, TInput, TOutput> 
            New<TListener, TInput, TOutput>(EdwinCommand<TListener, TInput, TOutput> reference, 
            System.Type processorType, bool isConnectionRequired = true)
            where TListener : IEdwinProcessorListener
        {
            return new EdwinCommand<TListener, TInput, TOutput>(processorType, isConnectionRequired);
        }
        
        /// <summary>
        /// Takes the pass key as a ushort, two bytes wide like SensorParameters.PassKey, and
        /// reports a bool result.
        /// </summary>
        public static readonly EdwinCommand<IAuthenticateListener, ushort, bool> Authenticate =
            New(Authenticate,
                typeof(AuthenticateProcessor));
        
        public static readonly EdwinCommand<IAuthenticateResetListener, EdwinChangePassKey, bool> AuthenticateReset =
            New(AuthenticateReset,
                typeof(AuthenticateResetProcessor));
        
        public static readonly EdwinCommand<IReadMeasurementsListener, EdwinMeasurementRequest,
                EdwinMeasurementResponse> ReadMeasurements =
            New(ReadMeasurements,
                typeof(ReadMeasurementsProcessor));

        /// <summary>
        /// Passes false for isConnectionRequired, the only command here that does; all others keep
        /// the default of true.
        /// </summary>
        public static readonly
            EdwinCommand<IReadTrendCurrentListener, EdwinTrendCurrentRequest, EdwinTrend> ReadTrendCurrent =
                New(ReadTrendCurrent,
                    typeof(ReadTrendCurrentProcessor), false);

        /// <summary>
        /// WriteTime takes a long input; like every write command here and both authentication
        /// commands, its output type is bool.
        /// </summary>
        public static readonly EdwinCommand<IWriteTimeListener, long, bool> WriteTime =
            New(WriteTime,
                typeof(WriteTimeProcessor));
        
        /// <summary>
        /// An object input marks a command with no typed argument; ReadNameplate, the three
        /// revision and name reads, ReadSelfTest, ReadRawData and ReadSettings all use it.
        /// </summary>
        public static readonly EdwinCommand<IReadNameplateListener, object, EdwinNameplate> ReadNameplate =
            New(ReadNameplate,
                typeof(ReadNameplateProcessor));
        
        public static readonly EdwinCommand<IWriteNameplateListener, EdwinNameplate, bool> WriteNameplate =
            New(WriteNameplate,
                typeof(WriteNameplateProcessor));

        public static readonly EdwinCommand<IReadFirmwareRevisionListener, object, string>
            ReadFirmwareRevision =
                New(ReadFirmwareRevision,
                    typeof(ReadFirmwareRevisionProcessor));

        public static readonly EdwinCommand<IReadHardwareRevisionListener, object, string>
            ReadHardwareRevision =
                New(ReadHardwareRevision,
                    typeof(ReadHardwareRevisionProcessor));

        public static readonly EdwinCommand<IReadManufacturerNameListener, object, string>
            ReadManufacturerName =
                New(ReadManufacturerName,
                    typeof(ReadManufacturerNameProcessor));

        public static readonly EdwinCommand<IWriteFirmwareListener, EdwinFirmware, bool> WriteFirmware =
            New(WriteFirmware, typeof(WriteFirmwareProcessor));

        public static readonly EdwinCommand<IReadSelfTestListener, object, EdwinSelfTestData> ReadSelfTest =
            New(ReadSelfTest, typeof(ReadSelfTestProcessor));
        
        /// <summary>
        /// ReadRawData yields a byte array; its listener has both a progress callback and an end
        /// callback carrying the bytes.
        /// </summary>
        public static readonly EdwinCommand<IReadRawDataListener, object, byte[]> ReadRawData =
            New(ReadRawData, typeof(ReadRawDataProcessor));
        
        public static readonly EdwinCommand<IReadSettingsListener, object, EdwinSettings> ReadSettings =
            New(ReadSettings, typeof(ReadSettingsProcessor));
        
        public static readonly EdwinCommand<IWriteSettingsListener, EdwinSettings, bool> WriteSettings =
            New(WriteSettings, typeof(WriteSettingsProcessor));
    }
}
