/*
 * Contract that yields the FirmwareUpdateClearFlag values for a firmware update, given the
 * firmware file and firmware details responses.
 */
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using System.Collections.Generic;
using DRAVEVIO.SmartSensor.Logic.Model;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils
{
    public interface IFirmwareProperties
    {
        IEnumerable<FirmwareUpdateClearFlag> GetFirmwareUpdateClearFlags(FirmwareFileResponse firmwareFile, FirmwareDetailsResponse firmwareDetails);
    }
}
