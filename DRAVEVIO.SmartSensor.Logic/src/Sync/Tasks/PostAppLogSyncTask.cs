/*
 * Sends one app log report to the server as a sync job. ExecuteAsync reads optional settings from
 * the change log's Parameter and fetches the zipped log from the logger when it is to be attached.
 * It then encodes the log as Base64, adds device details and posts the request through
 * InvokeApiAsync under a localized job name.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Configurations;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.Network.Apis;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Sync.Tasks.Base;
using DRAVEVIO.SmartSensor.Logic.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Sync.Tasks
{
    /// <summary>
    /// Uploads a feedback log report with device details and, unless turned off, the zipped app log
    /// file.
    /// </summary>
    public class PostAppLogSyncTask : SyncTaskBase
    {
        private readonly ILogger _logger;
        private readonly ILocalization _localization;

        public PostAppLogSyncTask(IApiInvoker apiInvoker, ILogger logger, ChangeLog changeLog, ILocalization localization)
            : base(apiInvoker, changeLog)
        {
            _logger = logger;
            _localization = localization;
        }

        public async override Task ExecuteAsync()
        {
            var jobName = _localization.GetString("Sync_UploadLogReport");
            // The cast yields null when Parameter is missing or of another type, and each use
            // below then falls back: the log is attached, LogLevel becomes Info and
            // FeedbackMessage stays null.
            var logInfo = this._changeLog.Parameter as AppLogRequestBase;

            // A null parameter or AttachLogFile left true both attach the log. Only an explicit
            // false skips the file.
            var zippedLogData = logInfo?.AttachLogFile == false
                ? null
                : await _logger.GetZippedLogFileContentAsync();

            // Request
            const BuildConfigurationType appBuildType = BuildConfigurationType.Production;
            // The build type is a constant, so every report sends the text Production. LogFile
            // stays null when no log bytes came back, so the report can still go out with device
            // details alone.
            var appLogreq = new AppLogRequest()
            {
                OsVersion = DeviceParameterUtils.GetOsVersion(),
                AppVersion = DeviceParameterUtils.GetAppVersion(),
                DeviceUID = DeviceParameterUtils.GetDeviceUid(),
                AppBuildType = appBuildType.ToString(),
                LogType = LogType.App,
                LogFile = zippedLogData == null
                    ? null
                    : new AppLogFileContent()
                    {
                        IsCompressed = true,
                        LogFileContent = Convert.ToBase64String(zippedLogData)
                    },
                LogLevel = logInfo?.LogLevel ?? LogLevelType.Info,
                FeedbackMessage = logInfo?.FeedbackMessage
            };

            // Nothing is stored locally after the post, so the response is not read here.
            await this.InvokeApiAsync(jobName, AppLogApi.PostAppLog(appLogreq));
        }
    }
}
