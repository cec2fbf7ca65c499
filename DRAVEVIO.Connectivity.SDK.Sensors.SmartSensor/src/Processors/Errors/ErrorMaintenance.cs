/*
 * Maps a maintenance error byte from the sensor to a CommandError carrying the Maintenance type, a
 * library code and the raw byte. From looks the byte up in a static table built once; bytes 0 to 9
 * map to the constant of the same value, and any byte missing from the table falls back to None.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors.Errors
{
    public class ErrorMaintenance
    {
        public const int None = 0;
        public const int InvalidAccess = 1;
        public const int FlashWriteError = 2;
        public const int FlashReadError = 3;
        public const int TrendInProgress = 4;
        public const int SensorFail = 5;
        public const int TagBusy = 6;
        public const int NoSelftestData = 7;
        public const int NoDamageReport = 8;
        public const int TimezoneNotSet = 9;
        /// <summary>
        /// This constant is 10, but the table keys it under sensor byte 16, so a received 10 falls
        /// back to None while 16 yields code 10.
        /// </summary>
        public const int InvalidDayConfig = 10;

        /// <summary>
        /// Keys are raw sensor bytes and values pair the error type with the public code; key and
        /// code differ only for InvalidDayConfig.
        /// </summary>
        private static readonly IDictionary<byte, Tuple<CommandErrorType, int>> _sensorErrorsDict =
            new Dictionary<byte, Tuple<CommandErrorType, int>>
            {
                { (byte)None, Create(CommandErrorType.Maintenance, None) },
                { (byte)InvalidAccess, Create(CommandErrorType.Maintenance, InvalidAccess) },
                { (byte)FlashWriteError, Create(CommandErrorType.Maintenance, FlashWriteError) },
                { (byte)FlashReadError, Create(CommandErrorType.Maintenance, FlashReadError) },
                { (byte)TrendInProgress, Create(CommandErrorType.Maintenance, TrendInProgress) },
                { (byte)SensorFail, Create(CommandErrorType.Maintenance, SensorFail) },
                { (byte)TagBusy, Create(CommandErrorType.Maintenance, TagBusy) },
                { (byte)NoSelftestData, Create(CommandErrorType.Maintenance, NoSelftestData) },
                { (byte)NoDamageReport, Create(CommandErrorType.Maintenance, NoDamageReport) },
                { (byte)TimezoneNotSet, Create(CommandErrorType.Maintenance, TimezoneNotSet) },
                { 16, Create(CommandErrorType.Maintenance, InvalidDayConfig) }
            };

        /// <summary>
        /// Gets the <see cref="CommandError"/> object for the sensor error code.
        /// </summary>
        /// <param name="sensorValue">The smart sensor error code.</param>
        /// <returns>The <see cref="CommandError"/> object create from the sensor error value.</returns>
        public static CommandError From(byte sensorValue)
        {
            var errorInfo = GetErrorInfo(sensorValue);
            // Code holds the library constant while SensorValue keeps the received byte, so byte
            // 42 gives Code 0 with SensorValue 42.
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
                // Falls back to the entry for None, the first one added to the table.
                return _sensorErrorsDict.First().Value;
            }
        }

        private static Tuple<CommandErrorType, int> Create(CommandErrorType errorType, int code)
        {
            return new Tuple<CommandErrorType, int>(errorType, code);
        }
    }
}
