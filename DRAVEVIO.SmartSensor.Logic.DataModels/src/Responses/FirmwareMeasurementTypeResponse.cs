/*
 * Describes one measurement type in a firmware: its code, name, unit group, data type and
 * precision. It also carries a set of flags and the configuration profiles that apply.
 */
namespace DRAVEVIO.SmartSensor.Logic.DataModels.Responses
{
    using System.Collections.Generic;

    public class FirmwareMeasurementTypeResponse
    {
        public int MeasurementTypeID { get; set; }

        public string MeasurementTypeCode { get; set; }

        public string MeasurementTypeName { get; set; }

        /// <summary>
        /// A plain int here, unlike the nullable unit group id in AssetMeasurementResponse.
        /// </summary>
        public int MeasurementUnitGroupID { get; set; }

        public string MeasurementUnitGroupName { get; set; }

        public string MeasurementTypeDataType { get; set; }

        public int MeasurementTypePrecision { get; set; }

        public bool IsEditable { get; set; }

        public bool IsVisible { get; set; }

        public bool IsHealthParameter { get; set; }

        public bool IsEnabled { get; set; }

        public bool IsCumulative { get; set; }

        public IList<ConfigurationProfile> ConfigurationProfiles { get; set; }
    }
}
