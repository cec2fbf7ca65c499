#region Using Directives

using System.Collections.Generic;
using System.Threading.Tasks;
using DRAVEVIO.DataTransferObjects.Firmware;
using Refit;

#endregion

namespace DRAVEVIO.SmartSensor.Logic.Network.Service.Apis
{
    /// <summary>
    /// Refit interface for sensor firmware: the list per sensor type, its details and its file.
    /// </summary>
    [Headers("Authorization: Bearer")]
    public interface IFirmwareApi
    {
        [Get("/Firmware")]
        Task<List<FirmwareResponseDTO>> GetFirmwareListAsync([AliasAs("sensorTypeID")] int sensorTypeID);

        [Get("/Firmware/Details")]
        Task<FirmwareDetailsResponseDTO> GetFirmwareDetailAsync([AliasAs("firmwareID")] int firmwareId);

        [Get("/Firmware/File")]
        Task<FirmwareFileResponseDTO> GetFirmwareFileAsync([AliasAs("firmwareID")] int firmwareId);
    }
}
