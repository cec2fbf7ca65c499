/*
 * Response form of the measurement type settings, adding display data: code, name, unit group,
 * data type, precision, a cumulative flag, a sequence number and the linked configuration
 * profiles.
 */
using DRAVEVIO.DataTransferObjects.Measurement;
using DRAVEVIO.DataTransferObjects.SensorType;
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.Firmware
{
    public class FirmwareMeasurementTypeResponseDTO : FirmwareMeasurementTypeBaseDTO
    {
        public string measurementTypeCode { get; set; }
        public string measurementTypeName { get; set; }
        public MeasurementUnitGroupDTO measurementUnitGroup { get; set; }
        public string measurementTypeDataType { get; set; }
        /// <summary>
        /// Precision and sequence number are non-nullable ints, so each reads 0 when the source
        /// leaves it unset.
        /// </summary>
        public int measurementTypePrecision { get; set; }
        public bool isCumulative { get; set; }
        public int measurementTypeSequenceNo { get; set; }
        public IList<ConfigurationProfileDTO> configurationProfiles { get; set; }
    }
}
