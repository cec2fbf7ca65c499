/*
 * Deployment request with an optional deploy date and a required list of filters. A null list
 * fails validation; an empty one does not.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.Firmware
{
    public class FirmwareDeploymentRequestDTO : BaseDTO
    {
        public DateTime? deployDate { get; set; }
        [Required]
        public IList<FirmwareDeploymentFilterRequestDTO> filterData { get; set; }
    }
}
