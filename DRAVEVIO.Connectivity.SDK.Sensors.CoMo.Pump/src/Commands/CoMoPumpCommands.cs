/*
 * Declares the pump's ready-made commands as static fields, each pairing a listener, input and
 * output type with the processor class that runs it. Every field is built through one helper that
 * uses the default connection flag, so all four commands require a connected device.
 */
using System.Collections.Generic;
using DRAVEVIO.Connectivity.SDK.Core.Connection.Command;
using DRAVEVIO.Connectivity.SDK.Core.Contracts;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Processors;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Commands
{
    public static class CoMoPumpCommands
    {
        /// <summary>
        /// The reference argument is the field being initialised, which is still null at that
        /// point; only its declared type matters, because it lets the compiler infer the three
        /// generic arguments instead of having them spelled out at each field.
        /// </summary>
        private static CoMoPumpCommand<TListener, TInput, TOutput> New<TListener, TInput, TOutput>(
            CoMoPumpCommand<TListener, TInput, TOutput> reference, System.Type processorType,
            bool isConnectionRequired = true)
            where TListener : ICoMoProcessorListener
        {
            return new CoMoPumpCommand<TListener, TInput, TOutput>(processorType, isConnectionRequired);
        }

        public static readonly CoMoPumpCommand<IReadNameplateListener, object, CoMoPumpNameplate>
            ReadNameplate = New(ReadNameplate, typeof(ReadNameplateProcessor));

        public static readonly CoMoPumpCommand<IWriteNameplateListener, CoMoPumpNameplate, bool>
            WriteNameplate = New(WriteNameplate, typeof(WriteNameplateProcessor));

        /// <summary>
        /// The int input is the timestamp that ReadTrendProcessor casts to uint and puts into the
        /// read-trend request.
        /// </summary>
        public static readonly CoMoPumpCommand<IReadTrendListener, int,
            List<CoMoPumpTrendData>>
            ReadTrend = New(ReadTrend, typeof(ReadTrendProcessor));

        public static readonly CoMoPumpCommand<IReadMeasurementsListener, CoMoMeasurementsRequest,
            CoMoPumpMeasurementsResponse> ReadMeasurements
            = New(ReadMeasurements, typeof(ReadMeasurementsProcessor));
    }
}
