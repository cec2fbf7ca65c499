/*
 * Declares the motor's four commands as static singletons, each pairing a listener interface, an
 * input type and an output type with the processor type that carries the command out.
 */
using System.Collections.Generic;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Processors;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Commands
{
    public static class CoMoMotorCommands
    {
        /// <summary>
        /// The reference argument is never read; passing in the field being initialised only lets
        /// the compiler infer all three generic arguments from that field's declared type.
        /// </summary>
        private static CoMoMotorCommand<TListener, TInput, TOutput> New<TListener, TInput, TOutput>(CoMoMotorCommand<TListener, TInput, TOutput> reference,
            System.Type processorType, bool isConnectionRequired = true) where TListener : ICoMoProcessorListener
        {
            return new CoMoMotorCommand<TListener, TInput, TOutput>(processorType, isConnectionRequired);
        }

        /// <summary>
        /// No command here passes isConnectionRequired, so all four take the default of true and
        /// need an open connection.
        /// </summary>
        public static readonly CoMoMotorCommand<IReadNameplateListener, object, CoMoMotorNameplate> ReadNameplate
            = New(ReadNameplate, typeof(ReadNameplateProcessor));

        public static readonly CoMoMotorCommand<IWriteNameplateListener, CoMoMotorNameplate, bool> WriteNameplate
            = New(WriteNameplate, typeof(WriteNameplateProcessor));

        public static readonly CoMoMotorCommand<IReadTrendListener, int, List<CoMoMotorTrendData>> ReadTrend
            = New(ReadTrend, typeof(ReadTrendProcessor));

        public static readonly CoMoMotorCommand<IReadMeasurementsListener, CoMoMeasurementsRequest, CoMoMotorMeasurementsResponse> ReadMeasurements
            = New(ReadMeasurements, typeof(ReadMeasurementsProcessor));
    }
}
