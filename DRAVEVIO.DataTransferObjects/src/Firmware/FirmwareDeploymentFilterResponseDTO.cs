/*
 * Response form of a deployment filter, with an optional deploy date. Its values sit under the
 * singular name filterValue, while the request uses filterValues.
 */
using DRAVEVIO.DataTransferObjects.Enumerations;
using System;
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.Firmware
{
    public class FirmwareDeploymentFilterResponseDTO : BaseDTO
    {
        public FirmwareDeploymentFilterType filterType { get; set; }
        public DateTime? deployDate { get; set; }
        public IList<FirmwareDeploymentFilterValueResponseDTO> filterValue { get; set; }
    }
}
