/*
 * Declares the AutoMapper maps that turn an app log request, its log type and log level enums, and
 * its file content into the DTO types AppLogApi posts.
 */
using AutoMapper;

using DRAVEVIO.DataTransferObjects.AppLog;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;

namespace DRAVEVIO.SmartSensor.Logic.Network.Apis
{
    internal class AppLogApiProfile : Profile
    {
        public AppLogApiProfile()
        {
            CreateMap<AppLogRequest, AppLogRequestDTO>();

            CreateMap<LogType, DataTransferObjects.Enumerations.LogType>();
            CreateMap<LogLevelType, DataTransferObjects.Enumerations.LogLevel>();
            CreateMap<AppLogFileContent, AppLogFileContentDTO>();

        }
    }

}
