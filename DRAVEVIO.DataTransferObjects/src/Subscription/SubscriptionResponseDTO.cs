namespace DRAVEVIO.DataTransferObjects.Subscription
{
    using SensorType;

    /// <summary>
    /// response dto for subscription model
    /// </summary>
    public class SubscriptionResponseDTO : SubscriptionBaseDTO
    {
        /// <summary>
        /// Type of sensor
        /// </summary>
        public SensorTypeDTO sensorType { get; set; }
    }
}
