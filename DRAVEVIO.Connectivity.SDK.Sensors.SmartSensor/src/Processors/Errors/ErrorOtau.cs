/*
 * Maps an OTAU error byte from the sensor to a CommandError of type Otau with the matching code
 * and the raw byte. Bytes 0 to 9 map one to one onto the constants; any other byte falls back to
 * the None entry, so the lookup itself never throws.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors.Errors
{
    public class ErrorOtau
    {
        public const int None = 0;
        public const int TrendInProgress = 1;
        public const int SequenceMismatch = 2;
        public const int ImageSizeError = 3;
        public const int FlashWriteError = 4;
        public const int InvalidSubcommand = 5;
        public const int VerifyError = 6;
        public const int FlashEraseError = 7;
        public const int NotAuthenticated = 8;
        public const int NoFlashloader = 9;
        /// <summary>
        /// Negative and absent from the table, so From never yields this code; it only appears
        /// where code sets it directly.
        /// </summary>
        public const int InvalidFirmwareFile = -1;

        /// <summary>
        /// Built once for the type; keys are raw sensor bytes, and each value pairs the Otau error
        /// type with a code equal to its key.
        /// </summary>
        private static readonly IDictionary<byte, Tuple<CommandErrorType, int>> _sensorErrorsDict =
            new Dictionary<byte, Tuple<CommandErrorType, int>>
            {
                { (byte)None, Create(CommandErrorType.Otau, None) },
                { (byte)TrendInProgress, Create(CommandErrorType.Otau, TrendInProgress) },
                { (byte)SequenceMismatch, Create(CommandErrorType.Otau, SequenceMismatch) },
                { (byte)ImageSizeError, Create(CommandErrorType.Otau, ImageSizeError) },
                { (byte)FlashWriteError, Create(CommandErrorType.Otau, FlashWriteError) },
                { (byte)InvalidSubcommand, Create(CommandErrorType.Otau, InvalidSubcommand) },
                { (byte)VerifyError, Create(CommandErrorType.Otau, VerifyError) },
                { (byte)FlashEraseError, Create(CommandErrorType.Otau, FlashEraseError) },
                { (byte)NotAuthenticated, Create(CommandErrorType.Otau, NotAuthenticated) },
                { (byte)NoFlashloader, Create(CommandErrorType.Otau, NoFlashloader) }
            };

        /// <summary>
        /// Gets the <see cref="CommandError"/> object for the sensor error code.
        /// </summary>
        /// <param name="sensorValue">The smart sensor error code.</param>
        /// <returns>The <see cref="CommandError"/> object create from the sensor error value.</returns>
        public static CommandError From(byte sensorValue)
        {
            var errorInfo = GetErrorInfo(sensorValue);
            // Byte 3 yields Code ImageSizeError with SensorValue 3, while byte 200 yields Code
            // None with SensorValue 200.
            return new CommandError(errorInfo.Item1)
            {
                Code = errorInfo.Item2,
                SensorValue = sensorValue
            };
        }

        private static Tuple<CommandErrorType, int> GetErrorInfo(byte sensorValue)
        {
            if (_sensorErrorsDict.ContainsKey(sensorValue))
            {
                return _sensorErrorsDict[sensorValue];
            }
            else
            {
                // Unlisted bytes take the entry for None, the first one added.
                return _sensorErrorsDict.First().Value;
            }
        }

        private static Tuple<CommandErrorType, int> Create(CommandErrorType errorType, int code)
        {
            return new Tuple<CommandErrorType, int>(errorType, code);
        }
    }
}
