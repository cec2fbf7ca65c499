/*
 * Publishes the three ECM drive commands as static fields. Each field ties a listener type, an
 * input type and an output type to the processor type that runs the command. The private New
 * helper builds every field.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Processors;

namespace DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Commands
{
    public static class EcmDriveCommands
    {
        /// <summary>
        /// The reference argument is never read; it only lets the compiler infer the three generic
        /// types from the field being initialised, which is still null when passed.
        /// isConnectionRequired defaults to true, and no field overrides it.
        /// </summary>
        private static EcmDriveDeviceCommand<TListener, TInput, TOutput> New<TListener, TInput, TOutput>(
            EcmDriveDeviceCommand<TListener, TInput, TOutput> reference,
            System.Type processorType, bool isConnectionRequired = true)
            where TListener : Listeners.Common.IEcmDriveProcessorListener
        {
            return new EcmDriveDeviceCommand<TListener, TInput, TOutput>(processorType, isConnectionRequired);
        }

        public static readonly EcmDriveDeviceCommand<IReadMeasurementsListener, uint, EcmDriveMeasurementsResponse> ReadMeasurements =
            New(ReadMeasurements, typeof(ReadMeasurementsProcessor));
            
        public static readonly EcmDriveDeviceCommand<IWriteTimeListener, TimeWriteRequest, bool> WriteTime =
            New(WriteTime, typeof(WriteTimeProcessor));

        public static readonly EcmDriveDeviceCommand<IReadNameplateListener, object, EcmDriveNameplate> ReadNameplate =
            New(ReadNameplate, typeof(ReadNameplateProcessor));

    }
}
