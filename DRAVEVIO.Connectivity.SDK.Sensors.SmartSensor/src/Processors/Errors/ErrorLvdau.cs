/*
 * Maps an error byte returned by the sensor to a CommandError that carries an error category and a
 * numeric SDK code. From looks the byte up in a static table, which the static constructor fills
 * once before the first call. Most bytes map to codes in the 300 range under the Lvdau category,
 * while a few go to hardware or authentication codes defined in ErrorHardware and ErrorAuth. A
 * byte outside the table does not throw; it takes the entry the dictionary enumerates first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors.Errors
{
    using ErrorTuple = Tuple<CommandErrorType, int>;
    public class ErrorLvdau
    {
        /// <summary>
        /// A CommandError built here holds one of these codes in Code, or a hardware or auth code
        /// for the bytes routed there.
        /// </summary>
        public const int Unknown = 0;
        public const int BadSampleCount = 300;
        public const int BadFrameType = 301;
        public const int BufferOverrun = 302;
        public const int TrendInProgress = 303;
        public const int BadSensorType = 304;
        public const int BadSubcommand = 305;
        public const int BadProcessedType = 306;
        public const int RtcNotSet = 307;
        public const int NoFlashData = 308;
        public const int ChecksumFailed = 309;
        public const int HeaderLengthMismatch = 310;
        public const int InvalidTimestamp = 311;
        public const int NameplateNotSet = 312;
        public const int NameplateConfig = 313;
        public const int InvalidSession = 314;
        public const int SequenceMismatch = 315;
        public const int InvalidData = 316;
        public const int WriteNameplateFail = 317;
        public const int EmptyData = 138;
        public const int MotorOff = 319;
        public const int MotorNotCalibrated= 320;
        public const int InputParameterError= 321;
        public const int ReadFirmwareFail= 322;
        public const int ReadNameplateFail= 323;

        /// <summary>
        /// Keyed by the raw sensor byte, with each value pairing the error category with the SDK
        /// code. Keys must stay unique: a duplicate in the initializer makes the static constructor
        /// throw and leaves the type unusable.
        /// </summary>
        private static readonly Dictionary<byte, ErrorTuple> _sensorErrorsDict;

        public static CommandError From(byte sensorValue)
        {
            var error = GetErrorInfo(sensorValue);

            // Example: From(14) yields category Auth, Code 102 (ErrorAuth.Prohibited) and
            // SensorValue 14, and From(8) yields Hardware with Code 204.
            var commandError = new CommandError(error.Item1) { Code = error.Item2, SensorValue = sensorValue };

            return commandError;
        }

        private static ErrorTuple GetErrorInfo(byte sensorValue)
        {
            if (_sensorErrorsDict.ContainsKey(sensorValue))
            {
                return _sensorErrorsDict[sensorValue];
            }

            // Fallback for a byte without an entry, e.g. 200, is whatever entry the dictionary
            // enumerates first. In that case the raw byte in SensorValue is the only trace of the
            // value the sensor sent.
            return _sensorErrorsDict.First().Value;
        }

        private static ErrorTuple Create(CommandErrorType errorType, int code)
        {
            return new ErrorTuple(errorType, code);
        }

        static ErrorLvdau()
        {
            _sensorErrorsDict = new Dictionary<byte, ErrorTuple>
            {
                { 0, Create(CommandErrorType.Lvdau, Unknown)},
                { 1, Create(CommandErrorType.Lvdau, BadSampleCount)},
                { 2, Create(CommandErrorType.Lvdau, BadFrameType)},
                { 3, Create(CommandErrorType.Lvdau, BufferOverrun)},
                { 4, Create(CommandErrorType.Lvdau, TrendInProgress)},
                { 5, Create(CommandErrorType.Lvdau,BadSensorType)},
                { 6, Create(CommandErrorType.Lvdau,BadSubcommand)},
                { 7, Create(CommandErrorType.Hardware, ErrorHardware.SensorHardware)},
                { 8, Create(CommandErrorType.Hardware, ErrorHardware.RtcFail)},
                { 9, Create(CommandErrorType.Hardware, ErrorHardware.FlashFail)},
                { 10, Create(CommandErrorType.Lvdau, BadProcessedType)},
                { 11, Create(CommandErrorType.Lvdau, RtcNotSet)},
                { 12, Create(CommandErrorType.Lvdau, NoFlashData)},
                { 13, Create(CommandErrorType.Lvdau, ChecksumFailed)},
                { 14, Create(CommandErrorType.Auth, ErrorAuth.Prohibited)},
                { 15, Create(CommandErrorType.Lvdau, HeaderLengthMismatch)},
                { 16, Create(CommandErrorType.Lvdau, InvalidTimestamp)},
                { 17, Create(CommandErrorType.Lvdau, NameplateNotSet)},
                { 18, Create(CommandErrorType.Lvdau, NameplateConfig)},
                { 19, Create(CommandErrorType.Lvdau, InvalidSession)},
                { 20, Create(CommandErrorType.Lvdau, SequenceMismatch)},
                { 21, Create(CommandErrorType.Lvdau, MotorOff)},
                { 22, Create(CommandErrorType.Lvdau, MotorNotCalibrated)},
                { 23, Create(CommandErrorType.Lvdau, InputParameterError)},
            };
        }
    }
}
