namespace DRAVEVIO.DataTransferObjects.User
{
    using System.ComponentModel.DataAnnotations;

    using Enumerations;

    /// <summary>
    /// User measurement unit request data transfer object.
    /// </summary>
    public class UserMeasurementUnitRequestDTO : BaseDTO
    {
        /// <summary>
        /// Measurement unit group id.
        /// </summary>
        [Required]
        public int measurementUnitGroupID { get; set; }

        /// <summary>
        /// Measurement standard enum.
        /// </summary>
        [Required]
        public MeasurementUnitStandard measurementUnitStandard { get; set; }
    }
}
