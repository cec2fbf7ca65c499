/*
 * Turns a raw error byte from the sensor into a CommandError by looking up its error category and
 * SDK code in a table that the static constructor builds once. Bytes missing from the table do not
 * throw; they fall back to the first entry the dictionary enumerates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors.Errors
{
    using ErrorTuple = Tuple<CommandErrorType, int>;

    internal class ErrorAuth
    {
        /// <summary>
        /// These are codes in the 100 range, and ErrorLvdau reuses Prohibited for one of its sensor
        /// bytes.
        /// </summary>
        public const int AuthenticationFailed= 100;
        public const int SensorInactive = 101;
        public const int Prohibited = 102;

        private static readonly IDictionary<byte, ErrorTuple> _sensorErrorsDict;

        public static CommandError From(byte sensorValue)
        {
            var error = GetErrorInfo(sensorValue);

            var commandError = new CommandError(error.Item1) {Code = error.Item2, SensorValue = sensorValue};

            return commandError;
        }

        private static ErrorTuple GetErrorInfo(byte sensorValue)
        {
            if (_sensorErrorsDict.ContainsKey(sensorValue))
            {
                return _sensorErrorsDict[sensorValue];
            }

            // An unmapped byte, e.g. 9, returns whichever entry the dictionary enumerates first,
            // while SensorValue still keeps the real byte.
            return _sensorErrorsDict.First().Value;
        }

        private static ErrorTuple Create(CommandErrorType errorType, int code)
        {
            return new ErrorTuple(errorType, code);
        }

        static ErrorAuth()
        {
            _sensorErrorsDict = new Dictionary<byte, ErrorTuple>
            {
                {1, Create(CommandErrorType.Auth, AuthenticationFailed)},
                {2, Create(CommandErrorType.Hardware, 202)},
                {3, Create(CommandErrorType.Hardware, SensorInactive)},
            };
        }
    }
}
