namespace DRAVEVIO.DataTransferObjects.User
{
    /// <summary>
    /// User measurement unit response dto.
    /// </summary>
    public class UserMeasurementUnitResponseDTO : UserMeasurementUnitRequestDTO
    {
        /// <summary>
        /// Measurement unit group name.
        /// </summary>
        public string measurementUnitGroupName { get; set; }

        /// <summary>
        /// Measurement unit symbol.
        /// </summary>
        public string measurementUnitSymbol { get; set; }
    }
}
