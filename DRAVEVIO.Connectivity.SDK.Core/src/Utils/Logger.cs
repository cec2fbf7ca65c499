/*
 * Default ILogger installed by ConnectivityCoreSdk.Init. The byte-array and object overloads turn
 * their extra argument into text and route the combined message through the plain string overload,
 * so that overload decides the output for all three.
 */
using DRAVEVIO.Connectivity.SDK.Core.Contracts;
using Newtonsoft.Json;
using System;
using System.Runtime.CompilerServices;

namespace DRAVEVIO.Connectivity.SDK.Core.Utils
{
    internal class Logger : ILogger
    {
        public void Log(string message, LogLevel logLevel = LogLevel.Debug,
            [CallerFilePath] string callerClass = "", [CallerMemberName] string callerMethod = "")
        {
        }

        public void Log(string message, byte[] data, LogLevel logLevel = LogLevel.Debug,
            [CallerFilePath] string callerClass = "", [CallerMemberName] string callerMethod = "")
        {
            // Bytes are shown as dash-separated hex, so {0x0A, 0xFF} becomes "0A-FF"; null becomes
            // "[]".
            var dataStr = data != null ? BitConverter.ToString(data) : "[]";
            Log($"{message} {dataStr}", logLevel, callerClass, callerMethod);
        }

        public void Log(string message, object parameter, LogLevel logLevel = LogLevel.Debug,
            [CallerFilePath] string callerClass = "", [CallerMemberName] string callerMethod = "")
        {
            Log($"{message} {JsonConvert.SerializeObject(parameter)}", logLevel, callerClass, callerMethod);
        }
    }
}
