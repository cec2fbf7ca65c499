/*
 * One trend entry: a required unique ID and creation time, the measured values by type code, and
 * any start-stop intervals. These entries arrive through MeasurementBaseAddRequestDTO.trendData.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.Measurement
{
    public class TrendMeasurementRequestDTO : BaseDTO
    {
        [Required]
        public string uniqueID { get; set; }
        [Required]
        public DateTime measurementCreatedOn { get; set; }
        public IList<MeasurementRequestDTO> trendValues { get; set; }
        public IList<AssetStartStopDataDTO> startStopData { get; set; }
    }
}
