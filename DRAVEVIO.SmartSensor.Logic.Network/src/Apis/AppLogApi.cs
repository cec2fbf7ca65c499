/*
 * Sends an app log report to the server. PostAppLog maps the request to its DTO with AutoMapper,
 * posts it through the IAppLogApi client and yields true. The work is wrapped by
 * CreateSyncableApiCall together with a ChangeLog entry that marks the report as an added
 * LogReport.
 */
using DRAVEVIO.DataTransferObjects.AppLog;
using DRAVEVIO.SmartSensor.Logic.Network.Apis.Base;
using DRAVEVIO.SmartSensor.Logic.Network.Apis.Service;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.DataModels;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;

using AutoMapper;

namespace DRAVEVIO.SmartSensor.Logic.Network.Apis
{
    public class AppLogApi : BaseApi<IAppLogApi>
    {
        public static IApiCall<bool> PostAppLog(AppLogRequest request)
        {
            // The ChangeLog parameter copies only AttachLogFile, FeedbackMessage and LogLevel into
            // an AppLogRequestBase, so any other request fields are not carried in it.
            return CreateSyncableApiCall(async () =>
            {
                var requestDto = Map<AppLogRequestDTO>(request);

                await Api.PostAppLogAsync(requestDto);

                return true;
            }, new ChangeLog
            {
                Method = ChangeMethod.Add,
                Type = EntityType.LogReport,
                Parameter = new AppLogRequestBase
                {
                    AttachLogFile = request.AttachLogFile,
                    FeedbackMessage = request.FeedbackMessage,
                    LogLevel = request.LogLevel
                }
            }, true, false, false);
        }

        protected override Profile ProvideMapProfile()
        {
            return new AppLogApiProfile();
        }
    }
}
