namespace DRAVEVIO.DataTransferObjects.Subscription
{
    using System.ComponentModel.DataAnnotations;

    using DRAVEVIO.DataTransferObjects.Enumerations;

    /// <summary>
    /// base dto for api group
    /// </summary>
    public abstract class ApiGroupBaseDTO : BaseDTO
    {
        /// <summary>
        /// Name of API group
        /// </summary>
        [Required]
        public string apiGroupName { get; set; }
    }
}
