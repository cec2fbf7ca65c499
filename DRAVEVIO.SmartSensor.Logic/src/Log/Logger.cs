/*
 * Formats log entries and appends them as UTF-8 bytes to an in-memory circular byte buffer, which
 * is filled from the log file on first use. Every public Log overload, including those for the
 * SDK's LogLevel, builds one line carrying level, timestamp, caller file and method, then hands it
 * to the private Log(string) for tagging and buffering. SaveLogsAsync overwrites the log file with
 * the buffer when the dirty flag is set. The two export methods wrap the same buffer bytes either
 * in an in-memory zip or in a password-protected zip file on disk. The buffer, the initialization
 * and save task sources, and the dirty flag are shared by all these paths.
 */
using DRAVEVIO.SmartSensor.Logic.Configurations;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Utils;
using Collections.Generic;
using ICSharpCode.SharpZipLib.Zip;
using Newtonsoft.Json;
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;

[assembly: Xamarin.Forms.Dependency(typeof(DRAVEVIO.SmartSensor.Logic.Log.Logger))]

namespace DRAVEVIO.SmartSensor.Logic.Log
{
    /// <summary>
    /// Implements both the app's and the SDK's ILogger so both layers write to one buffer; the
    /// assembly attribute above registers this type with Xamarin.Forms DependencyService.
    /// </summary>
    public class Logger : ILogger, DRAVEVIO.Connectivity.SDK.Core.Contracts.ILogger
    {

        /// <summary>
        /// Prepended to every non-empty line by AddApplicationDebugTags.
        /// </summary>
        private const string ApplicationDebugTag = "[DRAVEVIO]";
        /// <summary>
        /// Name of the entry inside both zip exports as well as the file the buffer is loaded from
        /// and saved to.
        /// </summary>
        private const string LogFileName = "LogFile.txt";
        private const string ZippedLogFileName = "LogFile.zip";
        /// <summary>
        /// Assigned to ZipOutputStream.Password in GetProtectedZippedLogFilePathAsync.
        /// </summary>
        private const string LogFilePassword = "LOG_FILE_PASSWORD_PLACEHOLDER";
        /// <summary>
        /// Passed to ZipOutputStream.SetLevel, where 9 is the strongest Deflate setting.
        /// </summary>
        private const int CompressionLevel = 9;
        /// <summary>
        /// Capacity, in bytes, of the CircularBuffer created in InitLoggerAsync.
        /// </summary>
        private const int BufferSize = 10000000;

        /// <summary>
        /// Stays null until InitLoggerAsync has copied the whole log file into it; every reader
        /// checks for null and initializes first.
        /// </summary>
        private CircularBuffer<byte> _circularBuffer;
        /// <summary>
        /// Completed when the first initialization finishes, so later callers of InitLoggerAsync
        /// can await it instead of loading the file again.
        /// </summary>
        private TaskCompletionSource<bool> _isInitializingTask;
        private TaskCompletionSource<bool> _isSavingTask;
        /// <summary>
        /// Set after each Put and cleared by SaveLogsAsync, so a save with nothing new skips the
        /// file write.
        /// </summary>
        private bool _hasUnsavedData;

        public void Log(string message, LogLevel logLevel = LogLevel.Debug, [CallerFilePath] string callerClass = "", [CallerMemberName] string callerMethod = "")
        {
            DateTime now = DateTime.Now;
            // Parts are not zero-padded, so 9:07:03 and 45 ms come out as 9:7:3:45.
            string date = $"{now.Day}/{now.Month}/{now.Year} {now.Hour}:{now.Minute}:{now.Second}:{now.Millisecond}";
            string level = logLevel.ToString().ToUpper();
            // The caller path is cut to its last segment without ".cs", so ".../Log/Logger.cs"
            // becomes "Logger", giving "[DEBUG] [time] Logger: Log() => text \n".
            string text = "[" + level + "] [" + date + "] " + callerClass?.Split('/', '\\')?.LastOrDefault()?.Replace(".cs", "") + ": " + callerMethod + "() => " + message + " \n";
            Log(text);
            if (logLevel == LogLevel.Fatal)
            {
                // A Fatal entry also triggers a crash log, whose result is not awaited.
                SaveCrash();
            }
        }

        public void Log(string message, object parameter, LogLevel logLevel = LogLevel.Debug, [CallerFilePath] string callerClass = "", [CallerMemberName] string callerMethod = "")
        {
            // Newtonsoft serializes the parameter to JSON; a null parameter becomes the text
            // "null".
            Log(message + " " + JsonConvert.SerializeObject(parameter), logLevel, callerClass, callerMethod);
        }

        /// <summary>
        /// Writes the full buffer contents over the log file, waiting first for any save still in
        /// progress.
        /// </summary>
        public async Task SaveLogsAsync()
        {
            if (_isSavingTask != null)
            {
                await _isSavingTask.Task;
            }
            _isSavingTask = new TaskCompletionSource<bool>();
            // The flag is only set after a Put, so whenever it is true the buffer has already been
            // created.
            if (_hasUnsavedData)
            {
                using (Stream fileStream = await FileUtils.OpenFileAsync(LogFileName))
                {
                    byte[] content = _circularBuffer.ToArray();
                    // Truncates first so a shorter buffer does not leave old bytes from a longer
                    // earlier file at the end.
                    fileStream.SetLength(0);
                    await fileStream.WriteAsync(content, 0, content.Length);
                }
                _hasUnsavedData = false;
            }
            _isSavingTask.TrySetResult(true);
        }

        /// <summary>
        /// Builds a zip with a single entry holding the buffer bytes, entirely in memory, and
        /// returns the archive bytes.
        /// </summary>
        public async Task<byte[]> GetZippedLogFileContentAsync()
        {
            if (_circularBuffer == null)
            {
                await InitLoggerAsync();
            }

            using (var zipStream = new MemoryStream())
            {
                // leaveOpen is true so zipStream stays usable after the archive is disposed;
                // disposal writes the zip's central directory, which is why ToArray runs only
                // after this block.
                using (ZipArchive archive = new ZipArchive(zipStream, ZipArchiveMode.Create, true))
                {
                    ZipArchiveEntry entry = archive.CreateEntry(LogFileName);
                    using (Stream fileStream = entry.Open())
                    {
                        byte[] content = _circularBuffer.ToArray();
                        await fileStream.WriteAsync(content, 0, content.Length);
                    }
                }
                return zipStream.ToArray();
            }
        }

        /// <summary>
        /// Writes the buffer into a password-protected zip on disk, replacing any earlier export,
        /// and returns that file's path.
        /// </summary>
        public async Task<string> GetProtectedZippedLogFilePathAsync()
        {
            if (_circularBuffer == null)
            {
                await InitLoggerAsync();
            }

            using (Stream fileStream = await FileUtils.OpenFileAsync(ZippedLogFileName))
            {
                fileStream.SetLength(0);
                using (var zipStream = new ZipOutputStream(fileStream))
                {
                    zipStream.SetLevel(CompressionLevel);
                    zipStream.Password = LogFilePassword;
                    ZipEntry zipEntry = new ZipEntry(LogFileName) {DateTime = DateTime.Now};
                    zipStream.PutNextEntry(zipEntry);
                    byte[] content = _circularBuffer.ToArray();
                    await zipStream.WriteAsync(content, 0, content.Length);
                    zipStream.CloseEntry();
                    // Disposing ZipOutputStream finishes the archive but, with this false, leaves
                    // fileStream open for the outer using to close.
                    zipStream.IsStreamOwner = false;
                }
            }
            return FileUtils.GetFilePath(ZippedLogFileName);
        }

        public void Log(string message, DRAVEVIO.Connectivity.SDK.Core.Contracts.LogLevel logLevel = DRAVEVIO.Connectivity.SDK.Core.Contracts.LogLevel.Debug, [CallerFilePath] string callerClass = "", [CallerMemberName] string callerMethod = "")
        {
            // The cast maps SDK levels to app levels by their numeric values, so both enums must
            // keep matching values.
            Log(message, (LogLevel) logLevel, callerClass, callerMethod);
        }

        public void Log(string message, byte[] data, DRAVEVIO.Connectivity.SDK.Core.Contracts.LogLevel logLevel = DRAVEVIO.Connectivity.SDK.Core.Contracts.LogLevel.Debug, [CallerFilePath] string callerClass = "", [CallerMemberName] string callerMethod = "")
        {
            // BitConverter gives hyphenated hex, so bytes 0x0A and 0xFF log as "0A-FF"; null data
            // logs as "[]".
            string dataStr = data != null ? BitConverter.ToString(data) : "[]";
            Log(message + " " + dataStr, (LogLevel) logLevel, callerClass, callerMethod);
        }

        public void Log(string message, object parameter, DRAVEVIO.Connectivity.SDK.Core.Contracts.LogLevel logLevel = DRAVEVIO.Connectivity.SDK.Core.Contracts.LogLevel.Debug, [CallerFilePath] string callerClass = "", [CallerMemberName] string callerMethod = "")
        {
            Log(message, parameter, (LogLevel) logLevel, callerClass, callerMethod);
        }

        /// <summary>
        /// Loads the existing log file into a new buffer; a concurrent caller awaits the first
        /// caller's task and returns without loading again.
        /// </summary>
        private async Task InitLoggerAsync()
        {
            if (_isInitializingTask != null)
            {
                await _isInitializingTask.Task;
                return;
            }
            _isInitializingTask = new TaskCompletionSource<bool>();
            // The buffer is filled while still local and published to _circularBuffer only once
            // complete, so the null checks never see a partly loaded buffer.
            CircularBuffer<byte> circularBuffer = new CircularBuffer<byte>(BufferSize);
            using (Stream fileStream = await FileUtils.OpenFileAsync(LogFileName))
            {
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    fileStream.CopyTo(memoryStream);
                    byte[] fileContent = memoryStream.ToArray();
                    circularBuffer.Put(fileContent);
                }
            }
            _circularBuffer = circularBuffer;
            _isInitializingTask.TrySetResult(true);
        }

        /// <summary>
        /// Final step for every entry: tags the text, creates the buffer on first use, appends the
        /// bytes and marks the buffer unsaved.
        /// </summary>
        private async void Log(string message)
        {
            message = AddApplicationDebugTags(message);
            if (_circularBuffer == null)
            {
                await InitLoggerAsync();
            }
            byte[] data = Encoding.UTF8.GetBytes(message);
            _circularBuffer.Put(data);
            _hasUnsavedData = true;
        }

        private string AddApplicationDebugTags(string message)
        {
            // Each non-empty line gets its own "\n[DRAVEVIO] " prefix; empty lines, including the
            // one after the final newline, are dropped.
            string[] messages = message.Split('\n');
            // For "[DEBUG] ... x \n" the split yields the line and an empty string, so the result
            // is "\n[DRAVEVIO] [DEBUG] ... x " with the newline moved to the front.
            var multipleMessage = new StringBuilder();
            foreach (var subMessage in messages)
            {
                if (!string.IsNullOrEmpty(subMessage))
                {
                    multipleMessage.Append("\n"+ApplicationDebugTag+" " + subMessage);
                }
            }

            return multipleMessage.ToString();
        }

        private void SaveCrash()
        {
            // Resolves the sync engine on each call and asks it to create a crash log.
            DependencyManager.Resolve<ISyncEngine>().CreateCrashLog();
        }
    }
}
