/*
 * Prefixes every message with "[SDK] " and forwards it to the logger held by ConnectivityCoreSdk,
 * using the overload that matches the extra argument.
 */
using System;
using System.Runtime.CompilerServices;
using DRAVEVIO.Connectivity.SDK.Core.Contracts;

namespace DRAVEVIO.Connectivity.SDK.Core.Utils
{
    internal static class LogUtils
    {
        /// <summary>
        /// The caller attributes fill in the file path and member of the code calling LogUtils.
        /// Passing them on explicitly keeps the logger from recording LogUtils itself.
        /// </summary>
        internal static void Log(string message, LogLevel logLevel = LogLevel.Debug,
            [CallerFilePath] string callerClass = "", [CallerMemberName] string callerMethod = "")
        {
            var logMessage = "[SDK] " + message;
            // ConnectivityCoreSdk.Logger is null until Init or SetLogger runs.
            ConnectivityCoreSdk.Logger.Log(logMessage, logLevel, callerClass, callerMethod);
        }

        internal static void Log(string message, Byte[] data, LogLevel logLevel = LogLevel.Debug,
            [CallerFilePath] string callerClass = "", [CallerMemberName] string callerMethod = "")
        {
            var logMessage = "[SDK] " + message;
            ConnectivityCoreSdk.Logger.Log(logMessage, data, logLevel, callerClass, callerMethod);
        }

        internal static void Log(string message, Object parameter, LogLevel logLevel = LogLevel.Debug,
        [CallerFilePath] string callerClass = "", [CallerMemberName] string callerMethod = "")
        {
            var logMessage = "[SDK] " + message;
            ConnectivityCoreSdk.Logger.Log(logMessage, parameter, logLevel, callerClass, callerMethod);
        }
    }
}
