namespace DRAVEVIO.SmartSensor.Logic.DataModels.Responses
{
    /// <summary>
    /// A measurement type with its code, precision, unit group and sort order.
    /// </summary>
    public class MeasurementType
    {
        /// <summary>
        /// Gets or sets the measurement type ID.
        /// </summary>
        /// <value>
        /// The measurement type ID.
        /// </value>
        public int MeasurementTypeID { get; set; }

        /// <summary>
        /// Gets or sets the measurement type code.
        /// </summary>
        /// <value>
        /// The measurement type code.
        /// </value>
        public string MeasurementTypeCode { get; set; }

        /// <summary>
        /// Gets or sets the measurement type name.
        /// </summary>
        /// <value>
        /// The measurement type name.
        /// </value>
        public string MeasurementTypeName { get; set; }

        /// <summary>
        /// Gets or sets the measurement precision.
        /// </summary>
        /// <value>
        /// The measurement precision.
        /// </value>
        public int MeasurementTypePrecision { get; set; }


        /// <summary>
        /// Gets or sets the measurement unit group.
        /// </summary>
        /// <value>
        /// The measurement unit group.
        /// </value>
        public MeasurementUnitGroup MeasurementUnitGroup { get; set; }


        /// <summary>
        /// Gets or sets MeasurementTypeSequenceNo
        /// </summary>
        public int MeasurementTypeSequenceNo { get; set; }
    }
}
