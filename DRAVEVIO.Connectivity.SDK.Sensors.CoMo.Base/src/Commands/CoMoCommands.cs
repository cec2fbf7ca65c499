/*
 * Holds one shared command instance per CoMo operation. Each field pairs a listener interface,
 * input type and result type with the processor class that runs it. Each field here requires a
 * connection.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors;
using System;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Commands
{
    public static class CoMoCommands
    {
        /// <summary>
        /// The reference argument only lets the compiler infer TListener, TInput and TOutput from
        /// the field's declared type. Each field passes itself, still null during its own
        /// initializer, so the value plays no part.
        /// </summary>
        private static CoMoCommand<TListener, TInput, TOutput> New<TListener, TInput, TOutput>(CoMoCommand<TListener, TInput, TOutput> reference, Type processorType, bool isConnectionRequired = true) where TListener : ICoMoProcessorListener
        {
            return new CoMoCommand<TListener, TInput, TOutput>(processorType, isConnectionRequired);
        }

        /// <summary>
        /// Takes the input string and yields a bool; success is reported through
        /// IAuthenticateListener.OnAuthenticateSuccess.
        /// </summary>
        public static readonly CoMoCommand<IAuthenticateListener, string, bool> Authenticate = New(Authenticate, typeof(AuthenticateProcessor), true);
        public static readonly CoMoCommand<IReadBatteryListener, Object, float> ReadBattery = New(ReadBattery, typeof(ReadBatteryProcessor), true);
        public static readonly CoMoCommand<IReadFirmwareListener, object, string> ReadFirmware = New(ReadFirmware, typeof(ReadFirmwareProcessor), true);
        public static readonly CoMoCommand<IReadConfigListener, object, CoMoTagConfig> ReadConfig = New(ReadConfig, typeof(ReadConfigProcessor), true);
        public static readonly CoMoCommand<IWriteConfigListener, CoMoTagConfig, bool> WriteConfig = New(WriteConfig, typeof(WriteConfigProcessor), true);
        public static readonly CoMoCommand<IChangeSensorProfileListener, CoMoSensorProfile, bool> ChangeSensorProfile = New(ChangeSensorProfile, typeof(ChangeSensorProfileProcessor), true);
        /// <summary>
        /// ReadTime, WriteSerialNumber and WriteMacAddress use the plain ICoMoProcessorListener, so
        /// callers get no operation-specific callback for them.
        /// </summary>
        public static readonly CoMoCommand<ICoMoProcessorListener, object, long> ReadTime = New(ReadTime, typeof(ReadTimeProcessor), true);
        public static readonly CoMoCommand<IWriteTimeListener, long, bool> WriteTime = New(WriteTime, typeof(WriteTimeProcessor), true);
        public static readonly CoMoCommand<ICoMoProcessorListener, string, bool> WriteSerialNumber = New(WriteSerialNumber, typeof(WriteSerialNumberProcessor), true);
        public static readonly CoMoCommand<ICoMoProcessorListener, byte[], bool> WriteMacAddress = New(WriteMacAddress, typeof(WriteMacAddressProcessor), true);
        public static readonly CoMoCommand<IChangeOperatingModeListener, CoMoOperatingMode, bool> ChangeOperatingMode = New(ChangeOperatingMode, typeof(ChangeOperatingModeProcessor), true);
    }
}
