/*
 * Gathers device details and the caller's feedback into one app-log request, optionally adds the
 * zipped log as Base64 text, and posts it through the API invoker. The outcome reaches the caller
 * only through the optional callback: success or the API error. The logger is used only when an
 * attachment is asked for.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Configurations;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.Network.Apis;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Network.Error;
using DRAVEVIO.SmartSensor.Logic.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    /// <summary>
    /// Sends user feedback with device details to the server, optionally attaching the zipped app
    /// log.
    /// </summary>
    public class PostAppLogUseCase : IUseCase<PostAppLogUseCase.Parameters, PostAppLogUseCase.ICallback>
    {
        private readonly IApiInvoker _apiInvoker;
        private readonly ILogger _logger;

        public PostAppLogUseCase(IApiInvoker apiInvoker, ILogger logger)
        {
            _apiInvoker = apiInvoker;
            _logger = logger;
        }

        /// <summary>
        /// Parameters must not be null, since its fields are read while the request is built; the
        /// task ends when the invoker call returns.
        /// </summary>
        public async Task ExecuteAsync(Parameters parameters, ICallback callback = null)
        {
            // AppBuildType is always sent as Production and LogType always as App, whatever the
            // caller passes.
            var request = new AppLogRequest
            {
                OsVersion = DeviceParameterUtils.GetOsVersion(),
                AppVersion = DeviceParameterUtils.GetAppVersion(),
                DeviceUID = DeviceParameterUtils.GetDeviceUid(),
                AppBuildType = BuildConfigurationType.Production.ToString(),
                FeedbackMessage = parameters.FeedbackMessage,
                LogLevel = parameters.LogLevel,
                LogType = LogType.App,
                AttachLogFile = parameters.AttachLogFile
            };

            if (parameters.AttachLogFile)
            {
                // The log is read only when requested, so feedback without an attachment skips the
                // file access.
                var zippedLogFile = await _logger.GetZippedLogFileContentAsync();
                // The zipped bytes become a Base64 string so they fit in a text field, and
                // IsCompressed marks that the decoded content is still zipped.
                request.LogFile = new AppLogFileContent
                {
                    IsCompressed = true,
                    LogFileContent = Convert.ToBase64String(zippedLogFile)
                };
            }
            // With no callback the result of the post is dropped, since success and failure are
            // reported only through these handlers.
            await _apiInvoker.InvokeAsync(AppLogApi.PostAppLog(request)
                .OnSucces((response) =>
                {
                    callback?.OnAppLogSuccess();
                })
                .OnFailure((apiError) =>
                {
                    callback?.OnAppLogFail(apiError);
                }));
        }

        public void Stop()
        {
            // Do Nothing
        }

        public class Parameters
        {
            public string FeedbackMessage { get; set; }
            public LogLevelType LogLevel { get; set; }
            public bool AttachLogFile { get; set; }
        }

        public interface ICallback
        {
            void OnAppLogSuccess();
            void OnAppLogFail(ApiError error);
        }
    }
}
